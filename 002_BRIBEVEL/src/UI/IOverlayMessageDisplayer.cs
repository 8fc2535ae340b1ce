/*
 * Shows a text message as an overlay.
 */
namespace UI {
    public interface IOverlayMessageDisplayer {
        void ShowMessage(string message);
    }
}
