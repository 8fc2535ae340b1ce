/*
 * Defines an interstitial provider that shows at a placement, reports a bool through a callback,
 * reports readiness and caches.
 */
namespace BRIBEVEL.Modules.AdsModule {
    public interface IInterstitial : IProvider
    {
        void Show(string placement, System.Action<bool> completed);
        bool IsReady();
        void Cache();
    }
}
