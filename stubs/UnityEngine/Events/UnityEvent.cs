// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Invoke calls the listeners there were when it began.
    public abstract partial class UnityEventBase
    {
        internal readonly List<System.Delegate> listeners = new List<System.Delegate>();

        /// <summary>
        /// Clears every listener here, while Unity removes only runtime listeners and keeps those
        /// set in the Inspector.
        /// </summary>
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }
    }

    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}
