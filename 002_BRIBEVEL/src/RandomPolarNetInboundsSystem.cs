/*
 * On each call, sets the CourtInbounds rect of every player's net visual. While the player is in a
 * stroke, the rect is that player's inbounds area from the game-state context. Otherwise it is a
 * 200 by 200 rect spanning -100 to 100 on both axes.
 */
using UnityEngine;
using Entitas;

public class RandomPolarNetInboundsSystem : IExecuteSystem {
	readonly GameContext _gameContext;
	readonly GameStateContext _gameStateContext;
	readonly IGroup<GameEntity> _playerGroup;

	public RandomPolarNetInboundsSystem(GameContext gameContext, GameStateContext gameStateContext){
		_gameContext = gameContext;
		_gameStateContext = gameStateContext;

		_playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player));
	}

	public void Execute(){
		foreach (GameEntity player in _playerGroup){
			foreach (GameEntity netEntity in _gameContext.GetEntitiesWithRandomPolarNetVisual(player.player.Id)){
				// && binds tighter than ||, so the first case is a receiver that has Stroking; a
				// saved stroke input for the player also counts. With several inbounds entities
				// the last one wins, and with none the rect keeps its old value.
				if (player.isReceiver && player.hasStroking || (player.hasAim && player.isShowTrajectoryDuringSwipe) || player.isStroker || _gameContext.GetEntitiesWithSavedStrokeInput(player.player.Id).Count > 0){
					foreach (GameStateEntity bounds in _gameStateContext.GetEntitiesWithInboundsArea(player.player.Id)) {
						netEntity.randomPolarNetVisual.Visual.CourtInbounds = bounds.rect.Value;
					}
				} else{
					netEntity.randomPolarNetVisual.Visual.CourtInbounds = new Rect(new Vector2(-100f, -100f), new Vector2(200f, 200f));
				}
			}
		}
	}
}
