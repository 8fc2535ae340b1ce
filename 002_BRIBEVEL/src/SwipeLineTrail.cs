/*
 * Draws a finger swipe as a straight line in the world and animates it. Touch resets the widths
 * and starts a clock; each screen-space SetSwipePosition call projects both points onto a plane,
 * rebuilds the line and lets HeadPlumper widen its end with touch time. Untouch then tweens both
 * widths to zero and pulls every point onto the end. Every tween except the shake is tagged with
 * this game object, so the next Touch kills them.
 */
using DG.Tweening;
using UnityEngine;

public class SwipeLineTrail : MonoBehaviour, ISwipeTrail
{
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private LineRenderer _renderer;
    [SerializeField]
    [Header("Plump Phase")]
    private InterpolationType interpolationType;
    [SerializeField]
    private float _height = 0.2f;
    [SerializeField]
    private int _steps = 30;
    [SerializeField]
    private float _timeToFullPlump = 1.2f;
    [SerializeField]
    private float _maxPlumpMult = 2f;
    [SerializeField]
    private float _plumpDelay;
    [SerializeField]
    [Header("Trail Return Phase")]
    private Ease widthEaseType = Ease.Linear;
    [SerializeField]
    private Ease returnTrailEaseType = Ease.Linear;
    [SerializeField]
    private bool _magnitudeRelated = true;
    [Range(0f, 1f)]
    [SerializeField]
    private float _magnitudeMutiplyier = 0.5f;
    [SerializeField]
    private float _returnTrailDelay = 0.2f;
    [SerializeField]
    private float _timeToFullReturn = 1f;
    private bool _isTouching;
    private float _touchingTime;
    private float _startTouchTime;
    private float magnitude;
    private float startWidth;
    private float endWidth;


    private void OnEnable()
    {
        // Rest widths are cached here; Reset restores them and the return tweens start from them.
        startWidth = _renderer.startWidth;
        endWidth = _renderer.endWidth;

        if (null == _camera)
            _camera = Camera.main;
    }

    public void Show()
    {
        _renderer.enabled = true;
    }

    public void Hide()
    {
        _renderer.enabled = false;
    }

    public void SetCamera(Camera camera)
    {
        _camera = camera;
    }

    public void SetSwipePosition(Vector2 position, Vector2 startPosition)
    {
        var start = ConvertToWorldPosition(startPosition);
        var end = ConvertToWorldPosition(position);

        SetSwipePosition(end, start);

        HeadPlumper();
    }

    public void SetSwipePosition(Vector3 end, Vector3 start)
    {
        magnitude = (end - start).magnitude;

        var points = new Vector3[_steps];
        // Points run from t 0 to (_steps - 1) / _steps, e.g. with 30 steps the last sits 29/30 of
        // the way to end.
        for (int i = 0; i < _steps; i++)
            points[i] = Vector3.Lerp(start, end, (float)i / (float)_steps);

        _renderer.SetPositions(points);
        _renderer.positionCount = points.Length;
    }

    public void AnimateLateInput()
    {
        DOTween.Shake(() => gameObject.transform.position,
            position => gameObject.transform.position = position,
            0.5f, new Vector3(0.5f, 0f, 0.5f), 30, 90f, true);
    }

    /// <summary>
    /// Meets the camera ray through the screen point with the plane y = _height, so with 0.2 every
    /// point lies 0.2 above the ground.
    /// </summary>
    Vector3 ConvertToWorldPosition(Vector2 position)
    {
        // Faking 3D
        var newPlane = new Plane(Vector3.up , Vector3.up * _height);
        float distance;
        Ray ray = _camera.ScreenPointToRay(position);
        newPlane.Raycast(ray, out distance);

        return ray.GetPoint(distance);
    }

    public void HeadPlumper()
    {
        // Touch time is measured from the clock Reset started, so Touch has to come before these
        // calls.
        _touchingTime = Time.time - _startTouchTime;

        if(_touchingTime < _plumpDelay) return; // Do nothing until delay is over.

        float target = endWidth * _maxPlumpMult;
        // Example: rest end width 0.1, multiplier 2, no delay and 0.6 s of a 1.2 s ramp give step
        // 0.5 and a Lerp width of 0.15.
        float step = (_touchingTime - _plumpDelay) / _timeToFullPlump;
        
        var interpolation = interpolationType == InterpolationType.Lerp ? 
                                                    Mathf.Lerp(endWidth, target, step) :
                                                    Mathf.SmoothStep(endWidth, target, step);

        _renderer.endWidth = Mathf.Clamp(interpolation, endWidth, target);

    }

    public void ReturnTrail()
    {
        var magnitudeMultiplier = 1f;

        if (_magnitudeRelated)
        {
            magnitudeMultiplier = magnitude * _magnitudeMutiplyier;
        }

        // Example: magnitude 3 times 0.5 gives 1.5, clamped to a _timeToFullReturn of 1 for a one
        // second return; magnitude 0.1 gives 0.05, raised to 0.1.
        var totalTime = _timeToFullReturn * Mathf.Clamp(magnitudeMultiplier, 0.1f, _timeToFullReturn);

        DOTween.To(() => startWidth,
               x => _renderer.startWidth = x,
               0f,
               totalTime).SetEase(widthEaseType).SetDelay(_returnTrailDelay).SetId(gameObject);
        DOTween.To(() => endWidth,
               x => _renderer.endWidth = x,
               0f,
               totalTime).SetEase(widthEaseType).SetDelay(_returnTrailDelay).SetId(gameObject);

        // Every point tweens toward the last point, so the line shrinks onto its head.
        for (int i = 0; i < _renderer.positionCount; i++)
        {
            var currentPosition = _renderer.GetPosition(i);
            var targetPosition = _renderer.GetPosition(_renderer.positionCount - 1);
            // The copy gives each setter lambda its own index, because the loop variable i is
            // shared by all of them.
            var index = i;

            DOTween.To(() => currentPosition,
                x => _renderer.SetPosition(index, x),
                targetPosition,
                totalTime).SetDelay(_returnTrailDelay).SetEase(returnTrailEaseType).SetId(gameObject);
        }
    }

    public void Touch()
    {
        Reset();

        _isTouching = true;
    }

    public void Untouch()
    {
        if(_isTouching) ReturnTrail(); // Triggers width and position return if it isnt instantly canceled.

        _isTouching = false;
    }

    private void Reset()
    {
        _renderer.startWidth = startWidth;
        _renderer.endWidth = endWidth;
        _startTouchTime = Time.time;
        // Kills the width and point tweens from a previous ReturnTrail, which were tagged with
        // this object.
        DOTween.Kill(gameObject);
        _touchingTime = 0;
    }

    private enum InterpolationType
    {
        Lerp,
        SmoothStep
    }
}
