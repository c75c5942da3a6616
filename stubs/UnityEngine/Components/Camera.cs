// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera looking along +z from its
// transform, mapping screen pixels (Screen.width x Screen.height) and viewport to world and back.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);

        // The camera of the active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        // z of a screen or viewport point is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize;
            float halfW = orthographicSize * Aspect();
            return new Vector3(c.x + (p.x * 2f - 1f) * halfW, c.y + (p.y * 2f - 1f) * halfH, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfH = orthographicSize;
            float halfW = orthographicSize * Aspect();
            float vx = ((p.x - c.x) / halfW + 1f) / 2f;
            float vy = ((p.y - c.y) / halfH + 1f) / 2f;
            return new Vector3(vx * Screen.width, vy * Screen.height, p.z - c.z);
        }

        private static float Aspect() { return (float)Screen.width / Screen.height; }
    }
}
