// Stand-in for the Unity engine (UnityEngine): physics. Plain: colliders, rigidbodies and cloth
// keep their values and nothing is simulated; a physics query hits nothing.
using System;

namespace UnityEngine {
  public struct RaycastHit {
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
    public float distance { get; set; }
    public Collider collider => null;
    public Transform transform => null;
  }

  public struct LayerMask {
    private static readonly string[] _builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

    public int value { get; set; }

    /// <summary>The engine's built-in layers only; other names count for nothing.</summary>
    public static int GetMask(params string[] layerNames) {
      int mask = 0;
      foreach (string layerName in layerNames) {
        int layer = NameToLayer(layerName);
        if (layer >= 0) mask |= 1 << layer;
      }
      return mask;
    }

    public static int NameToLayer(string layerName) {
      return layerName == null ? -1 : Array.IndexOf(_builtIn, layerName);
    }

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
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
    public bool enabled { get; set; } = true;
    public bool isTrigger { get; set; }
  }

  public class BoxCollider : Collider {
    public Vector3 center { get; set; }
    public Vector3 size { get; set; } = Vector3.one;
  }

  public class SphereCollider : Collider {
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
  }

  public class CapsuleCollider : Collider {
    public Vector3 center { get; set; }
    public float radius { get; set; } = 0.5f;
    public float height { get; set; } = 2f;
  }

  public class MeshCollider : Collider {
    public Mesh sharedMesh { get; set; }
  }

  public class Rigidbody : Component {
    public Vector3 velocity { get; set; }
    public bool isKinematic { get; set; }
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
