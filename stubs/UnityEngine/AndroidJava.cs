// Stands in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): there is no Java VM here, so calls find nothing.
namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
