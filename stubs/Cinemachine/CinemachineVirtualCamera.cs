// Stand-in for Cinemachine (Cinemachine): virtual cameras, their pipeline components (tracked
// dolly, composer) and paths. Plain: priorities, targets and settings are kept; the brain
// (CinemachineBrain) puts its camera at the live one's pose; no pipeline runs, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine {
  public abstract class CinemachineVirtualCameraBase : MonoBehaviour {
    public enum StandbyUpdateMode {
      Always
    }

    public int m_Priority = 10;

    public StandbyUpdateMode m_StandbyUpdate = StandbyUpdateMode.Always;

    public int Priority {
      get { return m_Priority; }
      set { m_Priority = value; }
    }

    // The enabled virtual cameras, the last enabled last.
    internal static readonly List<CinemachineVirtualCameraBase> s_Enabled = new List<CinemachineVirtualCameraBase>();

    private void OnEnable() {
      s_Enabled.Remove(this);
      s_Enabled.Add(this);
    }

    private void OnDisable() {
      s_Enabled.Remove(this);
    }
  }

  public class CinemachineVirtualCamera : CinemachineVirtualCameraBase {
    public Transform m_LookAt;

    public Transform LookAt {
      get { return m_LookAt; }
      set { m_LookAt = value; }
    }

    // The stand-in keeps a camera's pipeline components on its own GameObject.
    public T GetCinemachineComponent<T>() where T : CinemachineComponentBase {
      return GetComponent<T>();
    }
  }

  public abstract class CinemachineComponentBase : MonoBehaviour {
  }

  public class CinemachineTrackedDolly : CinemachineComponentBase {
    public CinemachinePathBase m_Path;
  }

  public class CinemachineComposer : CinemachineComponentBase {
    // Screen position of the look-at target, 0..1, centred by default.
    public float m_ScreenX = 0.5f;
    public float m_ScreenY = 0.5f;
  }

  public abstract class CinemachinePathBase : MonoBehaviour {
  }

  public class CinemachineSmoothPath : CinemachinePathBase {
  }
}
