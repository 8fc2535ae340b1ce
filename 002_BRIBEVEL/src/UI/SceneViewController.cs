namespace UI {
    /// <summary>
    /// A whole screen, presented and dismissed by SceneWireframe; it alone gets the application
    /// focus and pause messages, which do nothing unless a screen overrides them.
    /// </summary>
    public abstract class SceneViewController : ViewController, ISceneViewController {
        protected SceneViewController(View viewPrefab) : base(viewPrefab) {
        }

        public virtual void OnApplicationFocus(bool focus) {
        }

        public virtual void OnApplicationPause(bool pause) {
        }
    }
}
