// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup (Unity engine, namespace UnityEngine):
// a Canvas is shown while its object is active and it is enabled (Behaviour.enabled); the scripts set
// whether a CanvasGroup's children take pointer input, which nothing here reads. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}
