/*
 * Keeps one string in PlayerPrefs, using the service name as the key. SetValue and Reset save to
 * disk at once, and GetValue returns an empty string when nothing is stored.
 */
using System;
using System.Security;
using System.Text;
using UnityEngine;

public class KeychainItemWrapper
{
	private string _service; 
	private IntPtr _keychain = IntPtr.Zero;

	public KeychainItemWrapper(String identifier, String service, String accessGroup)
	{
		_service = service;
	}

	~KeychainItemWrapper()
	{
		Release();
	}

	public void SetValue(string value)
	{
		PlayerPrefs.SetString(_service, value);
		PlayerPrefs.Save();
	}

	public System.Object GetValue()
	{
		return PlayerPrefs.GetString(_service, string.Empty);
	}

	public void Reset()
	{
		PlayerPrefs.DeleteKey(_service);
		PlayerPrefs.Save();
	}

    private void Release()
    {
         
    }
}
