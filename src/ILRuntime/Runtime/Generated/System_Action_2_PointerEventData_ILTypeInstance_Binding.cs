/*
 * Lets interpreted script code call Invoke on a CLR Action<PointerEventData, ILTypeInstance>.
 * Register looks up that delegate's Invoke method and maps it to Invoke_0. Whenever a script calls
 * that Invoke, the interpreter runs Invoke_0 with a pointer to the top of its evaluation stack.
 * Invoke_0 reads the two arguments and the delegate from the stack, frees their slots and runs the
 * delegate.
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
    unsafe class System_Action_2_PointerEventData_ILTypeInstance_Binding
    {
        public System_Action_2_PointerEventData_ILTypeInstance_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Action<UnityEngine.EventSystems.PointerEventData, ILRuntime.Runtime.Intepreter.ILTypeInstance>);
            types = new System.Type[] { typeof(UnityEngine.EventSystems.PointerEventData), typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance) };
            // Matching on both parameter types selects the delegate's own two-argument Invoke
            // signature.
            methodBase = realClass.GetMethod("Invoke", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, Invoke_0);
        }

        static unsafe StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The call occupies three slots below esp: the delegate at esp-3, arg1 at esp-2 and
            // arg2 at esp-1. Invoke is void, so there is no result to push, and returning esp-3
            // pops all three.
            StackObject* ret = ILIntepreter.Minus(esp, 3);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            // Arguments are read last to first, because the last one is on top. Each slot is
            // converted to a CLR object before Free releases it, so the read must come first.
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg2 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 2);
            UnityEngine.EventSystems.PointerEventData arg1 = (UnityEngine.EventSystems.PointerEventData)typeof(UnityEngine.EventSystems.PointerEventData).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 3);
            // The delegate is the deepest slot, so it is read only after both arguments are off
            // the stack.
            System.Action<UnityEngine.EventSystems.PointerEventData, ILRuntime.Runtime.Intepreter.ILTypeInstance> instance_of_this_method = (System.Action<UnityEngine.EventSystems.PointerEventData, ILRuntime.Runtime.Intepreter.ILTypeInstance>)typeof(System.Action<UnityEngine.EventSystems.PointerEventData, ILRuntime.Runtime.Intepreter.ILTypeInstance>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);

            // Arguments are passed back in declaration order, undoing the top-down read order.
            instance_of_this_method.Invoke(arg1, arg2);

            return ret;
        }
    }
}
