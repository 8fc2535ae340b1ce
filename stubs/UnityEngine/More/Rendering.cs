// Stand-in for the Unity engine (UnityEngine): cameras, renderers, meshes, materials, textures
// and sprites. Plain: values are kept and nothing is drawn; a camera projects simply,
// from its transform, field of view and the screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Camera : Behaviour {
    private static readonly List<Camera> _cameras = new List<Camera>();

    public Camera() {
      _cameras.Add(this);
    }

    /// <summary>The enabled camera in the scene tagged MainCamera, else the first enabled one in the scene
    /// (not one of a prefab asset).</summary>
    public static Camera main {
      get {
        _cameras.RemoveAll(c => c == null);
        Camera first = null;
        foreach (Camera camera in _cameras) {
          if (!camera.isActiveAndEnabled || !GameObject.s_All.Contains(camera.gameObject)) continue;
          if (camera.gameObject != null && camera.gameObject.CompareTag("MainCamera")) return camera;
          first = first ?? camera;
        }
        // With no enabled camera tagged MainCamera this gives the first enabled camera, where
        // Unity gives null.
        return first;
      }
    }

    public float fieldOfView { get; set; } = 60f;
    public float orthographicSize { get; set; } = 5f;
    public float nearClipPlane { get; set; } = 0.3f;
    public float depth { get; set; }
    public RenderTexture targetTexture { get; set; }
    public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
    public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
    public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

    // Half the view's height at distance 1 from the camera.
    private float HalfHeight => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

    /// <summary>A perspective projection: pixels from the bottom left, z the distance along the view.</summary>
    public Vector3 WorldToScreenPoint(Vector3 position) {
      Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
      float halfHeight = HalfHeight * local.z;
      if (halfHeight == 0f) return new Vector3(0.5f * pixelWidth, 0.5f * pixelHeight, local.z);
      float x = 0.5f + 0.5f * local.x / (halfHeight * aspect);
      float y = 0.5f + 0.5f * local.y / halfHeight;
      return new Vector3(x * pixelWidth, y * pixelHeight, local.z);
    }

    /// <summary>From the camera through the screen point.</summary>
    public Ray ScreenPointToRay(Vector3 position) {
      float x = pixelWidth == 0 ? 0f : position.x / pixelWidth;
      float y = pixelHeight == 0 ? 0f : position.y / pixelHeight;
      var local = new Vector3((x - 0.5f) * 2f * HalfHeight * aspect, (y - 0.5f) * 2f * HalfHeight, 1f);
      return new Ray(transform.position, transform.rotation * local);
    }
  }

  // The property values a material or a property block keeps.
  internal class ShaderProperties {
    internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

    internal T Get<T>(string name, T fallback) => Values.TryGetValue(name, out object value) && value is T typed ? typed : fallback;
  }

  public class Material : Object {
    private readonly ShaderProperties _properties = new ShaderProperties();

    internal Material() {
    }

    public int renderQueue { get; set; } = 2000;

    public Color color {
      get => GetColor("_Color");
      set => SetColor("_Color", value);
    }

    public void SetColor(string name, Color value) => _properties.Values[name] = value;
    public Color GetColor(string name) => _properties.Get(name, Color.white);
    public void SetFloat(string name, float value) => _properties.Values[name] = value;
    public void SetTexture(string name, Texture value) => _properties.Values[name] = value;
    public void SetTextureOffset(string name, Vector2 value) => _properties.Values[name + "_ST.offset"] = value;
  }

  public class MaterialPropertyBlock {
    private readonly ShaderProperties _properties = new ShaderProperties();

    public void SetColor(string name, Color value) => _properties.Values[name] = value;

    internal void CopyFrom(MaterialPropertyBlock other) {
      _properties.Values.Clear();
      foreach (KeyValuePair<string, object> pair in other._properties.Values) _properties.Values[pair.Key] = pair.Value;
    }
  }

  public class Renderer : Component {
    private Material[] _materials = { new Material() };
    private readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();

    public bool enabled { get; set; } = true;

    public Material material {
      // This is the renderer's material itself, where Unity hands out a copy made for this
      // renderer on first use, so a change here reaches whatever else holds the same material.
      get => _materials.Length > 0 ? _materials[0] : null;
      set => _materials = new[] { value };
    }

    public Material[] materials {
      get => (Material[])_materials.Clone();
      set => _materials = (Material[])(value ?? new Material[0]).Clone();
    }

    public void SetPropertyBlock(MaterialPropertyBlock properties) => _block.CopyFrom(properties);
    public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(_block);
  }

  public class MeshRenderer : Renderer {
  }

  public class SkinnedMeshRenderer : Renderer {
    public Mesh sharedMesh { get; set; }
  }

  public class SpriteRenderer : Renderer {
  }

  public class LineRenderer : Renderer {
    private Vector3[] _positions = new Vector3[2];

    public float startWidth { get; set; } = 1f;
    public float endWidth { get; set; } = 1f;
    public Gradient colorGradient { get; set; } = new Gradient();

    public int positionCount {
      get => _positions.Length;
      set => Array.Resize(ref _positions, Math.Max(0, value));
    }

    public void SetPosition(int index, Vector3 position) => _positions[index] = position;
    public Vector3 GetPosition(int index) => _positions[index];

    public void SetPositions(Vector3[] positions) {
      Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
    }
  }

  public class TrailRenderer : Renderer {
    public void Clear() {
    }
  }

  public class Mesh : Object {
    // Each uv channel keeps the list it was given (of Vector2 or Vector4).
    private readonly System.Collections.IList[] _uvChannels = new System.Collections.IList[8];

    /// <summary>
    /// These arrays are kept and handed back as they are, where Unity copies them both ways, so
    /// writing into a returned array here changes the mesh.
    /// </summary>
    public Vector3[] vertices { get; set; } = new Vector3[0];
    public Vector4[] tangents { get; set; } = new Vector4[0];
    public int[] triangles { get; set; } = new int[0];
    public Color[] colors { get; set; } = new Color[0];

    public Vector2[] uv {
      get => _uvChannels[0] is List<Vector2> uvs ? uvs.ToArray() : new Vector2[0];
      set => _uvChannels[0] = new List<Vector2>(value ?? new Vector2[0]);
    }

    public void SetUVs(int channel, List<Vector2> uvs) => _uvChannels[channel] = new List<Vector2>(uvs);
    public void SetUVs(int channel, List<Vector4> uvs) => _uvChannels[channel] = new List<Vector4>(uvs);
    public void SetColors(List<Color> inColors) => colors = inColors.ToArray();

    /// <summary>Nothing is lit, so there are no normals to compute.</summary>
    public void RecalculateNormals() {
    }

    public void Clear() {
      vertices = new Vector3[0];
      tangents = new Vector4[0];
      triangles = new int[0];
      colors = new Color[0];
      Array.Clear(_uvChannels, 0, _uvChannels.Length);
    }
  }

  public class MeshFilter : Component {
    private Mesh _mesh;

    public Mesh sharedMesh { get; set; }

    /// <summary>The filter's own copy of the shared mesh, made on first use.</summary>
    public Mesh mesh {
      // The first use takes the shared mesh itself, not a copy as Unity makes, so edits through
      // mesh change sharedMesh as well.
      get => _mesh ?? (_mesh = sharedMesh ?? new Mesh());
      set => sharedMesh = _mesh = value;
    }
  }

  public enum TextureFormat {
    ARGB32 = 5,
    RGBA32 = 4,
  }

  public class Texture : Object {
    public virtual int width { get; set; }
    public virtual int height { get; set; }
  }

  public class Texture2D : Texture {
    private Color[] _pixels;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
    }

    public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
      Resize(width, height);
    }

    private Texture2D() : this(1, 1) {
    }

    public void SetPixel(int x, int y, Color color) {
      if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = color;
    }

    public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) {
    }

    /// <summary>Takes the size from a PNG or JPEG header; the pixels stay blank.</summary>
    public bool LoadImage(byte[] data) {
      if (data == null) return false;
      if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G') {
        Resize(BigEndian(data, 16), BigEndian(data, 20));
        return true;
      }
      for (int i = 2; data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;) {
        if (data[i] != 0xFF) break;
        byte marker = data[i + 1];
        int length = (data[i + 2] << 8) | data[i + 3];
        if (marker >= 0xC0 && marker <= 0xC3) {
          Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]);
          return true;
        }
        i += 2 + length;
      }
      Resize(8, 8);
      return false;
    }

    private void Resize(int newWidth, int newHeight) {
      width = Math.Max(0, newWidth);
      height = Math.Max(0, newHeight);
      _pixels = new Color[width * height];
    }

    private static int BigEndian(byte[] data, int offset) {
      return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
    }
  }

  public class RenderTexture : Texture {
    public RenderTexture(int width, int height, int depth) {
      this.width = width;
      this.height = height;
    }
  }

  public class Sprite : Object {
    private Sprite() {
      texture = new Texture2D(1, 1);
    }

    public Texture2D texture { get; private set; }

    /// <summary>A sprite over the texture; nothing is drawn, so the part and pivot are not kept.</summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
      return new Sprite { texture = texture };
    }

    /// <summary>The same sprite; with no drawing, the extrusion, mesh type and border are not kept.</summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) {
      return new Sprite { texture = texture };
    }
  }

  public enum SpriteMeshType {
    FullRect = 0,
    Tight = 1,
  }
}

namespace UnityEngine.Rendering {
  public enum ShadowCastingMode {
    Off = 0,
    On = 1,
    TwoSided = 2,
    ShadowsOnly = 3,
  }
}
