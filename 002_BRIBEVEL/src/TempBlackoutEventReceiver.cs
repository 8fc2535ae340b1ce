/*
 * A component with an empty BeginScoreMotion method, so calling it has no effect.
 */
using UnityEngine;

public class TempBlackoutEventReceiver : MonoBehaviour 
{
	public void BeginScoreMotion()
	{
		
	}
}
