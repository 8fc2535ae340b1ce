/*
 * Accepts wallet setup and currency animation calls and does nothing with them.
 */
using UnityEngine;

public class NullWalletViewController: IWalletViewController, ICurrencyAnimator
{
	public void Setup(int coins, int gems, int trophies)
	{
	}

	public void RunCoinsAnimation(int coins, int coinsDelta, Vector3 origin)
	{
	}

	public void RunGemsAnimation(int gems, int gemsDelta, Vector3 origin)
	{
	}
}
