/*
 * Loads tuning assets by name from a single parameters bundle. Every method except
 * CreateCharacterCurveParameters returns a fresh clone, so runtime edits stay local to that copy.
 * CreateCharacterCurveParameters returns the loaded asset itself, so all callers share one object
 * and see each other's changes.
 */
using System;
using UnityEngine;

public class GameplayParametersFactory
{
	private IAssetBundleWrapper _bundleGameplayParameters;

	public GameplayParametersFactory(IAssetBundleWrapper bundleGameplayParameters)
	{
		_bundleGameplayParameters = bundleGameplayParameters;
	}
	
	public BallVisualParameters CreateBallVisualParameters()
	{
		BallVisualParameters original = _bundleGameplayParameters.LoadAsset("BallVisualParameters") as BallVisualParameters;
		return UnityEngine.Object.Instantiate(original);
	}
	
	public GameplayParameters CreateGameplayParameters()
	{
		GameplayParameters original = _bundleGameplayParameters.LoadAsset("GameplayParameters") as GameplayParameters;
		return UnityEngine.Object.Instantiate(original);
	}

	public SwipeParametersCollection CreateSwipeParametersCollection()
	{
		SwipeParametersCollection original = _bundleGameplayParameters.LoadAsset("SwipeParametersCollection") as SwipeParametersCollection;
		return UnityEngine.Object.Instantiate(original);
	}
	
	public StaminaParameters CreateStaminaParameters()
	{
		StaminaParameters original = _bundleGameplayParameters.LoadAsset("StaminaParameters") as StaminaParameters;
		return UnityEngine.Object.Instantiate(original);
	}
	
	public CameraParameters CreateCameraParameters()
	{
		CameraParameters original = _bundleGameplayParameters.LoadAsset("CameraParameters") as CameraParameters;
		return UnityEngine.Object.Instantiate(original);
	}
	
	
	public CharacterCurveParameters CreateCharacterCurveParameters()
	{
		CharacterCurveParameters original = _bundleGameplayParameters.LoadAsset("CharacterCurveParameters") as CharacterCurveParameters;
		// No Instantiate here: the result is the asset as loaded, and null comes back when the
		// name does not resolve to a CharacterCurveParameters.
		return original;
	}
}
