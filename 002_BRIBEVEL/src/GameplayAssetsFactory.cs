/*
 * Creates gameplay objects by loading named assets from two asset bundles and returning clones of
 * them, or a component taken from each clone. Court properties, the debug court drawing and the
 * physical net come from the court bundle, and everything else comes from the gameplay bundle.
 * Each call loads and instantiates anew, so repeated calls give separate objects. The factory
 * keeps no reference to what it returns, so destroying those objects is left to the caller. The
 * review-camera methods also attach a camera to the view, and the null variant builds empty
 * placeholder objects without reading any bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public class GameplayAssetsFactory
{
	/// <summary>
	/// Both bundles come from the constructor and are only read through LoadAsset by asset name.
	/// </summary>
	private IAssetBundleWrapper _bundleTennisCourtPrefabs, _bundleGameplayPrefabs;
	/// <summary>
	/// Starts as a NullRuntimeConfigurator, so it is non-null unless SetRuntimeConfig is passed
	/// null.
	/// </summary>
	private IRuntimeConfigurator _runtimeConfig;
	
	public GameplayAssetsFactory(IAssetBundleWrapper bundleTennisCourtPrefabs, IAssetBundleWrapper bundleGameplayPrefabs)
	{
		_bundleTennisCourtPrefabs = bundleTennisCourtPrefabs;
		_bundleGameplayPrefabs    = bundleGameplayPrefabs;
		_runtimeConfig            = new NullRuntimeConfigurator();
	}

	/// <summary>
	/// Replaces the configurator set by the constructor; the argument is stored as given.
	/// </summary>
	public void SetRuntimeConfig(IRuntimeConfigurator runtimeConfig)
	{
		_runtimeConfig = runtimeConfig;
	}
	
	#region any createion methods

	public TennisCourtProperties CreateSinglesCourtProperties()
	{
		// The as-cast yields null when the named asset is missing or of another type, and
		// Object.Instantiate then throws instead of returning; the same holds for every loader
		// below.
		TennisCourtProperties original = _bundleTennisCourtPrefabs.LoadAsset("SinglesCourtProperties") as TennisCourtProperties;
		// Returns a clone, so edits to the result leave the loaded asset unchanged.
		return Object.Instantiate(original);
	}

	public TourCourtProperties CreateTourCourtProperties()
	{
		TourCourtProperties original = _bundleTennisCourtPrefabs.LoadAsset("TourCourtProperties") as TourCourtProperties;
		return Object.Instantiate(original);
	}

	/// <summary>
	/// Loads the asset named DebugTennisCourtProperties and returns the TennisCourtDraw of its
	/// clone; GetComponent returns null if the prefab lacks that component, as in every
	/// component-returning method here.
	/// </summary>
	public TennisCourtDraw CreateSinglesCourtPropertiesDraw()
	{
		GameObject original = _bundleTennisCourtPrefabs.LoadAsset("DebugTennisCourtProperties") as GameObject;
		return Object.Instantiate(original).GetComponent<TennisCourtDraw>();
	}
	
	public NetMesh CreatePhysicalNet()
	{
		GameObject original = _bundleTennisCourtPrefabs.LoadAsset("PhysicalNet") as GameObject;
		return Object.Instantiate(original).GetComponent<NetMesh>();
	}

	/// <summary>
	/// Unlike the court pieces, the ground prefab is read from the gameplay bundle.
	/// </summary>
	public GameObject CreatePhysicalGround()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("PhysicalGround") as GameObject;
		return Object.Instantiate(original);
	}
	
	public TennisCourtInterestPointsFactory CreateInterestPointsFactory()
	{
		TennisCourtInterestPointsFactory original = _bundleGameplayPrefabs.LoadAsset("TennisCourtInterestPointsFactory") as TennisCourtInterestPointsFactory;
		return Object.Instantiate(original);
	}
	
	public GameplayCamera CreateCamera()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("GameplayCamera") as GameObject;
		return Object.Instantiate(original).GetComponent<GameplayCamera>();
	}

	public CameraImpulseSource CreateImpulseSource()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("CameraImpulseSource") as GameObject;
		return Object.Instantiate(original).GetComponent<CameraImpulseSource>();
	}

	/// <summary>
	/// Returns the bare clone, and callers fetch whatever components they need from it.
	/// </summary>
	public GameObject CreateBall()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("Ball") as GameObject;
		return Object.Instantiate(original);
	}

	public List<BallShade> CreateBallShades()
	{
		// The prefab is loaded once and cloned three times, giving three independent BallShade
		// objects in a list of three.
		GameObject original = _bundleGameplayPrefabs.LoadAsset("BallShade") as GameObject;
		return new List<BallShade>
		{
			Object.Instantiate(original).GetComponent<BallShade>(),
			Object.Instantiate(original).GetComponent<BallShade>(),
			Object.Instantiate(original).GetComponent<BallShade>()
		};
	}

	public TrajectoryVisual CreateTrajectoryVisual()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("TrajectoryVisual") as GameObject;
		return Object.Instantiate(original).GetComponent<TrajectoryVisual>();
	}

	public GameObject CreateFollowPlayerView()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("FollowPlayerObject") as GameObject;
		return Object.Instantiate(original);
	}

	public MovementInputVisual CreateVisualInputPosition()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("TapArrowMain") as GameObject;
		return Object.Instantiate(original).GetComponent<MovementInputVisual>();
	}
	
	public MovementInputFeedbackVisual CreateVisualMoveInputFeedback()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("MoveInputFeedback") as GameObject;
		return Object.Instantiate(original).GetComponent<MovementInputFeedbackVisual>();
	}
	
	public FakeMovementInputVisual CreateVisualFakeInputPosition()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("FakeInputPosition") as GameObject;
		return Object.Instantiate(original).GetComponent<FakeMovementInputVisual>();
	}

	public CountdownTimer CreateCountdownTimer()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("CountdownTimer") as GameObject;
		return Object.Instantiate(original).GetComponent<CountdownTimer>();
	}

	/// <summary>
	/// Builds two new empty GameObjects and adds the null view and null camera components to them,
	/// so no bundle asset is needed; the camera is attached before the view is returned.
	/// </summary>
	public IOfficialReviewCameraView CreateNullReviewCameraView()
	{
		IOfficialReviewCameraView cameraView = new GameObject("NullOfficialReviewView").AddComponent<NullOfficialReviewCameraView>();
		cameraView.ReviewCamera = new GameObject("NullReviewCamera").AddComponent<NullOfficialReviewCamera>();
		return cameraView;
	}
	
	public IOfficialReviewCameraView CreateReviewCameraView()
	{
		// The view and its camera come from two separate prefabs; CreateReviewCamera supplies a
		// new camera clone that is assigned to the view before it is returned.
		OfficialReviewCameraView cameraView = Object.Instantiate(_bundleGameplayPrefabs.LoadAsset("OfficialReviewCameraView") as GameObject).GetComponent<OfficialReviewCameraView>();
		cameraView.ReviewCamera = CreateReviewCamera();
		return cameraView;
	}

	/// <summary>
	/// Also callable on its own, in which case the camera is linked to no view.
	/// </summary>
	public OfficialReviewCamera CreateReviewCamera()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("OfficialReviewCamera") as GameObject;
		return Object.Instantiate(original).GetComponent<OfficialReviewCamera>();
	}

	public BallGlowVisual CreateBallGlow()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("BallGlow") as GameObject;
		return Object.Instantiate(original).GetComponent<BallGlowVisual>();
	}
	
	public BallHitSplashVisual CreateBallHitSplash()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("HitSplash") as GameObject;
		return Object.Instantiate(original).GetComponent<BallHitSplashVisual>();
	}

	public BallSpeedVisual CreateBallSpeedVisual()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("BallSpeed") as GameObject;
		return Object.Instantiate(original).GetComponent<BallSpeedVisual>();
	}

	public GameObject CreateServeAreaGlow()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("GlowCourtTutorial") as GameObject;
		return Object.Instantiate(original);
	}
	
	public SwipeTrailWrapper CreateSwipeLineTrail()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("SwipeLineTrail") as GameObject;
		// Both components are read from this one clone, so the wrapper pairs the trail with the
		// color component of the same GameObject.
		GameObject obj = Object.Instantiate(original);
		SwipeLineTrail tr = obj.GetComponent<SwipeLineTrail>();
		SwipeTrailLineColor c = obj.GetComponent<SwipeTrailLineColor>();
		return new SwipeTrailWrapper(tr, c);
	}

	/// <summary>
	/// Uses a different prefab from CreateSwipeLineTrail and returns only the trail component, with
	/// no color component.
	/// </summary>
	public SwipeLineTrail CreateSwipeTrailHelp()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("SwipeTrailHelp") as GameObject;
		return Object.Instantiate(original).GetComponent<SwipeLineTrail>();
	}

	public StrokeStrengthRegionView CreateStrokeStrengthRegionView()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("StrokeStrengthRegionView") as GameObject;
		return Object.Instantiate(original).GetComponent<StrokeStrengthRegionView>();
	}
	
	public CountdownTimerView CreateCountdownView()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("CountdownTimerView") as GameObject;
		return Object.Instantiate(original).GetComponent<CountdownTimerView>();
	}

	public RefereeMessageView CreateRefereeMessageView()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("RefereeMessageView") as GameObject;
		return Object.Instantiate(original).GetComponent<RefereeMessageView>();
	}


	public RandomPolarNetVisual CreateRandomPolarNetVisual()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("RandomPolarNetVisual") as GameObject;
		return Object.Instantiate(original).GetComponent<RandomPolarNetVisual>();
	}

	public ToroidPolarErrorVisual CreateOpponentRandomPolarVisual()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("ToroidPolarErrorVisual") as GameObject;
		return Object.Instantiate(original).GetComponent<ToroidPolarErrorVisual>();
	}

	public GroundTargetVisual CreateGroundTarget()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("GroundTarget") as GameObject;
		return Object.Instantiate(original).GetComponent<GroundTargetVisual>();
	}

	public TargetHitVisual CreateTargetHitVisual()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("TargetHitVisual") as GameObject;
		return Object.Instantiate(original).GetComponent<TargetHitVisual>();
	}
	
	public BallMachine CreateBallTurret()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("BallMachine") as GameObject;
		return Object.Instantiate(original).GetComponent<BallMachine>();
	}
	
	/// <summary>
	/// Returns the tutorial clone as a bare GameObject, as CreateServeAreaGlow and
	/// CreateServerIndicator also do.
	/// </summary>
	public GameObject CreateTapToMove()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("TapToMoveTutorial") as GameObject;
		return Object.Instantiate(original);
	}

	public SwipeHelper CreateSwipeToServe()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("SwipeToServeTutorial") as GameObject;
		return Object.Instantiate(original).GetComponent<SwipeHelper>();
	}

	public GameObject CreateServerIndicator()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("PlayerServingMain") as GameObject;
		return Object.Instantiate(original);
	}

	public NetVisual CreateGameNet()
	{
		GameObject original = _bundleGameplayPrefabs.LoadAsset("GameNet") as GameObject;
		// Instantiating the component rather than the GameObject makes Unity clone the whole
		// GameObject that owns it and return the clone's NetVisual, so the result matches the
		// GetComponent pattern used elsewhere.
		return Object.Instantiate(original.GetComponent<NetVisual>()); 
	}
	
	#endregion

}
