/*
 * Pairs a swipe trail with the component that colors it so callers pass one object; its gameObject
 * property forwards to the trail's game object.
 */
using UnityEngine;

public class SwipeTrailWrapper
{
    private ISwipeTrail _swipeTrail;
    public ISwipeTrail SwipeTrail { get { return _swipeTrail; } }

    private ISwipeTrailColor _swipeTrailColor;
    public ISwipeTrailColor SwipeTrailColor { get { return _swipeTrailColor; } }

	public GameObject gameObject { get => _swipeTrail.gameObject; }

	public SwipeTrailWrapper(ISwipeTrail swipeTrail, ISwipeTrailColor swipeTrailColor)
    {
        _swipeTrail = swipeTrail;
        _swipeTrailColor = swipeTrailColor;
    }
}
