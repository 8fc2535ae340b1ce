// Stand-in for the Unity engine (UnityEngine): particles, audio, text meshes and lights. Plain:
// values kept, nothing drawn or heard.
namespace UnityEngine {
  public class ParticleSystem : Component {
    public void Play() {
    }

    public void Stop() {
    }
  }

  public class AudioSource : Behaviour {
    public float pitch { get; set; } = 1f;

    public void Play() {
    }
  }

  public class AudioListener : Behaviour {
    public static bool pause { get; set; }
  }

  public class TextMesh : Component {
    public string text { get; set; } = "";
    public Color color { get; set; } = Color.white;
  }

  public class Light : Behaviour {
  }

  public static class RenderSettings {
    public static Light sun { get; set; }
  }
}
