using System;

public class ReplayClient {

	HttpClientWrapper _httpClient;
	ReplayCache _replayCache;
	string _lastURLRequested;
	int _httpRequest;

	public ReplayClient(HttpClientWrapper httpClient, ReplayCache replayCache) {
		_replayCache = replayCache;
		_httpClient = httpClient;
	}

	public void GetReplay (string url, string localHash, Action<Replay> success, Action<string> fail){

		// Repeating the URL that is currently in flight is ignored. Neither callback is called for
		// the ignored call.
		if (_lastURLRequested != null && _lastURLRequested == url) {
			//Do not repeat request in a row for the same replay. It's annoying.
			return;
		}

		// Any earlier download is cancelled before starting another, so only one replay download
		// runs at a time.
		_httpClient.CancelRequest(_httpRequest);
		_lastURLRequested = null;
		if (_replayCache.HasReplay (url)) {
			//Replay wih linrary cache.
			if (success != null) {
				success(_replayCache.GetReplay(url));
			}
			return;
		}

		_lastURLRequested = url;

		_httpRequest = _httpClient.Request (url, (byte[] data) => {
			_lastURLRequested = null; //the url is not being requested anymore
			_replayCache.UpdateCache(url, data, localHash);
			// The replay is read back from the cache after storing it, so callers always get the
			// cached form.
			success(_replayCache.GetReplay(url));
		}, (string error) => {
			_lastURLRequested = null;
			if (fail != null) {
				fail(error);
			}
		});
	}
}
