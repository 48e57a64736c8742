/*
 * Binds ExceptionShell for interpreted code. Its two instance fields, an inner exception and a
 * state string, each get boxed accessors and stack routines. Its constructor taking a string and
 * an exception is redirected to Ctor_0. When interpreted code creates an ExceptionShell, Ctor_0
 * reads both arguments off the interpreter stack and frees their slots. It then builds the object
 * and pushes it back in place of the arguments.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class ExceptionShell_Binding
    {
        static CLRFieldGetterDelegate innerGetter;
        static CLRFieldSetterDelegate innerSetter;
        static CLRFieldBindingDelegate innerCopyToStack;
        static CLRFieldBindingDelegate innerAssignFromStack;
        static CLRFieldGetterDelegate stateGetter;
        static CLRFieldSetterDelegate stateSetter;
        static CLRFieldBindingDelegate stateCopyToStack;
        static CLRFieldBindingDelegate stateAssignFromStack;
        static CLRRedirectionDelegate ctorRedirection;
        public ExceptionShell_Binding()
        {
        }
        public static unsafe void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags flag = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance;
            MethodBase method;
            FieldInfo field;
            Type[] args;
            Type type = typeof(ExceptionShell);
            field = type.GetField("inner", flag);
            app.RegisterCLRFieldGetter(field, get_inner_0);
            app.RegisterCLRFieldSetter(field, set_inner_0);
            app.RegisterCLRFieldBinding(field, CopyToStack_inner_0, AssignFromStack_inner_0);
            field = type.GetField("state", flag);
            app.RegisterCLRFieldGetter(field, get_state_1);
            app.RegisterCLRFieldSetter(field, set_state_1);
            app.RegisterCLRFieldBinding(field, CopyToStack_state_1, AssignFromStack_state_1);
            // The argument types must be listed in the constructor's order, string then Exception,
            // for GetConstructor to match it.
            args = new Type[]{typeof(System.String), typeof(System.Exception)};
            method = type.GetConstructor(flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, Ctor_0);

        }


        static object get_inner_0(ref object o)
        {
            return ((ExceptionShell)o).inner;
        }
        static unsafe StackObject* CopyToStack_inner_0(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((ExceptionShell)o).inner;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static void set_inner_0(ref object o, object v)
        {
            ((ExceptionShell)o).inner = (System.Exception)v;
        }
        static unsafe StackObject* AssignFromStack_inner_0(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // CheckCLRTypes for System.Exception runs before the cast, and a resulting value that
            // is not an Exception makes the cast throw.
            var result_of_this_method = (System.Exception)typeof(System.Exception).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((ExceptionShell)o).inner = result_of_this_method;
            return ptr_of_this_method;
        }

        static object get_state_1(ref object o)
        {
            return ((ExceptionShell)o).state;
        }
        static unsafe StackObject* CopyToStack_state_1(ref object o, ILIntepreter __intp, StackObject* __ret, IList<object> __mStack)
        {
            var result_of_this_method = ((ExceptionShell)o).state;
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        /// <summary>
        /// This is a reference cast, so a null state string is accepted and stored as null.
        /// </summary>
        static void set_state_1(ref object o, object v)
        {
            ((ExceptionShell)o).state = (System.String)v;
        }
        static unsafe StackObject* AssignFromStack_state_1(ref object o, ILIntepreter __intp, StackObject* ptr_of_this_method, IList<object> __mStack)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            var result_of_this_method = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            ((ExceptionShell)o).state = result_of_this_method;
            return ptr_of_this_method;
        }


        /// <summary>
        /// The two arguments sit on the stack in declaration order, so with esp one past the top,
        /// state is at esp-2 and exception at esp-1. The result slot __ret is also esp-2. After the
        /// call, the two argument slots collapse into one slot that holds the new object.
        /// </summary>
        static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The topmost slot holds the last argument, the Exception, so it is read first.
            System.Exception exception = (System.Exception)typeof(System.Exception).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // Each argument slot is freed right after its value is copied out, before __ret is
            // reused for the result.
            __intp.Free(ptr_of_this_method);

            // The second slot down holds the first argument, the state string.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.String state = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // Passes the arguments back in constructor order, state first, even though they were
            // read in reverse.
            var result_of_this_method = new ExceptionShell(state, exception);

            // The new object overwrites the state slot at __ret, and the pointer that PushObject
            // returns is where the interpreter continues from.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }


    }
}
