/*
 * Thin controller that forwards the message text to its ShortLivedMessageView; Present and Dismiss
 * do nothing here.
 */
using UI;

public class ShortLivedMessageViewController : ViewControllerImplementation<ShortLivedMessageView>, IShortLivedMessageViewController
{
    public ShortLivedMessageViewController(ShortLivedMessageView viewPrefab) : base(viewPrefab)
    {

    }

    public void Setup(string message)
    {
        View.Setup(message);
    }

    public override void Present()
    {

    }

    public override void Dismiss()
    {

    }
}
