/*
 * Gives interpreted code host-side access to a Dictionary from int to Dbase. The parameterless
 * constructor, the Keys and Values properties and GetEnumerator are each redirected to a static
 * method that runs the real member. Register wires them up by looking up each member by name with
 * an empty parameter list. Each instance redirect takes the receiver from the top slot, frees it,
 * calls the member and pushes the result back into that same slot, so the stack height stays the
 * same.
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


    internal partial class System_Collections_Generic_Dictionary_2_Int32_Dbase_Binding
    {
        /// <summary>
        /// Int32 to Dbase map. It exposes Keys, Values and enumeration.
        /// </summary>
        public static unsafe void Register( ILRuntime.Runtime.Enviorment.AppDomain app )
        {
            var mi = typeof(global::System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>);
            BindingFlags flag  = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            {
                // Properties are looked up through their getter names, because the redirection is
                // keyed on methods.
                MethodBase mb = mi.GetMethod("get_Keys", flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, get_Keys_3);
                
            }

            {
                MethodBase mb = mi.GetMethod("get_Values", flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, get_Values_4);
                
            }

            {
                MethodBase mb = mi.GetMethod("GetEnumerator", flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, GetEnumerator_5);
                
            }

            {
                // Only the parameterless constructor is matched; a script that uses a capacity or
                // comparer overload is not covered by this redirect.
                MethodBase mb = mi.GetConstructor(flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, Ctor_0);
                
            }

        }

        static unsafe StackObject* get_Keys_3(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            // Keys takes only the receiver as an argument, so the result replaces it in the one
            // consumed slot.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase> instance_of_this_method = (System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>)typeof(System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            // The slot is freed before the call because the receiver object has already been taken
            // out of it.
            __intp.Free(ptr_of_this_method);


            // Keys is a live view over the dictionary, not a copy: keys added or removed later
            // show up in it.
            var result_of_this_method = instance_of_this_method.Keys;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static unsafe StackObject* get_Values_4(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase> instance_of_this_method = (System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>)typeof(System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // Like Keys, Values is a live view, so a Dbase added after this call is seen when the
            // collection is enumerated.
            var result_of_this_method = instance_of_this_method.Values;

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static unsafe StackObject* GetEnumerator_5(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase> instance_of_this_method = (System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>)typeof(System.Collections.Generic.Dictionary<System.Int32, global::Mars.Core.Dbase>).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);


            // The struct Enumerator is boxed when pushed; changing the dictionary afterwards makes
            // its next MoveNext throw.
            var result_of_this_method = instance_of_this_method.GetEnumerator();

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static unsafe StackObject* Ctor_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            // No arguments are taken, so the result pointer is the current top.
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 0);

            var dd = new System.Collections.Generic.Dictionary<int, global::Mars.Core.Dbase>();
            // The new dictionary is empty and is kept in the managed object list, which the pushed
            // slot refers to.
            return ILIntepreter.PushObject(__ret, __mStack, dd);
        }
    }
}
