/*
 * Exposes members of cn.sharesdk.unity3d.ShareSDK to interpreted code. Register must run on the
 * AppDomain before scripts use these members; it binds three instance methods to stack-level
 * redirections and five EventHandler fields to four hooks each. A redirection reads its arguments
 * top-down from the evaluation stack, converts and frees each slot, calls the real member, and
 * leaves the stack top where the instance was. It pushes a value there only when the member
 * returns one. Every field hook casts the boxed owner to ShareSDK and reads or writes one field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
namespace ILRuntime.Runtime.Generated
{
    unsafe partial class cn_sharesdk_unity3d_ShareSDK_Binding
    {
        /// <summary>
        /// Looks each member up by name and exact parameter types. The flags cover public static
        /// and instance members declared on ShareSDK itself, not inherited ones.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(cn.sharesdk.unity3d.ShareSDK);
            // CancelAuthorize and GetAuthInfo share a single PlatformType parameter, so args is
            // rebuilt with the same type before each lookup.
            args = new Type[]{typeof(cn.sharesdk.unity3d.PlatformType)};
            method = type.GetMethod("CancelAuthorize", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, CancelAuthorize_1);
            args = new Type[]{typeof(cn.sharesdk.unity3d.PlatformType)};
            method = type.GetMethod("GetAuthInfo", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetAuthInfo_2);

            args = new Type[]{typeof(cn.sharesdk.unity3d.DevInfoSet)};
            method = type.GetMethod("Init", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Init_4);

            // Each field gets four hooks. The getter and setter take the owner as a boxed object,
            // while the binding pair moves the value directly between the field and an evaluation
            // stack slot.
            field = type.GetField("authHandler", flag);
            app.RegisterCLRFieldGetter(field, get_authHandler_0);
            app.RegisterCLRFieldSetter(field, set_authHandler_0);
            app.RegisterCLRFieldBinding(field, CopyToStack_authHandler_0, AssignFromStack_authHandler_0);
            field = type.GetField("followFriendHandler", flag);
            app.RegisterCLRFieldGetter(field, get_followFriendHandler_1);
            app.RegisterCLRFieldSetter(field, set_followFriendHandler_1);
            app.RegisterCLRFieldBinding(field, CopyToStack_followFriendHandler_1, AssignFromStack_followFriendHandler_1);
            field = type.GetField("getFriendsHandler", flag);
            app.RegisterCLRFieldGetter(field, get_getFriendsHandler_2);
            app.RegisterCLRFieldSetter(field, set_getFriendsHandler_2);
            app.RegisterCLRFieldBinding(field, CopyToStack_getFriendsHandler_2, AssignFromStack_getFriendsHandler_2);
            field = type.GetField("shareHandler", flag);
            app.RegisterCLRFieldGetter(field, get_shareHandler_3);
            app.RegisterCLRFieldSetter(field, set_shareHandler_3);
            app.RegisterCLRFieldBinding(field, CopyToStack_shareHandler_3, AssignFromStack_shareHandler_3);
            field = type.GetField("showUserHandler", flag);
            app.RegisterCLRFieldGetter(field, get_showUserHandler_4);
            app.RegisterCLRFieldSetter(field, set_showUserHandler_4);
            app.RegisterCLRFieldBinding(field, CopyToStack_showUserHandler_4, AssignFromStack_showUserHandler_4);
        }

        /// <summary>
        /// Redirection for the void instance method CancelAuthorize. The stack holds the ShareSDK
        /// instance at __esp-2 and the PlatformType argument at __esp-1.
        /// </summary>
        static StackObject* CancelAuthorize_1(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Two slots are consumed (the instance plus one argument), so the caller resumes at
            // __esp-2. For example, if __esp is slot 10, the instance is in slot 8 and the
            // returned pointer is slot 8.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            // The last argument is on top, so it is read before the instance. CheckCLRTypes turns
            // the raw stack value into the PlatformType enum before the cast.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            cn.sharesdk.unity3d.PlatformType @plat = (cn.sharesdk.unity3d.PlatformType)typeof(cn.sharesdk.unity3d.PlatformType).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is released only after its value has been copied into a local.
            __intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            cn.sharesdk.unity3d.ShareSDK instance_of_this_method = (cn.sharesdk.unity3d.ShareSDK)typeof(cn.sharesdk.unity3d.ShareSDK).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The real CLR method runs here; a null instance taken from the stack throws a
            // NullReferenceException at this call.
            instance_of_this_method.CancelAuthorize(@plat);

            // Nothing is pushed for a void method, so returning __ret pops both slots.
            return __ret;
        }

        /// <summary>
        /// Same stack layout as CancelAuthorize_1, but GetAuthInfo returns a value that must be
        /// left for the caller.
        /// </summary>
        static StackObject* GetAuthInfo_2(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            cn.sharesdk.unity3d.PlatformType @plat = (cn.sharesdk.unity3d.PlatformType)typeof(cn.sharesdk.unity3d.PlatformType).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            cn.sharesdk.unity3d.ShareSDK instance_of_this_method = (cn.sharesdk.unity3d.ShareSDK)typeof(cn.sharesdk.unity3d.ShareSDK).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetAuthInfo(@plat);

            // PushObject writes the result into the slot the instance occupied (__esp-2) and
            // returns the pointer just above it. The net effect is two slots popped and one
            // pushed, so __esp at 10 becomes 9.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Redirection for Init, whose DevInfoSet argument sits at __esp-1 above the ShareSDK
        /// instance at __esp-2.
        /// </summary>
        static StackObject* Init_4(ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, ILRuntime.CLR.Method.CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            cn.sharesdk.unity3d.DevInfoSet @config = (cn.sharesdk.unity3d.DevInfoSet)typeof(cn.sharesdk.unity3d.DevInfoSet).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            cn.sharesdk.unity3d.ShareSDK instance_of_this_method = (cn.sharesdk.unity3d.ShareSDK)typeof(cn.sharesdk.unity3d.ShareSDK).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // Init returns nothing, so, as in CancelAuthorize_1, __ret is returned and no value is
            // left on the stack.
            instance_of_this_method.Init(@config);

            return __ret;
        }


        /// <summary>
        /// Boxed-owner getter. o must be a ShareSDK or the cast throws; the field's delegate is
        /// returned as is, which may be null.
        /// </summary>
        static object get_authHandler_0(ref object o)
        {
            return ((cn.sharesdk.unity3d.ShareSDK)o).authHandler;
        }

        /// <summary>
        /// Stack form of the getter: it writes the delegate into __ret and returns the pointer past
        /// it, which becomes the interpreter's new stack top.
        /// </summary>
        static StackObject* CopyToStack_authHandler_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((cn.sharesdk.unity3d.ShareSDK)o).authHandler;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// The value is cast to ShareSDK.EventHandler, so any other delegate type throws; a null
        /// value casts to null and clears the field.
        /// </summary>
        static void set_authHandler_0(ref object o, object v)
        {
            ((cn.sharesdk.unity3d.ShareSDK)o).authHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)v;
        }

        /// <summary>
        /// Reads the new handler from the slot at ptr_of_this_method and stores it into the owner's
        /// field. o is passed by ref but is only read here.
        /// </summary>
        static StackObject* AssignFromStack_authHandler_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // CheckCLRTypes converts the raw stack object to the EventHandler type before the
            // cast.
            cn.sharesdk.unity3d.ShareSDK.EventHandler @authHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)typeof(cn.sharesdk.unity3d.ShareSDK.EventHandler).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((cn.sharesdk.unity3d.ShareSDK)o).authHandler = @authHandler;
            // Returns the same pointer it was given; this hook does not free the slot.
            return ptr_of_this_method;
        }

        /// <summary>
        /// Same four-hook pattern as authHandler, applied to followFriendHandler.
        /// </summary>
        static object get_followFriendHandler_1(ref object o)
        {
            return ((cn.sharesdk.unity3d.ShareSDK)o).followFriendHandler;
        }

        /// <summary>
        /// Writes the current followFriendHandler, possibly null, into __ret and returns the slot
        /// above it.
        /// </summary>
        static StackObject* CopyToStack_followFriendHandler_1(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((cn.sharesdk.unity3d.ShareSDK)o).followFriendHandler;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Only null or a ShareSDK.EventHandler may be assigned; any other value makes the cast
        /// throw.
        /// </summary>
        static void set_followFriendHandler_1(ref object o, object v)
        {
            ((cn.sharesdk.unity3d.ShareSDK)o).followFriendHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)v;
        }

        /// <summary>
        /// Converts the stack value at ptr_of_this_method before storing it, and returns that
        /// pointer unchanged.
        /// </summary>
        static StackObject* AssignFromStack_followFriendHandler_1(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            cn.sharesdk.unity3d.ShareSDK.EventHandler @followFriendHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)typeof(cn.sharesdk.unity3d.ShareSDK.EventHandler).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((cn.sharesdk.unity3d.ShareSDK)o).followFriendHandler = @followFriendHandler;
            return ptr_of_this_method;
        }

        /// <summary>
        /// shareHandler uses index 3 and getFriendsHandler below uses 2. Register pairs hooks by
        /// field rather than by position, so the order of the groups in this file has no effect.
        /// </summary>
        static object get_shareHandler_3(ref object o)
        {
            return ((cn.sharesdk.unity3d.ShareSDK)o).shareHandler;
        }

        /// <summary>
        /// Pushes shareHandler at __ret, with the same stack effect as the other CopyToStack hooks.
        /// </summary>
        static StackObject* CopyToStack_shareHandler_3(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((cn.sharesdk.unity3d.ShareSDK)o).shareHandler;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// The boxed owner must be a ShareSDK and the value an EventHandler or null; otherwise the
        /// casts throw.
        /// </summary>
        static void set_shareHandler_3(ref object o, object v)
        {
            ((cn.sharesdk.unity3d.ShareSDK)o).shareHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)v;
        }

        /// <summary>
        /// Converts the stack slot to EventHandler and stores it into shareHandler, leaving the
        /// pointer as given.
        /// </summary>
        static StackObject* AssignFromStack_shareHandler_3(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            cn.sharesdk.unity3d.ShareSDK.EventHandler @shareHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)typeof(cn.sharesdk.unity3d.ShareSDK.EventHandler).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((cn.sharesdk.unity3d.ShareSDK)o).shareHandler = @shareHandler;
            return ptr_of_this_method;
        }

        /// <summary>
        /// getFriendsHandler hooks follow the same shape as the other fields and are registered
        /// before shareHandler in Register.
        /// </summary>
        static object get_getFriendsHandler_2(ref object o)
        {
            return ((cn.sharesdk.unity3d.ShareSDK)o).getFriendsHandler;
        }

        /// <summary>
        /// Pushes getFriendsHandler at __ret and returns the next stack position.
        /// </summary>
        static StackObject* CopyToStack_getFriendsHandler_2(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((cn.sharesdk.unity3d.ShareSDK)o).getFriendsHandler;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Casts the boxed value to EventHandler; a null value clears the field.
        /// </summary>
        static void set_getFriendsHandler_2(ref object o, object v)
        {
            ((cn.sharesdk.unity3d.ShareSDK)o).getFriendsHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)v;
        }

        /// <summary>
        /// Converts the stack slot at ptr_of_this_method to EventHandler and writes it to
        /// getFriendsHandler.
        /// </summary>
        static StackObject* AssignFromStack_getFriendsHandler_2(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            cn.sharesdk.unity3d.ShareSDK.EventHandler @getFriendsHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)typeof(cn.sharesdk.unity3d.ShareSDK.EventHandler).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((cn.sharesdk.unity3d.ShareSDK)o).getFriendsHandler = @getFriendsHandler;
            return ptr_of_this_method;
        }

        /// <summary>
        /// Last of the five field groups, binding showUserHandler with the same pattern.
        /// </summary>
        static object get_showUserHandler_4(ref object o)
        {
            return ((cn.sharesdk.unity3d.ShareSDK)o).showUserHandler;
        }

        /// <summary>
        /// Pushes showUserHandler at __ret and returns the slot above it as the new stack top.
        /// </summary>
        static StackObject* CopyToStack_showUserHandler_4(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((cn.sharesdk.unity3d.ShareSDK)o).showUserHandler;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// Assigns showUserHandler after casting v; a null value clears the field.
        /// </summary>
        static void set_showUserHandler_4(ref object o, object v)
        {
            ((cn.sharesdk.unity3d.ShareSDK)o).showUserHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)v;
        }

        /// <summary>
        /// Stores the converted stack value into showUserHandler and, like the other
        /// AssignFromStack hooks, returns ptr_of_this_method unchanged.
        /// </summary>
        static StackObject* AssignFromStack_showUserHandler_4(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            cn.sharesdk.unity3d.ShareSDK.EventHandler @showUserHandler = (cn.sharesdk.unity3d.ShareSDK.EventHandler)typeof(cn.sharesdk.unity3d.ShareSDK.EventHandler).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((cn.sharesdk.unity3d.ShareSDK)o).showUserHandler = @showUserHandler;
            return ptr_of_this_method;
        }
    }
}
