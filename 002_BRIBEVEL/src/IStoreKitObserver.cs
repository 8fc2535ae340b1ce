/// <summary>
/// Observer receiving purchase Transaction events.
/// </summary>
public interface IStoreKitObserver
{
    void PurchaseEventHappened(BRIBEVEL.Modules.Iap.Transaction transaction);
}
