/*
 * A null-object review camera: it exposes its own GameObject through the interface, and Show and
 * Hide do nothing.
 */
using static OfficialReview;
using UnityEngine;

public class NullOfficialReviewCamera : MonoBehaviour, IOfficialReviewCamera
{
    GameObject IOfficialReviewCamera.gameObject
    {
        get { return gameObject; }
    }

    public void Show(BallEllipse ballEllipse, Vector3 forward)
    {

    }

    public void Hide()
    {

    }
}
