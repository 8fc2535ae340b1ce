/*
 * View holding a settable review camera, shown for a ball ellipse and forward vector, or hidden.
 */
using UnityEngine;

public interface IOfficialReviewCameraView
{
    Transform transform { get; }
    IOfficialReviewCamera ReviewCamera { get; set; }
    void Show(OfficialReview.BallEllipse ballEllipse, Vector3 forward);
    void Hide();
}
