/*
 * Controls a swipe hint: it sets one playback speed on every listed animator and swaps from the
 * normal swipe line, active after Awake, to the strong one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwipeHelper : MonoBehaviour
{
    [SerializeField]
    List<Animator> _animators;

    [SerializeField]
    GameObject _swipeLineNormal;
    [SerializeField]
    GameObject _swipeLineStrong;

    void Awake()
    {
        _swipeLineNormal.SetActive(true);
        _swipeLineStrong.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    public void SetAnimationSpeed(float speed)
    {
        foreach (var animator in _animators)
            animator.speed = speed;
    }

    public void SetColorToStrongShot()
    {
        _swipeLineNormal.SetActive(false);
        _swipeLineStrong.SetActive(true);
    }
}
