/*
 * Sets up a player's swipe input. Each method creates a separate game entity that carries a swipe
 * trail, a trajectory visual and the player's id as owner. It then flags the player entity with
 * its input mode and returns the HUD swipe view built by the view controller factory. The caller's
 * destructionPool receives the trail and trajectory GameObjects created here.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplayInputFactory
{
	private ViewControllerFactory _viewControllerFactory;
	private GameplayAssetsFactory _gameplayAssetsFactory;
	
	public GameplayInputFactory(ViewControllerFactory viewControllerFactory, GameplayAssetsFactory gameplayAssetsFactory)
	{
		_viewControllerFactory = viewControllerFactory;
		_gameplayAssetsFactory = gameplayAssetsFactory;
	}

	/// <summary>
	/// The player entity must carry a player component, whose Id is narrowed to short for the owner
	/// component.
	/// </summary>
	public InputBasicView AddSwipeTimeInputToPlayer(GameEntity entity, Contexts contexts, Camera camera, List<GameObject> destructionPool)
	{
		GameEntity swipeEntity = contexts.game.CreateEntity();
		SwipeTrailWrapper swipeTrailWrapper = _gameplayAssetsFactory.CreateSwipeLineTrail();
		swipeTrailWrapper.SwipeTrail.SetCamera(camera);
		swipeEntity.AddSwipeVisual(swipeTrailWrapper.SwipeTrail, swipeTrailWrapper.SwipeTrailColor);
		swipeEntity.AddOwner((short) entity.player.Id);
		swipeEntity.isTouchFeedback = true;
		destructionPool.Add(swipeTrailWrapper.gameObject);
        
		// The player entity is flagged isSwipeTime here and isSwipeRegions in the region variant,
		// which is the only difference between the two in player flags.
		entity.isSwipeTime = true;
		SwipeInputView swipeInput = _viewControllerFactory.CreateSwipeInputHUDView();
		TrajectoryVisual trajectoryVisual = _gameplayAssetsFactory.CreateTrajectoryVisual();
		swipeEntity.AddTrajectoryVisual(trajectoryVisual);
		destructionPool.Add(trajectoryVisual.gameObject);
		return swipeInput;
	}

	public InputBasicView AddSwipeRegionsInputToPlayer(GameEntity entity, Contexts contexts, Camera camera, GameplayConfig config, List<GameObject> destructionPool)
	{
		GameEntity swipeEntity = contexts.game.CreateEntity();
		SwipeTrailWrapper swipeTrailWrapper = _gameplayAssetsFactory.CreateSwipeLineTrail();
		swipeTrailWrapper.SwipeTrail.SetCamera(camera);
		swipeEntity.AddSwipeVisual(swipeTrailWrapper.SwipeTrail, swipeTrailWrapper.SwipeTrailColor);
		swipeEntity.AddOwner((short) entity.player.Id);
		swipeEntity.isTouchFeedback = true;
		destructionPool.Add(swipeTrailWrapper.gameObject);
        
		entity.isSwipeRegions = true;
		StrokeStrengthRegionView strokeStrengthRegionView = _gameplayAssetsFactory.CreateStrokeStrengthRegionView();
		SwipeInputView swipeInput = _viewControllerFactory.CreateSwipeInputHUDView();
		// Parenting the region view under the HUD swipe view keeps it in that hierarchy, so it
		// moves with that view and is destroyed along with it.
		strokeStrengthRegionView.transform.SetParent(swipeInput.gameObject.transform);
		// Region thresholds come from config.SwipeRegionsParameters, so config and that member
		// must both be non-null here.
		strokeStrengthRegionView.SetRegions(config.SwipeRegionsParameters.SpeedNormalizedWithScreenRegion);
		
		// The region view is stored on a third new entity, not on the swipe entity.
		contexts.game.CreateEntity().AddStrokeStrengthRegionView(strokeStrengthRegionView);
		
		TrajectoryVisual trajectoryVisual = _gameplayAssetsFactory.CreateTrajectoryVisual();
		swipeEntity.AddTrajectoryVisual(trajectoryVisual);
		destructionPool.Add(trajectoryVisual.gameObject);
		return swipeInput;
	}
}
