/*
 * Gives script code direct access to HttpGetBytes. The Error getter is redirected to a function
 * that reads the instance off the interpreter stack, frees its slot, calls the real getter and
 * pushes the result. Bytes gets boxed getter and setter delegates plus a stack binding that moves
 * the array straight between the interpreter stack and the object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class HttpGetBytes_Binding
    {
        /// <summary>
        /// Maps the getter Error and the Bytes field.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::HttpGetBytes);
            args = new Type[]{};
            // get_Error with no parameters is the compiled getter of the Error property; the
            // lookup finds it only if it is public and declared on HttpGetBytes.
            method = type.GetMethod("get_Error", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Error_0);

            field = type.GetField("Bytes", flag);
            app.RegisterCLRFieldGetter(field, get_Bytes_0);
            app.RegisterCLRFieldSetter(field, set_Bytes_0);
            // CopyToStack and AssignFromStack let the interpreter read and write Bytes without
            // boxing through the getter and setter delegates.
            app.RegisterCLRFieldBinding(field, CopyToStack_Bytes_0, AssignFromStack_Bytes_0);

        }


        static StackObject* get_Error_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The only argument, the instance, sits one slot below the stack top; the result is
            // written back into that same slot, so the call consumes one slot and leaves one.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            global::HttpGetBytes instance_of_this_method = (global::HttpGetBytes)typeof(global::HttpGetBytes).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is freed once its value is read, before the result is pushed into it.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Error;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        static object get_Bytes_0(ref object o)
        {
            return ((global::HttpGetBytes)o).Bytes;
        }
        static StackObject* CopyToStack_Bytes_0(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((global::HttpGetBytes)o).Bytes;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }
        static void set_Bytes_0(ref object o, object v)
        {
            ((global::HttpGetBytes)o).Bytes = (System.Byte[])v;
        }
        static StackObject* AssignFromStack_Bytes_0(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // CheckCLRTypes converts the stack value to a byte array before it is stored in the
            // field.
            System.Byte[] @Bytes = (System.Byte[])typeof(System.Byte[]).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((global::HttpGetBytes)o).Bytes = @Bytes;
            return ptr_of_this_method;
        }

    }
}
