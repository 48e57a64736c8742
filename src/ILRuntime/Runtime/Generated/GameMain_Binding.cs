/*
 * Connects interpreted script code to the host `GameMain` class by registering static handlers
 * that run in place of reflection when scripts call its members. `Register` finds each public
 * member by name and exact parameter types and maps it to a handler. The `LoadSceneArgs` field
 * gets getter, setter and stack copy/assign bindings. Each method handler reads arguments off the
 * interpreter stack from the top (last argument) downward, with the instance in the deepest slot.
 * It frees each slot after reading it, calls the real member and returns the stack pointer for the
 * caller to continue from.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using Mars.Core;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

namespace ILRuntime.Runtime.Generated
{
    internal unsafe class GameMain_Binding
    {
        public static void Register(AppDomain app)
        {
            // `DeclaredOnly` limits lookups to members declared on `GameMain` itself, so anything
            // inherited from a base class is not matched here.
            BindingFlags flag = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(GameMain);

            args = new Type[] { typeof(Action) };
            // Events and properties are looked up through their accessor methods, which C# names
            // `add_`, `remove_` and `get_` plus the member name.
            method = type.GetMethod("add_OnGUIEvents", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, add_OnGUIEvents_0);

            args = new Type[] { };
            method = type.GetMethod("get_I", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, get_I_1);

            args = new Type[] { };
            method = type.GetMethod("HideFps", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, HideFps_2);

            // The parameter types must match the declaration exactly, because `GetMethod` with a
            // type array does not match other overloads.
            args = new Type[] { typeof(string), typeof(Dbase) };
            method = type.GetMethod("LoadScene", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, LoadScene_3);

            args = new Type[] { typeof(Action) };
            method = type.GetMethod("remove_OnGUIEvents", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, remove_OnGUIEvents_4);

            args = new Type[] { };
            method = type.GetMethod("ShowFps", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, ShowFps_5);

            args = new Type[] { typeof(string), typeof(string) };
            method = type.GetMethod("StartBuyly", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, StartBuyly_6);

            // A field has no method to redirect, so it is registered with boxed get/set delegates
            // and with the stack-based copy/assign pair.
            field = type.GetField("LoadSceneArgs", flag);
            app.RegisterCLRFieldGetter(field, get_LoadSceneArgs_0);
            app.RegisterCLRFieldSetter(field, set_LoadSceneArgs_0);
            app.RegisterCLRFieldBinding(field, CopyToStack_LoadSceneArgs_0, AssignFromStack_LoadSceneArgs_0);
        }

        static StackObject* add_OnGUIEvents_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ptr;
            // Two slots are consumed, the instance and the handler. The event accessor returns
            // nothing, so the result pointer is the instance slot. For example, with `__esp` at
            // slot 10, the handler is at 9, the instance at 8, and 8 is returned.
            StackObject* ret = ILIntepreter.Minus(__esp, 2);

            ptr = ILIntepreter.Minus(__esp, 1);
            // `CheckCLRTypes` converts the interpreter's stored object into the CLR type the real
            // member expects before the cast.
            Action handler = (Action)typeof(Action).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            ptr = ILIntepreter.Minus(__esp, 2);
            GameMain instance = (GameMain)typeof(GameMain).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            instance.OnGUIEvents += handler;
            return ret;
        }

        static StackObject* get_I_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            // The static getter takes no arguments, so nothing is popped and the result is written
            // at the current top.
            StackObject* ret = ILIntepreter.Minus(__esp, 0);

            GameMain result = GameMain.I;
            object resultObject = result;
            // When the singleton is a cross-binding adaptor, the wrapped script instance is pushed
            // instead, so script code receives its own object rather than the adaptor.
            if (resultObject is CrossBindingAdaptorType)
            {
                return ILIntepreter.PushObject(ret, __mStack, ((CrossBindingAdaptorType)resultObject).ILInstance, false);
            }
            return ILIntepreter.PushObject(ret, __mStack, result, false);
        }

        static StackObject* HideFps_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ptr;
            // Only the instance occupies the stack, so one slot is released and nothing is pushed
            // back.
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            ptr = ILIntepreter.Minus(__esp, 1);
            GameMain instance = (GameMain)typeof(GameMain).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            instance.HideFps();
            return ret;
        }

        static StackObject* LoadScene_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ptr;
            // Three slots are consumed here: the instance, the scene name and the `Dbase`
            // argument.
            StackObject* ret = ILIntepreter.Minus(__esp, 3);

            // The last declared parameter sits on top of the stack, so it is read first.
            ptr = ILIntepreter.Minus(__esp, 1);
            Dbase dbase = (Dbase)typeof(Dbase).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            ptr = ILIntepreter.Minus(__esp, 2);
            string loadingScene = (string)typeof(string).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            ptr = ILIntepreter.Minus(__esp, 3);
            GameMain instance = (GameMain)typeof(GameMain).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            instance.LoadScene(loadingScene, dbase);
            return ret;
        }

        static StackObject* remove_OnGUIEvents_4(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ptr;
            StackObject* ret = ILIntepreter.Minus(__esp, 2);

            ptr = ILIntepreter.Minus(__esp, 1);
            Action handler = (Action)typeof(Action).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            ptr = ILIntepreter.Minus(__esp, 2);
            GameMain instance = (GameMain)typeof(GameMain).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            // Removing a delegate that was never added leaves the event unchanged, following
            // normal C# event semantics.
            instance.OnGUIEvents -= handler;
            return ret;
        }

        static StackObject* ShowFps_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ptr;
            StackObject* ret = ILIntepreter.Minus(__esp, 1);

            ptr = ILIntepreter.Minus(__esp, 1);
            GameMain instance = (GameMain)typeof(GameMain).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            instance.ShowFps();
            return ret;
        }

        static StackObject* StartBuyly_6(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            AppDomain domain = __intp.AppDomain;
            StackObject* ptr;
            // Slot order mirrors the script-side call StartBuyly(localVersion, remoteVersion):
            // remoteVersion was pushed last, so it is at __esp-1 and localVersion at __esp-2.
            StackObject* ret = ILIntepreter.Minus(__esp, 3);

            ptr = ILIntepreter.Minus(__esp, 1);
            string remoteVersion = (string)typeof(string).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            ptr = ILIntepreter.Minus(__esp, 2);
            string localVersion = (string)typeof(string).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            ptr = ILIntepreter.Minus(__esp, 3);
            GameMain instance = (GameMain)typeof(GameMain).CheckCLRTypes(StackObject.ToObject(ptr, domain, __mStack));
            __intp.Free(ptr);

            // Arguments are passed back in declaration order even though they were read in
            // reverse.
            instance.StartBuyly(localVersion, remoteVersion);
            return ret;
        }

        /// <summary>
        /// Serves the boxed getter path. Casting `o` throws if the object is not a `GameMain`.
        /// </summary>
        static object get_LoadSceneArgs_0(ref object o)
        {
            return ((GameMain)o).LoadSceneArgs;
        }

        /// <summary>
        /// Unlike the boxed getter, this writes the value straight into the interpreter slot at
        /// `__ret` and returns the pointer `PushObject` gives back.
        /// </summary>
        static StackObject* CopyToStack_LoadSceneArgs_0(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            Dbase result = ((GameMain)o).LoadSceneArgs;
            return ILIntepreter.PushObject(__ret, __mStack, result, false);
        }

        /// <summary>
        /// A non-null value of another type makes this cast throw, while null is stored as is.
        /// </summary>
        static void set_LoadSceneArgs_0(ref object o, object v)
        {
            ((GameMain)o).LoadSceneArgs = (Dbase)v;
        }

        /// <summary>
        /// The new value is read from the slot the interpreter supplies and converted with
        /// `CheckCLRTypes`. The same pointer is returned unchanged.
        /// </summary>
        static StackObject* AssignFromStack_LoadSceneArgs_0(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            AppDomain domain = __intp.AppDomain;
            Dbase value = (Dbase)typeof(Dbase).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, __mStack));
            ((GameMain)o).LoadSceneArgs = value;
            return ptr_of_this_method;
        }
    }
}
