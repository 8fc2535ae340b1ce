/*
 * On frames where a touch ends or a stroke input timeout exists, shrinks the net visual of each
 * player holding a saved stroke input, but only if that net carries the shrink-animation flag. The
 * start scale is twice the radial error that each ball's score gives. The end scale is that value
 * times a multiplier from the player's normalized aim speed. One DOTween sequence per player,
 * found again by its id, carries the animation: its interval sets only the length, OnUpdate lerps
 * the scale by elapsed Time.time, and OnComplete pins the final size.
 */
using DG.Tweening;
using UnityEngine;
using Entitas;

public class ErrorProjectionShrinkAnimationSystem : IExecuteSystem {
	readonly GameContext _gameContext;

	GameplayParameters _parameters;

	readonly IGroup<InputEntity> _touchEndedGroup;
	readonly IGroup<GameEntity> _strokeTimeoutGroup;
	readonly IGroup<GameEntity> _ballGroup;
	readonly IGroup<GameEntity> _savedStrokeInput;

	public ErrorProjectionShrinkAnimationSystem(GameContext gameContext, InputContext inputContext, GameplayParameters parameters){
		_gameContext = gameContext;
		_parameters = parameters;

		_touchEndedGroup = inputContext.GetGroup(InputMatcher.TouchEnded);
		_strokeTimeoutGroup = gameContext.GetGroup(GameMatcher.StrokeInputTimeout);
		_ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallScore));
		_savedStrokeInput = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
	}


	public void Execute(){
		if (_touchEndedGroup.count > 0 || _strokeTimeoutGroup.count > 0) {		// hacky.
			foreach (GameEntity strokeInputEntity in _savedStrokeInput) {
				var inputEntityList = _gameContext.GetEntitiesWithRandomPolarNetVisual(strokeInputEntity.savedStrokeInput.PlayerId);
				foreach (GameEntity netEntity in inputEntityList) {
					if (netEntity.isRandomPolarShrinkAnimation) {
						GameEntity localPlayer = _gameContext.GetEntitiesWithPlayer(strokeInputEntity.savedStrokeInput.PlayerId).SingleEntity();
						foreach (GameEntity ballEntity in _ballGroup) {
							string id = string.Format("{0}_error_projection_shrink_animation", strokeInputEntity.savedStrokeInput.PlayerId);
							// Passing false stops any shrink still running for this player without
							// firing its OnComplete, so only the new sequence sets the scale.
							DOTween.Kill(id, false);

							float visualErrorMultiplier = _parameters.RadialStdDevErrorMultiplierWithInputNormalizedSpeed(localPlayer.aim.NormalizedSpeed);
							float stdDeviation = _parameters.RadialErrorWithScoreTerm(ballEntity.ballScore.Score);
							float adjustedStdDeviation = visualErrorMultiplier * stdDeviation;

							Logger.Log($"Visual error std deviation. Adjusted: {adjustedStdDeviation}. Original: {stdDeviation}. Multiplier: {visualErrorMultiplier}. SwipeSpeedNormalized: {localPlayer.aim.NormalizedSpeed}");

							// The duration shrinks as the multiplier grows: a multiplier of 2
							// gives 0.1 s and 0.5 gives 0.4 s.
							float shrinkDuration = 0.2f / visualErrorMultiplier;
							float startTime = Time.time;
							Sequence sequence = DOTween.Sequence();
							sequence.SetId(id);
							// Mathf.Lerp clamps its factor to 0..1, so with stdDeviation 1.5 and
							// multiplier 0.8 the scale moves from 3.0 to 2.4 and holds 2.4 once
							// the duration has passed.
							sequence.OnUpdate(() => netEntity.randomPolarNetVisual.Visual.Scale = Mathf.Lerp(2f * stdDeviation, 2f * adjustedStdDeviation, (Time.time - startTime) / shrinkDuration));
							sequence.OnComplete(() => netEntity.randomPolarNetVisual.Visual.Scale = 2f * adjustedStdDeviation);
							sequence.AppendInterval(shrinkDuration);
						}
					}
				}
			}
		}
	}
}
