// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system and the pointer
// events. Plain: no input is read and nothing is hit by a raycast; a host or a test hands the
// events to the handlers itself.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
  public abstract class UIBehaviour : MonoBehaviour {
    public virtual bool IsActive() => enabled && gameObject != null && gameObject.activeInHierarchy;
  }

  public class EventSystem : UIBehaviour {
    private static readonly List<EventSystem> _systems = new List<EventSystem>();

    public static EventSystem current {
      get => _systems.Count > 0 ? _systems[_systems.Count - 1] : null;
      set {
        _systems.Remove(value);
        if (value != null) _systems.Add(value);
      }
    }

    public int pixelDragThreshold { get; set; } = 10;

    /// <summary>Nothing is drawn, so no raycast hits: the list is cleared.</summary>
    public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
      raycastResults.Clear();
    }

    protected virtual void OnEnable() {
      current = this;
    }

    protected virtual void OnDisable() {
      _systems.Remove(this);
    }
  }

  public struct RaycastResult {
    public GameObject gameObject { get; set; }
  }

  public class BaseEventData {
    public BaseEventData(EventSystem eventSystem) {
    }
  }

  public class PointerEventData : BaseEventData {
    public enum InputButton {
      Left = 0,
      Right = 1,
      Middle = 2,
    }

    public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
    }

    public Vector2 position { get; set; }
    public InputButton button { get; set; }
  }

  public interface IEventSystemHandler {
  }

  public interface IPointerClickHandler : IEventSystemHandler {
    void OnPointerClick(PointerEventData eventData);
  }

  public interface IBeginDragHandler : IEventSystemHandler {
    void OnBeginDrag(PointerEventData eventData);
  }

  public interface IDragHandler : IEventSystemHandler {
    void OnDrag(PointerEventData eventData);
  }

  public interface IEndDragHandler : IEventSystemHandler {
    void OnEndDrag(PointerEventData eventData);
  }

  public interface IScrollHandler : IEventSystemHandler {
    void OnScroll(PointerEventData eventData);
  }
}
