/*
 * Gives every ad provider an initialization call and a string identifier.
 */
namespace BRIBEVEL.Modules.AdsModule {
    public interface IProvider
    {
        void Initialize();

        string Id { get; }
    }
}
