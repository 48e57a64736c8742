/*
 * Redirects only the parameterless constructor of a host Dictionary from int to Unity's Color32,
 * so interpreted code that creates one gets a real host dictionary built by Ctor_0.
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


    internal partial class System_Collections_Generic_Dictionary_2_Int32_Color32_Binding
    {
        public static unsafe void Register( ILRuntime.Runtime.Enviorment.AppDomain app )
        {
            var mi = typeof(global::System.Collections.Generic.Dictionary<System.Int32, global::UnityEngine.Color32>);
            // The search covers public instance and static members declared on this exact type.
            BindingFlags flag  = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            {
                MethodBase mb = mi.GetConstructor(flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, Ctor_0);
                
            }
        }

        static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // Nothing is popped for a parameterless constructor, so the result lands at the
            // current top.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 0);
            var dd = new System.Collections.Generic.Dictionary<int, UnityEngine.Color32>();
            // Color32 is a struct, so any values added later are held by copy inside this
            // dictionary.
            return ILIntepreter.PushObject(__ret, __mStack, dd);
        }
    }
}
