/*
 * Feeds the random-polar net visuals their target data. For each saved stroke input, given a ball
 * with a StrokeContact and a court entity with terrain and rules, it sets the net's landing target
 * and shows the net. The target is computed by TrajectoryPlanner from the contact point and the
 * saved initial velocity, along with that velocity's horizontal direction. Local aiming players
 * get only the direction, taken from their aim's stroke velocity. Players flagged Stroked get
 * their target position shown. Local players waiting to stroke with no saved input get both
 * hidden; that step runs last, so it wins for any player matched earlier in the same call.
 */
using UnityEngine;
using Entitas;

public class TrajectoryTargetNetTargetPositionSystem : IExecuteSystem {
	readonly GameContext _gameContext;
	readonly IGroup<GameEntity> _ballGroup;
	readonly IGroup<GameEntity> _savedStrokeInputGroup;
	readonly IGroup<GameEntity> _strokedGroup;
	readonly IGroup<GameEntity> _localPendingStrokeGroup;
	readonly IGroup<GameEntity> _aimingGroup;
	readonly IGroup<GameStateEntity> _courtGroup;

	public TrajectoryTargetNetTargetPositionSystem(GameContext gameContext, GameStateContext gameStateContext){
		_gameContext = gameContext;

		_ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallScore, GameMatcher.Clock, GameMatcher.StrokeContact));
		_courtGroup	= gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.CourtTerrain, GameStateMatcher.Rules));

		_savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
		_strokedGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.LocalPlayer, GameMatcher.Stroked));
		_localPendingStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.LocalPlayer).AnyOf(GameMatcher.Receiver, GameMatcher.Server, GameMatcher.Serving).NoneOf(GameMatcher.Aim, GameMatcher.Stroking));
		_aimingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Aim, GameMatcher.Player, GameMatcher.ShowTrajectoryDuringSwipe, GameMatcher.StrokeContact).NoneOf(GameMatcher.Stroker));
	}

	public void Execute(){
		foreach (GameEntity ballEntity in _ballGroup){
			foreach (GameEntity savedInput in _savedStrokeInputGroup){
				foreach (GameStateEntity courtEntity in _courtGroup){
					// Built per court entity from fixed values and the court's terminal velocity,
					// and passed on to the planner.
					TrajectoryMath.WorldConstants constants = new TrajectoryMath.WorldConstants(1.0f, -9.8f, courtEntity.courtTerrain.TerminalVelocity);					
					foreach (GameEntity randomPolarNetVisualEntity in _gameContext.GetEntitiesWithRandomPolarNetVisual(savedInput.savedStrokeInput.PlayerId)){
						// Every net of the saved input's player gets the same target; with several
						// balls or courts, the last pair processed wins.
						randomPolarNetVisualEntity.randomPolarNetVisual.TargetPosition = GetTargetPositionForStroke(ballEntity.strokeContact.StrokePoint, savedInput.savedStrokeInput.InitialVelocity, constants);
						// ProjectOnPlane with Vector3.up drops the vertical part: a velocity of
						// (3, 5, 8) gives a direction of (3, 0, 8).
						randomPolarNetVisualEntity.randomPolarNetVisual.TargetDirection = Vector3.ProjectOnPlane(savedInput.savedStrokeInput.InitialVelocity, Vector3.up);
						randomPolarNetVisualEntity.randomPolarNetVisual.NetVisible = true;
					}
				}
			}
		}

		foreach (GameEntity ballEntity in _aimingGroup){
			foreach (GameStateEntity courtEntity in _courtGroup){
				new TrajectoryMath.WorldConstants(1.0f, -9.8f, courtEntity.courtTerrain.TerminalVelocity);
				foreach (GameEntity randomPolarNetVisualEntity in _gameContext.GetEntitiesWithRandomPolarNetVisual(ballEntity.player.Id)){
					// Only the direction is set here; the target position keeps its previous value
					// while aiming.
					randomPolarNetVisualEntity.randomPolarNetVisual.TargetDirection = Vector3.ProjectOnPlane(ballEntity.aim.StrokeVelocity, Vector3.up);
					randomPolarNetVisualEntity.randomPolarNetVisual.NetVisible = true;
				}
			}
		}

		foreach (GameEntity strokedEntity in _strokedGroup){
			foreach (GameEntity randomPolarNetVisualEntity in _gameContext.GetEntitiesWithRandomPolarNetVisual(strokedEntity.player.Id)) {
				randomPolarNetVisualEntity.randomPolarNetVisual.TargetPositionVisible = true;
			}
		}

		foreach (GameEntity localPendingStrokeEntity in _localPendingStrokeGroup) {
			// Only players without a saved stroke input are hidden, so a net set up from a saved
			// input stays visible.
			if (_gameContext.GetEntitiesWithSavedStrokeInput(localPendingStrokeEntity.player.Id).Count == 0) {
				foreach (GameEntity randomPolarNetVisualEntity in _gameContext.GetEntitiesWithRandomPolarNetVisual(localPendingStrokeEntity.player.Id)) {
					randomPolarNetVisualEntity.randomPolarNetVisual.TargetPositionVisible = false;
					randomPolarNetVisualEntity.randomPolarNetVisual.NetVisible = false;
				}
			}
		}
	}

	/// <summary>
	/// Builds a new planner from the constants on each call and returns its target position for the
	/// given start point and velocity.
	/// </summary>
	private Vector3 GetTargetPositionForStroke(Vector3 initialPosition, Vector3 initialVelocity,  TrajectoryMath.WorldConstants constants){
		TrajectoryPlanner planner = new TrajectoryPlanner(constants);
		return planner.CalculateTargetPosition(new TrajectoryPlanner.InitialStateWithDirection(initialPosition, initialVelocity));
	}
}
