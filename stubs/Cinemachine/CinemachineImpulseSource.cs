// Stand-in for Cinemachine (Cinemachine): the impulse source and its definition. Plain: the gain
// is kept and an impulse shakes no camera.
using System;
using UnityEngine;

namespace Cinemachine {
  [Serializable]
  public class CinemachineImpulseDefinition {
    public float m_AmplitudeGain = 1f;
  }

  public class CinemachineImpulseSource : MonoBehaviour {
    public CinemachineImpulseDefinition m_ImpulseDefinition = new CinemachineImpulseDefinition();

    public void GenerateImpulseAt(Vector3 position, Vector3 velocity) {
    }
  }
}
