namespace UI {
    /// <summary>
    /// A view whose prefab carries its own canvas, so it can stand at the top of the root scene and
    /// be presented over other screens.
    /// </summary>
    public class CanvasView : View {
    }
}
