// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): the link to the
// owning GameObject, component look-ups, the enabled flag, and per-frame hooks for stand-in parts.
using StubEngine;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Engine.SendMessage(go, methodName, value);
        }

        // Called by the engine loop for stand-in components while active (and enabled, for Behaviours).
        protected internal virtual void EngineFixedUpdate() { }
        protected internal virtual void EngineUpdate() { }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }
}
