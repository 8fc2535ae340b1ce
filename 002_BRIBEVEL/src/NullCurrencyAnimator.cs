/*
 * Currency animator whose coin and gem animation calls do nothing.
 */
using UnityEngine;

public class NullCurrencyAnimator : ICurrencyAnimator
{
    public void RunCoinsAnimation(int coins, int coinsDelta, Vector3 origin)
    {

    }

    public void RunGemsAnimation(int gems, int gemsDelta, Vector3 origin)
    {

    }
}
