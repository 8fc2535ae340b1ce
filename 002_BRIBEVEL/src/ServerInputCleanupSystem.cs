/*
 * This destroys every real input entity of the seven listed kinds, so an input created for one
 * step is consumed within that step. GetEntities takes a snapshot first, so destroying entities
 * does not disturb the iteration.
 */
using Entitas;

public class ServerInputCleanupSystem : IExecuteSystem
{
    private readonly IGroup<InputEntity> _inputGroup;

    public ServerInputCleanupSystem(InputContext context)
    {
        _inputGroup = context.GetGroup(InputMatcher.AnyOf(
            InputMatcher.MoveInput,
            InputMatcher.StrokeInput,
            InputMatcher.ThrowInput,
            InputMatcher.ReceiveBallInput,
            InputMatcher.TimeToOpponentStrikeInput,
            InputMatcher.EmojiInput,
            InputMatcher.ForfeitInput));
    }

    public void Execute()
    {
        foreach (var e in _inputGroup.GetEntities())
        {
            e.Destroy();
        }
    }
}
