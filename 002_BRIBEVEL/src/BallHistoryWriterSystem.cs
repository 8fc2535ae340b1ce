/*
 * Records snapshots of locally simulated ball state into the history context so they can be
 * compared or replayed later. Each Execute looks up the history records for each ball's id and
 * finds the one with the highest tick. It writes a new record, stamped with the ball entity's
 * clock tick, when no record exists yet or when Compare reports a change. A record copies the
 * ball, any stroke contact, any flight state with its computed trajectory, and three flags.
 */
using Entitas;

public class BallHistoryWriterSystem : IExecuteSystem
{
	readonly GameContext _gameContext;
	readonly HistoryContext _historyContext;
	readonly IGroup<GameEntity> _ballGroup;

	public BallHistoryWriterSystem(GameContext gameContext, HistoryContext historyContext)
	{
		_gameContext = gameContext;
		_historyContext = historyContext;
		_ballGroup = _gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Local));
	}

	public void Execute()
	{
		foreach (var entity in _ballGroup)
		{
            var ball = entity.ball;
            HistoryEntity latestHistory = null;

            foreach (var historyEntity in _historyContext.GetEntitiesWithHistory(ball.Id))
            {
                // Using >= lets a record with an equal tick that is enumerated later win, so
                // several records at one tick resolve to whichever the index yields last.
                if (latestHistory == null || historyEntity.history.Tick >= latestHistory.history.Tick)
                {
                    latestHistory = historyEntity;
                }
            }

			if (latestHistory == null || Compare(latestHistory, entity))
			{
				//Changes, save to history
				var historyEntity = _historyContext.CreateEntity();
				historyEntity.AddHistory(ball.Id, entity.clock.Tick);
				historyEntity.AddBall(ball.Id, ball.ParametricTime, ball.RadiusInFlight);
				if (entity.hasStrokeContact)
					historyEntity.AddStrokeContact(entity.strokeContact.TicksFromInitialPosition, entity.strokeContact.StrokeTick, entity.strokeContact.StrokePoint, entity.strokeContact.ScoreVariables);
				if (entity.hasFlightState)
				{
					// The trajectory is computed once and reused for the stored trajectory and for
					// its let and net-crossing results.
					var trajectory = entity.flightState.Trajectory();
					historyEntity.AddFlightState(
						entity.flightState.InitialPosition,
						entity.flightState.InitialVelocity,
						entity.flightState.Restitution,
						entity.flightState.Constants,
						entity.flightState.RadiusInFlight,
						entity.flightState.NetHeight,
						trajectory,
						trajectory.IsLet(),
						trajectory.CrossNet());
				}

				historyEntity.isValidTrajectory = entity.isValidTrajectory;
				historyEntity.isLandInbounds = entity.isLandInbounds;
				historyEntity.isInGame = entity.isInGame;
			}
		}
	}

	/// <summary>
	/// Returns true when the states differ: flight state is present on only one side, or it is
	/// present with a different initial position or velocity. No other ball fields are compared, so
	/// a change only in them writes no record.
	/// </summary>
	bool Compare(HistoryEntity historyEntity, GameEntity entity)
	{
		var t1 = historyEntity.hasFlightState != entity.hasFlightState ||
				  (historyEntity.hasFlightState && (
					historyEntity.flightState.InitialPosition != entity.flightState.InitialPosition ||
					historyEntity.flightState.InitialVelocity != entity.flightState.InitialVelocity))
				 ;

		return t1;
	}
}
