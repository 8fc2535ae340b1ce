// Stand-in for Cinemachine (Cinemachine): the target group, a weighted list of transforms a
// camera frames. Plain: the targets are kept; no camera frames them.
using System;
using UnityEngine;

namespace Cinemachine {
  public class CinemachineTargetGroup : MonoBehaviour {
    [Serializable]
    public struct Target {
      public Transform target;
      public float weight;
      public float radius;
    }

    public Target[] m_Targets = new Target[0];
  }
}
