// Stand-in for Cinemachine (Cinemachine): the confiner, an extension that keeps a virtual camera
// inside a bounding volume. Plain: the volume is kept; no pipeline runs.
using UnityEngine;

namespace Cinemachine {
  public class CinemachineConfiner : CinemachineExtension {
    public Collider m_BoundingVolume;

    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime) {
    }
  }
}
