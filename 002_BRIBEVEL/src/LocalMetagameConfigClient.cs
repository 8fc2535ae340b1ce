/*
 * Builds the metagame configuration from local configs rather than a server call. It lists every
 * config name from DownloadableConfigs and loads each one offline through a single
 * MetagameConfigLoader. It then fills the tour, item, bag and leagues configs from that loader and
 * hands the collection to success before returning. The failure callback is never invoked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class LocalMetagameConfigClient : IMetagameConfigClient
{
    private DownloadableConfigs _downloadableConfigs;

    public LocalMetagameConfigClient(DownloadableConfigs downloadableConfigs) 
    {
        _downloadableConfigs = downloadableConfigs;
    }
    
    public void GetMetagameConfigs(Action<MetagameConfigCollection> success, Action<string, JsonObject> failure = null)
    {
        IList<string> allConfigs = _downloadableConfigs.GetAllConfigs();
        MetagameConfigLoader configLoader = new MetagameConfigLoader(allConfigs);

        SimpleJson.JsonObject resultHashes = new SimpleJson.JsonObject();
        for (int i = 0; i < allConfigs.Count; i++) {
          string configName = allConfigs[i];
          resultHashes.Add(configName, configLoader.GetHash(configName));
        }

        // Every config is loaded offline before any GetConfig or MergeConfigs call below reads
        // from the loader.
        for (int i = 0; i < allConfigs.Count; i++) {
          string configName = allConfigs[i];
          configLoader.LoadOfflineConfig(configName);
        }

        MetagameTourConfig tourConfig = new MetagameTourConfig();
        ItemConfigCollection itemConfig = new ItemConfigCollection();
        MetagameBagsConfig bagConfig = new MetagameBagsConfig();
        MetagameLeaguesConfig leaguesConfig = new MetagameLeaguesConfig();
        MetagameConfigHelper configMerger = new MetagameConfigHelper();

        // Only the first tour config is used; with none, tourConfig stays as constructed. Items
        // are always merged, even from an empty list, while bags and leagues are skipped when
        // absent.
        if (_downloadableConfigs.TourConfigs.Count > 0) {
            tourConfig.UpdateConfig(configLoader.GetConfig (_downloadableConfigs.TourConfigs [0]));
        }

        itemConfig.UpdateConfig(configMerger.MergeConfigs(_downloadableConfigs.ItemConfigs, configLoader));

        if (_downloadableConfigs.BagConfigs.Count > 0) {
            bagConfig.UpdateConfig (configMerger.MergeConfigs (_downloadableConfigs.BagConfigs, configLoader));
        }

        if (!_downloadableConfigs.LeaguesConfig.Equals("")) {
            leaguesConfig.UpdateConfig (configLoader.GetConfig (_downloadableConfigs.LeaguesConfig));
        }
      
      MetagameConfigCollection config = new MetagameConfigCollection() {
        TourConfig = tourConfig,
        ItemsConfig = itemConfig,
        BagsConfig = bagConfig,
        LeaguesConfig = leaguesConfig
      };

      success(config);
      
    }

    public string GetLocalHash()
    {
        return "";
    }

}
