/*
 * Exposes the OnButtonPointer delegate field of UIPointerDown to interpreted script code through
 * four registered accessors. Two accessors read and write the field through boxed objects. The
 * other two copy it into an interpreter stack slot or assign it from one. Register finds the field
 * once by name and attaches all four.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class UIPointerDown_Binding
    {
        static object get_OnButtonPointer_0(ref object o)
        {
            return ((UIPointerDown)o).OnButtonPointer;
        }

        static StackObject* CopyToStack_OnButtonPointer_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            // The delegate stored in the field is pushed as is, so invoking it from script runs
            // the same handler that native code holds.
            var result_of_this_method = ((UIPointerDown)o).OnButtonPointer;
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_OnButtonPointer_0(ref object o, object v)
        {
            ((UIPointerDown)o).OnButtonPointer = (System.Action)v;
        }

        static StackObject* AssignFromStack_OnButtonPointer_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // The stack value is adapted to System.Action by CheckCLRTypes, and assigning it
            // replaces any earlier handler in the field rather than adding to it.
            System.Action @OnButtonPointer = (System.Action)typeof(System.Action).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((UIPointerDown)o).OnButtonPointer = @OnButtonPointer;
            return ptr_of_this_method;
        }



        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIPointerDown);
            field = type.GetField("OnButtonPointer", flag);
            app.RegisterCLRFieldGetter(field, get_OnButtonPointer_0);
            app.RegisterCLRFieldSetter(field, set_OnButtonPointer_0);
            // Registers the stack-based pair alongside the object-based getter and setter for the
            // same field.
            app.RegisterCLRFieldBinding(field, CopyToStack_OnButtonPointer_0, AssignFromStack_OnButtonPointer_0);


        }
    }
}
