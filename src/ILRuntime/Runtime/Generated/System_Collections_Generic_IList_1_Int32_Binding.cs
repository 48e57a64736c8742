namespace ILRuntime.Runtime.Generated
{
    unsafe partial class System_Collections_Generic_IList_1_Int32_Binding
    {
        /// <summary>
        /// No method of IList&lt;int&gt; gets a redirection here, so Register leaves the domain as
        /// it was.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.MethodInfo method;
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly;
        }

    }
}
