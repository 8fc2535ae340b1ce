/*
 * Places each player's target marker just above the ground. Local aiming players who show the
 * trajectory during the swipe and are not the stroker get it at the aim's original target. Players
 * waiting to stroke, neither aiming nor stroking, get it under their own position. The two groups
 * never overlap, because one requires Aim and the other excludes it.
 */
using UnityEngine;
using Entitas;

public class TrajectoryTargetDragVisualPositionSystem : IExecuteSystem {

	readonly GameContext _gameContext;
	readonly IGroup<GameEntity> _aimingGroup;
	readonly IGroup<GameEntity> _pendingStrokeGroup;
	readonly IGroup<GameEntity> _savedStrokeInputGroup;

	public TrajectoryTargetDragVisualPositionSystem(GameContext gameContext){
		_gameContext = gameContext;
		_aimingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Aim, GameMatcher.Player, GameMatcher.ShowTrajectoryDuringSwipe).NoneOf(GameMatcher.Stroker));
		_pendingStrokeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.ShowTrajectoryDuringSwipe).AnyOf(GameMatcher.Receiver, GameMatcher.Serving, GameMatcher.Server).NoneOf(GameMatcher.Aim, GameMatcher.Stroking));
		_savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
	}

	public void Execute(){
		foreach (GameEntity aimingEntity in _aimingGroup){
			// An aim with TimeToLand of 0.01 or less leaves the marker where it was.
			if (aimingEntity.aim.TimeToLand > 0.01f){
				foreach (GameEntity targetEntity in _gameContext.GetEntitiesWithTarget(aimingEntity.player.Id)){
					targetEntity.rootTransform.Transform.position = new Vector3(aimingEntity.aim.OriginalTargetPosition.x, 0.001f, aimingEntity.aim.OriginalTargetPosition.z);
				}
			}
		}

		// Hacky: Prevents updating continuously after releasing input.
		if (_savedStrokeInputGroup.count == 0){ 	
			// Skipped while any player, not just this one, has a saved stroke input.
			foreach (GameEntity pendingStrokeEntity in _pendingStrokeGroup){
				foreach (GameEntity targetEntity in _gameContext.GetEntitiesWithTarget(pendingStrokeEntity.player.Id)){
					targetEntity.rootTransform.Transform.position = new Vector3(pendingStrokeEntity.position.Position.x , 0.001f, pendingStrokeEntity.position.Position.z);
				}
			}
		}
	}
}
