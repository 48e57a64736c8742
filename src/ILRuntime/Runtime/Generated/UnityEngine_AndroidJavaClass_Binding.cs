/*
 * Lets script code construct UnityEngine.AndroidJavaClass from a class name string, with the
 * native constructor run through a registered redirection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class UnityEngine_AndroidJavaClass_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate Ctor_0 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {

            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;

            // A constructor call has no instance slot, so only the className argument is popped,
            // and the new object is written back into that same slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The class name is converted first and its slot freed before the native object is
            // built.
            System.String @className = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = new UnityEngine.AndroidJavaClass(@className);

            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        });



        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            MethodBase method;
            Type[] args;
            Type type = typeof(UnityEngine.AndroidJavaClass);

            args = new Type[] { typeof(System.String) };
            // GetConstructor picks the public constructor whose single parameter is a string.
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);

        }
    }
}
