// Stand-in for UnityEngine.RectTransformUtility (Unity engine): where a screen point lands on the
// plane of a RectTransform, seen through an orthographic camera looking along +z (or, with no
// camera, a screen-space canvas whose world units are pixels).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            float planeZ = rect.position.z;
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, planeZ);
                return true;
            }
            float depth = planeZ - cam.transform.position.z;
            worldPoint = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
            return true;
        }
    }
}
