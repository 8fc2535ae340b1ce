/*
 * A stand-by IMetagameSyncProvider that reports logged out and disabled, with empty strings for
 * id, name and provider name and no social platform. Its Login, GetPlayer and SyncPlayer never
 * invoke their callbacks.
 */
using System;

class MetagameSyncNullProvider : IMetagameSyncProvider {
	public MetagameSyncClient.MetagameSyncProviderType Type { get { return MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderNull; } }

	public MetagameSocialPlatform GetSocialPlatform () {
		return null;
	}

	public string GetLoggedId () {
		return "";
	}

	public string GetUserName () {
		return "";
	}

	public string GetProviderName() {
		return "";
	}

	public void Login(Action success, Action failure, Action cancel) {
	}

	/// <summary>
	/// Logout is allowed even though IsLogged is always false; Logout itself does nothing.
	/// </summary>
	public bool CanLogout() {
		return true;
	}
	public void Logout() {
	}

	public bool IsLogged() {
		return false;
	}

	public bool IsEnabled() {
		return false;
	}

	public bool IsFriendProvider () {
		return false;
	}

	public void GetPlayer (Action<PlayerRecoveryInfo> success, Action<string> failure) {
	}

	public void SyncPlayer (string playerId, Action success, Action failure) {
	}

	public void SetEnv (string env) {
	}
}
