// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): the scripts set the vertical scroll position
// (0 = bottom, 1 = top; a new one shows the top). There is no content layout, so the value is
// kept as set.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }
}
