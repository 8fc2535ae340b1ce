/*
 * Tells the Android-side Java deep link wrapper, through a static call, that the Unity receiver is
 * ready.
 */
using UnityEngine;

public class AndroidDeepLinkHandler : DeepLinkHandler
{
	public void DeepLinkInit()
	{
		AndroidJavaClass activityWrapper = new AndroidJavaClass("com.bribevel.libs.billing.unity.DeepLinkWrapper");
		activityWrapper.CallStatic("DeepLinkReceiverIsAlive");
	}
}
