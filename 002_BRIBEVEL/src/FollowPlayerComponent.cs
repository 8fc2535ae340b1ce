using Entitas;
using UnityEngine;

/// <summary>
/// Entitas component tying a player id to the game object that follows it.
/// </summary>
[Game]
public class FollowPlayerComponent : IComponent
{
    public short PlayerId;
    public GameObject Visual; 
}
