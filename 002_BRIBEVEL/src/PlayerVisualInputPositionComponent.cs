/*
 * Game-context component that holds the movement input visual for a player.
 */
using Entitas;
using UnityEngine;

[Game]
public class PlayerVisualInputPositionComponent : IComponent
{
    public MovementInputVisual Visual;
}
