/*
 * Input-context touch start that holds one Vector2 Position.
 */
using Entitas;
using UnityEngine;


[Input]
public class TouchBeganComponent : IComponent
{
    public Vector2 Position;
}
