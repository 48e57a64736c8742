/*
 * Exposes HttpGetFile to script code. The Error getter is redirected to a stack-level function,
 * and the IsDone and Progress fields get boxed getter and setter delegates only, with no stack
 * binding like the one Bytes has in HttpGetBytes_Binding.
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
    unsafe partial class HttpGetFile_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::HttpGetFile);
            args = new Type[]{};
            method = type.GetMethod("get_Error", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Error_0);

            // Each field is looked up by exact name; a rename on HttpGetFile makes GetField return
            // null.
            field = type.GetField("IsDone", flag);
            app.RegisterCLRFieldGetter(field, get_IsDone_0);
            app.RegisterCLRFieldSetter(field, set_IsDone_0);
            field = type.GetField("Progress", flag);
            app.RegisterCLRFieldGetter(field, get_Progress_1);
            app.RegisterCLRFieldSetter(field, set_Progress_1);
        }


        static StackObject* get_Error_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // As with HttpGetBytes, the instance is the single argument one slot below the top,
            // and the result replaces it.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            global::HttpGetFile instance_of_this_method = (global::HttpGetFile)typeof(global::HttpGetFile).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Error;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        static object get_IsDone_0(ref object o)
        {
            return ((global::HttpGetFile)o).IsDone;
        }
        /// <summary>
        /// The setters unbox with exact casts: IsDone needs a boxed bool and Progress a boxed
        /// float.
        /// </summary>
        static void set_IsDone_0(ref object o, object v)
        {
            ((global::HttpGetFile)o).IsDone = (System.Boolean)v;
        }
        static object get_Progress_1(ref object o)
        {
            return ((global::HttpGetFile)o).Progress;
        }
        static void set_Progress_1(ref object o, object v)
        {
            ((global::HttpGetFile)o).Progress = (System.Single)v;
        }

    }
}
