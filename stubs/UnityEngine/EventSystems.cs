// STAND-IN for Unity's event system (not Unity's code): the drag interfaces the scripts implement.
namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
