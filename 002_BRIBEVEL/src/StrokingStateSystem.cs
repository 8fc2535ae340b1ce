/*
 * This starts and ends the stroking state of players. Each stroke input gives its owner a Stroking
 * component holding the owner's clock tick, the initial velocity, and a stroke type chosen from
 * the swing speed and the ball's contact data. That happens once per ball that has both a flight
 * state and a stroke contact. A stroking state is removed, and the stroked flag cleared, once the
 * clock has passed the start tick plus the stroke's duration.
 */
using Entitas;

public class StrokingStateSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<InputEntity> _strokeInputGroup;
    readonly IGroup<GameEntity> _strokedBallGroup;

    IGroup<GameEntity> _strokingGroup;

    public StrokingStateSystem(GameContext gameContext, InputContext inputContext)
    {
        _gameContext = gameContext;
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
        _strokedBallGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Ball,
            GameMatcher.FlightState,
            GameMatcher.StrokeContact));
        _strokingGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Stroking,
            GameMatcher.Clock));
    }

    public void Execute()
    {
        // add Stroking state
        foreach (var e in _strokeInputGroup)
        {
            var owner = _gameContext.GetEntitiesWithPlayer(e.strokeInput.OwnerId);
            foreach (var player in owner)
            {
                foreach (var ball in _strokedBallGroup)
                {
                    // The swing speed is the magnitude of the stroke input's initial velocity.
                    var type = GetStrokeType(e.strokeInput.InitialVelocity.magnitude, ball, player);
                    player.AddStroking(player.clock.Tick, type, e.strokeInput.InitialVelocity);
                    Logger.Log($"Add stroking at tick {player.clock.Tick} " +
                               $"with collision at tick {player.stroking.StartTick + StrokeDurationCalculator.GetStrokeContactTickDuration(player.stroking.StrokeType, _gameContext.timeScale.unscaledFixedDeltaTime)} and " +
                               $"finish at {player.stroking.StartTick + StrokeDurationCalculator.GetStrokeTickDuration(player.stroking.StrokeType, _gameContext.timeScale.unscaledFixedDeltaTime)}");
                    player.RemoveStrokeContact();
                }
            }
        }

        // remove Stroking state
        foreach (var e in _strokingGroup.GetEntities())
        {
            // The duration in ticks depends on the stroke type and on the unscaled fixed delta
            // time.
            var duration = StrokeDurationCalculator.GetStrokeTickDuration(e.stroking.StrokeType,
                _gameContext.timeScale.unscaledFixedDeltaTime);

            // The comparison is strict. For example, with start tick 200 and duration 15, the
            // player is still stroking at tick 215 and the state is removed at 216.
            if (e.stroking.StartTick + duration < e.clock.Tick)
            {
                e.RemoveStroking();
                e.isStroked = false;
            }
        }
    }

    /// <summary>
    /// This gathers what StrokeUtil.GetStrokeType needs: handedness, the serve flag, max shot
    /// speed, the ball's power and the swing speed. It also passes the contact time, the time until
    /// the first bounce, reach and reach-centre height, stroke distance, player position, the
    /// contact point and its offset from the flight's start. Contact time is contact ticks times
    /// the scaled fixed delta, so 30 ticks at 0.02 gives 0.6.
    /// </summary>
    private StrokeType GetStrokeType(float speed, GameEntity ballEntity, GameEntity strokerEntity)
    {
        return StrokeUtil.GetStrokeType(strokerEntity.gameplayAttributes.LeftHanded,
            strokerEntity.hasServer,
            strokerEntity.gameplayAttributes.MaxShotSpeed,
            ballEntity.flightState.Constants.Power,
            speed,
            ballEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.scaledFixedDeltaTime,
            ballEntity.flightState.Trajectory().TimeTillNthBounce(1),
            strokerEntity.gameplayAttributes.Reach,
            CharacterUtil.CharacterReachCenterHeight(strokerEntity.gameplayAttributes),
            ballEntity.strokeContact.ScoreVariables.StrokeDistance,
            strokerEntity.position.Position,
            ballEntity.strokeContact.StrokePoint,
            ballEntity.strokeContact.StrokePoint - ballEntity.flightState.InitialPosition);
    }
}
