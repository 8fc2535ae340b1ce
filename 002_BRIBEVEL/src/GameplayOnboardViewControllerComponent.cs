/*
 * Game-context component that stores the onboarding view controller interface for systems to
 * reach.
 */
using Entitas;
using UnityEngine;

[Game]
public class GameplayOnboardViewControllerComponent : IComponent
{
    public IGameplayOnboardViewController Interface;
}
