// Stands in for ILRuntime's DelegateManager: keeps the delegate shapes and convertors it is given.
using System;
using System.Collections.Generic;

namespace ILRuntime.Runtime.Enviorment
{
    public partial class DelegateManager
    {
        HashSet<Type> delegates = new HashSet<Type>();
        Dictionary<Type, Func<Delegate, Delegate>> clrDelegates = new Dictionary<Type, Func<Delegate, Delegate>>();

        public void RegisterMethodDelegate<T1>() { delegates.Add(typeof(Action<T1>)); }
        public void RegisterMethodDelegate<T1, T2>() { delegates.Add(typeof(Action<T1, T2>)); }
        public void RegisterMethodDelegate<T1, T2, T3>() { delegates.Add(typeof(Action<T1, T2, T3>)); }
        public void RegisterMethodDelegate<T1, T2, T3, T4>() { delegates.Add(typeof(Action<T1, T2, T3, T4>)); }
        public void RegisterFunctionDelegate<TResult>() { delegates.Add(typeof(Func<TResult>)); }
        public void RegisterFunctionDelegate<T1, TResult>() { delegates.Add(typeof(Func<T1, TResult>)); }
        public void RegisterFunctionDelegate<T1, T2, TResult>() { delegates.Add(typeof(Func<T1, T2, TResult>)); }
        public void RegisterFunctionDelegate<T1, T2, T3, TResult>() { delegates.Add(typeof(Func<T1, T2, T3, TResult>)); }

        /// <summary>
        /// Any T is stored here, whatever its kind; ILRuntime throws NotSupportedException when T
        /// is not a delegate type.
        /// </summary>
        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action)
        {
            clrDelegates[typeof(T)] = action;
        }
    }
}
