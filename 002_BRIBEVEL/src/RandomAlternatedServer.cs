/*
 * Chooses the server for each point from a seeded shuffle of the players. The server switches
 * every two scored points, and calls made while the score has not changed do not advance the
 * count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomAlternatedServer : IServeRule {
  private PlayerGameplayProfile[] _profiles;
  private readonly Dictionary<short, Team> _idTeamMap;
  private readonly short _seed;
  private int _count;
  private int _lastScoreA;
  private int _lastScoreB;

  public RandomAlternatedServer(int seed, int currentCount, int lastScoreA, int lastScoreB,
    params PlayerGameplayProfile[] profiles) {
    _seed = (short) seed;
    // Reseeds Unity's global random generator, so the shuffle below repeats for a given seed, and
    // any other code drawing random values is affected as well.
    Random.InitState(seed);
    _profiles = profiles.OrderBy(x => Random.value).ToArray();
    _idTeamMap = new Dictionary<short, Team>(2);
    profiles.ToList().ForEach(p => _idTeamMap.Add(p.Id, p.Team));
    _count = currentCount;
    _lastScoreA = lastScoreA;
    _lastScoreB = lastScoreB;
  }
  
  public short GetSeed() {
    return _seed;
  }

  public short GetServer(int scoreTeamA, int scoreTeamB) {
    IncrementCounter(scoreTeamA, scoreTeamB);
    // With two players, count 0 gives index 1, counts 1–2 give index 0, counts 3–4 give index 1,
    // and count 5 gives index 0 again.
    var i = _profiles.Length - 1 - ((_count + 1) / 2) % _profiles.Length;
    return _profiles[i].Id;
  }

  public void IncrementCounter(int scoreTeamA, int scoreTeamB) {
    // Si el score no cambio entonces hubo un doble fault, singular o let + ace
    if (_lastScoreA != scoreTeamA || _lastScoreB != scoreTeamB) {
      _count++;
      _lastScoreA = scoreTeamA;
      _lastScoreB = scoreTeamB;
    }
  }

  public Team GetServerTeam(int scoreTeamA, int scoreTeamB) {
    return _idTeamMap[GetServer(scoreTeamA, scoreTeamB)];
  }

  public IServeRule Copy() {
    var copy = new RandomAlternatedServer(_seed, _count, _lastScoreA, _lastScoreB, _profiles);
    copy._profiles = _profiles;
    return copy;
  }
}
