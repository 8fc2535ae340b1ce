/// <summary>
/// Observer told through one bool whether an IAP transaction is active.
/// </summary>
public interface IIAPObserver
{
    void IAPTransaction(bool active);
}
