/*
 * Game-context component that holds a message interface and passes ShowMessage calls to it
 * unchanged.
 */
using Entitas;
using UnityEngine;

[Game]
public class GameplayMessageVisualComponent : IComponent
{
    public IGameplayMessageInterface Interface;

    public void ShowMessage(string message,UIMessageType messageType)
    {
        Interface.ShowMessage(message, messageType);
    }
}
