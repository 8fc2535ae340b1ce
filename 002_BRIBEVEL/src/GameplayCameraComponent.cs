/*
 * Game component fronting an IGameplayCamera. Camera, LookAt, Follow and Mode forward every read
 * and write to Interface, which must be set first, while RelaxingTracking is stored only in this
 * component.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class GameplayCameraComponent : IComponent {
    public bool RelaxingTracking;
    public IGameplayCamera Interface;

    public Camera Camera {
        get { return Interface.Camera; }
    }

    public Vector3 LookAt {
        get { return Interface.LookAt; }
        set { Interface.LookAt = value; }
    }
    public Vector3 Follow {
        get { return Interface.Follow; }
        set { Interface.Follow = value; }
    }
    public CameraMode Mode {
        get { return Interface.Mode; }
        set { Interface.Mode = value; }
    }
}
