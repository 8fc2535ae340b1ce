/*
 * Clears the BotStrokeDecision flag from every bot that has it, once per execute. The loop runs
 * over an array taken from the group, because clearing the flag drops each entity from that same
 * group.
 */
using Entitas;

public class BotDecisionCleanupSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _decisionCleanupGroup;

    public BotDecisionCleanupSystem(GameContext gameContext)
    {
        _decisionCleanupGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Bot,
                GameMatcher.BotStrokeDecision));
    }

    public void Execute()
    {
        foreach (var botEntity in _decisionCleanupGroup.GetEntities())
        {
            botEntity.isBotStrokeDecision = false;
        }
    }
}
