/*
 * Stands in for the tutorial cache with fixed answers: every tutorial counts as done, no
 * onboarding, timeless bot or name change is needed, and the current tutorial is FINISHED. Cache
 * updates and done-marks are ignored; only LostTutorialMatch keeps state.
 */
using SimpleJson;
using System.Collections.Generic;

public class MockPlayerTutorialCache : PlayerTutorialCache, IPlayerTutorialCacheReadonly
{	
	public static string FirstTutorialId = "c50c73a6-6077-4d38-a89b-f6b2523f1517";
	
	private Dictionary<string, int> _tutorials;
	private bool _lostTutorialMatch;	
	
	public bool LostTutorialMatch
	{
		get { return _lostTutorialMatch; }
		set { _lostTutorialMatch = value; }
	}

	public override void UpdateCache(JsonObject inventoryJson)
	{
	}
	
	public new bool IsTutorialDone(string id)
	{
		return true;
	}
	
	public bool ShouldPlayOnboard()
	{
		return false;
	}

	public bool IsTimeToPlayTimelessBot()
	{
		return false;
	}
		
	public bool NeedToChangeName()
	{
		return false;
	}
	
	public new void MarkTutorialDone(string tutorialId)
	{
	}

	public void MarkChangedName()
	{
	}
	
	private int GetLastStep(string tutorialId)
	{
		return 1;
	}
	
	public Tutorials GetCurrentTutorial()
	{
		return Tutorials.FINISHED;
	}		
}
