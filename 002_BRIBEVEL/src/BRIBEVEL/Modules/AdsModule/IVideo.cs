/*
 * Defines a video provider that shows at a placement with a bool callback and reports readiness;
 * unlike IInterstitial, it has no Cache.
 */
namespace BRIBEVEL.Modules.AdsModule {

    public interface IVideo : IProvider
    {
        void Show(string placement, System.Action<bool> completed);
        bool IsReady();
    }
}
