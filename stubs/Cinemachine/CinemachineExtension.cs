// Stand-in for Cinemachine (Cinemachine): extensions that correct a virtual camera's state after
// a pipeline stage, and the impulse listener. Plain: no pipeline runs, so the
// callbacks are only reached if a caller invokes them; settings are kept.
using UnityEngine;

namespace Cinemachine {
  public abstract class CinemachineExtension : MonoBehaviour {
    protected virtual void Awake() {
    }

    protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);
  }

  public class CinemachineImpulseListener : CinemachineExtension {
    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime) {
    }
  }
}
