// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract partial class UnityEventBase
    {
        protected readonly List<System.Delegate> m_Calls = new List<System.Delegate>();

        protected void Add(System.Delegate call)
        {
            m_Calls.Add(call);
        }

        protected void Remove(System.Delegate call)
        {
            m_Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        // Listeners added or removed while invoking take effect from the next Invoke, as in Unity.
        protected System.Delegate[] PrepareInvoke()
        {
            return m_Calls.ToArray();
        }
    }

    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction)call)();
        }
    }

    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
