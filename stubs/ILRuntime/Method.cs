// Stands in for ILRuntime's method handles: a method of a script or host type over its reflection handle.
using System.Reflection;

namespace ILRuntime.CLR.Method
{
    public interface IMethod
    {
        MethodBase ReflectionMethodInfo { get; }
    }

    public partial class CLRMethod : IMethod
    {
        public CLRMethod(MethodBase method)
        {
            ReflectionMethodInfo = method;
        }

        public MethodBase ReflectionMethodInfo { get; private set; }
    }
}
