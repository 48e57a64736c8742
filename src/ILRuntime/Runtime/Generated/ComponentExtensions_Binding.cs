/*
 * Lets interpreted code call the CLR extension method ComponentExtensions.rectTransform without
 * reflection. Register looks the method up and installs rectTransform_0 as its redirection. On
 * each call, the interpreter passes its evaluation stack to rectTransform_0, which reads the
 * argument and pushes the result back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class ComponentExtensions_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(ComponentExtensions);

            args = new Type[]{typeof(global::UnityEngine.Component)};
            // The lookup needs exactly one Component parameter. The flag set also admits static
            // methods, which is what an extension method is.
            method = type.GetMethod("rectTransform", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, rectTransform_0);

        }

        static StackObject* rectTransform_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // With a single argument, the result slot is the argument's own slot: __esp-1 is read
            // first and then overwritten by the return value.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            global::UnityEngine.Component @self = (global::UnityEngine.Component)typeof(global::UnityEngine.Component).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = ComponentExtensions.rectTransform(@self);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
