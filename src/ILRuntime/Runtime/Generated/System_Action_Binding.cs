/*
 * Registers a redirection for the parameterless System.Action.Invoke and an array factory for
 * Action. Together these let scripts call a CLR Action and allocate Action[] arrays through the
 * interpreter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class System_Action_Binding
    {
        public System_Action_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Action);
            types = new System.Type[] { };
            methodBase = realClass.GetMethod("Invoke", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, Invoke_0);
            // The factory receives the requested length s and returns a new Action[s] whose
            // elements all start as null.
            app.RegisterCLRCreateArrayInstance(realClass, s => new System.Action[s]);
        }

        static unsafe StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The delegate is the only slot, at esp-1. With no arguments and no result, the method
            // returns that same slot as the new top, popping the delegate.
            StackObject* ret = ILIntepreter.Minus(esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            System.Action instance_of_this_method = (System.Action)typeof(System.Action).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);

            // Calling the delegate directly has the same effect as calling its Invoke method.
            instance_of_this_method();

            return ret;
        }
    }
}
