/*
 * Binds two instance fields of EventPointerListener for interpreted code: a bool flag and the
 * click callback. Register gives both fields a boxed getter and setter. Only the click callback
 * also gets a stack binding, which pushes the delegate onto an interpreter stack slot or stores it
 * from one.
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
    unsafe partial class EventPointerListener_Binding
    {
        static CLRFieldGetterDelegate ignoreDragginClickGetter;
        static CLRFieldSetterDelegate ignoreDragginClickSetter;
        static CLRFieldBindingDelegate ignoreDragginClickCopyToStack;
        static CLRFieldBindingDelegate ignoreDragginClickAssignFromStack;
        static CLRFieldGetterDelegate onPointerClickGetter;
        static CLRFieldSetterDelegate onPointerClickSetter;
        static CLRFieldBindingDelegate onPointerClickCopyToStack;
        static CLRFieldBindingDelegate onPointerClickAssignFromStack;
        public EventPointerListener_Binding()
        {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // Instance must be in the flags because both fields are instance members; without it,
            // GetField would not find them.
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
            FieldInfo field;
            Type[] args;
            Type type = typeof(EventPointerListener);
            // The flag gets no stack binding, so interpreted reads and writes go through the boxed
            // getter and setter, and each read boxes the bool.
            field = type.GetField("ignoreDragginClick", flag);
            app.RegisterCLRFieldGetter(field, get_ignoreDragginClick_0);
            app.RegisterCLRFieldSetter(field, set_ignoreDragginClick_0);
            field = type.GetField("onPointerClick", flag);
            app.RegisterCLRFieldGetter(field, get_onPointerClick_1);
            app.RegisterCLRFieldSetter(field, set_onPointerClick_1);
            app.RegisterCLRFieldBinding(field, CopyToStack_onPointerClick_1, AssignFromStack_onPointerClick_1);


        }



        static object get_ignoreDragginClick_0(ref object o)
        {
            return ((EventPointerListener)o).ignoreDragginClick;
        }

        /// <summary>
        /// The unboxing cast accepts only a boxed bool; null or any other boxed type throws.
        /// </summary>
        static void set_ignoreDragginClick_0(ref object o, object v)
        {
            ((EventPointerListener)o).ignoreDragginClick = (System.Boolean)v;
        }

        static object get_onPointerClick_1(ref object o)
        {
            return ((EventPointerListener)o).onPointerClick;
        }
        /// <summary>
        /// Pushes the click delegate at __ret and returns the pointer that PushObject gives back.
        /// </summary>
        static unsafe StackObject* CopyToStack_onPointerClick_1(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((EventPointerListener)o).onPointerClick;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// This is a reference cast: assigning null removes the callback, and a value that is not a
        /// PointerEvent throws.
        /// </summary>
        static void set_onPointerClick_1(ref object o, object v)
        {
            ((EventPointerListener)o).onPointerClick = (EventPointerListener.PointerEvent)v;
        }
        /// <summary>
        /// Reads the slot via ToObject, converts it with CheckCLRTypes for PointerEvent, then casts
        /// and stores it. It returns the same pointer it was given.
        /// </summary>
        static unsafe StackObject* AssignFromStack_onPointerClick_1(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            var result_of_this_method = (EventPointerListener.PointerEvent)typeof(EventPointerListener.PointerEvent).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((EventPointerListener)o).onPointerClick = result_of_this_method;
            return ptr_of_this_method;
        }


    }
}
