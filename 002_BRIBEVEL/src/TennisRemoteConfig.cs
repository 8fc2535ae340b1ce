/*
 * Keeps the game config from the remote config module in a static property, reloads it after each
 * finished download and then raises Downloaded.
 */
using System;
using UnityEngine;
using BRIBEVEL.Modules;

public static class TennisRemoteConfig
{
	public static GameConfig Config { get; private set; }
	public static event Action Downloaded;

	public static void Init()
	{
		// Defaults are created only when Config is still null, so Reload always has a current
		// value to pass in.
		if(Config == null)
			Config = new GameConfig();

		RemoteConfig.DownloadFinished += () =>
		{
			Reload();
			Downloaded?.Invoke();
		};

		Reload();
	}

	private static void Reload()
	{
		Config = RemoteConfig.Get("GameConfig", Config);
	}

	[Serializable]
	public class GameConfig
	{
		public bool IsSwipeDirect = true;
	}
}
