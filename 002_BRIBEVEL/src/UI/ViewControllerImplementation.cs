namespace UI {
    /// <summary>
    /// Base of the screens and cells that are not whole scenes: built from the view prefab, it
    /// gives its subclasses the view instance under the names they use.
    /// </summary>
    public abstract class ViewControllerImplementation<T> : ViewController<T> where T : View {
        public ViewControllerImplementation(T viewPrefab) : base(viewPrefab) {
        }

        protected T cwb {
            get { return _view; }
        }

        protected new T View {
            get { return _view; }
        }
    }
}
