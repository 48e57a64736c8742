/*
 * Lets interpreted script code call UIPage.SetDefault and read or write its onValueChanged field
 * without going through reflection at run time. Register looks each member up by reflection once.
 * It hands the interpreter a redirection delegate for the method and four accessors for the field,
 * and the interpreter calls these delegates when script code uses those members. These fast paths
 * exist only after Register has been called on the AppDomain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class UIPage_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate SetDefault_0 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // The method uses one stack slot, the instance, so the return pointer is one below the
            // top; with no return value, returning it simply pops the instance.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The top slot holds the UIPage the call was made on; it is converted to a CLR object,
            // and the slot is freed before the call runs.
            UIPage instance_of_this_method = (UIPage)typeof(UIPage).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            instance_of_this_method.SetDefault();

            return __ret;
        });

        /// <summary>
        /// Object-based getter, used when the field is read through a boxed reference rather than
        /// from an interpreter stack slot.
        /// </summary>
        static object get_onValueChanged_0(ref object o)
        {
            return ((UIPage)o).onValueChanged;
        }

        /// <summary>
        /// Stack-based read: writes the ToggleEvent into the slot at __ret and returns the pointer
        /// that PushObject gives back.
        /// </summary>
        static StackObject* CopyToStack_onValueChanged_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((UIPage)o).onValueChanged;
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_onValueChanged_0(ref object o, object v)
        {
            ((UIPage)o).onValueChanged = (UnityEngine.UI.Toggle.ToggleEvent)v;
        }

        /// <summary>
        /// Stack-based write: the new value is read from the slot at ptr_of_this_method, and that
        /// pointer is returned unchanged without the slot being freed here.
        /// </summary>
        static StackObject* AssignFromStack_onValueChanged_0(ref object o, ILRuntime.Runtime.Intepreter.ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            UnityEngine.UI.Toggle.ToggleEvent @onValueChanged = (UnityEngine.UI.Toggle.ToggleEvent)typeof(UnityEngine.UI.Toggle.ToggleEvent).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((UIPage)o).onValueChanged = @onValueChanged;
            return ptr_of_this_method;
        }



        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // DeclaredOnly limits lookups to public members declared on UIPage itself, so
            // inherited members are not found.
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(UIPage);
            args = new Type[] { };
            method = type.GetMethod("SetDefault", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, SetDefault_0);

            field = type.GetField("onValueChanged", flag);
            app.RegisterCLRFieldGetter(field, get_onValueChanged_0);
            app.RegisterCLRFieldSetter(field, set_onValueChanged_0);
            // The field gets both the object-based getter and setter and the stack-based copy and
            // assign pair.
            app.RegisterCLRFieldBinding(field, CopyToStack_onValueChanged_0, AssignFromStack_onValueChanged_0);


        }
    }
}
