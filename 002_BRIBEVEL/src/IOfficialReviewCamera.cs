/*
 * Review camera shown for a ball ellipse facing a forward vector, or hidden.
 */
using UnityEngine;

public interface IOfficialReviewCamera
{
    GameObject gameObject { get; }
    void Show(OfficialReview.BallEllipse ballEllipse, Vector3 forward);
    void Hide();
}
