/*
 * Exposes two System.Char members to scripts: the parameterless ToString, redirected to
 * ToString_4, and a factory for char arrays. ToString_4 turns the char at the top of the
 * interpreter stack into a CLR value through GetInstance and calls ToString on it. It then pushes
 * the resulting string in place of the char.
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
    unsafe partial class System_Char_Binding
    {
        public System_Char_Binding()
        {
        }

        /// <summary>
        /// Binds the Char members that scripts use: ToString and the char[] factory.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Char);
            types = new System.Type[] { };
            // The empty type array selects the parameterless instance ToString rather than the
            // static ToString(char).
            methodBase = realClass.GetMethod("ToString", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, ToString_4);
            app.RegisterCLRCreateArrayInstance(realClass, s => new System.Char[s]);
        }

        static unsafe StackObject* ToString_4(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The char receiver is the only slot, so ret and the slot that is read are both esp-1.
            // The resulting string overwrites the char's slot.
            StackObject* ret = ILIntepreter.Minus(esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            System.Char instance_of_this_method = GetInstance(domain, ptr_of_this_method, mStack);

            var result_of_this_method = instance_of_this_method.ToString();

            return ILIntepreter.PushObject(ret, mStack, result_of_this_method);
        }

        /// <summary>
        /// Reads the slot as an object via ToObject, normalises it with CheckCLRTypes for the Char
        /// type, and unboxes it to a char.
        /// </summary>
        static unsafe System.Char GetInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            return (System.Char)typeof(System.Char).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
        }
    }
}
