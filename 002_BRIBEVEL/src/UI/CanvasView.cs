using UnityEngine;

namespace UI {
    /// <summary>
    /// A view whose prefab carries its own canvas, so it can stand at the top of the root scene and
    /// be presented over other screens.
    /// </summary>
    public class CanvasView : View {
        /// <summary>
        /// The camera the view's canvas is drawn with, set on the prefab.
        /// </summary>
        public Camera Camera { get { return _camera; } }

        [SerializeField] private Camera _camera;
    }
}
