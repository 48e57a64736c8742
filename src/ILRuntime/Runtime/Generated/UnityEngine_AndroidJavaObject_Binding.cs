/*
 * Redirects script calls of two generic AndroidJavaObject methods, Call and GetStatic, closed over
 * AndroidJavaObject, to native code. The targets are closed generic instances, so Register first
 * collects every public generic method definition by name. For each of the two names, it finds the
 * definition whose type arguments, return type and parameters fit, closes it with
 * MakeGenericMethod, and registers the delegate for it. Each delegate pops its arguments and the
 * instance off the interpreter stack and calls the method. It then pushes the returned
 * AndroidJavaObject, or the script object behind it when the result is a cross-binding adaptor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe class UnityEngine_AndroidJavaObject_Binding
    {
        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate Call_0 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // The instance, methodName and args fill three slots; with esp at 10, args is at 9,
            // methodName at 8 and the instance at 7, and the result overwrites slot 7.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            // The Java call arguments arrive as one object array in the top slot, not as separate
            // stack values.
            System.Object[] @args = (System.Object[])typeof(System.Object[]).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            System.String @methodName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 3);
            UnityEngine.AndroidJavaObject instance_of_this_method = (UnityEngine.AndroidJavaObject)typeof(UnityEngine.AndroidJavaObject).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The type argument fixes the result type to AndroidJavaObject; Call instances closed
            // over other types are not redirected here.
            var result_of_this_method = instance_of_this_method.Call<UnityEngine.AndroidJavaObject>(@methodName, @args);

            // An adaptor result is unwrapped so that script code receives its own object rather
            // than the wrapper.
            if (result_of_this_method is CrossBindingAdaptorType)
            {
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        });

        static ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate GetStatic_1 = new ILRuntime.Runtime.Enviorment.CLRRedirectionDelegate((__intp, __esp, __mStack, __method, isNewObj) =>
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // fieldName plus the instance make two slots, so the result is written two below esp.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 1);
            System.String @fieldName = (System.String)typeof(System.String).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILRuntime.Runtime.Intepreter.ILIntepreter.Minus(__esp, 2);
            UnityEngine.AndroidJavaObject instance_of_this_method = (UnityEngine.AndroidJavaObject)typeof(UnityEngine.AndroidJavaObject).CheckCLRTypes(ILRuntime.Runtime.Stack.StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // The static field is read through an instance, and the method is closed over
            // AndroidJavaObject, as Call is.
            var result_of_this_method = instance_of_this_method.GetStatic<UnityEngine.AndroidJavaObject>(@fieldName);

            if (result_of_this_method is CrossBindingAdaptorType)
            {
                return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, ((CrossBindingAdaptorType)result_of_this_method).ILInstance);
            }
            return ILRuntime.Runtime.Intepreter.ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        });



        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            // No BindingFlags are used here, because GetMethods with no arguments returns all
            // public methods, inherited ones included.
            MethodBase method;
            Type[] args;
            Type type = typeof(UnityEngine.AndroidJavaObject);
            // args is the list of generic type arguments used to close the method, not its
            // parameter list.
            args = new Type[] { typeof(UnityEngine.AndroidJavaObject) };
            var methods_Call = type.GetMethods();
            // Groups every generic method definition by name so that each overload family can be
            // searched on its own.
            Dictionary<string, List<System.Reflection.MethodInfo>> genericMethods = new Dictionary<string, List<System.Reflection.MethodInfo>>();
            List<System.Reflection.MethodInfo> lst = null;
            foreach (var i in methods_Call)
            {
                // Non-generic methods are skipped, since only generic definitions can be closed
                // with MakeGenericMethod.
                if (i.IsGenericMethodDefinition)
                {
                    if (!genericMethods.TryGetValue(i.Name, out lst))
                    {
                        lst = new List<MethodInfo>();
                        genericMethods[i.Name] = lst;
                    }
                    lst.Add(i);
                }
            }
            if (genericMethods.TryGetValue("Call", out lst))
            {
                foreach (var i in lst)
                {
                    // Once closed with args, a candidate must return AndroidJavaObject and take a
                    // string and an object[], which rules out other generic Call overloads.
                    if (i.MatchGenericParameters(args, typeof(UnityEngine.AndroidJavaObject), new Type[] { typeof(System.String), typeof(System.Object[]) }))
                    {
                        method = i.MakeGenericMethod(args);
                        app.RegisterCLRMethodRedirection(method, Call_0);
                        // The loop stops at the first match, so at most one closed Call is
                        // registered; if none matches, Call is left unredirected.
                        break;
                    }
                }
            }
            args = new Type[] { typeof(UnityEngine.AndroidJavaObject) };
            if (genericMethods.TryGetValue("GetStatic", out lst))
            {
                foreach (var i in lst)
                {
                    // Once closed with args, GetStatic must take only the field name string and
                    // return AndroidJavaObject.
                    if (i.MatchGenericParameters(args, typeof(UnityEngine.AndroidJavaObject), new Type[] { typeof(System.String) }))
                    {
                        method = i.MakeGenericMethod(args);
                        app.RegisterCLRMethodRedirection(method, GetStatic_1);
                        break;
                    }
                }
            }

        }
    }
}
