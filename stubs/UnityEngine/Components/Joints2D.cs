// Stand-in for UnityEngine.HingeJoint2D and JointAngleLimits2D (Unity engine): keeps the joint's
// settings (connected body, anchor, angle limits); it does not constrain the bodies.
namespace UnityEngine
{
    public struct JointAngleLimits2D
    {
        public float max;
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
        public JointAngleLimits2D limits;
    }
}
