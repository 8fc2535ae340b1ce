/*
 * Configs are kept in memory per type and mirrored to the temporary cache folder as "<type>-data"
 * and "<type>-hash" files. The constructor reads each listed type's saved hash, and LoadConfig
 * writes both files. LoadLocalConfig reloads from those files, and LoadOfflineConfig reads bundled
 * copies. GetConfig works only after one of the three load methods has run for that type.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using UnityEngine;
using SimpleJson;

#region MetagameConfigLoader
public class MetagameConfigLoader {
	IList<string> _configTypes;
	IDictionary<string, string> _hashes;
	IDictionary<string, JsonObject> _configDatas;

	public MetagameConfigLoader (IList<string> configTypes) {
		_configTypes = new List<string> ();
		_hashes = new Dictionary<string, string> ();
		_configDatas = new Dictionary<string, JsonObject> ();

		_configTypes = configTypes;

		new MD5CryptoServiceProvider ();
		for (int i = 0; i < configTypes.Count; ++i) {
			string key = configTypes [i];
			string hash = string.Empty;
			string hashFile = Path.Combine (Application.temporaryCachePath, string.Format ("{0}-hash", key));
			if (File.Exists (hashFile)) {
				hash = File.ReadAllText (hashFile);
			}
			// A type with no saved hash file gets an empty string, so GetHash never throws for a
			// type listed at construction.
			_hashes [key] = hash;
		}
	}

	public string GetHash (string configType) {
		return _hashes [configType];
	}

	/// <summary>
	/// The data files for a fixed list of types are concatenated in list order, skipping any that
	/// are missing. The result is hashed with MD5 over its ASCII bytes and returned as 32 uppercase
	/// hex characters, two per byte.
	/// </summary>
	public string GetLocalHash() {
		string[] types = { "characters", "racquets", "coaches", "exercises", "grips", "shoes", "trainers", "strings" };
		StringBuilder sb = new StringBuilder();

		foreach (string type in types) {
			string fileName = Path.Combine(Application.temporaryCachePath, string.Format("{0}-data", type));
			if (File.Exists(fileName)) {
				sb.Append(File.ReadAllText(fileName));
			}
		}

		byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.ASCII.GetBytes(sb.ToString()));

		StringBuilder hashString = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			hashString.Append(hash[i].ToString("X2"));
		}
		return hashString.ToString();
	}

	public JsonObject GetConfig (string configType) {
		return _configDatas [configType];
	}

	/// <summary>
	/// The config must contain a "hash" value that casts to string. The new hash goes only to disk,
	/// so GetHash keeps returning the value read at construction until a new loader is built.
	/// </summary>
	public void LoadConfig (string configType, JsonObject configData) {
		_configDatas [configType] = configData;

		string fileName = Path.Combine (Application.temporaryCachePath, string.Format ("{0}-data", configType));
		File.WriteAllText (fileName, configData.ToString());

		string hashFile = Path.Combine (Application.temporaryCachePath, string.Format ("{0}-hash", configType));
		File.WriteAllText (hashFile, (string) configData ["hash"]);
	}

	/// <summary>
	/// The data file must exist, normally from an earlier LoadConfig; a missing file throws, and
	/// JSON that is not an object is stored as null.
	/// </summary>
	public void LoadLocalConfig (string configType) {
		string fileName = Path.Combine (Application.temporaryCachePath, string.Format ("{0}-data", configType));
		JsonObject config;
		config = SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(fileName)) as JsonObject;
		_configDatas[configType] = config;
	}

	public void LoadOfflineConfig (string configType) {
		// Under the project's Assets folder (Application.dataPath).
		string fileName = Path.Combine (Application.dataPath, "Resources/OfflineConfigs/" + string.Format ("{0}-data", configType));
		JsonObject config;
		config = SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(fileName)) as JsonObject;
		_configDatas[configType] = config;
	}
}
#endregion
