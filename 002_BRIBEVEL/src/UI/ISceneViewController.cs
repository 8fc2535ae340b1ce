/*
 * Defines a view controller that also receives the application's focus and pause changes.
 */
namespace UI {
    public interface ISceneViewController : IViewController {
        void OnApplicationFocus(bool focus);
        void OnApplicationPause(bool pause);
    }
}
