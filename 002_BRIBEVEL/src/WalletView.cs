/*
 * Shows the coin, gem and trophy counts and plays currency animations from an origin point toward
 * the coin or gem icon. Each animation is a new instance of the animator prefab, kept in a set
 * until its completion callback removes and destroys it. The label first shows the starting
 * amount, then each step adds to a running total, and completion writes the exact final sum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WalletView : UI.RegularView
{
	private Action _openSettings;
	private Action _openShopCoins;
	private Action _openShopGems;
	private HashSet<CurrencyAnimationBehaviour> _animators;

	[SerializeField]
	private CurrencyAnimationBehaviour _currencyAnimator;
	[SerializeField]
	private Text labelCoins;
	[SerializeField]
	private Text labelGems;
	[SerializeField]
	private Text labelTrophies;
	[SerializeField]
	private Image imageCoins;
	[SerializeField]
	private Image imageGems;

	private void Awake()
	{
		_animators = new HashSet<CurrencyAnimationBehaviour>();
	}

	/// <summary>
	/// Animators still in the set have not completed, so each one is cleaned up and its object is
	/// destroyed along with this view.
	/// </summary>
	private void OnDestroy()
	{
		foreach (var animator in _animators)
		{
			animator.Cleanup();
			Destroy(animator.gameObject);
		}
		_animators.Clear();
	}

	public void SetupCallbacks(Action openSettings, Action openShopCoins, Action openShopGems)
	{
		_openSettings = openSettings;
		_openShopCoins = openShopCoins;
		_openShopGems = openShopGems;
	}

	public void Setup(int coins, int gems, int trophies)
	{
		// N0 formats with the current culture's digit grouping and no decimals; for example, 12345
		// becomes 12,345 in an English culture.
		labelCoins.text = coins.ToString("N0");;
		labelGems.text = gems.ToString("N0");;
		labelTrophies.text = trophies.ToString("N0");
	}

	public void RunCoinsAnimation(int coins, int coinsDelta, Vector3 origin)
	{
		var accumulator = coins;
		var animator = Instantiate(_currencyAnimator);
		_animators.Add(animator);
		labelCoins.text = coins.ToString("N0");
		animator.Setup(coinsDelta, origin, imageCoins.transform.position, (step, position) =>
		{
			accumulator += step;
			labelCoins.text = accumulator.ToString("N0");
		});
		// The animator is placed half a unit above this view's depth.
		animator.SetDepth(GetDepth() + 0.5f);
		animator.SetCompletionCallback(() =>
		{
			_animators.Remove(animator);
			Destroy(animator.gameObject);
			// The final text is the start value plus the delta, not the running total: coins 100
			// with a delta of 50 ends at 150, whatever the steps added.
			labelCoins.text = (coins + coinsDelta).ToString("N0");;
		});
		animator.RunCoins();
	}

	public void RunGemsAnimation(int gems, int gemsDelta, Vector3 origin)
	{
		var accumulator = gems;
		var animator = Instantiate(_currencyAnimator);
		_animators.Add(animator);
		labelGems.text = gems.ToString("N0");;
		animator.Setup(gemsDelta, origin, imageGems.transform.position, (step, position) =>
		{
			accumulator += step;
			labelGems.text = accumulator.ToString("N0");
		});
		animator.SetDepth(GetDepth() + 0.5f);
		animator.SetCompletionCallback(() =>
		{
			_animators.Remove(animator);
			Destroy(animator.gameObject);
			labelGems.text = (gems + gemsDelta).ToString("N0");;
		});
		animator.RunGems();
	}

	public void OpenSettings()
	{
		_openSettings();
	}

	public void OpenShopCoins()
	{
		_openShopCoins();
	}

	public void OpenShopGems()
	{
		_openShopGems();
	}
}
