/*
 * A practice overlay that shows or hides itself and hosts an animated image under a reference
 * transform. OnContinue runs the stored continue action only when one is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PracticeAnimatedView : MonoBehaviour
{
	[SerializeField] Transform _referenceTransform;
	[SerializeField] GameObject _swipeToContinue;

	private Action _continueAction;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}

	public void SetAnimatedView(GameObject animatedImage)
	{
		// worldPositionStays is false, so the image keeps its local layout values relative to the
		// new parent.
		animatedImage.transform.SetParent(_referenceTransform, false);
	}

	public void SetupContinueAction(Action action)
	{
		_continueAction = action;
	}

	public void OnContinue()
	{
		if(_continueAction != null)
		{
			_continueAction();
		}
	}
}
