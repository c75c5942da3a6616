// Stand-in for the UnityEngine.EventSystems drag handler interfaces (Unity engine). The engine calls
// OnBeginDrag once when a drag starts, OnDrag for each pointer move, OnEndDrag when it is released.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
