// Stand-in for UnityEngine.Events.UnityEvent / UnityEvent<T0> / UnityAction (Unity engine): a list of
// runtime listeners called in the order they were added. Invoke calls the listeners present when it
// starts, so a listener added or removed during the call takes effect from the next Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TAction> where TAction : class
    {
        private readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(TAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        protected TAction[] Snapshot() { return listeners.ToArray(); }
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var call in Snapshot()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var call in Snapshot()) call(arg0); }
    }
}
