// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and Collision2D (Unity engine):
// shapes that keep their settings. There is no collision detection; the host and tests raise
// OnTriggerEnter2D/OnCollisionEnter2D with these as the engine would when two bodies meet.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    // What a receiver of OnCollisionEnter2D is told: the other body's collider, object and rigidbody.
    public class Collision2D
    {
        public Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody2D>() : null; } }
    }
}
