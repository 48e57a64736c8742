/*
 * Lets scripts construct a System.ArgumentException from a message string. Register resolves the
 * public one-string constructor and maps it to Ctor_0. Ctor_0 reads the message off the
 * interpreter stack, builds the exception in CLR code and pushes it back as the result.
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
    unsafe class System_ArgumentException_Binding
    {
        public System_ArgumentException_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.ArgumentException);
            types = new System.Type[] { typeof(System.String) };
            // GetConstructor with one String parameter picks the message-only constructor from the
            // type's constructor overloads.
            methodBase = realClass.GetConstructor(bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, Ctor_0);
        }

        static unsafe StackObject* Ctor_0(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The message is the only stack slot, at esp-1. Freeing it and then pushing at the
            // same position replaces the argument with the new exception, so the stack height
            // stays the same.
            StackObject* ret = ILIntepreter.Minus(esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            System.String message = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);

            var result_of_this_method = new System.ArgumentException(message);

            return ILIntepreter.PushObject(ret, mStack, result_of_this_method);
        }
    }
}
