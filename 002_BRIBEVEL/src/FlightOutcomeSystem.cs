/*
 * Turns an expired, non-strokable ball flight into one rally outcome on each game state entity
 * that has no Fault, Let or Point yet. A server's flight becomes a missed throw, a let, a fault or
 * a point to the other team. Anyone else's flight scores for their own team when the trajectory
 * was valid and for the other team otherwise.
 */
using UnityEngine;
using Entitas;

public class FlightOutcomeSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameStateEntity> _gameStateGroup;
    private IGroup<TimeoutEntity> _expiredFlightTimeoutGroup;

    public FlightOutcomeSystem(GameContext gameContext, GameStateContext gameStateContext, TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState).NoneOf(GameStateMatcher.Fault, GameStateMatcher.Let, GameStateMatcher.Point));
        _expiredFlightTimeoutGroup = timeoutContext.GetGroup(TimeoutMatcher
            .AllOf(
                TimeoutMatcher.FlightTimeout,
                TimeoutMatcher.FlightState,
                TimeoutMatcher.Owner,
                TimeoutMatcher.Expired
            ).NoneOf(TimeoutMatcher.Strokable));
    }

    public void Execute()
    {
        foreach (var timeoutEntity in _expiredFlightTimeoutGroup)
        {
            var ownerEntity = _gameContext.GetEntitiesWithPlayer(timeoutEntity.owner.Id).SingleEntity();

            // A snapshot is needed because adding Fault, Let or Point drops the entity out of this
            // group.
            foreach (var gameStateEntity in _gameStateGroup.GetEntities())
            {
                if (ownerEntity.hasServer)
                {
                    // A server still marked Serving records a missed throw, and the ball with the
                    // flight's BallId is stripped of its owner, flight state and stroke contact.
                    if (ownerEntity.isServing)
                    {
                        ownerEntity.isServing = false;
                        gameStateEntity.isThrowMissed = true;

                        foreach (var ballEntity in _gameContext.GetEntitiesWithBall((short)timeoutEntity.flightTimeout.BallId))
                        {
                            ballEntity.RemoveOwner();
                            ballEntity.RemoveFlightState();
                            ballEntity.RemoveStrokeContact();
                        }
                    }
                    else
                    if (timeoutEntity.isLandInbounds && timeoutEntity.flightState.Trajectory().IsLet())
                    {
                        gameStateEntity.isLet = true;
                    }
                    else if (ownerEntity.server.TimesTried > 0)
                    {
                        // A server whose earlier try already counted loses the point to the other
                        // team. With TimesTried 0 the same flight is only a fault, which
                        // EndServeSystem turns into a retry with TimesTried 1.
                        gameStateEntity.AddPoint(ownerEntity.team.GetOpponentTeam());

                        if (AnyoneInOtherTeamCantScore(ownerEntity.team.GetOpponentTeam()))
                            gameStateEntity.isScoreIncreaseSkip = true;
                    }
                    else
                    {
                        gameStateEntity.isFault = true;
                    }
                }
                else
                {
                    if (timeoutEntity.isValidTrajectory)
                    {
                        gameStateEntity.AddPoint(ownerEntity.team.Team);

                        // The skip flag follows the scoring side: here it comes from the owner's
                        // own flag, and from any opponent's flag when the point goes the other
                        // way.
                        if (ownerEntity.isScoreIncreaseSkip)
                            gameStateEntity.isScoreIncreaseSkip = true;
                    }
                    else
                    {
                        gameStateEntity.AddPoint(ownerEntity.team.GetOpponentTeam());

                        if (AnyoneInOtherTeamCantScore(ownerEntity.team.GetOpponentTeam()))
                            gameStateEntity.isScoreIncreaseSkip = true;
                    }
                }
            }
        }
    }

    bool AnyoneInOtherTeamCantScore(Team opponentTeam)
    {
        // ORs the flag over every entity on that team, so one flagged player is enough and an
        // empty team gives false.
        var anyoneCantIncreaseScore = false;
        foreach (var teamPlayerEntity in _gameContext.GetEntitiesWithTeam(opponentTeam))
            anyoneCantIncreaseScore |= teamPlayerEntity.isScoreIncreaseSkip;
        return anyoneCantIncreaseScore;
    }
}
