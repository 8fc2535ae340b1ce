namespace UI {
    /// <summary>
    /// Base of the screens: built from the view prefab, it gives its subclasses the typed view
    /// instance.
    /// </summary>
    public abstract class SceneViewControllerImplementation<T> : SceneViewController where T : View {
        protected T _view;

        public SceneViewControllerImplementation(T viewPrefab) : base(viewPrefab) {
            _view = (T)base.View();
        }

        public new T View() {
            return _view;
        }
    }
}
