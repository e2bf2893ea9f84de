// STAND-IN for Unity's event system (not Unity's code): the drag interfaces the scripts implement.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector3 position { get; set; }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
