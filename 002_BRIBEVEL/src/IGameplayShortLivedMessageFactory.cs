/*
 * Creates short-lived messages from text and returns a controller for each one, which reports its
 * animation time and can destroy its view.
 */
using UI;
using UnityEngine;

public interface IGameplayShortLivedMessageFactory
{
    IGameplayShortLivedMessageViewController ShowShortLivedMessage(string message);
}

public interface IGameplayShortLivedMessageViewController : IViewController
{
    void Setup(string message);
    float AnimationTime { get; }
    void DestroyView();
}
