using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class UnityBehaviour_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate CancelInvokeScript_0 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Zero arguments plus the instance make one slot, so __ret sits one below esp.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Nothing is pushed, so returning __ret leaves the stack one slot lower than on entry.
            instance_of_this_method.CancelInvokeScript();

            return __ret;
        });

        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate CancelInvokeScript_1 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // One argument plus the instance give __ret = esp - 2; with esp at slot 10, the
            // instance is at 8 and the call returns 8.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The top slot holds the last parameter, the callback, and it is read before the
            // instance below it.
            System.Action<System.Object> @action = (System.Action<System.Object>)typeof(System.Action<System.Object>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            // The instance is two slots down, under the action argument.
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.CancelInvokeScript(@action);

            return __ret;
        });

        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate Cleanup_2 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Follows the same single-slot pattern as the parameterless CancelInvokeScript: pop
            // the instance, call, push nothing.
            instance_of_this_method.Cleanup();

            return __ret;
        });

        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate get_I_3 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The property getter is redirected as a method, and the result reuses the instance
            // slot at __ret.
            var result_of_this_method = instance_of_this_method.I;

            if (result_of_this_method is CrossBindingAdaptorType)
            {
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)result_of_this_method).ILInstance, true);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, true);
        });

        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate Init_4 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Init takes one object plus the instance, so two slots are popped and nothing is
            // pushed.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The parameter type is System.Object, so the cast cannot reject whatever ToObject
            // produced before it is passed to Init.
            System.Object @I = (System.Object)typeof(System.Object).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            UnityBehaviour instance_of_this_method = (UnityBehaviour)typeof(UnityBehaviour).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.Init(@I);

            return __ret;
        });



        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // These flags find only public members declared on UnityBehaviour itself, whether
            // instance or static.
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            MethodBase method;
            Type[] args;
            Type type = typeof(UnityBehaviour);
            // An empty Type array selects the parameterless overload of CancelInvokeScript.
            args = new Type[] { };
            method = type.GetMethod("CancelInvokeScript", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CancelInvokeScript_0);
            // This signature selects the overload that takes Action<object>, which is mapped to
            // CancelInvokeScript_1.
            args = new Type[] { typeof(System.Action<System.Object>) };
            method = type.GetMethod("CancelInvokeScript", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CancelInvokeScript_1);
            args = new Type[] { };
            method = type.GetMethod("Cleanup", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Cleanup_2);
            args = new Type[] { };
            // The property is looked up by its accessor method name, because redirection is
            // registered on methods.
            method = type.GetMethod("get_I", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_I_3);
            // Init is identified by its single System.Object parameter.
            args = new Type[] { typeof(System.Object) };
            method = type.GetMethod("Init", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Init_4);
        }
    }
}
