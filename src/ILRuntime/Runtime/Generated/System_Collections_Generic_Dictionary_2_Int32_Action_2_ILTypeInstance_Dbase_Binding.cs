/*
 * Lets interpreted code build a host Dictionary keyed by int whose values are two-argument actions
 * over an interpreted object and a Dbase. Register finds the dictionary's public parameterless
 * constructor and hands it to the AppDomain. After that, a new-object call on that constructor
 * runs Ctor_0 instead of going through reflection.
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


    internal partial class System_Collections_Generic_Dictionary_2_Int32_Action_2_ILTypeInstance_Dbase_Binding
    {
        public static unsafe void Register( ILRuntime.Runtime.Enviorment.AppDomain app )
        {
            var mi = typeof(global::System.Collections.Generic.Dictionary<System.Int32, global::System.Action<global::ILRuntime.Runtime.Intepreter.ILTypeInstance,global::Mars.Core.Dbase>>);
            BindingFlags flag  = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            {
                MethodBase mb = mi.GetConstructor(flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, Ctor_0);
                
            }
        }

        static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // The constructor takes no arguments, so nothing is popped and the result slot is the
            // current stack top.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 0);

            var dd = new System.Collections.Generic.Dictionary<int, System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase>>();
            
            // The dictionary starts empty; PushObject keeps it in the managed object list and
            // returns the new stack top for the interpreter to continue from.
            return ILIntepreter.PushObject(__ret, __mStack, dd);
        }

    }
}
