/*
 * Observable read-only player cache: public id, name, coins, gems, trophies, match record,
 * per-tour trophies and linked social ids.
 */
using System.Collections.Generic;

public interface IMetagamePlayerCacheReadonly : IMetagameCacheDelegate<IMetagamePlayerCacheReadonly>
{
    string PublicId { get; }
    string Name { get; }
    int Coins { get; }
    int Gems { get; }
    int Trophies { get; }
    int TotalMatches { get; }
    int Wins { get; }
    int Losses { get; }
    Dictionary<string, int> TrophiesPerTour { get; }
    string GameCenterId { get; }
    string FacebookId { get; }

    Player GetPlayer();

    int TrophiesInTour(string tourId);
    /// <summary>
    /// Takes the whole tour config and returns a TourInfoHolder for the highest unlocked tour.
    /// </summary>
    TourInfoHolder HighestUnlockedTour(MetagameTourConfig tourConfigs);
}
