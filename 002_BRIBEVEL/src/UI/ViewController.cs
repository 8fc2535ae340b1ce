using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI {
    /// <summary>
    /// Drives one view instance, made from the prefab when the controller is built so its setup
    /// can run before it is presented. Subclasses fill Present and Dismiss; the Implementation
    /// methods show or hide the view around them. Child controllers are presented over this one
    /// or attached inside its view, and remember who presented them so they can dismiss
    /// themselves; those still presented over it go with it when it is destroyed.
    /// </summary>
    public abstract class ViewController : IViewController {
        private readonly View _viewInstance;
        private ViewController _presenter;
        private readonly List<ViewController> _presented = new List<ViewController>();

        protected ViewController(View viewPrefab) {
            _viewInstance = Object.Instantiate(viewPrefab);
            var rootScene = Framework.RootScene;
            if (rootScene.isLoaded)
                SceneManager.MoveGameObjectToScene(_viewInstance.gameObject, rootScene);
        }

        public abstract void Present();
        public abstract void Dismiss();

        public virtual void PresentImplementation() {
            _viewInstance.gameObject.SetActive(true);
            Present();
        }

        /// <summary>
        /// The hook runs while the view is still shown; a view that already destroyed itself is
        /// left alone.
        /// </summary>
        public virtual void DismissImplementation() {
            _presenter?._presented.Remove(this);
            Dismiss();
            if (_viewInstance)
                _viewInstance.gameObject.SetActive(false);
        }

        public View View() {
            return _viewInstance;
        }

        /// <summary>
        /// Releases the view, with the subviews attached inside it, and dismisses and releases the
        /// controllers still presented over it. Dismiss first: this does not run its own Dismiss hook.
        /// </summary>
        public virtual void Destroy() {
            foreach (var child in _presented.ToArray()) {
                child.DismissImplementation();
                child.Destroy();
            }
            _presenter = null;
            if (_viewInstance)
                Object.Destroy(_viewInstance.gameObject);
        }

        /// <summary>
        /// The child's view stays where it is (a canvas view stands on its own, a regular view is
        /// placed by the caller) and is shown over this one.
        /// </summary>
        public void PresentViewController(IViewController viewController) {
            Adopt(viewController);
            if (viewController is ViewController child && !_presented.Contains(child))
                _presented.Add(child);
            viewController.PresentImplementation();
        }

        /// <summary>
        /// The child's view goes inside this view, so it is hidden and destroyed with it.
        /// </summary>
        public void AttachViewController(IViewController viewController) {
            viewController.View().AddAsSubview(_viewInstance);
            Adopt(viewController);
            viewController.PresentImplementation();
        }

        public void DismissViewController(IViewController viewController) {
            var child = viewController as ViewController;
            if (child != null && child._presenter == this)
                child._presenter = null;
            _presented.Remove(child);
            viewController.DismissImplementation();
        }

        /// <summary>
        /// Dismisses this controller from the one that presented it, or by itself when nothing
        /// did.
        /// </summary>
        public void DismissViewController() {
            if (_presenter != null)
                _presenter.DismissViewController(this);
            else
                DismissImplementation();
        }

        private void Adopt(IViewController viewController) {
            var child = viewController as ViewController;
            if (child != null)
                child._presenter = this;
        }
    }

    /// <summary>
    /// A view controller that knows its view's type.
    /// </summary>
    public abstract class ViewController<T> : ViewController where T : View {
        protected T _view;

        protected ViewController(T viewPrefab) : base(viewPrefab) {
            _view = (T)base.View();
        }

        public new T View() {
            return _view;
        }
    }
}
