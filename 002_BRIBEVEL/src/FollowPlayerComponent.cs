using Entitas;
using UnityEngine;

/// <summary>
/// Entitas component tying a player id to the game object that follows it, at an offset.
/// </summary>
[Game]
public class FollowPlayerComponent : IComponent
{
    public short PlayerId;
    public GameObject Visual; 
    public Vector3 Offset;
}
