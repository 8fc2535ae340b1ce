/*
 * Downloads URLs with HTTP GET in coroutines and reports each result through callbacks. Request
 * stores the URL and callbacks under a new id and starts GetData. GetData looks them up by that id
 * and passes the error text to the failure callback or the body bytes to the success callback. It
 * then removes the entry, so Count gives the requests still in flight.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HttpRequestHandler
{
	public string Url { get; set; }
	public Action<byte[]> Success { get; set; }
	public Action<string> Failure { get; set; }
}

public class HttpClientWrapper
{
	private int _index;
	private Dictionary<int, HttpRequestHandler> _requests;
	private CoroutineWrapper _coroutineWrapper;

	public HttpClientWrapper(CoroutineWrapper coroutineWrapper)
	{
		_index = 0;
		_requests = new Dictionary<int, HttpRequestHandler>();
		_coroutineWrapper = coroutineWrapper;
	}

	public int Count()
	{
		return _requests.Count;
	}

	public int Request(string url, Action<byte[]> success, Action<string> failure)
	{
		_index++;
		_requests[_index] = new HttpRequestHandler();
		_requests[_index].Url = url;
		_requests[_index].Success = success;
		_requests[_index].Failure = failure;
		_coroutineWrapper.StartCoroutine(GetData(_index));
		return _index;
	}

	/// <summary>
	/// Cancelling clears the callbacks but keeps the entry, so the download finishes without a
	/// callback and is removed then; unknown ids are ignored.
	/// </summary>
	public void CancelRequest(int index)
	{
		if (!_requests.ContainsKey(index))
		{
			return;
		}
		_requests[index].Url = null;
		_requests[index].Success = null;
		_requests[index].Failure = null;
	}

	IEnumerator GetData(int index)
	{
		var http = UnityWebRequest.Get(_requests[index].Url);
		yield return http.SendWebRequest();

		if (http.isNetworkError || http.isHttpError)
		{
			_requests[index].Failure?.Invoke(http.error);
		}
		else
		{
			_requests[index].Success?.Invoke(http.downloadHandler.data);
		}
		_requests.Remove(index);
	}
}
