/*
 * Maps a league name to its display color with a case-sensitive match; any other string, null
 * included, gets black.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class LeagueUtils
{
  public static Color GetLeagueColor(string league)
  {
    switch (league)
    {
      case "beginner":
      return Color.white;
      case "rookie":
      return new Color(0.86f, 0.56f, 0.42f);
      case "professional":
      return new Color(0f, 0.88f, 1f);
      case "expert":
      return new Color(1f, 0.93f, 0f);
      case "master":
      return new Color(0.75f, 0.46f, 1f);
      default:
      return Color.black;
    }
  }
}
