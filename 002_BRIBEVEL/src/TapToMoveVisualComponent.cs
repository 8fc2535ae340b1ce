/*
 * Game-context component pairing a tap-to-move GameObject with remaining and cooldown tick
 * counters.
 */
using Entitas;
using UnityEngine;

[Game]
public class TapToMoveVisualComponent : IComponent
{
    public GameObject Visual;
    public int TicksRemaining;
    public int TicksCooldown;
}
