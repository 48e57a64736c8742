/*
 * Exposes ILRootBehaviour to script code. The GetSubclass and GetTypes methods are redirected to
 * functions that pop their arguments off the interpreter stack, call the real method and push the
 * result. The IsJit field gets boxed getter and setter delegates.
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
    unsafe partial class ILRootBehaviour_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::ILRootBehaviour);
            // GetSubclass is matched by its single System.Type parameter, so only that overload is
            // redirected.
            args = new Type[]{typeof(System.Type)};
            method = type.GetMethod("GetSubclass", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetSubclass_0);
            args = new Type[]{};
            method = type.GetMethod("GetTypes", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTypes_1);

            field = type.GetField("IsJit", flag);
            app.RegisterCLRFieldGetter(field, get_IsJit_0);
            app.RegisterCLRFieldSetter(field, set_IsJit_0);
        }


        static StackObject* GetSubclass_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Two slots are consumed: with the top at n, parentType is at n-1 and the instance at
            // n-2, and the result is written at n-2.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // Arguments come off in reverse order: the last parameter first, then the instance
            // below it.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Type @parentType = (System.Type)typeof(System.Type).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            global::ILRootBehaviour instance_of_this_method = (global::ILRootBehaviour)typeof(global::ILRootBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetSubclass(@parentType);
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        static StackObject* GetTypes_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // GetTypes takes no parameters, so only the instance is popped and its slot receives
            // the result.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            global::ILRootBehaviour instance_of_this_method = (global::ILRootBehaviour)typeof(global::ILRootBehaviour).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetTypes();
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        static object get_IsJit_0(ref object o)
        {
            return ((global::ILRootBehaviour)o).IsJit;
        }
        static void set_IsJit_0(ref object o, object v)
        {
            ((global::ILRootBehaviour)o).IsJit = (System.Boolean)v;
        }

    }
}
