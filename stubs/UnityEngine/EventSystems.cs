// Stand-in for UnityEngine.EventSystems: the event system component, pointer event data and the
// handler interfaces the scripts implement.
using UnityEngine;
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour { public int pixelDragThreshold = 10; }

    /// <summary>
    /// The event system argument is dropped here; Unity's BaseEventData keeps it to reach the
    /// current input module and selected object.
    /// </summary>
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

    public struct RaycastResult { public GameObject gameObject; public Vector3 worldPosition; }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta;
        public RaycastResult pointerPressRaycast, pointerCurrentRaycast;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
}
