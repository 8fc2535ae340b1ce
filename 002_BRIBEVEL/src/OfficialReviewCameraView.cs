/*
 * Toggles this view's GameObject and passes Show and Hide on to the assigned review camera. Show
 * activates the object before the camera shows, and Hide deactivates it before the camera hides.
 */
using static OfficialReview;
using UnityEngine;

public class OfficialReviewCameraView : MonoBehaviour, IOfficialReviewCameraView
{
    Transform IOfficialReviewCameraView.transform
    {
        get { return transform; }
    }

    public IOfficialReviewCamera ReviewCamera
    {
        get
        {
            return _reviewCamera;
        }
        set
        {
            _reviewCamera = value;
        }
    }

    /// <summary>
    /// Nothing in this class sets the camera. It must be assigned through ReviewCamera before Show
    /// or Hide, or those calls throw after toggling the object.
    /// </summary>
    private IOfficialReviewCamera _reviewCamera;
    
    public void Show(BallEllipse ballEllipse, Vector3 forward)
    {
        // Only activate it when needed
        gameObject.SetActive(true);

        _reviewCamera.Show(ballEllipse, forward);
    }

    public void Hide()
    {
        gameObject.SetActive(false);

        _reviewCamera.Hide();
    }
}
