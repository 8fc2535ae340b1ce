/*
 * Shows a top-down orthographic close-up of a ball mark. Show places the mark and the camera over
 * the ball ellipse, and Update, which runs only while the object is active, zooms the orthographic
 * size from _fromSize toward _toSize over _zoomTime seconds.
 */
using UnityEngine;

public class OfficialReviewCamera : MonoBehaviour, IOfficialReviewCamera
{
    [SerializeField] private Camera _ortographicCamera = null;
    [SerializeField] private Transform _ballMarkTransform;

    [SerializeField] private float _magicNumberXScale = 1.0155f;
    [SerializeField] private float _magicNumberYScale = 1.018f;

    [SerializeField] private float _showTime = 2.5f;
    [SerializeField] private float _zoomTime = 1.5f;

    [SerializeField] private float _fromSize = 0.6f;
    [SerializeField] private float _toSize = 0.15f;

    private float _awakenTime = 0f;

    private bool _finished = false;

    GameObject IOfficialReviewCamera.gameObject => base.gameObject;

    private void Start()
    {
        Hide();
    }

    public void Show(OfficialReview.BallEllipse ballEllipse, Vector3 forward)
    {
        // Resetting the timer restarts the zoom on every Show.
        _awakenTime = 0f;

        var ballPosition = ballEllipse.Position.To3d();
        _ballMarkTransform.position = ballPosition;
        _ballMarkTransform.LookAt(_ballMarkTransform.position + ballEllipse.Alignment.To3d());
        // The camera keeps its own height and moves over the ball only in x and z.
        _ortographicCamera.transform.position = new Vector3(ballPosition.x, _ortographicCamera.transform.position.y, ballPosition.z);
        _ortographicCamera.orthographicSize = _fromSize;
        // The camera looks straight down, with forward as the screen's up direction.
        _ortographicCamera.transform.rotation = Quaternion.LookRotation(Vector3.down, forward);

        gameObject.SetActive(true);
        _ballMarkTransform.gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        _ballMarkTransform.gameObject.SetActive(false);
    }

    private void Update()
    {
        _awakenTime += Time.deltaTime;
        // Example: going from 0.6 to 0.15 over 1.5 s gives 0.375 at 0.75 s. Once the timer passes
        // _zoomTime, the size stays at the last value set, which is just above _toSize.
        if (_awakenTime < _zoomTime)
        {
            _ortographicCamera.orthographicSize = Mathf.Lerp(_fromSize, _toSize, _awakenTime / _zoomTime);
        }
    }
}
