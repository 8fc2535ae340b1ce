/*
 * Lets an ICrosspromo implementation take one parameterless handler for its cache events.
 */
namespace BRIBEVEL.Modules.AdsModule {
    public interface ICrosspromo
    {
        void SetCacheEventHandler(System.Action handler);
    }
}
