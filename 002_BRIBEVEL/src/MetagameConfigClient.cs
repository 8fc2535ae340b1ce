/*
 * Fetches every downloadable metagame config in one server request and sends the hash the loader
 * holds for each name, so the server can answer file by file. The response is then walked config
 * by config, and each one is loaded from the response, taken from the loader's local copy, or
 * marked as an error. Only when no config failed are the typed config objects built from the
 * loader and handed to success. The resulting local hash is kept so GetLocalHash can report it
 * later.
 */
using System;

public class MetagameConfigClient : IMetagameConfigClient {

	private MetagameClient _client;
    private DownloadableConfigs _downloadableConfigs;
    /// <summary>
    /// Null until the first fetch that ends without a download error; set just before success is
    /// invoked.
    /// </summary>
    private string _localHash;

    public MetagameConfigClient(MetagameClient client, DownloadableConfigs downloadableConfigs) {
		_client = client;
        _downloadableConfigs = downloadableConfigs;
	}

    public void GetMetagameConfigs(Action<MetagameConfigCollection> success, Action<string, SimpleJson.JsonObject> failure) {
		var configNames = _downloadableConfigs.GetAllConfigs();
		var configLoader = new MetagameConfigLoader(configNames);
		SimpleJson.JsonObject files = new SimpleJson.JsonObject();
		// The request body maps each config name to the loader's hash for it, in the shape
		// {"files": {name: hash, ...}}.
		for (var i = 0; i < configNames.Count; i++) {
			var name = configNames[i];
			files.Add (name, configLoader.GetHash (name));
		}

		SimpleJson.JsonObject data = new SimpleJson.JsonObject {
			{ "files", files }
		};

		_client.Request("metagame.metagameHandler.get", data, 
			(response) => {

				var responseFiles = response["files"] as SimpleJson.JsonObject;

				var errorOnDownload = false;
				var errorCode = string.Empty;

				for (var i = 0; i < configNames.Count; i++) {

					var configName = configNames[i];
					var responseConfig = responseFiles[configName] as SimpleJson.JsonObject;

                    // Codes are matched by substring. Any code containing "200" loads the body
                    // sent in the response, and any code containing "304" reuses the loader's
                    // local copy.
                    if (((string)responseConfig["code"]).Contains("200")) {
                        configLoader.LoadConfig(configName, responseConfig);
                    } else if (((string)responseConfig["code"]).Contains("304")) {
                        configLoader.LoadLocalConfig(configName);
                    } else {
                        errorOnDownload = true;
                        // Only the last failing code is kept, and the loop still visits every
                        // config. Failure then receives that code together with the whole
                        // response.
                        errorCode = (string)responseConfig["code"];
                    }
				}

				if (!errorOnDownload) {                
					var tourConfig = new MetagameTourConfig ();
					var itemsConfig = new ItemConfigCollection ();
					var bagsConfig = new MetagameBagsConfig ();
					var shopConfig = new MetagameShopConfig ();
					var leaguesConfig = new MetagameLeaguesConfig ();
                    var configHelper = new MetagameConfigHelper();

                    // Tour uses only the first listed name, while item and bag configs merge every
                    // listed name. A config with no name keeps its default-constructed object, so
                    // the collection never holds a null config.
                    if (_downloadableConfigs.TourConfigs.Count > 0) {
                        tourConfig.UpdateConfig(configLoader.GetConfig(_downloadableConfigs.TourConfigs[0]));
                    }
                    itemsConfig.UpdateConfig (configHelper.MergeConfigs(_downloadableConfigs.ItemConfigs, configLoader));
                    if (_downloadableConfigs.BagConfigs.Count > 0) {
                        bagsConfig.UpdateConfig(configHelper.MergeConfigs(_downloadableConfigs.BagConfigs, configLoader));
                    }
                    if (!string.IsNullOrEmpty(_downloadableConfigs.ShopConfig)) {
                        shopConfig.UpdateConfig (configLoader.GetConfig(_downloadableConfigs.ShopConfig));
                    }
                    if (!string.IsNullOrEmpty(_downloadableConfigs.LeaguesConfig)) {
                        leaguesConfig.UpdateConfig (configLoader.GetConfig(_downloadableConfigs.LeaguesConfig));
                    }					

					var metagameConfigCollection = new MetagameConfigCollection {
						TourConfig = tourConfig,
						ItemsConfig = itemsConfig,
						BagsConfig = bagsConfig,
						ShopConfig = shopConfig,
						LeaguesConfig = leaguesConfig,
						LocalHash = configLoader.GetLocalHash()
					};

                    _localHash = metagameConfigCollection.LocalHash;                    

					success.Invoke (metagameConfigCollection);
				} else {
					failure.Invoke (errorCode, response);
				}
				
			},
			(error, code, errorData) => {
				// Request-level errors report the server's "payload" object when present and an
				// empty object otherwise.
				var payload = new SimpleJson.JsonObject();
				if (errorData.ContainsKey ("payload")) {
					payload = errorData ["payload"] as SimpleJson.JsonObject;
				}

				if (failure != null) {
					failure.Invoke(code, payload);
				}
			});
	}
    
    public string GetLocalHash() {
        return _localHash;
    }
}
