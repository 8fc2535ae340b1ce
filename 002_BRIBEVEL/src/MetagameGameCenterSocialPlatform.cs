/*
 * A token is requested by creating a GameCenter object for each request and registering it in a
 * static map under an id from a static counter. The static OnReceiveToken looks up that id,
 * delivers the token to the stored callback and then removes the entry. Here _generateGCToken
 * calls back synchronously, so the whole round trip completes inside RequestToken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MetagameGameCenterSocialPlatform : MetagameSocialPlatform {
	public MetagameGameCenterSocialPlatform() : base(new GameCenterPlatform()) {
	}

	public override void RequestToken(Action<string> callback) {
		GameCenter gameCenter = new GameCenter();
		gameCenter.RequestToken(callback);
	}
}

public class GameCenter
{
	private delegate void OnReceiveTokenCallback(Int32 instanceId, string token);

	private int _instanceId = 0;
	private Action<string> _response;

	private static Int32 instanceCounter = 0;
	private static IDictionary<Int32, GameCenter> instanceMap = new Dictionary<Int32, GameCenter>();

	public GameCenter ()
	{
		_instanceId = instanceCounter++;
	}

	public void RequestToken(Action<string> response)
	{
		_response = response;
		// Registration happens before the native call, so the static callback can find this
		// instance even when it fires synchronously.
		GameCenter.instanceMap [_instanceId] = this;

		_generateGCToken(this._instanceId, OnReceiveToken);
	}

	private void CallResponse (string token) {
		if (_response != null) {
			_response(token);
		}
	}

	/// <summary>
	/// The attribute lets an AOT-compiled static method be passed as a native callback; an unknown
	/// id throws KeyNotFoundException.
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(OnReceiveTokenCallback))]
	public static void OnReceiveToken (Int32 instanceId, string token) {
		GameCenter.instanceMap [instanceId].CallResponse (token);
		GameCenter.instanceMap.Remove (instanceId);
	}

	static void _generateGCToken (Int32 instanceId, OnReceiveTokenCallback callback) {
		callback (instanceId, string.Empty);
	}


}
