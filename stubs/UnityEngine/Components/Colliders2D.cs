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

    // What a receiver of OnCollisionEnter2D is handed; the scripts read nothing from it.
    public class Collision2D { }
}
