// Stand-in for UnityEngine.Rigidbody2D, RigidbodyConstraints2D and ForceMode2D (Unity engine): a body
// that integrates gravity, forces and linear drag each fixed step and moves its transform. No collisions.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        // Below these speeds for this long a body falls asleep, as the physics engine does.
        private const float SleepLinear = 0.01f, SleepAngular = 2f, TimeToSleep = 0.5f;

        private Vector2 v;
        private float w;
        private float gravity = 1f;
        private bool sim = true, kinematic;
        private RigidbodyConstraints2D cons;
        private Vector2 pendingForce;
        private float sleepTime;
        private bool asleep;

        public float drag;
        public float mass = 1f;

        public Vector2 velocity
        {
            get { return v; }
            set { v = value; if (value.x != 0f || value.y != 0f) WakeUp(); }
        }
        // Degrees per second around z.
        public float angularVelocity
        {
            get { return w; }
            set { w = value; if (value != 0f) WakeUp(); }
        }
        public float gravityScale { get { return gravity; } set { gravity = value; WakeUp(); } }
        public bool simulated { get { return sim; } set { sim = value; WakeUp(); } }
        public bool isKinematic { get { return kinematic; } set { kinematic = value; WakeUp(); } }
        public RigidbodyConstraints2D constraints { get { return cons; } set { cons = value; WakeUp(); } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (kinematic || !sim) return;
            if (mode == ForceMode2D.Impulse) v = v + force / mass;
            else pendingForce = pendingForce + force;
            WakeUp();
        }

        public bool IsSleeping() { return asleep; }
        public void WakeUp() { asleep = false; sleepTime = 0f; }

        protected internal override void EngineFixedUpdate()
        {
            if (!sim) { pendingForce = Vector2.zero; return; }
            if (asleep) return;
            float dt = Time.fixedDeltaTime;
            if (!kinematic)
            {
                v = v + (Physics2D.gravity * gravity + pendingForce / mass) * dt;
                v = v * (1f / (1f + drag * dt));
            }
            pendingForce = Vector2.zero;
            if ((cons & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((cons & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            if ((cons & RigidbodyConstraints2D.FreezeRotation) != 0) w = 0f;

            Transform t = transform;
            if (v.x != 0f || v.y != 0f)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
            }
            // Spin keeps its rate until a constraint, a setter or sleep stops it, because this
            // stub has no angular drag; Unity's Rigidbody2D slows rotation by angularDrag, which
            // is 0.05 by default.
            if (w != 0f) t.Rotate(new Vector3(0f, 0f, w * dt), Space.World);

            if (dt > 0f && v.magnitude <= SleepLinear && Mathf.Abs(w) <= SleepAngular)
            {
                sleepTime += dt;
                if (sleepTime >= TimeToSleep) { asleep = true; v = Vector2.zero; w = 0f; }
            }
            else sleepTime = 0f;
        }
    }
}
