/*
 * Holds a gameplay view controller; unlike its neighbours it carries no context attribute.
 */
using Entitas;

public class GameplayViewControllerComponent : IComponent
{
    public IGameplayViewController View;
}
