/*
 * Lengthens the aim time-to-land of power-dumped players who are aiming but not serving, by an
 * amount derived from the ball's score. This needs a court terrain state and a scored, in-flight
 * ball with stroke contact to exist.
 */
using Entitas;
using UnityEngine;

public class StrokePowerDumpSystem : IExecuteSystem
{
    IGroup<GameEntity> _ballGroup;
    IGroup<GameEntity> _dumpedPlayerGroup;
    readonly IGroup<GameStateEntity> _gameStateGroup;
    GameplayParameters _gameplayParameters;

    public StrokePowerDumpSystem(GameplayParameters gameplayParameters, GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameplayParameters = gameplayParameters;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball,GameMatcher.BallScore,GameMatcher.FlightState, GameMatcher.StrokeContact));
        _dumpedPlayerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Aim, GameMatcher.GameplayAttributes, GameMatcher.Player, GameMatcher.Position, GameMatcher.PowerDump).NoneOf(GameMatcher.Server));
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.CourtTerrain);
    }

    public void Execute()
    {
        foreach (GameStateEntity gameStateEntity in _gameStateGroup)
        {
            foreach (GameEntity ballEntity in _ballGroup)
            {
                // The increase is applied once for each pair of game state and ball, so with one
                // of each it is added once per frame.
                foreach (GameEntity playerEntity in _dumpedPlayerGroup)
                {
                    float powerDumpedTimeToLandIncrease = StrokeUtil.GetPowerDumpedTimeToLandIncrease(_gameplayParameters, ballEntity.ballScore.Score);
                    // The sum is capped at 2: for example, 1.7 plus an increase of 0.5 yields 2,
                    // not 2.2.
                    playerEntity.aim.TimeToLand = Mathf.Min(playerEntity.aim.TimeToLand + powerDumpedTimeToLandIncrease, 2);
                }
            }
        }
    }
}
