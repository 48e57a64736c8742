/*
 * Exposes the three drag callbacks of EventDragListener to the interpreter. Register resolves each
 * field by name and registers four routines for it: a boxed getter, a boxed setter, and two stack
 * routines. One stack routine pushes the current delegate onto the interpreter stack, and the
 * other reads a value from a stack slot and stores it into the field. All three fields share the
 * PointerEvent delegate type, so the routines differ only in which field they touch.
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
    unsafe class EventDragListener_Binding
    {
        /// <summary>
        /// Delegate slots are declared in groups of four per field, in the order getter, setter,
        /// copy-to-stack and assign-from-stack.
        /// </summary>
        static CLRFieldGetterDelegate onBeginDragGetter;
        static CLRFieldSetterDelegate onBeginDragSetter;
        static CLRFieldBindingDelegate onBeginDragCopyToStack;
        static CLRFieldBindingDelegate onBeginDragAssignFromStack;
        static CLRFieldGetterDelegate onDragGetter;
        static CLRFieldSetterDelegate onDragSetter;
        static CLRFieldBindingDelegate onDragCopyToStack;
        static CLRFieldBindingDelegate onDragAssignFromStack;
        static CLRFieldGetterDelegate onEndDragGetter;
        static CLRFieldSetterDelegate onEndDragSetter;
        static CLRFieldBindingDelegate onEndDragCopyToStack;
        static CLRFieldBindingDelegate onEndDragAssignFromStack;


        public EventDragListener_Binding()
        {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
            FieldInfo field;
            Type[] args;
            Type type = typeof(EventDragListener);
            // Each GetField result is used for three registrations before the next lookup
            // overwrites the variable, so the lookup must stay first in its group.
            field = type.GetField("onBeginDrag", flag);
            app.RegisterCLRFieldGetter(field, get_onBeginDrag_0);
            app.RegisterCLRFieldSetter(field, set_onBeginDrag_0);
            // The stack binding lets the interpreter move the delegate directly between the field
            // and a stack slot, without going through the boxed getter and setter.
            app.RegisterCLRFieldBinding(field, CopyToStack_onBeginDrag_0, AssignFromStack_onBeginDrag_0);
            field = type.GetField("onDrag", flag);
            app.RegisterCLRFieldGetter(field, get_onDrag_1);
            app.RegisterCLRFieldSetter(field, set_onDrag_1);
            app.RegisterCLRFieldBinding(field, CopyToStack_onDrag_1, AssignFromStack_onDrag_1);
            field = type.GetField("onEndDrag", flag);
            app.RegisterCLRFieldGetter(field, get_onEndDrag_2);
            app.RegisterCLRFieldSetter(field, set_onEndDrag_2);
            app.RegisterCLRFieldBinding(field, CopyToStack_onEndDrag_2, AssignFromStack_onEndDrag_2);


        }



        static object get_onBeginDrag_0(ref object o)
        {
            return ((EventDragListener)o).onBeginDrag;
        }
        /// <summary>
        /// Pushes the field's current delegate at __ret. The pointer that PushObject returns tells
        /// the caller where the stack now ends.
        /// </summary>
        static unsafe StackObject* CopyToStack_onBeginDrag_0(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((EventDragListener)o).onBeginDrag;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// This is a reference cast, so null clears the callback, and any object that is not a
        /// PointerEvent makes the cast throw.
        /// </summary>
        static void set_onBeginDrag_0(ref object o, object v)
        {
            ((EventDragListener)o).onBeginDrag = (EventDragListener.PointerEvent)v;
        }
        /// <summary>
        /// Converts the stack value with StackObject.ToObject, which needs both the app domain and
        /// the managed object list. The value then passes through CheckCLRTypes for PointerEvent
        /// before the cast and the store.
        /// </summary>
        static unsafe StackObject* AssignFromStack_onBeginDrag_0(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            var result_of_this_method = (EventDragListener.PointerEvent)typeof(EventDragListener.PointerEvent).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((EventDragListener)o).onBeginDrag = result_of_this_method;
            return ptr_of_this_method;
        }

        static object get_onDrag_1(ref object o)
        {
            return ((EventDragListener)o).onDrag;
        }
        /// <summary>
        /// Works like the onBeginDrag push routine but reads onDrag instead.
        /// </summary>
        static unsafe StackObject* CopyToStack_onDrag_1(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((EventDragListener)o).onDrag;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_onDrag_1(ref object o, object v)
        {
            ((EventDragListener)o).onDrag = (EventDragListener.PointerEvent)v;
        }
        /// <summary>
        /// Mirrors the onBeginDrag assign routine: the slot is read but not freed here, and the
        /// same pointer is handed back.
        /// </summary>
        static unsafe StackObject* AssignFromStack_onDrag_1(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            var result_of_this_method = (EventDragListener.PointerEvent)typeof(EventDragListener.PointerEvent).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((EventDragListener)o).onDrag = result_of_this_method;
            return ptr_of_this_method;
        }

        static object get_onEndDrag_2(ref object o)
        {
            return ((EventDragListener)o).onEndDrag;
        }
        /// <summary>
        /// Pushes onEndDrag the same way as the other two copy routines.
        /// </summary>
        static unsafe StackObject* CopyToStack_onEndDrag_2(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((EventDragListener)o).onEndDrag;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_onEndDrag_2(ref object o, object v)
        {
            ((EventDragListener)o).onEndDrag = (EventDragListener.PointerEvent)v;
        }
        /// <summary>
        /// The last of the three assign routines; like the others, it returns ptr_of_this_method
        /// untouched.
        /// </summary>
        static unsafe StackObject* AssignFromStack_onEndDrag_2(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            var result_of_this_method = (EventDragListener.PointerEvent)typeof(EventDragListener.PointerEvent).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((EventDragListener)o).onEndDrag = result_of_this_method;
            return ptr_of_this_method;
        }


    }
}
