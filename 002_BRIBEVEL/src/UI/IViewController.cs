/*
 * Defines view controllers that present and dismiss themselves or child controllers, attach
 * children, expose their View and destroy themselves.
 */
namespace UI {
    public interface IViewController {
        void PresentImplementation();
        void DismissImplementation();
        void Present();
        void Dismiss();
        View View();
        void Destroy();
        void PresentViewController(IViewController viewController);
        void AttachViewController(IViewController viewController);
        void DismissViewController(IViewController viewController);
        void DismissViewController();
    }
}
