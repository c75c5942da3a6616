// Stand-in for UnityEngine.Rect (Unity engine): a 2D rectangle given by its corner (x, y) and its size.
// The scripts only make one and hand it on.
namespace UnityEngine
{
    public struct Rect
    {
        private readonly float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
