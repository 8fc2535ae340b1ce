namespace UI {
    /// <summary>
    /// A view with no canvas of its own: it is drawn only once placed inside a view that has one.
    /// </summary>
    public class RegularView : View {
        /// <summary>
        /// The depth of the camera that draws the canvas view this one sits in, so that what is
        /// drawn by a camera of its own can be put just above it.
        /// </summary>
        public float GetDepth() {
            return GetComponentInParent<CanvasView>().Camera.depth;
        }
    }
}
