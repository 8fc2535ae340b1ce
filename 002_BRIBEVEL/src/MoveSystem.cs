/*
 * Applies move inputs to clockable players. An input is used only on the tick it was stamped for.
 * It records the requested position and restarts movement from where the player stands, with
 * parametric time reset to 0, toward that position at the player's current speed. It also stops
 * jogging.
 */
using Entitas;
using UnityEngine;

public class MoveSystem : IExecuteSystem {
    private readonly InputContext _inputContext;
    private readonly IGroup<GameEntity> _playerGroup;

    public MoveSystem(InputContext inputContext, GameContext gameContext) {
        _inputContext = inputContext;
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Position,
            GameMatcher.Speed, GameMatcher.Clockable));
    }

    public void Execute() {
        foreach (var playerEntity in _playerGroup) {
            foreach (var inputEntity in _inputContext.GetEntitiesWithMoveInput(playerEntity.player.Id)) {
                var input = inputEntity.moveInput;
                // An input stamped for another tick is ignored here, so it can only take effect on
                // the exact matching tick.
                if (input.SimulationTick != playerEntity.clock.Tick) continue;
                playerEntity.player.LastInputPosition = input.Position;
                playerEntity.ReplaceMovement(
                    playerEntity.position.Position,
                    0,
                    input.Position,
                    playerEntity.speed.Value
                );

                playerEntity.isJogging = false;
            }
        }
    }
}
