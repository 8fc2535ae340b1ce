/// <summary>
/// Returns a new Android deep link handler on every call.
/// </summary>
public class DeepLinkHandlerFactory
{
	public DeepLinkHandler CreateDeepLinkHandler()
	{
		return new AndroidDeepLinkHandler();
	}
}
