// Stand-in for the Unity engine (UnityEngine): physics. Nothing is simulated: colliders,
// rigidbodies and cloth keep their values. A ray or sphere cast hits the active colliders on the
// layers it asks for, each taken as its world bounds (a box, or the bounds of a mesh's vertices).
// Layers: the engine's built-in ones, and a project's own layers numbered from 8 in the order they
// are first named.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public struct RaycastHit {
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
  }

  public struct LayerMask {
    private static readonly List<string> _layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

    /// <summary>The layer of that name; a name not seen before takes the next free user layer (-1 once all 32 are taken).</summary>
    public static int NameToLayer(string layerName) {
      if (string.IsNullOrEmpty(layerName)) return -1;
      lock (_layers) {
        int layer = _layers.IndexOf(layerName);
        if (layer < 0 && _layers.Count < 32) {
          layer = _layers.Count;
          _layers.Add(layerName);
        }
        return layer;
      }
    }

    public static int GetMask(params string[] layerNames) {
      int mask = 0;
      foreach (string layerName in layerNames) {
        int layer = NameToLayer(layerName);
        if (layer >= 0) mask |= 1 << layer;
      }
      return mask;
    }
  }

  public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) =>
      Cast(ray, 0f, maxDistance, layerMask, out hitInfo);

    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) =>
      Cast(new Ray(origin, direction), radius, maxDistance, layerMask, out hitInfo);

    // The nearest collider whose bounds, grown by the radius, the ray enters within maxDistance.
    private static bool Cast(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo) {
      hitInfo = default(RaycastHit);
      float nearest = float.PositiveInfinity;
      foreach (Collider collider in Object.FindObjectsOfType<Collider>()) {
        if ((layerMask & (1 << collider.gameObject.layer)) == 0 || !collider.TryGetBounds(out Bounds bounds)) continue;
        bounds.Expand(2f * radius);
        if (!Enter(ray, bounds, out float distance, out Vector3 normal) || distance > maxDistance || distance >= nearest) continue;
        nearest = distance;
        hitInfo = new RaycastHit { point = ray.GetPoint(distance) - normal * radius, normal = normal };
      }
      return nearest < float.PositiveInfinity;
    }

    // The slab test: where the ray enters the box and the face it crosses. As the engine's, a ray
    // starting inside a collider does not hit it.
    private static bool Enter(Ray ray, Bounds bounds, out float enter, out Vector3 normal) {
      enter = 0f;
      float exit = float.PositiveInfinity;
      normal = -ray.direction;
      for (int axis = 0; axis < 3; axis++) {
        float origin = ray.origin[axis], direction = ray.direction[axis], min = bounds.min[axis], max = bounds.max[axis];
        if (Mathf.Approximately(direction, 0f)) {
          if (origin < min || origin > max) return false;
          continue;
        }
        float near = ((direction > 0f ? min : max) - origin) / direction;
        float far = ((direction > 0f ? max : min) - origin) / direction;
        if (near > enter) {
          enter = near;
          normal = Vector3.zero;
          normal[axis] = direction > 0f ? -1f : 1f;
        }
        exit = Math.Min(exit, far);
        if (enter > exit) return false;
      }
      return enter > 0f;
    }
  }

  public class Collider : Component {
    // The world bounds of the collider's local box.
    internal bool TryGetBounds(out Bounds bounds) {
      bounds = default(Bounds);
      if (!TryGetLocalBounds(out Bounds local)) return false;
      bool first = true;
      for (int corner = 0; corner < 8; corner++) {
        Vector3 extent = new Vector3((corner & 1) == 0 ? -1f : 1f, (corner & 2) == 0 ? -1f : 1f, (corner & 4) == 0 ? -1f : 1f);
        Vector3 point = transform.TransformPoint(local.center + Vector3.Scale(local.extents, extent));
        if (first) bounds = new Bounds(point, Vector3.zero);
        else bounds.Encapsulate(point);
        first = false;
      }
      return true;
    }

    private protected virtual bool TryGetLocalBounds(out Bounds local) {
      local = default(Bounds);
      return false;
    }
  }

  public class BoxCollider : Collider {
    private Vector3 m_Center;
    private Vector3 m_Size = Vector3.one;

    public Vector3 center { get => m_Center; set => m_Center = value; }
    public Vector3 size { get => m_Size; set => m_Size = value; }

    private protected override bool TryGetLocalBounds(out Bounds local) {
      local = new Bounds(center, size);
      return true;
    }
  }

  public class SphereCollider : Collider {
  }

  public class MeshCollider : Collider {
    private Mesh m_Mesh;

    public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }

    private protected override bool TryGetLocalBounds(out Bounds local) {
      local = default(Bounds);
      Vector3[] vertices = sharedMesh != null ? sharedMesh.vertices : null;
      if (vertices == null || vertices.Length == 0) return false;
      local = new Bounds(vertices[0], Vector3.zero);
      foreach (Vector3 vertex in vertices) local.Encapsulate(vertex);
      return true;
    }
  }

  public class Rigidbody : Component {
    public Vector3 velocity { get; set; }
    public bool isKinematic { get; set; }
    public bool detectCollisions { get; set; } = true;
  }

  public struct ClothSphereColliderPair {
    public ClothSphereColliderPair(SphereCollider a) {
      first = a;
      second = null;
    }

    public SphereCollider first { get; set; }
    public SphereCollider second { get; set; }
  }

  public class Cloth : Component {
    public bool enabled { get; set; } = true;
    public ClothSphereColliderPair[] sphereColliders { get; set; } = new ClothSphereColliderPair[0];
  }
}
