// Stand-in for the Unity engine (UnityEngine): physics. Plain: colliders, rigidbodies and cloth
// keep their values and nothing is simulated; a physics query hits nothing.
using System;

namespace UnityEngine {
  public struct RaycastHit {
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
  }

  public struct LayerMask {
    private static readonly string[] _builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

    /// <summary>The engine's built-in layers only; other names count for nothing.</summary>
    public static int GetMask(params string[] layerNames) {
      int mask = 0;
      foreach (string layerName in layerNames) {
        int layer = layerName == null ? -1 : Array.IndexOf(_builtIn, layerName);
        if (layer >= 0) mask |= 1 << layer;
      }
      return mask;
    }
  }

  /// <summary>Nothing is simulated, so no query hits anything.</summary>
  public static class Physics {
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
      hitInfo = default(RaycastHit);
      return false;
    }

    public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
      hitInfo = default(RaycastHit);
      return false;
    }
  }

  public class Collider : Component {
  }

  public class BoxCollider : Collider {
    public Vector3 size { get; set; } = Vector3.one;
  }

  public class SphereCollider : Collider {
  }

  public class MeshCollider : Collider {
    public Mesh sharedMesh { get; set; }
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
