// Stand-in for the Unity engine (UnityEngine): cameras, renderers, meshes, materials, shaders,
// textures and sprites. Plain: values are kept and nothing is drawn; a camera's projections are
// computed simply from its transform, field of view and the screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class Camera : Behaviour {
    private static readonly List<Camera> _cameras = new List<Camera>();

    public Camera() {
      _cameras.Add(this);
    }

    /// <summary>The camera tagged MainCamera, else the first camera still alive.</summary>
    public static Camera main {
      get {
        _cameras.RemoveAll(c => c == null);
        Camera first = null;
        foreach (Camera camera in _cameras) {
          if (camera.gameObject != null && camera.gameObject.CompareTag("MainCamera")) return camera;
          first = first ?? camera;
        }
        return first;
      }
    }

    public float fieldOfView { get; set; } = 60f;
    public bool orthographic { get; set; }
    public float orthographicSize { get; set; } = 5f;
    public float nearClipPlane { get; set; } = 0.3f;
    public float farClipPlane { get; set; } = 1000f;
    public float depth { get; set; }
    public Color backgroundColor { get; set; }
    public RenderTexture targetTexture { get; set; }
    public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
    public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
    public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

    // Half the view's size at distance 1 from the camera (perspective) or in all (orthographic).
    private Vector2 HalfExtent(float distance) {
      float halfHeight = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
      return new Vector2(halfHeight * aspect, halfHeight);
    }

    public Vector3 WorldToViewportPoint(Vector3 position) {
      Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
      Vector2 half = HalfExtent(orthographic ? 1f : local.z);
      if (half.x == 0f || half.y == 0f) return new Vector3(0.5f, 0.5f, local.z);
      return new Vector3(0.5f + 0.5f * local.x / half.x, 0.5f + 0.5f * local.y / half.y, local.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 position) {
      Vector3 viewport = WorldToViewportPoint(position);
      return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
    }

    public Vector3 ViewportToWorldPoint(Vector3 position) {
      Vector2 half = HalfExtent(orthographic ? 1f : position.z);
      var local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
      return transform.position + transform.rotation * local;
    }

    public Vector3 ScreenToWorldPoint(Vector3 position) {
      return ViewportToWorldPoint(ScreenToViewport(position));
    }

    public Ray ViewportPointToRay(Vector3 position) {
      if (orthographic) {
        Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
        return new Ray(origin, transform.rotation * Vector3.forward);
      }
      Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
      return new Ray(transform.position, far - transform.position);
    }

    public Ray ScreenPointToRay(Vector3 position) {
      return ViewportPointToRay(ScreenToViewport(position));
    }

    private Vector3 ScreenToViewport(Vector3 position) {
      return new Vector3(pixelWidth == 0 ? 0f : position.x / pixelWidth, pixelHeight == 0 ? 0f : position.y / pixelHeight, position.z);
    }
  }

  public class Shader : Object {
    private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

    /// <summary>A shader of that name: nothing is drawn, so every name is found.</summary>
    public static Shader Find(string name) {
      return new Shader { name = name };
    }

    public static int PropertyToID(string name) {
      lock (_ids) {
        if (!_ids.TryGetValue(name, out int id)) _ids[name] = id = _ids.Count + 1;
        return id;
      }
    }
  }

  // The property values a material or a property block keeps.
  internal class ShaderProperties {
    internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

    internal T Get<T>(string name, T fallback) => Values.TryGetValue(name, out object value) && value is T typed ? typed : fallback;
  }

  public class Material : Object {
    private readonly ShaderProperties _properties = new ShaderProperties();

    public Material(Shader shader) {
      this.shader = shader;
    }

    public Material(Material source) {
      shader = source.shader;
      renderQueue = source.renderQueue;
      foreach (KeyValuePair<string, object> pair in source._properties.Values) _properties.Values[pair.Key] = pair.Value;
    }

    public Shader shader { get; set; }
    public int renderQueue { get; set; } = 2000;

    public Color color {
      get => GetColor("_Color");
      set => SetColor("_Color", value);
    }

    public Texture mainTexture {
      get => _properties.Get<Texture>("_MainTex", null);
      set => SetTexture("_MainTex", value);
    }

    public void SetColor(string name, Color value) => _properties.Values[name] = value;
    public Color GetColor(string name) => _properties.Get(name, Color.white);
    public void SetFloat(string name, float value) => _properties.Values[name] = value;
    public float GetFloat(string name) => _properties.Get(name, 0f);
    public void SetInt(string name, int value) => _properties.Values[name] = (float)value;
    public void SetTexture(string name, Texture value) => _properties.Values[name] = value;
    public void SetTextureOffset(string name, Vector2 value) => _properties.Values[name + "_ST.offset"] = value;
  }

  public class MaterialPropertyBlock {
    private readonly ShaderProperties _properties = new ShaderProperties();

    public void SetColor(string name, Color value) => _properties.Values[name] = value;
    public Color GetColor(string name) => _properties.Get(name, Color.clear);
    public void SetFloat(string name, float value) => _properties.Values[name] = value;
    public float GetFloat(string name) => _properties.Get(name, 0f);

    internal void CopyFrom(MaterialPropertyBlock other) {
      _properties.Values.Clear();
      foreach (KeyValuePair<string, object> pair in other._properties.Values) _properties.Values[pair.Key] = pair.Value;
    }
  }

  public class Renderer : Component {
    private Material[] _materials = { new Material((Shader)null) };
    private readonly MaterialPropertyBlock _block = new MaterialPropertyBlock();

    public bool enabled { get; set; } = true;
    public bool isVisible => false;

    public Material material {
      get => _materials.Length > 0 ? _materials[0] : null;
      set => _materials = new[] { value };
    }

    public Material sharedMaterial {
      get => material;
      set => material = value;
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
    public Sprite sprite { get; set; }
    public Color color { get; set; } = Color.white;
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
    public float time { get; set; } = 5f;
    public bool emitting { get; set; } = true;

    public void Clear() {
    }
  }

  public class Mesh : Object {
    private readonly List<Vector2>[] _uvChannels = new List<Vector2>[8];

    public Vector3[] vertices { get; set; } = new Vector3[0];
    public int[] triangles { get; set; } = new int[0];
    public Vector3[] normals { get; set; } = new Vector3[0];
    public Color[] colors { get; set; } = new Color[0];

    public Vector2[] uv {
      get => (_uvChannels[0] ?? new List<Vector2>()).ToArray();
      set => _uvChannels[0] = new List<Vector2>(value ?? new Vector2[0]);
    }

    public void SetUVs(int channel, List<Vector2> uvs) => _uvChannels[channel] = new List<Vector2>(uvs);
    public void SetColors(List<Color> inColors) => colors = inColors.ToArray();

    /// <summary>Nothing is lit: one normal per vertex, facing up.</summary>
    public void RecalculateNormals() {
      var result = new Vector3[vertices.Length];
      for (int i = 0; i < result.Length; i++) result[i] = Vector3.up;
      normals = result;
    }

    public void Clear() {
      vertices = new Vector3[0];
      triangles = new int[0];
      normals = new Vector3[0];
      colors = new Color[0];
      Array.Clear(_uvChannels, 0, _uvChannels.Length);
    }
  }

  public class MeshFilter : Component {
    private Mesh _mesh;

    public Mesh sharedMesh { get; set; }

    /// <summary>The filter's own copy of the shared mesh, made on first use.</summary>
    public Mesh mesh {
      get => _mesh ?? (_mesh = sharedMesh ?? new Mesh());
      set => sharedMesh = _mesh = value;
    }
  }

  public enum TextureFormat {
    ARGB32 = 5,
    RGBA32 = 4,
    RGB24 = 3,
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
      format = textureFormat;
    }

    private Texture2D() : this(1, 1) {
    }

    public TextureFormat format { get; }

    public void SetPixel(int x, int y, Color color) {
      if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = color;
    }

    public Color GetPixel(int x, int y) {
      return width == 0 || height == 0 ? Color.clear : _pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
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
      this.depth = depth;
    }

    public int depth { get; set; }
  }

  public class Sprite : Object {
    private Sprite() {
      texture = new Texture2D(1, 1);
    }

    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }
    public float pixelsPerUnit { get; private set; } = 100f;

    /// <summary>A sprite over the part rect of the texture; pivot is given relative to rect.</summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) {
      return new Sprite {
        texture = texture,
        rect = rect,
        pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
        pixelsPerUnit = pixelsPerUnit,
      };
    }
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
