/*
 * Sets swipe color by ratio, reads the current color and toggles touch.
 */
using UnityEngine;

public interface ISwipeTrailColor
{
    void SetSwipeColorRatio(float colorRatio);
    Color GetCurrentColor();
    void Touch();
    void Untouch();
}
