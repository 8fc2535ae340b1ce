/*
 * Editor asset of curves that turn swipe length and swipe speed into stroke depth and stroke
 * speed, plus helpers that normalise raw swipe measurements to the screen. ScreenDpi starts at 0
 * and must be set before LengthNormalizationWithSwipeLength is used, since it and GetScreenSize
 * divide by it.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class SwipeDirectHelpingGameplayParameters : ScriptableObject
{
    [SerializeField]
    private float _minGroundShotSpeed;

    [SerializeField]
    private AnimationCurve _strokeDepthWithSwipeDirectLength;

    [SerializeField]
    private AnimationCurve _strokeSpeedWithSwipeDirectSpeed;

    [SerializeField]
    private AnimationCurve _speedNormalizationWithSwipeSpeed;

    private float _screenDpi = 0;

    public float ScreenDpi { get { return _screenDpi; } set { _screenDpi = value; } }
    public float MinGroundShotSpeed { get { return _minGroundShotSpeed; } }

    public float StrokeDepthWithSwipeDirectLength(float value)
    {
        return _strokeDepthWithSwipeDirectLength.Evaluate(value);
    }

    public float StrokeSpeedWithSwipeDirectSpeed(float value)
    {
        return _strokeSpeedWithSwipeDirectSpeed.Evaluate(value);
    }

    /// <summary>
    /// Screens under 7 inches diagonal scale by 326/dpi and larger ones by 191.7647/dpi; at 326 dpi
    /// a small screen's value is returned unchanged.
    /// </summary>
    public float LengthNormalizationWithSwipeLength(float value)
    {
        if (GetScreenSize() < 7.0f)
            return value * 326 / _screenDpi;
        else
            return value * 191.7647f / _screenDpi;
    }

    /// <summary>
    /// Rescales the speed to a 1334-pixel-tall screen before evaluating the curve, so on a
    /// 667-pixel screen the value doubles.
    /// </summary>
    public float SpeedNormalizationWithSwipeSpeed(float value)
    {
        return _speedNormalizationWithSwipeSpeed.Evaluate(1334 * value / Screen.height);
    }

    private double GetScreenSize()
    {
        var widthInInches = Screen.width / _screenDpi;
        var heightInInches = Screen.height / _screenDpi;
        return Math.Sqrt(widthInInches * widthInInches + heightInInches * heightInInches);
    }


}
