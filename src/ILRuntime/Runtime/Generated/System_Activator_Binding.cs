/*
 * Redirects two System.Activator.CreateInstance overloads for scripts: the generic CreateInstance
 * specialised for List<ILTypeInstance>, and the non-generic CreateInstance(Type). Register first
 * indexes Activator's public generic method definitions by name. This is needed because the
 * generic overload must be found among those definitions and closed with MakeGenericMethod before
 * it can be registered. Each handler builds the object through Activator and pushes it onto the
 * interpreter stack at a slot computed from esp.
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
    unsafe class System_Activator_Binding
    {
        public System_Activator_Binding()
        {
        }

        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            System.Reflection.BindingFlags bindingFlags = (System.Reflection.BindingFlags)(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly);
            System.Reflection.MethodBase methodBase = null;
            System.Type[] types = null;
            System.Type realClass = typeof(System.Activator);
            // Maps each method name to all of its generic method definitions, since one name can
            // have several overloads.
            Dictionary<string, List<MethodInfo>> dictGenericMethods = new Dictionary<string, List<MethodInfo>>();
            List<MethodInfo> l = null;

            foreach (var i in realClass.GetMethods())
            {
                if (i.IsGenericMethodDefinition)
                {
                    // The first definition found for a name creates that name's list; later
                    // definitions with the same name are appended to it.
                    if (!dictGenericMethods.TryGetValue(i.Name, out l))
                    {
                        l = new List<MethodInfo>();
                        dictGenericMethods[i.Name] = l;
                    }

                    l.Add(i);
                }
            }

            types = new System.Type[] { typeof(System.Collections.Generic.List<ILRuntime.Runtime.Intepreter.ILTypeInstance>) };

            List<MethodInfo> arr;
            if (dictGenericMethods.TryGetValue("CreateInstance", out arr))
            {
                foreach (var j in arr)
                {
                    // A definition qualifies when it fits one type argument, has
                    // List<ILTypeInstance> as its return type and takes no parameters. The break
                    // below stops at the first match, so only one overload is registered.
                    if (j.MatchGenericParameters(types, typeof(System.Collections.Generic.List<ILRuntime.Runtime.Intepreter.ILTypeInstance>), new Type[] { }))
                    {
                        methodBase = j.MakeGenericMethod(types);
                        app.RegisterCLRMethodRedirection(methodBase, CreateInstance_0);
                        break;
                    }
                }
            }

            // The non-generic overload is an ordinary method, so GetMethod with a single Type
            // parameter finds it directly.
            types = new System.Type[] { typeof(System.Type) };
            methodBase = realClass.GetMethod("CreateInstance", bindingFlags, null, types, null);
            app.RegisterCLRMethodRedirection(methodBase, CreateInstance_1);
        }

        static unsafe StackObject* CreateInstance_0(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            // The generic overload takes no stack arguments, so ret is esp itself. The new list is
            // pushed above the current top, growing the stack by one slot.
            StackObject* ret = ILIntepreter.Minus(esp, 0);
            System.Collections.Generic.List<ILRuntime.Runtime.Intepreter.ILTypeInstance> result_of_this_method = System.Activator.CreateInstance<System.Collections.Generic.List<ILRuntime.Runtime.Intepreter.ILTypeInstance>>();

            return ILIntepreter.PushObject(ret, mStack, result_of_this_method);
        }

        static unsafe StackObject* CreateInstance_1(ILRuntime.Runtime.Intepreter.ILIntepreter intp, StackObject* esp, IList<object> mStack, ILRuntime.CLR.Method.CLRMethod method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain domain = intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The Type argument sits at esp-1, and the created object is written into that same
            // slot after the argument slot is freed.
            StackObject* ret = ILIntepreter.Minus(esp, 1);
            ptr_of_this_method = ILIntepreter.Minus(esp, 1);
            System.Type type = (System.Type)typeof(System.Type).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, domain, mStack));
            intp.Free(ptr_of_this_method);

            var result_of_this_method = System.Activator.CreateInstance(type);

            object resultOfThisMethod = result_of_this_method;
            // When the created CLR object is a cross-binding adaptor, the script-side instance it
            // wraps is pushed instead, so script code gets back its own object.
            if (resultOfThisMethod is CrossBindingAdaptorType)
            {
                return ILIntepreter.PushObject(ret, mStack, ((CrossBindingAdaptorType)resultOfThisMethod).ILInstance, true);
            }
            return ILIntepreter.PushObject(ret, mStack, result_of_this_method, true);
        }
    }
}
