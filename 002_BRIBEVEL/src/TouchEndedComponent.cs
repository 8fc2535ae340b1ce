/*
 * Input-context touch end with the current and start positions plus a DeltaTime.
 */
using Entitas;
using UnityEngine;

[Input]
public class TouchEndedComponent : IComponent
{
    public Vector2 Position;
    public Vector2 StartPosition;
    public float DeltaTime;
}
