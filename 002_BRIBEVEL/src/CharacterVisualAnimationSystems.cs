/// <summary>
/// Groups the character animation systems into one feature and adds them in a fixed order: leg and
/// facing updates, fake strokes, stroke preparation, strokes, serve bounces, and finally the
/// animator resets, so the resets run last in each execution.
/// </summary>
public class CharacterVisualAnimationSystems : Feature
{
    public CharacterVisualAnimationSystems(Contexts contexts, GameplayConfig gameplayConfig)
        : base("Player Animation Systems")
    {
        Add(new LegsVisualAnimationSystem(contexts.game, contexts.gameState, gameplayConfig.StaminaParameters));
        Add(new FakeStrokeAnimationSystem(contexts.game));
        Add(new PrepareAnimationSystem(contexts.game, gameplayConfig));
        Add(new StrokeAnimationSystem(contexts.game));
        Add(new ServeBounceAnimationSystems(contexts));
        Add(new ResetAnimationSystem(contexts.game, contexts.gameState));
    }
}
