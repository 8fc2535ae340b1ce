// Stand-in for the Unity engine (UnityEngine): Object.Instantiate. Copies a GameObject with its
// children and components, or any other Object, the way Unity's serializer does: the serialized
// fields (public, or [SerializeField], not [NonSerialized]; of the stand-in's own classes, every
// field not marked [NonSerialized]) are copied, plain [Serializable] classes, arrays and lists
// deeply, and references to objects inside the copied hierarchy point to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
  internal static class ObjectCloner {
    const int MaxDepth = 10;
    static readonly Assembly s_StandIn = typeof(Object).Assembly;
    static readonly HashSet<Type> s_Bookkeeping = new HashSet<Type> {
      typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
      typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject),
    };
    static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

    public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation) {
      if (ReferenceEquals(original, null) || original.m_Destroyed)
        throw new ArgumentException("The Object you want to instantiate is null.");
      var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
      GameObject sourceRoot = original as GameObject ?? (original as Component)?.m_GameObject;
      if (ReferenceEquals(sourceRoot, null)) {
        var copy = (Object)New(original.GetType());
        map[original] = copy;
        CopyObjectFields(original, copy, map);
        copy.m_Name = original.m_Name + "(Clone)";
        if (copy is ScriptableObject so) {
          so.SendMessageToSelf("Awake");
          so.SendMessageToSelf("OnEnable");
        }
        return copy;
      }

      var cloneRoot = CloneStructure(sourceRoot, map);
      foreach (var kv in new List<KeyValuePair<object, object>>(map)) {
        if (kv.Key is Component src && !(src is Transform)) CopyObjectFields(src, (Component)kv.Value, map);
      }
      cloneRoot.m_Name = sourceRoot.m_Name + "(Clone)";

      Transform t = cloneRoot.m_Transform;
      if (!ReferenceEquals(parent, null)) {
        t.m_Parent = parent;
        parent.m_Children.Add(t);
        if (!hasPose && worldPositionStays) {
          // The copy keeps the original's world pose under its new parent.
          t.position = sourceRoot.m_Transform.position;
          t.rotation = sourceRoot.m_Transform.rotation;
        }
      }
      if (hasPose) {
        t.position = position;
        t.rotation = rotation;
      }

      var all = new List<GameObject>(Hierarchy.DepthFirst(cloneRoot));
      GameObject.s_All.AddRange(all);
      foreach (var go in all) {
        if (!go.activeInHierarchy) continue;
        foreach (var c in go.m_Components.ToArray()) {
          if (!go.activeInHierarchy) break;
          PlayerLoop.Activate(c);
        }
      }
      return (Object)map[original];
    }

    static GameObject CloneStructure(GameObject source, Dictionary<object, object> map) {
      var copy = new GameObject(source.m_Name, false);
      copy.tag = source.tag;
      copy.layer = source.layer;
      copy.isStatic = source.isStatic;
      copy.m_ActiveSelf = source.m_ActiveSelf;
      copy.hideFlags = source.hideFlags;
      map[source] = copy;
      foreach (var c in source.m_Components) {
        Component cc;
        if (c is Transform st) {
          var ct = (Transform)New(c.GetType());
          ct.m_LocalPosition = st.m_LocalPosition;
          ct.m_LocalRotation = st.m_LocalRotation;
          ct.m_LocalScale = st.m_LocalScale;
          if (st is RectTransform sr && ct is RectTransform cr) {
            cr.m_AnchorMin = sr.m_AnchorMin;
            cr.m_AnchorMax = sr.m_AnchorMax;
            cr.m_AnchoredPosition = sr.m_AnchoredPosition;
            cr.m_SizeDelta = sr.m_SizeDelta;
            cr.m_Pivot = sr.m_Pivot;
          }
          copy.m_Transform = ct;
          cc = ct;
        } else {
          cc = (Component)New(c.GetType());
          if (c is Behaviour sb) ((Behaviour)cc).m_Enabled = sb.m_Enabled;
          if (c is MonoBehaviour sm) ((MonoBehaviour)cc).useGUILayout = sm.useGUILayout;
        }
        cc.m_GameObject = copy;
        cc.hideFlags = c.hideFlags;
        copy.m_Components.Add(cc);
        map[c] = cc;
      }
      foreach (var child in source.m_Transform.m_Children) {
        var childCopy = CloneStructure(child.m_GameObject, map);
        childCopy.m_Transform.m_Parent = copy.m_Transform;
        copy.m_Transform.m_Children.Add(childCopy.m_Transform);
      }
      return copy;
    }

    static object New(Type type) {
      if (type.IsValueType) return Activator.CreateInstance(type);
      var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
      return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
    }

    static void CopyObjectFields(object source, object target, Dictionary<object, object> map) {
      foreach (var f in SerializedFields(source.GetType())) {
        if (TryClone(f.GetValue(source), f.FieldType, map, 0, out var value)) f.SetValue(target, value);
      }
    }

    static FieldInfo[] SerializedFields(Type type) {
      lock (s_Fields) {
        if (s_Fields.TryGetValue(type, out var cached)) return cached;
      }
      var list = new List<FieldInfo>();
      for (Type t = type; t != null && t != typeof(object) && !s_Bookkeeping.Contains(t); t = t.BaseType) {
        bool standIn = t.Assembly == s_StandIn;
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
          if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
          if (!IsSerializable(f.FieldType, standIn)) continue;
          list.Add(f);
        }
      }
      var fields = list.ToArray();
      lock (s_Fields) s_Fields[type] = fields;
      return fields;
    }

    static bool IsSerializable(Type t, bool standIn) {
      if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
      if (typeof(Object).IsAssignableFrom(t)) return true;
      if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t == typeof(object)) return false;
      if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), standIn);
      if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], standIn);
      if (t.Assembly == typeof(object).Assembly) return false;
      if (t.IsAbstract) return false;
      if (t.IsValueType && t.Assembly == s_StandIn) return true;
      return (t.Attributes & TypeAttributes.Serializable) != 0;
    }

    // The copy of one serialized value; false when the field keeps the value its constructor gave.
    static bool TryClone(object value, Type declared, Dictionary<object, object> map, int depth, out object result) {
      result = null;
      // A null value stays null in the copy here; Unity's serializer has no null for plain
      // serializable classes, arrays or lists, so in Unity the copy gets a new empty instance
      // instead.
      if (value == null) return true;
      if (value is Object o) {
        result = map.TryGetValue(o, out var mapped) ? mapped : o;
        return true;
      }
      // The copy takes the value's runtime type, so a subclass instance stays a subclass; Unity's
      // serializer, without SerializeReference, builds the field's declared type and drops the
      // fields that only the subclass has.
      Type t = value.GetType();
      if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) { result = value; return true; }
      if (depth >= MaxDepth) return false;
      if (value is Array array) {
        var elementType = t.GetElementType();
        var copy = Array.CreateInstance(elementType, array.Length);
        for (int i = 0; i < array.Length; i++)
          if (TryClone(array.GetValue(i), elementType, map, depth + 1, out var e)) copy.SetValue(e, i);
        result = copy;
        return true;
      }
      if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
        var elementType = t.GetGenericArguments()[0];
        var copy = (IList)Activator.CreateInstance(t);
        foreach (var item in (IList)value)
          copy.Add(TryClone(item, elementType, map, depth + 1, out var e) ? e : null);
        result = copy;
        return true;
      }
      if (t.IsValueType && t.Assembly == s_StandIn && IsPlainStruct(t)) { result = value; return true; }
      if (!IsSerializable(t, t.Assembly == s_StandIn)) return false;
      object target = New(t);
      foreach (var f in SerializedFields(t)) {
        if (TryClone(f.GetValue(value), f.FieldType, map, depth + 1, out var v)) f.SetValue(target, v);
      }
      result = target;
      return true;
    }

    static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

    // A struct with only primitive or plain-struct fields is copied as it is.
    static bool IsPlainStruct(Type t) {
      lock (s_Plain) if (s_Plain.TryGetValue(t, out var known)) return known;
      bool plain = true;
      foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
        var ft = f.FieldType;
        if (ft.IsPrimitive || ft.IsEnum) continue;
        if (ft.IsValueType && ft != t && IsPlainStruct(ft)) continue;
        plain = false;
        break;
      }
      lock (s_Plain) s_Plain[t] = plain;
      return plain;
    }
  }
}
