// The track or runway under a runner (the engine's resting contact, which the physics stand-in does
// not detect): holds the body at the height it starts at, whatever its gravity, until something
// lifts it (an upward velocity), and while it is on the ground slows it with the ground's friction
// (its physics material, the engine's default 0.4 unless the scene says) against its weight, so a
// heavier gravity slows it more.
using System;
using UnityEngine;

internal class TrackGround : MonoBehaviour
{
    public float friction = 0.4f;
    private Rigidbody2D body;
    private float y;

    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
        y = transform.position.y;
    }

    void LateUpdate()
    {
        var p = transform.position;
        var v = body.velocity;
        if (body.isKinematic || p.y > y || v.y > 0f) return;
        transform.position = new Vector3(p.x, y, p.z);
        float slow = friction * Physics2D.gravity.magnitude * body.gravityScale * Time.deltaTime;
        body.velocity = new Vector2(Mathf.Abs(v.x) <= slow ? 0f : v.x - Math.Sign(v.x) * slow, 0f);
    }
}
