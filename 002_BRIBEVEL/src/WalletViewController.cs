/*
 * Wraps a WalletView and forwards setup, button callbacks and currency animations to it.
 */
using System;
using UnityEngine;

public class WalletViewController : UI.ViewControllerImplementation<WalletView>, IWalletViewController, ICurrencyAnimator
{
	private Action _openShopCoins;
	private Action _openShopGems;
	private Action _openSettings;
	/// <summary>
	/// The view instance comes from the base class member cwb.
	/// </summary>
	private WalletView walletViewControllerView { get { return cwb; } }

	public WalletViewController(WalletView viewPrefab) :
		base(viewPrefab)
	{
	}

	public override void Present()
	{
	}

	public override void Dismiss()
	{
	}

	public void SetupCallbacks(Action openShopCoins, Action openShopGems, Action openSettings)
	{
		_openShopCoins = openShopCoins;
		_openShopGems = openShopGems;
		_openSettings = openSettings;
		// The callbacks arrive in the order coins, gems, settings, but the view takes settings,
		// coins, gems, so they are reordered when passed on.
		walletViewControllerView.SetupCallbacks(_openSettings, _openShopCoins, _openShopGems);
	}

	public void Setup(int coins, int gems, int trophies)
	{
		walletViewControllerView.Setup(coins, gems, trophies);
	}

	public void RunCoinsAnimation(int coins, int coinsDelta, Vector3 origin)
	{
		walletViewControllerView.RunCoinsAnimation(coins, coinsDelta, origin);
	}

	public void RunGemsAnimation(int gems, int gemsDelta, Vector3 origin)
	{
		walletViewControllerView.RunGemsAnimation(gems, gemsDelta, origin);
	}

	private void OpenSettings()
	{
		if (_openSettings != null)
		{
			_openSettings();
		}
	}
}
