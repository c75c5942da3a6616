// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): keeps the vertical scroll position
// (0 = bottom, 1 = top; a new one shows the top). There is no content layout, so the value is
// kept as set.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        private float m_VerticalNormalizedPosition = 1f;
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; }
        }
    }
}
