// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup (Unity engine, namespace UnityEngine):
// a Canvas is shown while its object is active and it is enabled (Behaviour.enabled); a CanvasGroup
// keeps whether its children take pointer input. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        private bool m_BlocksRaycasts = true;
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }
}
