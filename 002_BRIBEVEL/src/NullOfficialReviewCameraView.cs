/*
 * A null-object review camera view: it returns its own transform, stores any assigned ReviewCamera
 * without using it, and ignores Show and Hide.
 */
using static OfficialReview;
using UnityEngine;

public class NullOfficialReviewCameraView : MonoBehaviour, IOfficialReviewCameraView
{
    Transform IOfficialReviewCameraView.transform
    {
        get { return transform; }
    }

    public IOfficialReviewCamera ReviewCamera { get; set; }

    public void Show(BallEllipse ballEllipse, Vector3 forward)
    {
    }

    public void Hide()
    {
    }
}
