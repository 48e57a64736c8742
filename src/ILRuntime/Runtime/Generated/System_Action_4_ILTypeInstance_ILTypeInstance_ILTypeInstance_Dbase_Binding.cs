/*
 * Maps script calls to Invoke on a CLR Action whose first three parameters are ILTypeInstance and
 * whose fourth is Mars.Core.Dbase to the handler Invoke_0. Register resolves that exact Invoke
 * overload and registers the redirection with the domain. Invoke_0 converts each stack slot back
 * into a CLR object, frees the slot and calls the delegate. Arguments and the delegate share one
 * frame on the interpreter stack, so the order of reads and the returned pointer must agree with
 * the four-argument layout.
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
    unsafe class System_Action_4_ILTypeInstance_ILTypeInstance_ILTypeInstance_Dbase_Binding
    {
        public System_Action_4_ILTypeInstance_ILTypeInstance_ILTypeInstance_Dbase_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase>);
            types = new System.Type[] { typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance), typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance), typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance), typeof(Mars.Core.Dbase) };
            // GetMethod with this four-type array picks the Invoke whose signature matches the
            // delegate's type arguments exactly.
            methodBase = realClass.GetMethod("Invoke", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, Invoke_0);
        }

        static unsafe StackObject* Invoke_0(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Five slots belong to this call: the delegate at esp-5 and arg1 to arg4 at esp-4 to
            // esp-1. Invoke is void, so returning esp-5 pops them all; with esp at 20 the new top
            // is 15.
            StackObject* ret = ILIntepreter.Minus(esp, 5);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            // arg4 is the Dbase value on top of the stack. It is converted against its own type
            // rather than ILTypeInstance, and its slot is freed only after the conversion.
            Mars.Core.Dbase arg4 = (Mars.Core.Dbase)typeof(Mars.Core.Dbase).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 2);
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg3 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 3);
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg2 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(esp, 4);
            ILRuntime.Runtime.Intepreter.ILTypeInstance arg1 = (ILRuntime.Runtime.Intepreter.ILTypeInstance)typeof(ILRuntime.Runtime.Intepreter.ILTypeInstance).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);
            // The deepest slot holds the delegate, which is read after all four arguments have
            // been taken off.
            ptr_of_this_method = ILIntepreter.Minus(esp, 5);
            System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase> instance_of_this_method = (System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase>)typeof(System.Action<ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, ILRuntime.Runtime.Intepreter.ILTypeInstance, Mars.Core.Dbase>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);

            // The call passes arguments in declaration order, undoing the top-down read order.
            instance_of_this_method.Invoke(arg1, arg2, arg3, arg4);

            return ret;
        }
    }
}
