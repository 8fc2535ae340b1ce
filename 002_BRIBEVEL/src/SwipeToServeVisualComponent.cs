/*
 * Game-context component that pairs a swipe helper with remaining and cooldown tick counters. The
 * transform property and SetActive both go straight to the helper, so Visual must be set first.
 */
using Entitas;
using UnityEngine;

[Game]
public class SwipeToServeVisualComponent : IComponent
{
    public SwipeHelper Visual;
    public int TicksRemaining;
    public int TicksCooldown;

    public Transform transform
    {
        get
        {
            return Visual.transform;
        }
    }

    public void SetActive(bool active)
    {
        Visual.gameObject.SetActive(active);
    }
}
