// Stand-in for Cinemachine (Cinemachine): the pipeline stages, the camera state an extension
// corrects, the lens, and the SaveDuringPlay attribute. Plain: kept values, no camera pipeline
// runs and nothing is drawn.
using System;
using UnityEngine;

namespace Cinemachine {
  public sealed class CinemachineCore {
    // The stages the project's extensions act after.
    public enum Stage {
      Body,
      Finalize
    }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class SaveDuringPlayAttribute : Attribute {
  }

  public struct LensSettings {
    public float FieldOfView;
    public float Aspect;
    public float NearClipPlane;
    public float FarClipPlane;
  }

  // The camera's raw pose plus the corrections extensions add; the final pose is their sum.
  public struct CameraState {
    public LensSettings Lens;
    public Vector3 ReferenceUp;
    public Vector3 RawPosition;
    public Quaternion RawOrientation;
    public Vector3 PositionCorrection;

    public Vector3 FinalPosition {
      get { return RawPosition + PositionCorrection; }
    }

    public Quaternion FinalOrientation {
      get { return RawOrientation; }
    }
  }
}
