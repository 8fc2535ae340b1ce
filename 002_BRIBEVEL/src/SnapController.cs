/*
 * Turns off the scroller's snapping while the user drags and turns it back on when the drag ends.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;

public class SnapController : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	private EnhancedScroller scroller;

	private void Awake()
	{
		scroller = GetComponent<EnhancedScroller>();
	}

	public void OnBeginDrag(PointerEventData data)
	{
		scroller.snapping = false;
	}

	public void OnEndDrag(PointerEventData data)
	{
		scroller.snapping = true;
	}
}
