/*
 * Lets interpreted code construct cn.sharesdk.unity3d.WeChat through a redirection. Register finds
 * the public parameterless constructor and routes calls to it through Ctor_0, which creates the
 * object and pushes it onto the evaluation stack.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class cn_sharesdk_unity3d_WeChat_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            Type[] args;
            Type type = typeof(cn.sharesdk.unity3d.WeChat);

            args = new Type[]{};
            // An empty args array selects the constructor that takes no parameters.
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);

        }

        static StackObject* Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // With no arguments nothing is popped, so the new object goes at the current top,
            // __esp itself.
            StackObject* __ret = ILIntepreter.Minus(__esp, 0);

            var result_of_this_method = new cn.sharesdk.unity3d.WeChat();

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }
    }
}
