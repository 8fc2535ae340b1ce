// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, a real hierarchy with
// local and world position, rotation and scale (world values composed through the parents).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public partial class Transform : Component, IEnumerable {
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new List<Transform>();
    internal Vector3 m_LocalPosition = Vector3.zero;
    internal Quaternion m_LocalRotation = Quaternion.identity;
    internal Vector3 m_LocalScale = Vector3.one;

    internal Transform() { }

    /// <summary>
    /// Only this Transform's own setters and SetParent set this flag. Unity also marks every child
    /// as changed when an ancestor moves, turns or rescales, which does not happen here.
    /// </summary>
    public bool hasChanged { get; set; }

    public Vector3 localPosition {
      get => m_LocalPosition;
      set {
        m_LocalPosition = value;
        hasChanged = true;
        if (this is RectTransform rt) rt.m_AnchoredPosition = (Vector2)value - rt.AnchorReferenceOffset();
      }
    }
    public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; hasChanged = true; } }
    public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; hasChanged = true; } }
    public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

    public Vector3 position {
      get => ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
      set => localPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value);
    }

    public Quaternion rotation {
      get => ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
      set => localRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    public Vector3 lossyScale => ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

    public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
    public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

    public Matrix4x4 localToWorldMatrix {
      get {
        var local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
        return ReferenceEquals(m_Parent, null) ? local : m_Parent.localToWorldMatrix * local;
      }
    }
    public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

    public Vector3 TransformPoint(Vector3 position) {
      Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
      return ReferenceEquals(m_Parent, null) ? p : m_Parent.TransformPoint(p);
    }
    public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));

    public Vector3 InverseTransformPoint(Vector3 position) {
      Vector3 p = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
      return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
    }
    public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
    public Vector3 TransformVector(Vector3 vector) => TransformPoint(vector) - TransformPoint(Vector3.zero);
    public Vector3 InverseTransformVector(Vector3 vector) => InverseTransformPoint(vector) - InverseTransformPoint(Vector3.zero);

    static Vector3 Divide(Vector3 v, Vector3 s) =>
      new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);

    public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

    public void Translate(Vector3 translation) => Translate(translation, Space.Self);
    public void Translate(Vector3 translation, Space relativeTo) {
      if (relativeTo == Space.World) position += translation;
      else position += TransformDirection(translation);
    }
    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
    public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
    public void Translate(Vector3 translation, Transform relativeTo) {
      if (relativeTo) position += relativeTo.TransformDirection(translation);
      else position += translation;
    }

    public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
    public void Rotate(Vector3 eulers, Space relativeTo) {
      Quaternion q = Quaternion.Euler(eulers);
      if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
      else rotation = q * rotation;
    }
    public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
    public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
    public void Rotate(Vector3 axis, float angle, Space relativeTo) {
      if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
      else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
    }

    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
      Quaternion q = Quaternion.AngleAxis(angle, axis);
      position = point + q * (position - point);
      rotation = q * rotation;
    }

    public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
    public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
    public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
    public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
      Vector3 forward = worldPosition - position;
      if (forward.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(forward, worldUp);
    }

    public Transform parent {
      get => m_Parent;
      set => SetParent(value, true);
    }

    public Transform root {
      get {
        Transform t = this;
        while (!ReferenceEquals(t.m_Parent, null)) t = t.m_Parent;
        return t;
      }
    }

    public int childCount => m_Children.Count;

    public Transform GetChild(int index) {
      if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
      return m_Children[index];
    }

    public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();

    public void SetParent(Transform p) => SetParent(p, true);

    public void SetParent(Transform parent, bool worldPositionStays) {
      if (ReferenceEquals(parent, m_Parent) || m_Destroyed) return;
      if (!ReferenceEquals(parent, null) && parent.IsChildOf(this)) {
        Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.");
        return;
      }
      Vector3 worldPosition = position;
      Quaternion worldRotation = rotation;
      Vector3 worldScale = lossyScale;
      var before = Hierarchy.ActiveStates(m_GameObject);
      if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
      m_Parent = parent;
      if (!ReferenceEquals(parent, null)) parent.m_Children.Add(this);
      if (worldPositionStays) {
        position = worldPosition;
        rotation = worldRotation;
        Vector3 parentScale = ReferenceEquals(parent, null) ? Vector3.one : parent.lossyScale;
        localScale = Divide(worldScale, parentScale);
      } else if (this is RectTransform rt) {
        // A RectTransform keeps its anchored layout under the new parent.
        rt.anchoredPosition = rt.m_AnchoredPosition;
      }
      hasChanged = true;
      Hierarchy.ApplyActivation(before);
    }

    public bool IsChildOf(Transform parent) {
      for (Transform t = this; !ReferenceEquals(t, null); t = t.m_Parent)
        if (ReferenceEquals(t, parent)) return true;
      return false;
    }

    public Transform Find(string n) {
      // A null name gives null here. Unity throws ArgumentNullException.
      if (n == null) return null;
      Transform current = this;
      foreach (var part in n.Split('/')) {
        if (part.Length == 0) continue;
        if (part == "..") { current = current.m_Parent; if (ReferenceEquals(current, null)) return null; continue; }
        current = current.m_Children.FirstOrDefault(c => c.m_GameObject.m_Name == part);
        if (ReferenceEquals(current, null)) return null;
      }
      return current;
    }

    public Transform FindChild(string n) => Find(n);

    /// <summary>
    /// A root reports 0 here, and SetSiblingIndex does nothing for a root. In Unity, both work on
    /// the order of the scene's root objects.
    /// </summary>
    public int GetSiblingIndex() => ReferenceEquals(m_Parent, null) ? 0 : m_Parent.m_Children.IndexOf(this);

    public void SetSiblingIndex(int index) {
      if (ReferenceEquals(m_Parent, null)) return;
      var siblings = m_Parent.m_Children;
      siblings.Remove(this);
      siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
    }

    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

    public void DetachChildren() {
      foreach (var child in m_Children.ToArray()) child.SetParent(null, true);
    }
  }

  public partial class RectTransform : Transform {
    internal RectTransform() { }

    public enum Axis {
      Horizontal = 0,
      Vertical = 1,
    }

    public enum Edge {
      Left = 0,
      Right = 1,
      Top = 2,
      Bottom = 3,
    }

    internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
    internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
    internal Vector2 m_AnchoredPosition = Vector2.zero;
    internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
    internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Here, changing anchors or pivot leaves localPosition and the stored anchoredPosition as they
    /// were. Unity keeps anchoredPosition and moves localPosition to the new anchor reference
    /// point.
    /// </summary>
    public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
    public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }

    // The anchored position is the pivot's offset from the anchors' reference point; it is kept
    // in step with localPosition's x and y.
    public Vector2 anchoredPosition {
      get => m_AnchoredPosition;
      set {
        m_AnchoredPosition = value;
        m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z) + (Vector3)AnchorReferenceOffset();
      }
    }

    public Vector3 anchoredPosition3D {
      get => new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z);
      set { m_LocalPosition.z = value.z; anchoredPosition = new Vector2(value.x, value.y); }
    }

    Vector2 ParentSize() => m_Parent is RectTransform p ? p.rect.size : Vector2.zero;

    internal Vector2 AnchorReferenceOffset() {
      if (!(m_Parent is RectTransform p)) return Vector2.zero;
      Rect pr = p.rect;
      Vector2 anchorReference = new Vector2(
        Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
        Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
      return new Vector2(pr.x + pr.width * anchorReference.x, pr.y + pr.height * anchorReference.y);
    }

    public Rect rect {
      get {
        Vector2 parentSize = ParentSize();
        Vector2 size = new Vector2(
          parentSize.x * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x,
          parentSize.y * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y);
        return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
      }
    }

    public Vector2 offsetMin {
      get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
      set {
        Vector2 offset = value - offsetMin;
        m_SizeDelta -= offset;
        anchoredPosition = m_AnchoredPosition + Vector2.Scale(offset, Vector2.one - m_Pivot);
      }
    }

    public Vector2 offsetMax {
      get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
      set {
        Vector2 offset = value - offsetMax;
        m_SizeDelta += offset;
        anchoredPosition = m_AnchoredPosition + Vector2.Scale(offset, m_Pivot);
      }
    }

    public void SetSizeWithCurrentAnchors(Axis axis, float size) {
      int i = (int)axis;
      Vector2 sd = m_SizeDelta;
      sd[i] = size - ParentSize()[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
      m_SizeDelta = sd;
    }

    public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size) {
      int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
      bool end = edge == Edge.Top || edge == Edge.Right;
      float anchorValue = end ? 1f : 0f;
      Vector2 min = m_AnchorMin, max = m_AnchorMax, sd = m_SizeDelta, ap = m_AnchoredPosition;
      min[axis] = anchorValue;
      max[axis] = anchorValue;
      sd[axis] = size;
      ap[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
      m_AnchorMin = min; m_AnchorMax = max; m_SizeDelta = sd;
      anchoredPosition = ap;
    }

    public void GetLocalCorners(Vector3[] fourCornersArray) {
      Rect r = rect;
      fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
      fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
      fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
      fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
    }

    public void GetWorldCorners(Vector3[] fourCornersArray) {
      GetLocalCorners(fourCornersArray);
      for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
    }

    /// <summary>
    /// The body is empty because rect and the corners are computed on every read. In Unity, this
    /// call recomputes the RectTransform's cached layout data at once.
    /// </summary>
    public void ForceUpdateRectTransforms() { }
  }

  // Walks and changes of the hierarchy that call the scripts' messages.
  internal static class Hierarchy {
    public static IEnumerable<GameObject> DepthFirst(GameObject root) {
      yield return root;
      foreach (var child in root.m_Transform.m_Children.ToArray())
        foreach (var go in DepthFirst(child.m_GameObject)) yield return go;
    }

    public static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root) =>
      DepthFirst(root).Select(go => new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy)).ToList();

    // After a change of activeSelf or parent: OnDisable of the scripts that went inactive, then
    // Awake/OnEnable of the ones that became active, parents first.
    public static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before) {
      foreach (var kv in before) {
        if (kv.Key.m_Destroyed) continue;
        bool now = kv.Key.activeInHierarchy;
        if (kv.Value && !now)
          foreach (var c in kv.Key.m_Components.ToArray()) PlayerLoop.Deactivate(c, true);
      }
      foreach (var kv in before) {
        if (kv.Key.m_Destroyed) continue;
        if (!kv.Value && kv.Key.activeInHierarchy)
          foreach (var c in kv.Key.m_Components.ToArray()) {
            if (!kv.Key.activeInHierarchy) break;
            PlayerLoop.Activate(c);
          }
      }
    }

    // AddComponent<RectTransform>() on an object with a plain Transform: the RectTransform takes
    // the Transform's place, with its parent, children and local values.
    public static RectTransform ReplaceTransform(GameObject go) {
      Transform old = go.m_Transform;
      var rt = new RectTransform();
      rt.m_GameObject = go;
      rt.m_LocalPosition = old.m_LocalPosition;
      rt.m_LocalRotation = old.m_LocalRotation;
      rt.m_LocalScale = old.m_LocalScale;
      rt.m_Parent = old.m_Parent;
      if (!ReferenceEquals(old.m_Parent, null)) {
        int i = old.m_Parent.m_Children.IndexOf(old);
        old.m_Parent.m_Children[i] = rt;
      }
      foreach (var child in old.m_Children) { child.m_Parent = rt; rt.m_Children.Add(child); }
      old.m_Children.Clear();
      old.m_Parent = null;
      go.m_Components[go.m_Components.IndexOf(old)] = rt;
      go.m_Transform = rt;
      old.m_Destroyed = true;
      return rt;
    }
  }

  public class UnityException : Exception {
    public UnityException() { }
    public UnityException(string message) : base(message) { }
    public UnityException(string message, Exception innerException) : base(message, innerException) { }
  }

  public class MissingReferenceException : Exception {
    public MissingReferenceException() { }
    public MissingReferenceException(string message) : base(message) { }
  }

  public class MissingComponentException : Exception {
    public MissingComponentException() { }
    public MissingComponentException(string message) : base(message) { }
  }
}
