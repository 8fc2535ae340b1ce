/*
 * Works out stamina speed, the speed a non-practice player needs to reach a requested position by
 * the opponent's next strike. In the first pass, time-to-opponent-strike inputs stamped for the
 * player's current tick add that time as a component. In the second pass, players with that
 * component take their move inputs for the same tick. Each input sets stamina speed to distance
 * divided by the remaining time, capped at full speed.
 */
using System;
using Entitas;
using UnityEngine;

public class PlayerStaminaSpeedUpdateSystem : IExecuteSystem {

    private readonly InputContext _inputContext;
    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameEntity> _playerGroupAfterStroke;

    public PlayerStaminaSpeedUpdateSystem(InputContext inputContext, GameContext gameContext) {
        _inputContext = inputContext;
        _playerGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Player, GameMatcher.Position,
                GameMatcher.Speed, GameMatcher.Clockable).NoneOf(GameMatcher.PracticePlayer));
        _playerGroupAfterStroke = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Player, GameMatcher.Position,
                GameMatcher.Speed, GameMatcher.Clockable, GameMatcher.TimeToOpponentStrike).NoneOf(GameMatcher.PracticePlayer));
    }

    public void Execute() {
        foreach (var playerEntity in _playerGroup) {
            foreach (var entity in _inputContext.GetEntitiesWithTimeToOpponentStrikeInput(playerEntity.player.Id)) {
                var input = entity.timeToOpponentStrikeInput;
                if (input.SimulationTick != playerEntity.clock.Tick) continue;
                // Adding the component moves the player into the second group at once, so a move
                // input on this same tick is handled below.
                playerEntity.AddTimeToOpponentStrike(input.Value);
            }
        }
        
        foreach (var playerEntity in _playerGroupAfterStroke) {
            foreach (var entity in _inputContext.GetEntitiesWithMoveInput(playerEntity.player.Id)) {
                var input = entity.moveInput;
                if (input.SimulationTick != playerEntity.clock.Tick) continue;
                var timeToStrike = playerEntity.timeToOpponentStrike.Value;
                var distance = Vector3.Distance(playerEntity.position.Position, input.Position);
                // For example, 6 m over 2 s needs 3 m/s; with a full speed of 2.5 the result is
                // 2.5. A zero time with a nonzero distance divides to infinity, so full speed is
                // kept.
                var speed = Math.Min(playerEntity.speed.Value, distance / timeToStrike);
                playerEntity.ReplaceStaminaSpeed(speed);
            }
        }
        
    }

}
