/*
 * Chooses one server at construction from a seeded random team pick and returns it for every
 * point, whatever scores are passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomFixedServer : IServeRule
{
    private readonly Dictionary<short, Team> _idTeamMap;
    private readonly short _serverId;
    private readonly short _seed;
    private readonly PlayerGameplayProfile[] _profiles;

    public RandomFixedServer(int seed, params PlayerGameplayProfile[] profiles)
    {
        // Seeding the global UnityEngine.Random also resets the sequence for any other code that
        // uses it.
        UnityEngine.Random.InitState(seed);
        // A value above 0.5 picks team 1, otherwise team 2, each cast to Team.
        Team team = (Team) (UnityEngine.Random.value > 0.5f ? 1 : 2);
        
        short serverId = -1;
        // The last profile on the chosen team wins; if there is none, the id stays -1 and
        // GetServerTeam then finds no map entry.
        for (int i = 0; i < profiles.Length; i++)
        {
            if (profiles[i].Team == team)
            {
                serverId = profiles[i].Id;
            }
        }

        // The seed is narrowed to short, and Copy re-seeds with that value, so a seed of 70000
        // becomes 4464.
        _seed = (short) seed;
        _profiles = profiles;
        _serverId = serverId;
        
        _idTeamMap = new Dictionary<short, Team>(2);
        profiles.ToList().ForEach(p =>
        {
            // Dictionary.Add throws if two profiles share an Id.
            _idTeamMap.Add(p.Id, p.Team);
        });
    }

    public short GetSeed()
    {
        return _seed;
    }

    public short GetServer(int scoreTeamA, int scoreTeamB)
    {
        return _serverId;
    }

    public Team GetServerTeam(int scoreTeamA, int scoreTeamB)
    {
        return _idTeamMap[_serverId];
    }

    public IServeRule Copy()
    {
        return new RandomFixedServer(_seed, _profiles);
    }
}
