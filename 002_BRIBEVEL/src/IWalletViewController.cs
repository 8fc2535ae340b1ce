/// <summary>
/// Wallet view that adds initial coin, gem and trophy setup to currency animation.
/// </summary>
public interface IWalletViewController : ICurrencyAnimator
{
    void Setup(int coins, int gems, int trophies);
}
