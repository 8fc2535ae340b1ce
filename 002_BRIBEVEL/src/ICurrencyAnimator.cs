using UnityEngine;

/// <summary>
/// Animates a currency change from a point on screen; coins and gems are the amounts before the
/// delta is added.
/// </summary>
public interface ICurrencyAnimator
{
    void RunCoinsAnimation(int coins, int coinsDelta, Vector3 origin);
    void RunGemsAnimation(int gems, int gemsDelta, Vector3 origin);
}
