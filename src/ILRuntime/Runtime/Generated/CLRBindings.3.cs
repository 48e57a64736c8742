namespace ILRuntime.Runtime.Generated
{
    unsafe partial class System_Collections_Generic_IList_1_ILTypeInstance_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.MethodInfo method;
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly;
            // The indexer's getter is looked up by its compiled name get_Item with one int
            // parameter; DeclaredOnly keeps the search to members IList<T> declares itself.
            method = typeof(System.Collections.Generic.IList<ILRuntime.Runtime.Intepreter.ILTypeInstance>).GetMethod("get_Item", flag, null, new System.Type[] { typeof(int) }, null);
            // Script calls to this getter now go to get_Item_0 instead of reflection.
            app.RegisterCLRMethodRedirection(method, get_Item_0);
        }

    }
    unsafe partial class System_Collections_Generic_IList_1_Int32_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.MethodInfo method;
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly;
            // Each closed list type needs its own lookup and registration.
            method = typeof(System.Collections.Generic.IList<int>).GetMethod("get_Item", flag, null, new System.Type[] { typeof(int) }, null);
            app.RegisterCLRMethodRedirection(method, get_Item_0);
        }

    }
}
