/*
 * For each move input, finds the player entities with the input's owner id. It reports a
 * tap-to-move event with that player's position, the tapped position and the positions of every
 * entity on the opposing team.
 */
using Entitas;
using UnityEngine;

public class MovementAnalyticsSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private ITennisAnalytics _analytics;
    private IGroup<InputEntity> _moveInputGroup;

    public MovementAnalyticsSystem(GameContext gameContext, InputContext inputContext, ITennisAnalytics analytics)
    {
        _gameContext = gameContext;
        _analytics = analytics;

        _moveInputGroup = inputContext.GetGroup(InputMatcher.MoveInput);
    }

    public void Execute()
    {
        foreach (var inputEntity in _moveInputGroup)
        {
            // There is no local-player check here, so a move input from any owner is reported.
            foreach (var strokerEntity in _gameContext.GetEntitiesWithPlayer(inputEntity.moveInput.OwnerId))
            {
                var opponents = _gameContext.GetEntitiesWithTeam(strokerEntity.team.GetOpponentTeam());
                // The array is sized to the opponent count, so the loop fills every slot; order
                // follows the set's enumeration.
                var opponentPositions = new Vector3[opponents.Count];
                int i = 0;
                foreach (var opponent in opponents)
                {
                    opponentPositions[i] = opponent.position.Position;
                    i++;
                }

                _analytics.TapToMoveEvent(strokerEntity.position.Position, inputEntity.moveInput.Position, opponentPositions);
            }
        }
    }
}
