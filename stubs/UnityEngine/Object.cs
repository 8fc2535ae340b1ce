// Stand-in for the Unity engine (UnityEngine): the object hierarchy that scripts build on.
// Plain: not the engine, only what the project calls. Classes are partial so the stand-in's
// other files add their members beside these.
namespace UnityEngine {
  public partial class Object {
    public string name { get; set; }
  }

  public partial class GameObject : Object {
  }

  public partial class Component : Object {
  }

  public partial class Behaviour : Component {
    public bool enabled { get; set; } = true;
  }

  public partial class MonoBehaviour : Behaviour {
  }

  public partial class Transform : Component {
  }

  public partial class RectTransform : Transform {
  }

  public partial class ScriptableObject : Object {
  }
}
