/*
 * Input-context held touch with Position, StartPosition and a DeltaTime float.
 */
using Entitas;
using UnityEngine;


[Input]
public class TouchHoldComponent : IComponent
{
    public Vector2 Position;
    public Vector2 StartPosition;
    public float DeltaTime;
}
