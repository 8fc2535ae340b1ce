/*
 * Stores the best score in PlayerPrefs under "highscore" and allows online play once that score
 * reaches 600.
 */
using UnityEngine;

public class PlayerHighscore
{
    const string _highscoreKey = "highscore";
    const int _highscoreNeededToOnlinePlay = 600;

    public int GetNeedeOnlineHighscore() {
        return _highscoreNeededToOnlinePlay;
    }

    public bool CanPlayOnline() {
        return GetHighscore() >= _highscoreNeededToOnlinePlay;
    }

	public int GetHighscore() {
        return PlayerPrefs.GetInt(_highscoreKey, 0);
	}

    /// <summary>
    /// Strictly greater: a score equal to the stored best is not new.
    /// </summary>
    public bool HasNewHighscore(int score) {
        return score > PlayerPrefs.GetInt(_highscoreKey, 0);
    }

	/// <summary>
	/// Keeps the larger value: saving 400 over a stored 700 leaves 700.
	/// </summary>
	public void SetHighscore(int score) {
        PlayerPrefs.SetInt(_highscoreKey, Mathf.Max(GetHighscore(), score));
        PlayerPrefs.Save();
	}
}
