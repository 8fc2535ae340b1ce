using System;
using UnityEngine;

/// <summary>
/// Turns the first finger's touch into gesture events each frame: began, moved, held and ended
/// (with the start position and the time since the touch's last frame), and a tap or double tap when the
/// touch ends soon after it began and close to where it began.
/// </summary>
public class GestureRecognizer : MonoBehaviour
{
    private const float MaxTapDuration = 0.25f;
    private const float MaxTapDistance = 20f;

    public event Action<Vector2> Tapped;
    public event Action<Vector2> DoubleTapped;
    public event Action<Vector2> InputBegan;
    public event Action<Vector2, Vector2, float> InputMoved;
    public event Action<Vector2, Vector2, float> InputHold;
    public event Action<Vector2, Vector2, float> InputEnded;

    private Vector2 _startPosition;
    private float _startTime;

    void Update()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        Touch touch = Input.GetTouch(0);
        float duration = Time.time - _startTime;

        switch (touch.phase)
        {
            case TouchPhase.Began:
                _startPosition = touch.position;
                _startTime = Time.time;
                InputBegan?.Invoke(touch.position);
                break;
            case TouchPhase.Moved:
                InputMoved?.Invoke(_startPosition, touch.position, touch.deltaTime);
                break;
            case TouchPhase.Stationary:
                InputHold?.Invoke(_startPosition, touch.position, touch.deltaTime);
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                InputEnded?.Invoke(_startPosition, touch.position, touch.deltaTime);
                if (touch.phase == TouchPhase.Ended && duration <= MaxTapDuration &&
                    (touch.position - _startPosition).magnitude <= MaxTapDistance)
                {
                    if (touch.tapCount >= 2)
                    {
                        DoubleTapped?.Invoke(touch.position);
                    }
                    else
                    {
                        Tapped?.Invoke(touch.position);
                    }
                }
                break;
        }
    }
}
