/*
 * Gives interpreted script code direct access to the pages list field of UIPages without
 * reflection at run time. The getter and setter work on boxed objects, while CopyToStack and
 * AssignFromStack work directly on interpreter stack slots. Register finds the field by name and
 * attaches all four.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class UIPages_Binding
    {
        static object get_pages_0(ref object o)
        {
            return ((UIPages)o).pages;
        }

        static StackObject* CopyToStack_pages_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            // The list reference itself is pushed, so script code and native code share the same
            // List instance.
            var result_of_this_method = ((UIPages)o).pages;
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_pages_0(ref object o, object v)
        {
            ((UIPages)o).pages = (System.Collections.Generic.List<UIPage>)v;
        }

        static StackObject* AssignFromStack_pages_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // The stack value is passed through CheckCLRTypes before the cast, and the slot is not
            // freed here.
            System.Collections.Generic.List<UIPage> @pages = (System.Collections.Generic.List<UIPage>)typeof(System.Collections.Generic.List<UIPage>).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((UIPages)o).pages = @pages;
            return ptr_of_this_method;
        }



        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIPages);
            // Only a public field declared on UIPages itself matches these flags.
            field = type.GetField("pages", flag);
            app.RegisterCLRFieldGetter(field, get_pages_0);
            app.RegisterCLRFieldSetter(field, set_pages_0);
            app.RegisterCLRFieldBinding(field, CopyToStack_pages_0, AssignFromStack_pages_0);


        }
    }
}
