// Stand-in for UnityEngine.Events.UnityEvent<T0> / UnityAction<T0> (Unity engine): a list of runtime
// listeners called in the order they were added. Invoke calls the listeners present when it starts,
// so a listener added during the call takes effect from the next Invoke. It also keeps the scene's
// own bindings (what the inspector holds), called before the runtime listeners; a copy made by
// Instantiate keeps them, aimed at the copies of their objects, and drops the runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    internal interface IInstantiateCopy { object CopyFor(Func<Object, Object> copyOf); }

    public class UnityEvent<T0> : IInstantiateCopy
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        private readonly List<(Object target, Object argument, Action<Object, Object, T0> call)> bound =
            new List<(Object, Object, Action<Object, Object, T0>)>();

        public void AddListener(UnityAction<T0> call) { if (call != null) listeners.Add(call); }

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
            foreach (var call in listeners.ToArray()) call(arg0);
        }

        object IInstantiateCopy.CopyFor(Func<Object, Object> copyOf)
        {
            var copy = new UnityEvent<T0>();
            foreach (var b in bound) copy.bound.Add((copyOf(b.target), b.argument == null ? null : copyOf(b.argument), b.call));
            return copy;
        }
    }
}
