/*
 * Game-context component that stores the factory interface for short-lived gameplay messages.
 */
using Entitas;
using UnityEngine;

[Game]
public class GameplayShortLivedMessageFactoryComponent : IComponent
{
    public IGameplayShortLivedMessageFactory Interface;
}
