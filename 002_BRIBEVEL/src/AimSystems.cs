/*
 * Groups the aim systems to run in the order added: StartAimSystem attaches an empty Aim, and the
 * swipe-time and swipe-region systems then fill it in.
 */
using Entitas;

public class AimSystems : Feature
{
    public AimSystems(GameplayConfig gameplayConfig, Contexts contexts) : base("Aim Systems")
    {
        Add(new StartAimSystem(contexts.game, contexts.input));
        Add(new SwipeTimeAimSystem(gameplayConfig, contexts.game, contexts.gameState));
        Add(new SwipeRegionsAimSystem(gameplayConfig, contexts.game, contexts.gameState));
    }
}
