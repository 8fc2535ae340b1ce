using UnityEngine;

namespace UI {
    /// <summary>
    /// A view whose prefab carries its own canvas, so it can stand at the top of the root scene and
    /// be presented over other screens.
    /// </summary>
    public class CanvasView : View {
        [SerializeField]
        private Camera _camera = null;

        /// <summary>
        /// The camera that draws this view's canvas, set on the prefab.
        /// </summary>
        public Camera Camera {
            get { return _camera; }
        }
    }
}
