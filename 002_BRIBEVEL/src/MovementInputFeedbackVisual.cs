/*
 * Shows a tap marker with an animation at a world position and hides it on request.
 */
using UnityEngine;
using DG.Tweening;

public class MovementInputFeedbackVisual : MonoBehaviour
{
    [SerializeField] private Animator _animator = null;

    public void ShowTapAnimation(Vector3 location)
    {
        // A tap at the marker's current position does nothing, so the animation is not restarted
        // there.
        if ((Vector3.Distance(transform.position, location)) > float.Epsilon)
        {
            gameObject.SetActive(true);
            _animator.Play(0);
            transform.position = location;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
