/*
 * Redirects three members of a host Dictionary that maps int arrays to lists of Transform: the
 * parameterless constructor, Add and GetEnumerator. Once Register has run against the AppDomain,
 * interpreted code calls these members directly instead of through reflection. Each redirect pops
 * its arguments from the interpreter stack and runs the real call; for Add and GetEnumerator, any
 * result is left in the slot where the receiver was. The keys are arrays, so the dictionary
 * compares them by reference: two separate arrays holding the same numbers are two different keys.
 */
namespace ILRuntime.Runtime.Generated
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Reflection.Emit;

    using ILRuntime.CLR.TypeSystem;
    using ILRuntime.CLR.Method;
    using ILRuntime.CLR.Utils;
    using ILRuntime.Runtime.Enviorment;
    using ILRuntime.Runtime.Intepreter;
    using ILRuntime.Runtime.Stack;
    using ILRuntime.Runtime.Generated;


    internal partial class System_Collections_Generic_Dictionary_2_Int32_Array_List_1_Transform_Binding
    {
        public static unsafe void Register( ILRuntime.Runtime.Enviorment.AppDomain app )
        {
            var mi = typeof(global::System.Collections.Generic.Dictionary<System.Int32[], global::System.Collections.Generic.List<global::UnityEngine.Transform>>);
            // DeclaredOnly limits the lookups to members declared on the dictionary type itself,
            // and each Type array picks the overload by its exact parameter list.
            BindingFlags flag  = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            {
                MethodBase mb = mi.GetMethod("Add", flag, null, new Type[]{typeof(System.Int32[]), typeof(global::System.Collections.Generic.List<global::UnityEngine.Transform>)}, null);
                app.RegisterCLRMethodRedirection(mb, Add_0);
                
            }

            {
                MethodBase mb = mi.GetMethod("GetEnumerator", flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, GetEnumerator_1);
                
            }

            {
                MethodBase mb = mi.GetConstructor(flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, Ctor_0);
                
            }
        }


        static unsafe StackObject* Add_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // The call uses three stack slots: the receiver at esp-3, the key at esp-2 and the
            // value at esp-1. Add returns nothing, so the result pointer is the receiver's slot
            // and the stack drops by three.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 3);
            // Arguments are read from the top down, last parameter first, and each slot is freed
            // as soon as its object has been taken out.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Collections.Generic.List<global::UnityEngine.Transform> @value = (System.Collections.Generic.List<global::UnityEngine.Transform>)typeof(System.Collections.Generic.List<global::UnityEngine.Transform>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            System.Int32[] key = (System.Int32[])typeof(System.Int32[]).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 3);
            System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>> instance_of_this_method = (System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>)typeof(System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // Add throws if this same array instance is already a key, or if key is null.
            instance_of_this_method.Add(key, @value);

            return __ret;
        }

        static unsafe StackObject* GetEnumerator_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Only the receiver is consumed, so the returned enumerator overwrites its slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Collections.Generic.Dictionary<int[], System.Collections.Generic.List<global::UnityEngine.Transform>> instance_of_this_method = (System.Collections.Generic.Dictionary<int[], System.Collections.Generic.List<global::UnityEngine.Transform>>)typeof(System.Collections.Generic.Dictionary<int[], System.Collections.Generic.List<global::UnityEngine.Transform>>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            var result_of_this_method = instance_of_this_method.GetEnumerator();

            // The Enumerator is a struct, so it is boxed when stored as an object; it becomes
            // invalid if the dictionary is changed before the enumeration ends.
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // No constructor arguments are popped, so the result goes at the current top.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 0);

            var dd = new System.Collections.Generic.Dictionary<int[], System.Collections.Generic.List<global::UnityEngine.Transform>>();
            return ILIntepreter.PushObject(__ret, __mStack, dd);
        }
    }
}
