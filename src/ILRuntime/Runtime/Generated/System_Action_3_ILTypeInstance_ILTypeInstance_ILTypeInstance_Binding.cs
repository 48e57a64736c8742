/*
 * Redirects script calls to Invoke on a CLR Action that takes three ILTypeInstance arguments, so
 * an interpreted call reaches Invoke_0 rather than the method itself. Register resolves the
 * three-parameter Invoke and maps it to Invoke_0. Invoke_0 then unpacks the script-side instances
 * and the delegate from the interpreter stack, calls the delegate and pops every slot the call
 * used.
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
    unsafe class System_Action_3_ILTypeInstance_ILTypeInstance_ILTypeInstance_Binding
    {
        public System_Action_3_ILTypeInstance_ILTypeInstance_ILTypeInstance_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance>);
            types = new System.Type[] { typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance), typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance), typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance) };
            // All three parameter types are ILTypeInstance, so the type array here only fixes the
            // arity of the Invoke being looked up.
            methodBase = realClass.GetMethod("Invoke", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, Invoke_0);
        }

        static unsafe StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Four slots take part: the delegate at esp-4 and arg1 to arg3 at esp-3 to esp-1. For
            // example, with esp at slot 10 the delegate sits at slot 6, and the method returns
            // slot 6 as the new top, discarding the whole call.
            StackObject* ret = ILIntepreter.Minus(esp, 4);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            // The last argument is nearest the top, so arguments come off in reverse order. Each
            // Free runs only after its slot has been converted to an object.
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg3 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 2);
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg2 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 3);
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg1 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 4);
            // The deepest slot holds the delegate, and it is read after all three arguments.
            System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance> instance_of_this_method = (System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance>)typeof(System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);

            // Arguments are passed in declaration order even though they were read top-down.
            instance_of_this_method.Invoke(arg1, arg2, arg3);

            return ret;
        }
    }
}
