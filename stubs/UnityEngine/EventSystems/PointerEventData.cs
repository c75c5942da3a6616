// Stand-in for UnityEngine.EventSystems.BaseEventData / PointerEventData (Unity engine): the data a
// pointer event carries. Whoever raises the event (the host's drag command, tests) fills it in:
// position = where the pointer is now, pressPosition = where it went down (screen pixels).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
    }
}
