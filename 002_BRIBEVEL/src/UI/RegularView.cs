namespace UI {
    /// <summary>
    /// A view with no canvas of its own: it is drawn only once placed inside a view that has one.
    /// </summary>
    public class RegularView : View {
    }
}
