/*
 * Declares three private Vector3 fields for the partial class GameplayCameraWinnerBallFollow: two
 * arrays and one vector.
 */
using UnityEngine;

public partial class GameplayCameraWinnerBallFollow
{
    private Vector3[] _nearCorners;
    private Vector3[] _farCorners;
    private Vector3 _lastFrameCorrection;
}
