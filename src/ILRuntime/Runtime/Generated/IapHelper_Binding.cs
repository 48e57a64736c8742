/*
 * Registers the redirections for IapHelper's GetProduct(string) and PurchaseFinish(Product), where
 * Product is Unity IAP's type. Each one pops the argument and then the instance off the
 * interpreter stack, frees both slots and calls the real method. GetProduct pushes its result;
 * PurchaseFinish pushes nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;

namespace ILRuntime.Runtime.Generated
{
    unsafe partial class IapHelper_Binding
    {
        /// <summary>
        /// Redirects GetProduct and PurchaseFinish so purchase flow can be driven
        /// from script code.
        /// </summary>
        public static void Register(ILRuntime.Runtime.Enviorment.AppDomain app)
        {
            BindingFlags flag = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            MethodBase method;
            Type[] args;
            Type type = typeof(global::IapHelper);
            // The args array must match the parameter types exactly for GetMethod to find the
            // overload.
            args = new Type[]{typeof(System.String)};
            method = type.GetMethod("GetProduct", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, GetProduct_1);
            args = new Type[]{typeof(UnityEngine.Purchasing.Product)};
            method = type.GetMethod("PurchaseFinish", flag, null, args, null);
            app.RegisterCLRMethodRedirection(method, PurchaseFinish_2);
        }


        static StackObject* GetProduct_1(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // The productId is at the top minus one and the instance at the top minus two; the
            // product found overwrites the instance slot.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            System.String @productId = (System.String)typeof(System.String).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            global::IapHelper instance_of_this_method = (global::IapHelper)typeof(global::IapHelper).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            var result_of_this_method = instance_of_this_method.GetProduct(@productId);
            return ILIntepreter.PushObject(__ret, __mStack, result_of_this_method, false);
        }

        static StackObject* PurchaseFinish_2(ILIntepreter __intp, StackObject* __esp, IList<object> __mStack, CLRMethod __method, bool isNewObj)
        {
            ILRuntime.Runtime.Enviorment.AppDomain __domain = __intp.AppDomain;
            StackObject* ptr_of_this_method;
            // PurchaseFinish returns nothing, yet __ret is still two slots down, because both
            // argument slots are consumed.
            StackObject* __ret = ILIntepreter.Minus(__esp, 2);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 1);
            UnityEngine.Purchasing.Product @product = (UnityEngine.Purchasing.Product)typeof(UnityEngine.Purchasing.Product).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            ptr_of_this_method = ILIntepreter.Minus(__esp, 2);
            global::IapHelper instance_of_this_method = (global::IapHelper)typeof(global::IapHelper).CheckCLRTypes(StackObject.ToObject(ptr_of_this_method, __domain, __mStack));
            __intp.Free(ptr_of_this_method);

            // An exception thrown by PurchaseFinish passes out through this function to the
            // interpreter.
            instance_of_this_method.PurchaseFinish(@product);

            // Returning __ret with nothing pushed leaves the stack two slots lower, as a void call
            // with two stack arguments should.
            return __ret;
        }

    }
}
