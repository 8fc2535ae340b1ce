/*
 * Counts matches in one shared, lazily created instance and tracks whether a popup has been
 * presented since the last match.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MatchCounter
{
	private static MatchCounter _matchCounter;
	private int _counter;

	private MatchCounter()
	{
		_counter = 0;
		PresentedPopup = false;
	}

	public static MatchCounter GetInstance()
	{
		if (_matchCounter == null)
		{
			_matchCounter = new MatchCounter();
		}
		return _matchCounter;
	}

	public int GetMatchCount()
	{
		return _counter;
	}

	public void AddMatchCount()
	{
		_counter++;
		// Each new match allows the popup to be presented again.
		PresentedPopup = false;
	}

	public void InvalidateCount()
	{
		_counter = 0;
	}

	public bool PresentedPopup { get; set; }
}
