// Stand-in for the Unity engine's UI (UnityEngine.UI): the components keep their values and draw
// nothing. A Button's onClick really runs its calls set in the data and its listeners when it is
// pressed (OnPointerClick), and a ScrollRect's onValueChanged when its position changes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
  [RequireComponent(typeof(RectTransform))]
  public abstract class Graphic : UIBehaviour {
    private Material _material;

    public virtual Color color { get; set; } = Color.white;
    public RectTransform rectTransform => transform as RectTransform;

    /// <summary>The graphic's own material, made blank on first use.</summary>
    public virtual Material material {
      get => _material ?? (_material = new Material());
      set => _material = value;
    }

    protected virtual void OnPopulateMesh(VertexHelper vh) {
      vh.Clear();
    }
  }

  public abstract class MaskableGraphic : Graphic {
  }

  public class Text : MaskableGraphic {
    public virtual string text { get; set; } = "";
  }

  public class Image : MaskableGraphic {
    private float _fillAmount = 1f;

    public Sprite sprite { get; set; }

    public float fillAmount {
      get => _fillAmount;
      set => _fillAmount = Mathf.Clamp01(value);
    }
  }

  public class Selectable : UIBehaviour {
    public bool interactable { get; set; } = true;

    /// <summary>Interactable, and not inside a canvas group that turns interaction off.</summary>
    public virtual bool IsInteractable() {
      if (!interactable) return false;
      foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
        if (group.enabled && !group.interactable) return false;
      return true;
    }
  }

  public class Button : Selectable, IPointerClickHandler {
    // The calls set on the button in the editor, as its data gives them:
    //   "m_OnClick": { "m_PersistentCalls": { "m_Calls": [ { "m_TargetAssemblyTypeName": "TutorialDialogView", "m_MethodName": "OnDismiss" } ] } }
    // Each names a method with no argument, called on the nearest script of that type from the
    // button up its parents. Code's listeners (AddListener) run after them.
    [Serializable]
    public class ButtonClickedEvent : UnityEvent {
      private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

      internal void InvokePersistent(Component button) {
        foreach (PersistentCall call in m_PersistentCalls.m_Calls) {
          MonoBehaviour target = button.GetComponentsInParent<MonoBehaviour>().FirstOrDefault(c => c.GetType().FullName == call.m_TargetAssemblyTypeName || c.GetType().Name == call.m_TargetAssemblyTypeName);
          if (target == null) Debug.LogError("Button " + button.name + ": no " + call.m_TargetAssemblyTypeName + " to call " + call.m_MethodName + " on");
          else ScriptMessages.InvokeByName(target, call.m_MethodName, null);
        }
      }
    }

    [Serializable]
    private class PersistentCallGroup {
      public List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    [Serializable]
    private class PersistentCall {
      public string m_TargetAssemblyTypeName = "";
      public string m_MethodName = "";
    }

    private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

    /// <summary>A press: onClick's calls and listeners run when the button is active and interactable.</summary>
    public virtual void OnPointerClick(PointerEventData eventData) {
      if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
      if (!IsActive() || !IsInteractable()) return;
      onClick.InvokePersistent(this);
      onClick.Invoke();
    }
  }

  public class Slider : Selectable {
    public float minValue { get; set; } = 0f;
    public float maxValue { get; set; } = 1f;

    private float _value;

    public float value {
      get => _value;
      set => _value = Mathf.Clamp(value, minValue, maxValue);
    }
  }

  [RequireComponent(typeof(RectTransform))]
  public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler {
    public class ScrollRectEvent : UnityEvent<Vector2> {
    }

    private Vector2 _normalizedPosition;
    internal RectTransform m_Content;

    public RectTransform content { get => m_Content; set => m_Content = value; }
    public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

    public Vector2 normalizedPosition {
      get => _normalizedPosition;
      set {
        if (_normalizedPosition.x == value.x && _normalizedPosition.y == value.y) return;
        _normalizedPosition = value;
        onValueChanged.Invoke(value);
      }
    }

    public float verticalNormalizedPosition {
      get => _normalizedPosition.y;
      set => normalizedPosition = new Vector2(_normalizedPosition.x, value);
    }

    public virtual void OnBeginDrag(PointerEventData eventData) {
    }

    public virtual void OnDrag(PointerEventData eventData) {
    }

    public virtual void OnEndDrag(PointerEventData eventData) {
    }

    public virtual void OnScroll(PointerEventData eventData) {
    }
  }

  public class InputField : Selectable {
    public string text { get; set; } = "";
    public bool isFocused { get; private set; }

    public void ActivateInputField() {
      isFocused = true;
    }
  }

  public class VertexHelper {
    public void Clear() {
    }
  }

  public class CanvasScaler : UIBehaviour {
    public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    public float matchWidthOrHeight { get; set; }
  }

  [RequireComponent(typeof(RectTransform))]
  public abstract class LayoutGroup : UIBehaviour {
  }

  public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup {
  }

  public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup {
  }

  public class GridLayoutGroup : LayoutGroup {
  }

  public class Shadow : UIBehaviour {
    public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
  }

  public class Outline : Shadow {
  }
}
