/*
 * Signals that it is ready for deep links by calling a native function linked into the iOS app.
 */
using System.Runtime.InteropServices;

public class iOSDeepLinkHandler : DeepLinkHandler
{
	[DllImport("__Internal")] private static extern void DeepLinkReceiverIsAlive();

	public void DeepLinkInit()
	{
		DeepLinkReceiverIsAlive();
	}
}
