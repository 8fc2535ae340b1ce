/*
 * Switches ball visuals between following their computed trajectory and free physics motion,
 * keeping the entity's Physics flag and the visual's physics mode in step. The enable system
 * samples each flying ball at its warped parametric time. It tests that position against the court
 * limits and the danger rects from the rules, and hands the visual the trajectory velocity when a
 * switch is due. The disable system returns balls to trajectory mode in three cases. It handles
 * out-of-game balls when a rally starts, balls named by a stroke collision, and physics balls
 * owned by a remote player who is stroking. Both systems run in the order they are added.
 */
using System;
using System.Linq;
using Entitas;
using UnityEngine;

public class BallPhysicsVisualSystems : Feature
{
    public BallPhysicsVisualSystems(Contexts contexts) : base("Ball Physics Visual Systems")
    {
        // Added before the disable system, so within one frame a ball switched to physics here can
        // be switched back by the disable checks that follow.
        Add(new BallPhysicsEnableSystem(contexts.game, contexts.gameState));
        Add(new BallPhysicsDisableSystem(contexts.game, contexts.gameState));
    }
}
public class BallPhysicsEnableSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<GameStateEntity> _rulesGroup;

    public BallPhysicsEnableSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        // Balls already in physics mode are excluded, so a ball is switched at most once until the
        // disable system clears its Physics flag.
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.WarpedParametricTime, GameMatcher.BallVisual).NoneOf(GameMatcher.Physics));
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules));
    }

    public void Execute()
    {
        // Iterates a snapshot because setting isPhysics below removes the ball from this group
        // during the loop.
        foreach (var _ball in _ballGroup.GetEntities())
        {
            foreach (var rulesEntity in _rulesGroup)
            {
                var courtRect = rulesEntity.rules.Rules.GetCourtLimits();
                var ballPosition = _ball.flightState.Trajectory()
                    .PositionAtTime(_ball.warpedParametricTime.ParametricTime);
                // The court rect is two-dimensional, so the trajectory's x and z form the
                // ground-plane point and height is ignored.
                var outOfBounds = !courtRect.Contains(new Vector2(ballPosition.x, ballPosition.z));
                var insideDangerZone = InsideDangerZone(ballPosition, rulesEntity);
                var invalidTrajectory = !_ball.isValidTrajectory;
                // True once the warped time has passed the time of the second bounce.
                var beforeSecondBounce = _ball.warpedParametricTime.ParametricTime >
                                         _ball.flightState.Trajectory().TimeTillNthBounce(2);
                var beforeFirstBounce = _ball.warpedParametricTime.ParametricTime >
                                        _ball.flightState.Trajectory().TimeTillNthBounce(1);
                var contacted = _ball.hasStrokeContact;
                // && binds tighter than ||, so the switch happens in any of four cases: the ball
                // is out of bounds, or it is in a danger zone with an invalid trajectory, or it is
                // in a danger zone past the second bounce, or it is in a danger zone past the
                // first bounce with no stroke contact. For example, a ball in a danger rect just
                // after its first bounce switches only if no stroke contact exists.
                if (outOfBounds || insideDangerZone && invalidTrajectory || insideDangerZone && (beforeSecondBounce || beforeFirstBounce && !contacted))
                {
                    _ball.isPhysics = true;
                    // Uses the velocity at the same warped time so the physics motion continues
                    // from where the trajectory left off.
                    _ball.ballVisual.Visual.EnablePhysics(_ball.flightState.Trajectory().VelocityAtTime(_ball.warpedParametricTime.ParametricTime));
                }
            }
        }
    }

    /// <summary>
    /// ORs membership over every danger rect on the x/z plane without stopping early; an empty list
    /// yields false.
    /// </summary>
    private bool InsideDangerZone(Vector3 position, GameStateEntity entity)
    {
        var result = false;
        foreach (var rect in entity.rules.Rules.GetDangerRects())
        {
            result |= rect.Contains(new Vector2(position.x, position.z));
        }

        return result;
    }
}

public class BallPhysicsDisableSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private readonly IGroup<GameEntity> _notInGameBallGroup;
    private readonly IGroup<GameEntity> _collisionGroup;
    private readonly IGroup<GameEntity> _strokingOpponentGroup;
    private readonly IGroup<GameStateEntity> _startRallyGroup;

    public BallPhysicsDisableSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        // Balls still in physics mode that have left play, reset only when a rally starts.
        _notInGameBallGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallVisual, GameMatcher.Physics).NoneOf(GameMatcher.InGame));
        _collisionGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.StrokeCollision));
        _strokingOpponentGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Clock, GameMatcher.Player, GameMatcher.Remote, GameMatcher.Stroking));
        _startRallyGroup = gameStateContext.GetGroup(GameStateMatcher.StartRally);
    }

    public void Execute()
    {
        // The inner reset runs once per StartRally entity; with none, out-of-game balls keep their
        // physics mode.
        foreach (var rallyEntity in _startRallyGroup.GetEntities())
        {
            foreach (var _ball in _notInGameBallGroup.GetEntities())
            {
                _ball.isPhysics = false;
                _ball.ballVisual.Visual.DisablePhysics();
            }
        }

        foreach (var collisionEntity in _collisionGroup)
        {
            // Looks balls up by the collision's ball Id through the index, turning physics off for
            // each match.
            foreach (var _ball in _gameContext.GetEntitiesWithBall(collisionEntity.strokeCollision.BallId))
            {
                _ball.isPhysics = false;
                _ball.ballVisual.Visual.DisablePhysics();
            }
        }

        foreach (var strokingOpponentEntity in _strokingOpponentGroup)
        {
            foreach (var _ball in _gameContext.GetEntitiesWithOwner(strokingOpponentEntity.player.Id))
            {
                // The owner index can return entities other than balls, so only ball entities
                // currently in physics mode are switched back.
                if (_ball.hasBall && _ball.isPhysics)
                {
                    _ball.isPhysics = false;
                    _ball.ballVisual.Visual.DisablePhysics();
                }
            }
        }
    }
}
