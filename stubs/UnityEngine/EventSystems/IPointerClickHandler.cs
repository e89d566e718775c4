// Stand-in for UnityEngine.EventSystems.IPointerClickHandler: what a click on an object is sent to.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
