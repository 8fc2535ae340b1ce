// Stand-in for the Unity engine (UnityEngine): how an asset is read from its data file, in place
// of the engine's serialized assets. A data file is JSON naming the type and its serialized
// field values, as the engine serializes them (public fields and [SerializeField] ones; of the
// engine's own classes, their m_ fields):
//   { "type": "Namespace.TypeName", "fields": { "_speed": 2.5, "_curve": { ... } } }
// A GameObject (a prefab) names its components instead (and may give its tag, and its layer by name):
//   { "type": "UnityEngine.GameObject", "tag": "...", "components": [ { "type": "...", "fields": { ... } } ] }
// A field holding an engine object takes the name of another asset of the same bundle, or an
// object of the same form as a data file, or null. In a prefab, such an object is a child of the
// object whose component holds the field, named by its "name" or else the field's name; a prefab
// may also list children of the same form as itself, with their "name":
//   { "type": "UnityEngine.GameObject", "name": "Row", "components": [...], "children": [ ... ] }
// An inline object may name its "parent", a path of names under the holder ("Balloon/Bubble"):
// it goes there; the objects on the way that are not there yet (from fields read before it) are
// made blank, with a RectTransform under one. An inline object of GameObject type given for a
// component field is that component on it (so it may list its components in the order their
// fields need). A field may also refer to an object already read, by its path of names under the
// holder ("." the holder itself): { "ref": "Camera/Lens" }, the component of the field's type on it.
// A GameObject may give its transform's local pose (position, rotation as a quaternion, scale):
//   "transform": { "m_LocalPosition": { "x": 0, "y": 4, "z": -6 }, "m_LocalRotation": { "x": 0, "y": 0, "z": 0, "w": 1 }, "m_LocalScale": { ... } }
// and a RectTransform its size ("m_SizeDelta": { "x": 700, "y": 500 }) in the same object.
// A GameObject saved inactive, as the editor's unticked box leaves it, gives "m_IsActive": false.
// JsonUtility writes by the same rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
  internal static class AssetData {
    internal const string Extension = ".json";

    internal static Object Read(string file, Type requested, string name, AssetBundle bundle) {
      JObject data = JObject.Parse(File.ReadAllText(file));
      Object result = Create(data, requested, name, bundle);
      // A reference of a component's type to a prefab is to that component on the prefab's root.
      if (result is GameObject root && typeof(Component).IsAssignableFrom(requested)) result = root.GetComponent(requested) ?? result;
      return requested.IsInstanceOfType(result) ? result : Placeholder(requested, name);
    }

    internal static Object Create(JObject data, Type requested, string name, AssetBundle bundle) {
      Type type = FindType((string)data["type"]) ?? requested;
      if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
        GameObject gameObject = AssetGameObject(name);
        gameObject.tag = (string)data["tag"] ?? gameObject.tag;
        if (data["layer"] != null) gameObject.layer = LayerMask.NameToLayer((string)data["layer"]);
        Component first = null;
        IEnumerable<JObject> components = data["components"]?.Children<JObject>() ?? Enumerable.Empty<JObject>();
        if (type != typeof(GameObject))
          components = new[] { data }.Concat(components);
        foreach (JObject component in components) {
          Type componentType = FindType((string)component["type"]);
          if (componentType == null) continue;
          Component added = gameObject.AddComponent(componentType);
          Populate(added, component["fields"] as JObject, bundle, gameObject);
          FillDefaults(added, 0);
          first = first ?? added;
        }
        if (data["transform"] is JObject pose) {
          var values = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = FieldsResolver.Instance });
          Transform t = gameObject.m_Transform;
          t.m_LocalPosition = pose["m_LocalPosition"]?.ToObject<Vector3>(values) ?? t.m_LocalPosition;
          t.m_LocalRotation = pose["m_LocalRotation"]?.ToObject<Quaternion>(values) ?? t.m_LocalRotation;
          t.m_LocalScale = pose["m_LocalScale"]?.ToObject<Vector3>(values) ?? t.m_LocalScale;
          if (t is RectTransform rt) rt.m_SizeDelta = pose["m_SizeDelta"]?.ToObject<Vector2>(values) ?? rt.m_SizeDelta;
        }
        foreach (JObject child in data["children"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
          AddChild(gameObject, Create(child, typeof(GameObject), (string)child["name"] ?? "GameObject", bundle));
        gameObject.m_ActiveSelf = (bool?)data["m_IsActive"] ?? true;
        return type == typeof(GameObject) ? gameObject : (Object)first;
      }
      if (typeof(ScriptableObject).IsAssignableFrom(type)) {
        // Like a loaded asset: its fields are read before it wakes.
        var asset = (ScriptableObject)Activator.CreateInstance(type, true);
        asset.name = name;
        Populate(asset, data["fields"] as JObject, bundle);
        FillDefaults(asset, 0);
        asset.SendMessageToSelf("Awake");
        asset.SendMessageToSelf("OnEnable");
        return asset;
      }
      Object result = Placeholder(type, name);
      Populate(result, data["fields"] as JObject, bundle);
      return result;
    }

    /// <summary>A blank object of the type: a new ScriptableObject, GameObject, component on a new GameObject...</summary>
    internal static Object Placeholder(Type type, string name) {
      Object result;
      if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
        GameObject gameObject = AssetGameObject(name);
        result = type == typeof(Object) || type == typeof(GameObject) ? gameObject : (Object)gameObject.AddComponent(type);
        gameObject.m_ActiveSelf = true;
      }
      else if (typeof(ScriptableObject).IsAssignableFrom(type)) result = ScriptableObject.CreateInstance(type);
      else if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
        result = (Object)Activator.CreateInstance(type, true);
      else result = (Object)RuntimeHelpers.GetUninitializedObject(type);
      result.name = name;
      if (result is ScriptableObject || result is MonoBehaviour) FillDefaults(result, 0);
      return result;
    }

    // As the engine's serializer: a serialized field left out is not null but empty: a string
    // "", an array or list with no element, a [Serializable] class a new instance (filled the
    // same way, down to a depth limit); references to engine objects stay null.
    internal static void FillDefaults(object target, int depth) {
      if (target == null || depth > 7) return;
      foreach (FieldInfo field in FieldsResolver.Instance.Fields(target.GetType())) {
        Type type = field.FieldType;
        object value = field.GetValue(target);
        if (value == null) {
          if (type == typeof(string)) value = "";
          else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
          else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
          else if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false) &&
                   type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            value = Activator.CreateInstance(type, true);
          else continue;
          field.SetValue(target, value);
        }
        if (type.IsClass && type != typeof(string) && !type.IsArray && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false))
          FillDefaults(value, depth + 1);
      }
    }

    // A prefab is an asset, in no scene: its components do not wake (it is built inactive and
    // then marked active without a message) and it is not among the scene's objects; its copies
    // made by Instantiate are.
    private static GameObject AssetGameObject(string name) {
      var gameObject = new GameObject(name);
      gameObject.m_ActiveSelf = false;
      GameObject.s_All.Remove(gameObject);
      return gameObject;
    }

    private static void AddChild(GameObject parent, Object child) {
      Transform transform = (child as GameObject)?.m_Transform ?? (child as Component)?.m_GameObject?.m_Transform;
      if (ReferenceEquals(transform, null) || !ReferenceEquals(transform.m_Parent, null)) return;
      transform.m_Parent = parent.m_Transform;
      parent.m_Transform.m_Children.Add(transform);
    }

    private static void Populate(object target, JObject fields, AssetBundle bundle, GameObject holder = null) {
      if (fields == null) return;
      var serializer = JsonSerializer.Create(new JsonSerializerSettings {
        ContractResolver = FieldsResolver.Instance,
        Converters = { new ObjectReferenceConverter(bundle, holder) },
        ObjectCreationHandling = ObjectCreationHandling.Replace,
      });
      using (var reader = fields.CreateReader())
        serializer.Populate(reader, target);
    }

    internal static Type FindType(string name) {
      if (string.IsNullOrEmpty(name)) return null;
      Type found = null;
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
        Type type = assembly.GetType(name, false);
        if (type != null) return type;
        if (found == null && !assembly.IsDynamic) {
          try {
            found = assembly.GetTypes().FirstOrDefault(t => t.Name == name);
          } catch (ReflectionTypeLoadException) {
          }
        }
      }
      return found;
    }

    // The engine's serialized fields: public ones and those marked [SerializeField], not
    // [NonSerialized], up the class chain; properties are not serialized.
    internal class FieldsResolver : DefaultContractResolver {
      internal static readonly FieldsResolver Instance = new FieldsResolver();

      internal IEnumerable<FieldInfo> Fields(Type objectType) => GetSerializableMembers(objectType).OfType<FieldInfo>();

      protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
        var members = new List<MemberInfo>();
        var names = new HashSet<string>();
        for (Type type = objectType; type != null && type != typeof(object) && type != typeof(Object); type = type.BaseType) {
          foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
            if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || !names.Add(field.Name)) continue;
            if (field.IsPublic || field.GetCustomAttributes(true).Any(a => a.GetType().Name == "SerializeField") ||
                (type.Assembly == typeof(Object).Assembly && field.Name.StartsWith("m_")))
              members.Add(field);
          }
        }
        return members;
      }

      protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
        JsonProperty property = base.CreateProperty(member, memberSerialization);
        property.Readable = true;
        property.Writable = true;
        return property;
      }
    }

    private class ObjectReferenceConverter : JsonConverter {
      private readonly AssetBundle _bundle;
      private readonly GameObject _holder;

      internal ObjectReferenceConverter(AssetBundle bundle, GameObject holder) {
        _bundle = bundle;
        _holder = holder;
      }

      public override bool CanConvert(Type objectType) {
        return typeof(Object).IsAssignableFrom(objectType);
      }

      public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        string field = reader.Path.Substring(reader.Path.LastIndexOf('.') + 1);
        JToken token = JToken.Load(reader);
        if (token.Type == JTokenType.Null) return null;
        if (token.Type == JTokenType.String) {
          string name = (string)token;
          return _bundle != null ? _bundle.LoadAsset(name, objectType) : Placeholder(objectType, name);
        }
        if (token["ref"] != null && _holder != null) {
          GameObject target = (string)token["ref"] == "." ? _holder : _holder.m_Transform.Find((string)token["ref"])?.gameObject;
          return target == null || objectType.IsInstanceOfType(target) ? target : target.GetComponent(objectType);
        }
        Object created = Create((JObject)token, objectType, (string)token["name"] ?? (_holder != null ? field : objectType.Name), _bundle);
        if (_holder != null) AddChild(Descendant(_holder, (string)token["parent"]), created);
        return created is GameObject gameObject && typeof(Component).IsAssignableFrom(objectType) ? gameObject.GetComponent(objectType) : created;
      }

      private static GameObject Descendant(GameObject holder, string path) {
        foreach (string name in (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries)) {
          GameObject child = holder.m_Transform.Find(name)?.gameObject;
          if (child == null) {
            child = AssetGameObject(name);
            if (holder.m_Transform is RectTransform) child.AddComponent(typeof(RectTransform));
            child.m_ActiveSelf = true;
            AddChild(holder, child);
          }
          holder = child;
        }
        return holder;
      }

      public override bool CanWrite => false;

      public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
        throw new NotSupportedException();
      }
    }
  }

  public static class JsonUtility {
    /// <summary>The object's serialized fields (public ones and [SerializeField] ones) as JSON.</summary>
    public static string ToJson(object obj) {
      if (obj == null) return "";
      return JsonConvert.SerializeObject(obj, new JsonSerializerSettings { ContractResolver = AssetData.FieldsResolver.Instance });
    }
  }
}
