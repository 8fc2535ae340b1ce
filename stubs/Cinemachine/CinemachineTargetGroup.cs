// Stand-in for Cinemachine (Cinemachine): the target group, a weighted list of transforms a
// camera frames. Plain: the targets are kept and each frame (Update) the group's transform moves
// to their weighted average position (Cinemachine takes the centre of their weighted bounds), so a
// camera looking at the group looks at its centre.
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

    private void Update() {
      Vector3 sum = Vector3.zero;
      float weights = 0f;
      foreach (Target member in m_Targets) {
        if (member.target == null || member.weight <= 0f) continue;
        sum += member.target.position * member.weight;
        weights += member.weight;
      }
      if (weights > 0f) transform.position = sum / weights;
    }
  }
}
