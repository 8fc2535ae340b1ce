/*
 * Swipe trail shown or hidden, given a camera, swipe and start positions, late-input animation and
 * touch states.
 */
using UnityEngine;

public interface ISwipeTrail
{
    void Show();
    void Hide();
    void SetCamera(Camera camera);
    void SetSwipePosition(Vector2 position, Vector2 startPosition);
    void AnimateLateInput();
    GameObject gameObject { get; }
    void Touch();
    void Untouch();
}
