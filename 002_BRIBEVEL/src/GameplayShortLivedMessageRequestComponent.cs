/*
 * Game-context component that carries the text of a requested short-lived message.
 */
using Entitas;
using UnityEngine;

[Game]
public class GameplayShortLivedMessageRequestComponent : IComponent
{
    public string Message;
}
