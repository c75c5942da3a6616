// Stand-in for UnityEngine.Events.UnityEvent / UnityEvent<T0> / UnityAction (Unity engine): a list of
// runtime listeners called in the order they were added. Invoke calls the listeners present when it
// starts, so a listener added or removed during the call takes effect from the next Invoke.
// UnityEvent<T0> also keeps the scene's own bindings (what the inspector holds), called before the
// runtime listeners; a copy made by Instantiate keeps them, aimed at the copies of their objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    internal interface IInstantiateCopy { object CopyFor(Func<Object, Object> copyOf); }

    public abstract class UnityEventBase<TAction> : IInstantiateCopy where TAction : class
    {
        private readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call) { if (call != null) listeners.Add(call); }
        public void RemoveListener(TAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        protected TAction[] Snapshot() { return listeners.ToArray(); }

        // The event an Instantiate copy gets: without the runtime listeners, as in the engine.
        internal virtual object CopyFor(Func<Object, Object> copyOf) { return Activator.CreateInstance(GetType()); }
        object IInstantiateCopy.CopyFor(Func<Object, Object> copyOf) { return CopyFor(copyOf); }
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var call in Snapshot()) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        private readonly List<(Object target, Object argument, Action<Object, Object, T0> call)> bound =
            new List<(Object, Object, Action<Object, Object, T0>)>();

        // A scene binding: the call on target, given the event's value.
        public void Bind<T>(T target, Action<T, T0> call) where T : Object
        {
            bound.Add((target, null, (t, a, v) => call((T)t, v)));
        }

        // A scene binding with a fixed object argument in place of the event's value.
        public void Bind<T, A>(T target, A argument, Action<T, A> call) where T : Object where A : Object
        {
            bound.Add((target, argument, (t, a, v) => call((T)t, (A)a)));
        }

        public void Invoke(T0 arg0)
        {
            foreach (var b in bound.ToArray()) b.call(b.target, b.argument, arg0);
            foreach (var call in Snapshot()) call(arg0);
        }

        internal override object CopyFor(Func<Object, Object> copyOf)
        {
            var copy = new UnityEvent<T0>();
            foreach (var b in bound) copy.bound.Add((copyOf(b.target), b.argument == null ? null : copyOf(b.argument), b.call));
            return copy;
        }
    }
}
