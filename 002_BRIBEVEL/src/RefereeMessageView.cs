/*
 * Plays the referee's in, out or miss animation by swapping the Animator's controller on one
 * shared Animator, so the last request replaces any animation already playing. AnimationEnded
 * hides the animator's object again.
 */
using UnityEngine;

public class RefereeMessageView : MonoBehaviour, IRefereeMessageView {
    [SerializeField] private Animator _animator;
    [SerializeField] private RuntimeAnimatorController _controllerIn;
    [SerializeField] private RuntimeAnimatorController _controllerOut;
    [SerializeField] private RuntimeAnimatorController _controllerMiss;

    public void PlayInAnimation()
    {
        PlayAnimation(_controllerIn);
    }

    public void PlayOutAnimation()
    {
        PlayAnimation(_controllerOut);
    }

    public void PlayMissAnimation()
    {
        PlayAnimation(_controllerMiss);
    }

    public void PlayAnimation(RuntimeAnimatorController animatorController)
    {
        // The object is activated before the controller is swapped and Play is called, because an
        // Animator on an inactive object does not play.
        _animator.gameObject.SetActive(true);

        _animator.runtimeAnimatorController = animatorController;
        _animator.Play(0);
    }

    public void AnimationEnded()
    {
        _animator.gameObject.SetActive(false);
    }
}
