/*
 * A swipe input view that adds nothing to InputBasicView.
 */
using UnityEngine;

public class SwipeInputView : InputBasicView
{
	
}
