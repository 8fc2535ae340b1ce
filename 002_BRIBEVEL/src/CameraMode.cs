/// <summary>
/// Camera behaviours: serving, rally, and anchored rally views.
/// </summary>
public enum CameraMode {
    ServingCamera = 0,
    RallyCamera = 1,
    RallyAnchoredCamera = 2,
}
