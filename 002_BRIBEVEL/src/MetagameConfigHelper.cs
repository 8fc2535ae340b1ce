/*
 * Builds one JSON object from the configs of several types: all "content" entries are merged into
 * a single object, and "code", "msg" and "hash" are copied across. Types are merged in list order,
 * so a later type overwrites an earlier one on the same content key or top-level field.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

using Pitaya;
using UnityEngine;
using SimpleJson;

public class MetagameConfigHelper {
	public JsonObject MergeConfigs(IList<string> configTypes, MetagameConfigLoader configLoader) {
		JsonObject config = new JsonObject ();
		JsonObject contents = new JsonObject ();

		foreach (string type in configTypes) {
			JsonObject configData = configLoader.GetConfig (type);

			if (configData.ContainsKey ("content")) {
				// Every requested type must already be loaded, because GetConfig throws on a
				// missing key.
				JsonObject data = configData ["content"] as JsonObject;
				foreach (string key in data.Keys) {
					// A content value that is not a JsonObject becomes null through the as cast
					// but still takes its key.
					JsonObject value = data [key] as JsonObject;
					contents [key] = value;
				}
			}

			if (configData.ContainsKey ("code")) {
				config ["code"] = configData ["code"];
			}

			if (configData.ContainsKey ("msg")) {
				config ["msg"] = configData ["msg"];
			}

			if (configData.ContainsKey ("hash")) {
				config ["hash"] = configData ["hash"];
			}
		}

		config ["content"] = contents;

		return config;
	}
}
