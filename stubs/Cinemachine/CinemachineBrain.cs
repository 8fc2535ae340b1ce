// Stand-in for Cinemachine (Cinemachine): the brain, the component on a Unity camera that puts it
// where the live virtual camera is. Plain: each frame (LateUpdate) the live camera is the active,
// enabled virtual camera of highest priority (of equal ones, the last enabled); the brain's camera
// takes its transform's position, turned to look at its LookAt target when it has one, else its
// transform's rotation. No blends, no pipeline stages or extensions, no noise.
using UnityEngine;

namespace Cinemachine {
  public class CinemachineBrain : MonoBehaviour {
    public CinemachineVirtualCameraBase ActiveVirtualCamera {
      get {
        CinemachineVirtualCameraBase live = null;
        foreach (CinemachineVirtualCameraBase vcam in CinemachineVirtualCameraBase.s_Enabled)
          if (vcam != null && vcam.isActiveAndEnabled && (live == null || vcam.Priority >= live.Priority)) live = vcam;
        return live;
      }
    }

    private void LateUpdate() {
      CinemachineVirtualCameraBase live = ActiveVirtualCamera;
      if (live == null) return;
      Vector3 position = live.transform.position;
      Transform lookAt = (live as CinemachineVirtualCamera)?.LookAt;
      Quaternion rotation = lookAt != null && lookAt.position != position
        ? Quaternion.LookRotation(lookAt.position - position)
        : live.transform.rotation;
      transform.position = position;
      transform.rotation = rotation;
    }
  }
}
