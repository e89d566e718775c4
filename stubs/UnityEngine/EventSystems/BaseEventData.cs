// Stand-in for UnityEngine.EventSystems.BaseEventData and PointerEventData: what an input event hands its handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }
}
