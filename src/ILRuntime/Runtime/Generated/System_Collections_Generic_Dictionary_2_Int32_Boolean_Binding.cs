/*
 * Redirects the parameterless constructor of a host Dictionary from int to bool, so interpreted
 * code that creates one runs Ctor_0 rather than reflection; no other member of that type is
 * redirected here.
 */
namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;

    using ILRuntime.CLR.TypeSystem;
    using ILRuntime.CLR.Method;
    using ILRuntime.CLR.Utils;
    using ILRuntime.Runtime.Enviorment;
    using ILRuntime.Runtime.Intepreter;
    using ILRuntime.Runtime.Stack;
    using ILRuntime.Runtime.Generated;


    internal partial class System_Collections_Generic_Dictionary_2_Int32_Boolean_Binding
    {
        public static unsafe void Register( ILRuntime.Runtime.Enviorment.AppDomain app )
        {
            var mi = typeof(global::System.Collections.Generic.Dictionary<System.Int32, System.Boolean>);
            BindingFlags flag  = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            {
                MethodBase mb = mi.GetConstructor(flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, Ctor_0);
                
            }
        }


        static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // The constructor takes no arguments, so the result goes in the current top slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 0);
            var dd = new System.Collections.Generic.Dictionary<int, System.Boolean>();
            // The new dictionary is empty; PushObject keeps it in the managed object list and
            // returns the new stack top.
            return ILIntepreter.PushObject(__ret, __mStack, dd);
        }

    }
}
