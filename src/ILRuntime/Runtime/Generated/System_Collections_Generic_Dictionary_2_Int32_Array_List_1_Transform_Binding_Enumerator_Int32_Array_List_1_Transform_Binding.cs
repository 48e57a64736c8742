/*
 * Lets interpreted code read Current from the struct enumerator of a Dictionary keyed by int
 * arrays with Transform-list values. Register redirects get_Current to get_Current_0 and also
 * registers a factory for the enumerator's default value. Because the enumerator is a value type,
 * get_Current_0 works on a copy taken from the stack. WriteBackInstance then stores that copy back
 * into the managed object list, so the stored enumerator matches the one that was read.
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


    internal partial class System_Collections_Generic_Dictionary_2_Int32_Array_List_1_Transform_Binding_Enumerator_Int32_Array_List_1_Transform_Binding
    {
        public static unsafe void Register( ILRuntime.Runtime.Enviorment.AppDomain app )
        {
            var mi = typeof(global::System.Collections.Generic.Dictionary<System.Int32[], global::System.Collections.Generic.List<global::UnityEngine.Transform>>.Enumerator);
            BindingFlags flag  = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
            {
                MethodBase mb = mi.GetMethod("get_Current", flag, null, new Type[]{}, null);
                app.RegisterCLRMethodRedirection(mb, get_Current_0);
                
            }

            // The factory yields a zeroed enumerator that is not tied to any dictionary.
            app.RegisterCLRCreateDefaultInstance(mi, () => default(System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>.Enumerator));
        }



        static unsafe StackObject* get_Current_0(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            ILRuntime.Runtime.Stack.StackObject* ptr_of_this_method;
            ILRuntime.Runtime.Stack.StackObject* __ret = ILIntepreter.Minus(__esp, 1);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            // The receiver slot may hold a reference to where the struct lives rather than the
            // struct itself, so it is resolved before the value is read.
            ptr_of_this_method = ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>.Enumerator instance_of_this_method = (System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>.Enumerator)typeof(System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>.Enumerator).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));

            var result_of_this_method = instance_of_this_method.Current;
            // The pointer is reset to the receiver slot because the line above replaced it with
            // the resolved address; WriteBackInstance resolves it again itself.
            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            WriteBackInstance(__domain, ptr_of_this_method, __mStack, ref instance_of_this_method);
            __intp.Free(ptr_of_this_method);

            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method);
        }

        static unsafe void WriteBackInstance(ILRuntime.Runtime.Enviorment.AppDomain __domain, StackObject* ptr_of_this_method, IList<object> __mStack, ref System.Collections.Generic.Dictionary<System.Int32[], System.Collections.Generic.List<global::UnityEngine.Transform>>.Enumerator instance_of_this_method)
        {
            ptr_of_this_method = ILIntepreter.GetObjectAndResolveReference(ptr_of_this_method);
            // Only a slot that holds a managed object index is written back; for any other slot
            // type the copy is dropped.
            if (ptr_of_this_method->ObjectType == ObjectTypes.Object)
                __mStack[ptr_of_this_method->Value] = instance_of_this_method;
        }
    }
}
