/*
 * Holds downloadable config names, grouped by kind, in an editor-created asset, and joins them
 * into one list on request.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class DownloadableConfigs : ScriptableObject
{
    [SerializeField]
    private List<string> _tourConfigs;
    [SerializeField]
    private List<string> _itemConfigs;
    [SerializeField]
    private List<string> _bagConfigs;
    [SerializeField]
    private string _shopConfig;
    [SerializeField]
    private string _leaguesConfig;

    public List<string> TourConfigs => _tourConfigs;
    public List<string> ItemConfigs => _itemConfigs;
    public List<string> BagConfigs => _bagConfigs;
    public string ShopConfig => _shopConfig;
    public string LeaguesConfig => _leaguesConfig;
    /// <summary>
    /// Builds a new list on each call, in the order tours, items, bags, shop, leagues. List entries
    /// are copied as they are, empty ones included. The single shop and leagues names are added
    /// only when they are neither null nor empty. For example, two tours, one bag, an empty shop
    /// and one league give four entries.
    /// </summary>
    public IList<string> GetAllConfigs()
    {
        List<string> configs = new List<string>();
        configs.AddRange(_tourConfigs);
        configs.AddRange(_itemConfigs);
        configs.AddRange(_bagConfigs);

        if (!string.IsNullOrEmpty(_shopConfig))
        {
            configs.Add(_shopConfig);
        }
        if (!string.IsNullOrEmpty(_leaguesConfig))
        {
            configs.Add(_leaguesConfig);
        }
        return configs;
    }
}
