/*
 * Game-context component holding the view controller for one short-lived message.
 */
using Entitas;
using UnityEngine;

[Game]
public class GameplayShortLivedMessageViewComponent : IComponent
{
    public IGameplayShortLivedMessageViewController ViewController;
}
