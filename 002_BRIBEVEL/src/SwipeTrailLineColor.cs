/*
 * Colors the line with a three-key gradient whose start, middle and end colors are each sampled
 * from their own gradient at a ratio, but only between Touch and Untouch.
 */
using UnityEngine;

public class SwipeTrailLineColor : MonoBehaviour, ISwipeTrailColor
{
    [SerializeField]
    LineRenderer _renderer;

    [SerializeField]
    Gradient _startColor;
    [SerializeField]
    Gradient _midColor;
    [SerializeField]
    Gradient _endColor;
    [Range(0f, 1f)]
    [SerializeField]
    float _midColorTime = 0.5f;

    bool _isTouching;

    GradientColorKey[] _currentGradientColorKey;
    Gradient gradient;

    void Awake()
    {
        _currentGradientColorKey = new GradientColorKey[3];
    }

    void Start()
    {
        // Key times are set once here; later calls only change the colors.
        _currentGradientColorKey[0].time = 0f;
        _currentGradientColorKey[1].time = _midColorTime;
        _currentGradientColorKey[2].time = 1f;

        gradient = _renderer.colorGradient;
    }

    public void SetSwipeColorRatio(float colorRatio)
    {
        if (!_isTouching)
            return;

        _currentGradientColorKey[0].color = _startColor.Evaluate(colorRatio);
        _currentGradientColorKey[1].color = _midColor.Evaluate(colorRatio);
        _currentGradientColorKey[2].color = _endColor.Evaluate(colorRatio);

        gradient.colorKeys = _currentGradientColorKey;
        // The gradient is assigned back to the renderer so the new keys take effect.
        _renderer.colorGradient = gradient;
    }

    public Color GetCurrentColor()
    {
        return _currentGradientColorKey[2].color;
    }

    public void Touch()
    {
        Reset();

        _isTouching = true;
    }

    public void Untouch()
    {
        _isTouching = false;
    }

    /// <summary>
    /// Only the cached keys change; the renderer keeps its gradient until the next ratio update
    /// while touching.
    /// </summary>
    public void Reset()
    {
        _currentGradientColorKey[0].color = _startColor.Evaluate(0f);
        _currentGradientColorKey[1].color = _midColor.Evaluate(0f);
        _currentGradientColorKey[2].color = _endColor.Evaluate(0f);
    }
}
