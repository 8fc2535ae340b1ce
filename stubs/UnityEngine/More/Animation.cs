// Stand-in for the Unity engine (UnityEngine): the animator and animation assets. Plain: an
// Animator keeps its parameters and the state last played, and nothing moves (a triggered state
// ends in the next frame); clips and their events are values read from asset data. A trigger plays
// its controller's clip of the same name through at once: of its curves, the objects' active
// states ("m_IsActive" of the object at the path under the animator) take their last key's value.
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public class AnimationEvent {
    private string m_FunctionName = "";
    private float m_Time;

    public string functionName {
      get => m_FunctionName;
      set => m_FunctionName = value;
    }

    public float time {
      get => m_Time;
      set => m_Time = value;
    }
  }

  public class AnimationClip : Object {
    private AnimationEvent[] m_Events = new AnimationEvent[0];
    internal FloatCurve[] m_FloatCurves = new FloatCurve[0];

    // One animated value of the clip, as the engine keeps it:
    //   { "path": "Panel", "attribute": "m_IsActive", "curve": { "m_Keys": [ { "m_Time": 0, "m_Value": 1 } ] } }
    [Serializable]
    internal class FloatCurve {
      public string path = "";
      public string attribute = "";
      public AnimationCurve curve = new AnimationCurve();
    }

    public AnimationEvent[] events {
      get => (AnimationEvent[])m_Events.Clone();
      set => m_Events = (AnimationEvent[])(value ?? new AnimationEvent[0]).Clone();
    }
  }

  public class RuntimeAnimatorController : Object {
    private AnimationClip[] m_AnimationClips = new AnimationClip[0];

    public virtual AnimationClip[] animationClips => m_AnimationClips;
  }

  public class AnimatorOverrideController : RuntimeAnimatorController {
    private readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();

    public AnimatorOverrideController(RuntimeAnimatorController controller) {
      runtimeAnimatorController = controller;
    }

    public RuntimeAnimatorController runtimeAnimatorController { get; set; }

    public AnimationClip this[string name] {
      get => _overrides.TryGetValue(name, out AnimationClip clip) ? clip : Original(name);
      set => _overrides[name] = value;
    }

    /// <summary>The controller's clips, each replaced by its override.</summary>
    public override AnimationClip[] animationClips {
      get {
        AnimationClip[] clips = runtimeAnimatorController?.animationClips ?? new AnimationClip[0];
        var result = new AnimationClip[clips.Length];
        for (int i = 0; i < clips.Length; i++)
          result[i] = clips[i] != null && _overrides.TryGetValue(clips[i].name, out AnimationClip clip) ? clip : clips[i];
        return result;
      }
    }

    private AnimationClip Original(string name) {
      return Array.Find(runtimeAnimatorController?.animationClips ?? new AnimationClip[0], c => c != null && c.name == name);
    }
  }

  public struct AnimatorStateInfo {
    internal int _nameHash;
    internal int _tagHash;

    public bool IsTag(string tag) => Animator.StringToHash(tag) == _tagHash;
  }

  public abstract class StateMachineBehaviour : ScriptableObject {
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
  }

  public class Animator : Behaviour {
    private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
    private readonly Dictionary<Type, StateMachineBehaviour> _behaviours = new Dictionary<Type, StateMachineBehaviour>();
    private AnimatorStateInfo _current;
    private RuntimeAnimatorController m_Controller;

    public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
    public float speed { get; set; } = 1f;

    /// <summary>The same FNV-1a hash for the same name, as ids of parameters and states.</summary>
    public static int StringToHash(string name) {
      unchecked {
        uint hash = 2166136261;
        foreach (char c in name ?? "") hash = (hash ^ c) * 16777619;
        return (int)hash;
      }
    }

    public void SetTrigger(string name) => SetTrigger(StringToHash(name));
    /// <summary>The state the trigger leads to plays through at once: its behaviours see it end in the next frame.</summary>
    public void SetTrigger(int id) {
      _parameters[id] = true;
      if (isActiveAndEnabled)
        foreach (AnimationClip clip in m_Controller?.animationClips ?? new AnimationClip[0])
          if (clip != null && StringToHash(clip.name) == id)
            foreach (AnimationClip.FloatCurve curve in clip.m_FloatCurves)
              if (curve.attribute == "m_IsActive" && curve.curve.length > 0)
                transform.Find(curve.path)?.gameObject.SetActive(curve.curve[curve.curve.length - 1].value != 0f);
      new AsyncOperation().CompleteLater(() => { foreach (StateMachineBehaviour b in new List<StateMachineBehaviour>(_behaviours.Values)) b.OnStateExit(this, _current, 0); });
    }
    public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
    public void SetBool(int id, bool value) => _parameters[id] = value;
    public bool GetBool(string name) => GetBool(StringToHash(name));
    public bool GetBool(int id) => _parameters.TryGetValue(id, out object value) && value is bool b && b;
    public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
    public void SetFloat(int id, float value) => _parameters[id] = value;
    public float GetFloat(string name) => GetFloat(StringToHash(name));
    public float GetFloat(int id) => _parameters.TryGetValue(id, out object value) && value is float f ? f : 0f;

    public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
      Play(StringToHash(stateName), layer, normalizedTime);
    }

    public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) {
      _current = new AnimatorStateInfo { _nameHash = stateNameHash };
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _current;
    public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default(AnimatorStateInfo);

    /// <summary>Only the base layer exists.</summary>
    public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;

    /// <summary>One behaviour of the type per animator, made on first use; no state runs it.</summary>
    public T GetBehaviour<T>() where T : StateMachineBehaviour {
      if (!_behaviours.TryGetValue(typeof(T), out StateMachineBehaviour behaviour))
        _behaviours[typeof(T)] = behaviour = (T)ScriptableObject.CreateInstance(typeof(T));
      return (T)behaviour;
    }
  }
}
