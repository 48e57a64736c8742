using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class HedgehogTeam_EasyTouch_QuickPinch_Binding
    {
        /// <summary>
        /// Registers reflection getters and setters for both pinch limits.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::HedgehogTeam.EasyTouch.QuickPinch);
            field = type.GetField("limitMax", flag);
            app.RegisterCLRFieldGetter(field, get_limitMax_0);
            app.RegisterCLRFieldSetter(field, set_limitMax_0);
            field = type.GetField("limitMin", flag);
            app.RegisterCLRFieldGetter(field, get_limitMin_1);
            app.RegisterCLRFieldSetter(field, set_limitMin_1);


        }


        /// <summary>
        /// Reflection getter boxes the float; the caller must pass a QuickPinch or the cast throws.
        /// </summary>
        static object get_limitMax_0(ref object o)
        {
            return ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMax;
        }
        /// <summary>
        /// Assignment unboxes with a cast to Single, so a boxed double or int from script code
        /// throws instead of converting.
        /// </summary>
        static void set_limitMax_0(ref object o, object v)
        {
            ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMax = (System.Single)v;
        }
        static object get_limitMin_1(ref object o)
        {
            return ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMin;
        }
        static void set_limitMin_1(ref object o, object v)
        {
            ((global::HedgehogTeam.EasyTouch.QuickPinch)o).limitMin = (System.Single)v;
        }

    }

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
            // Property getters are looked up by their compiled accessor names; renaming a property
            // leaves GetMethod returning null here.
            method = type.GetMethod("get_Error", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_Error_0);

            // Bytes is a public field, not a property, so it gets field bindings rather than a
            // method redirection.
            field = type.GetField("Bytes", flag);
            app.RegisterCLRFieldGetter(field, get_Bytes_0);
            app.RegisterCLRFieldSetter(field, set_Bytes_0);
            app.RegisterCLRFieldBinding(field, CopyToStack_Bytes_0, AssignFromStack_Bytes_0);

        }


        /// <summary>
        /// Instance getter: the only stack slot is the receiver, so the result overwrites that same
        /// slot.
        /// </summary>
        static StackObject* get_Error_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // One slot is consumed, so the return value goes one below the current stack top.
            StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            global::HttpGetBytes instance_of_this_method = (global::HttpGetBytes)typeof(global::HttpGetBytes).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The receiver slot is freed before the result is pushed into it; the managed object
            // is already held in a local.
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.Error;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        static object get_Bytes_0(ref object o)
        {
            return ((global::HttpGetBytes)o).Bytes;
        }
        /// <summary>
        /// Pushes the array reference without copying; script code and the downloader share the
        /// same array.
        /// </summary>
        static StackObject* CopyToStack_Bytes_0(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((global::HttpGetBytes)o).Bytes;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }
        static void set_Bytes_0(ref object o, object v)
        {
            ((global::HttpGetBytes)o).Bytes = (System.Byte[])v;
        }
        /// <summary>
        /// Assigning through the stack accepts null, which clears the downloaded data.
        /// </summary>
        static StackObject* AssignFromStack_Bytes_0(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            System.Byte[] @Bytes = (System.Byte[])typeof(System.Byte[]).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((global::HttpGetBytes)o).Bytes = @Bytes;
            return ptr_of_this_method;
        }

    }

    unsafe partial class HttpGetFile_Binding
    {
        /// <summary>
        /// Unlike HttpGetBytes, IsDone and Progress are public fields here, so they use field
        /// bindings while Error stays a property redirection.
        /// </summary>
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

            // Because IsDone is a writable field, script code can set it and make MoveNext stop
            // waiting early.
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

    unsafe partial class IapHelper_Binding
    {
        /// <summary>
        /// Redirects GetProduct and PurchaseFinish so purchase flow can be driven
        /// from script code.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::IapHelper);
            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("GetProduct", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetProduct_1);
            args = new Type[]{typeof(UnityEngine.Purchasing.Product)};
            method = type.GetMethod("PurchaseFinish", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, PurchaseFinish_2);
        }


        /// <summary>
        /// Arguments sit on the stack in call order, so the last one, productId, is at the top and
        /// the receiver is below it.
        /// </summary>
        static StackObject* GetProduct_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // Two slots are consumed, so the result lands two below the top, in the receiver's
            // slot.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @productId = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            global::IapHelper instance_of_this_method = (global::IapHelper)typeof(global::IapHelper).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetProduct(@productId);
            // A null product reaches script code as a null object reference.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        /// <summary>
        /// Void method: nothing is pushed and the returned pointer simply marks the popped stack
        /// top.
        /// </summary>
        static StackObject* PurchaseFinish_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityEngine.Purchasing.Product @product = (UnityEngine.Purchasing.Product)typeof(UnityEngine.Purchasing.Product).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            global::IapHelper instance_of_this_method = (global::IapHelper)typeof(global::IapHelper).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.PurchaseFinish(@product);

            return __ret;
        }

    }

    unsafe partial class ILRootBehaviour_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(global::ILRootBehaviour);
            // Only the overload taking a single Type is bound.
            args = new Type[]{typeof(System.Type)};
            method = type.GetMethod("GetSubclass", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetSubclass_0);
            args = new Type[]{};
            method = type.GetMethod("GetTypes", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetTypes_1);

            // IsJit is exposed as a field so script code can check which branch GetSubclass will
            // take.
            field = type.GetField("IsJit", flag);
            app.RegisterCLRFieldGetter(field, get_IsJit_0);
            app.RegisterCLRFieldSetter(field, set_IsJit_0);
        }


        /// <summary>
        /// Returns a List of Type; in interpreted mode the entries are the script-side runtime
        /// types.
        /// </summary>
        static StackObject* GetSubclass_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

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

    unsafe class ItweenUtils_Binding
    {
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::ItweenUtils);
            args = new Type[]{typeof(UnityEngine.GameObject), typeof(UnityEngine.Transform)};
            method = type.GetMethod("SetParent", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetParent_0);
        }


        /// <summary>
        /// Static call: there is no receiver, so the two slots hold go then parent, with parent on
        /// top.
        /// </summary>
        static StackObject* SetParent_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityEngine.Transform @parent = (UnityEngine.Transform)typeof(UnityEngine.Transform).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            UnityEngine.GameObject @go = (UnityEngine.GameObject)typeof(UnityEngine.GameObject).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Any exception from SetParent, such as a null parent, propagates into the
            // interpreter.
            global::ItweenUtils.SetParent(@go, @parent);

            return __ret;
        }

    }
}
