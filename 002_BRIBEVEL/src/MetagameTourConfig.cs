using System;
using System.Collections.Generic;
using CustomExtensions;
using UnityEngine;
using SimpleJson;

/// <summary>
/// Class to store an instance of information of a tour got from the backend.
/// </summary>
public class MetagameTourConfig : MetagameConfig
{
    List<TourInfoHolder> _tours;
    int _practiceTours;

    /// <summary>
    /// Update tour configuration
    /// </summary>
    /// <param name="data">Data.</param>
    public override void UpdateConfig(JsonObject data)
    {
        // Both fields are reset so a repeated update never stacks a second practice tour.
        _tours = new List<TourInfoHolder>();
        _practiceTours = 0;

        if (data.ContainsKey("hash"))
            hash = data["hash"].ToString();

        if (data.ContainsKey("content"))
        {
            JsonObject content = data["content"] as JsonObject;
            JsonArray tours = content["tours"] as JsonArray;
            for (var i = 0; i < tours.Count; i++)
            {
                JsonObject jsonObject = tours[i] as JsonObject;
                string id = jsonObject["id"] as string;
                string name = (string)jsonObject["name"];
                // Direct casts assume the JSON parser produced long for these numbers; a double or
                // a missing key throws here.
                long trophiesToUnlock = (long)jsonObject["trophiesToUnlock"];
                long maxTrophies = (long)jsonObject["maxTrophies"];
                // Order is 1-based by array position, leaving 0 for the practice tour.
                int order = i + 1;

                JsonObject registrationFee = jsonObject["registrationFee"] as JsonObject;
                JsonObject winner = jsonObject["winner"] as JsonObject;

                JsonObject loser = jsonObject["loser"] as JsonObject;

                long fee = (long)registrationFee["value"];
                long prizeValue = (long)winner["softCurrency"];

                long winnerTrophies = (long)winner["trophy"];
                long loserTrophies = (long)loser["trophy"];

                // Values are narrowed to int, so anything above int.MaxValue wraps silently.
                _tours.Add(new TourInfoHolder(id, name, order, (int)prizeValue, (int)fee,
                                              (int)trophiesToUnlock, (int)winnerTrophies,
                                              (int)loserTrophies, (int)maxTrophies, false));
            }
            // Practice Tour
            if (tours.Count > 0)
            {
                _practiceTours++;
                // The practice tour goes to index 0 and borrows the first real tour's name key, so
                // real tours shift to index 1 onward.
                _tours.Insert(0, new TourInfoHolder("Practice1", _tours[0].TourNameKey,
                                                    0, 0, 0, 0, 0, 0, 0, true));
            }
        }
    }

    /// <summary>
    /// Gets the tours.
    /// </summary>
    /// <returns>The tours.</returns>
    public List<TourInfoHolder> GetTours()
    {
        return _tours;
    }

    /// <summary>
    /// Tours in obstacles mechanic we are moving the bot at point of serve(which normally the opponent does not)
    /// Returning a list of tours in which Bot move at serve
    /// </summary>
    /// <returns>Tour ids</returns>
    public IEnumerable<string> GetTourIdsWhereBotMoveAtServeReceive()
    {
        // Indices 0 to 2 inclusive, that is the practice tour plus the first two real tours; fewer
        // than 3 tours throws ArgumentOutOfRangeException.
        int toursWithPersonalization = 2; //tours 1 and 2, practice istour1, index = 0

        IList<string> toursIds = new List<string>();

        for (int i = 0; i <= toursWithPersonalization; i++)
        {
            toursIds.Add(_tours[i].TourId);
        }
        return toursIds;
    }

    /// <summary>
    /// Gets the practice tours, usually 1
    /// </summary>
    /// <returns>The practice tours.</returns>
    public int GetPracticeTours()
    {
        return _practiceTours;
    }

    /// <summary>
    /// Gets the tour by identifier.
    /// </summary>
    /// <returns>The tour by identifier.</returns>
    /// <param name="id">Identifier.</param>
    public TourInfoHolder GetTourById(string id)
    {
        for (int i = 0; i < _tours.Count; i++)
        {
            if (_tours[i].TourId.Equals(id))
            {
                return _tours[i];
            }
        }
        // An unknown id returns a default holder, never null.
        return new TourInfoHolder();
    }

    /// <returns>The highest unlocked tour in terms of value and order using the players current trophy and coin counts.</returns>
    /// <param name="playerTrophies">Player trophies.</param>
    public TourInfoHolder GetHighestAffordableUnlockedTour(Dictionary<string, int> playerTrophies, int coins)
    {
        // Assumes at least one real tour; with none, _tours[start] throws.
        int start = _practiceTours; // Ignore practice tours.

        // If even the first real tour fails the checks it is still returned as the fallback.
        TourInfoHolder highestAffordableUnlockedTour = _tours[start]; // Initialise to first unlockable tour.

        for (int i = start; i < _tours.Count; i++)
        {
            bool thisLocallyUnlocked = playerTrophies.ContainsKey(_tours[i].TourId);
            bool isAffordable = ((int)coins >= _tours[i].EntryFee);
            // Stops at the first locked or unaffordable tour, so a later affordable tour is never
            // picked past a gap.
            if (!thisLocallyUnlocked || !isAffordable)
            {
                break;
            }

            highestAffordableUnlockedTour = _tours[i];
        }

        return highestAffordableUnlockedTour;
    }
}
