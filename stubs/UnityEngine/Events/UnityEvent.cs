// Stand-in for UnityEngine.Events.UnityEvent<T0> / UnityAction<T0> (Unity engine): a list of runtime
// listeners called in the order they were added. Invoke calls the listeners present when it starts,
// so a listener added during the call takes effect from the next Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { if (call != null) listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in listeners.ToArray()) call(arg0); }
    }
}
