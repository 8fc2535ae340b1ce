/*
 * On each call, for every ball with a score and a clock, sizes two kinds of random-polar visuals
 * from the radial error the ball's score gives. The first are those of pending-stroke players,
 * meaning receiver or serving and not yet aiming. The second are those of local aiming players.
 * Pending players are skipped while any saved stroke input exists, so their size holds after input
 * is released, while aimers are always updated. With several balls, the last one processed sets
 * the size.
 */
using UnityEngine;
using Entitas;

public class RandomTrajectoryTargetVisualSizeSystem : IExecuteSystem {
	readonly GameContext _gameContext;
	readonly IGroup<GameEntity> _ballGroup;

	readonly IGroup<GameEntity> _pendingStrokeGroup;
	readonly IGroup<GameEntity> _aimingGroup;
	readonly IGroup<GameEntity> _savedStrokeInputGroup;

	readonly GameplayConfig _gameplayConfig;


	public RandomTrajectoryTargetVisualSizeSystem(GameContext gameContext, GameplayConfig gameplayConfig){
		_gameplayConfig = gameplayConfig;

		_gameContext = gameContext;

		_ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallScore, GameMatcher.Clock));
		_pendingStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player).AnyOf(GameMatcher.Receiver, GameMatcher.Serving).NoneOf(GameMatcher.Aim));
		_aimingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Aim));
		_savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
	}

	public void Execute(){
		foreach(GameEntity ballEntity in _ballGroup){
			SetupRandomVisualSize(ballEntity);
		}
	}

	private void SetupRandomVisualSize(GameEntity ballEntity){
		if (_savedStrokeInputGroup.count == 0){ 		// Hacky: to not update display continuously after releasing input.
			foreach (GameEntity pendingStrokePlayer in _pendingStrokeGroup){
				foreach (GameEntity ballVisualEntity in _gameContext.GetEntitiesWithRandomPolarVisual(pendingStrokePlayer.player.Id)){
					SetErrorVisualSize(ballEntity.ballScore, ballVisualEntity.randomPolarVisual);
				}
			}
		}

		foreach (GameEntity aimer in _aimingGroup){
			foreach (GameEntity ballVisualEntity in _gameContext.GetEntitiesWithRandomPolarVisual(aimer.player.Id)){
				SetErrorVisualSize(ballEntity.ballScore, ballVisualEntity.randomPolarVisual);
			}
		}
	}

	private void SetErrorVisualSize(BallScoreComponent score, RandomPolarVisualComponent randomPolarVisual){
		float std = _gameplayConfig.Parameters.RadialErrorWithScoreTerm(score.Score);
		// The error becomes a displacement of 2 * std - 1: a std of 0.75 gives 0.5, and a std of
		// 0.5 gives 0.
		randomPolarVisual.Visual.SetToroidRadialDisplacement(2.0f * std - 1.0f);
	}
}
