using UnityEngine;

public partial class GameplayCameraWinnerBallFollow
{
    // The corners of the frustum's near and far sections, and the last frame's correction
    private Vector3[] _nearCorners;
    private Vector3[] _farCorners;
    private Vector3 _lastFrameCorrection;
}
