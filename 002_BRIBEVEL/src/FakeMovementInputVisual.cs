/*
 * Places a marker at a target point and calls Play(0) on its animator at Start and on each Show.
 */
using UnityEngine;

public class FakeMovementInputVisual : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;

    public void SetTarget(Vector3 target)
    {
        transform.position = target;
    }

    void Start()
    {
        _animator.Play(0);
    }

    public void Show()
    {
        _animator.Play(0);
    }
}
