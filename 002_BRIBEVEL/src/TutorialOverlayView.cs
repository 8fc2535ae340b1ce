/*
 * Drives a tutorial overlay made of a highlight, a pointing hand and background images. The
 * HighlightPosition overloads and DisplayOverlay only set goals, and Update eases toward those
 * goals every frame. The highlight follows a target Transform or stays at a fixed spot. The hand
 * glides until it is close enough and then snaps to follow its destination.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class TutorialOverlayView : UI.CanvasView
{
	[SerializeField]
	private GameObject _highlight;

	[SerializeField]
	private List<Image> _background;

	[SerializeField]
	private float _highlightMaximumOppacity = 0.75f;

	[SerializeField]
	private Transform _hand;

	private Transform _target;
	private float _handRotation;
	private float _overlayTransparency;
	private float _startTime;

	private float _journeyLength;
	private float _interpolationSpeed = 10f;
	private bool _attached;

	public void HighlightPosition(Transform target, Vector3 highlightOffset, Vector3 handOffset, float handRotation, Vector2 highlightScale)
	{
		// Clearing the attached flag makes the hand glide to the new goal instead of jumping.
		_attached = false;
		_target = target;
		_highlightOffset = highlightOffset;
		// The z of the hand offset is dropped.
		_handDestPosition = new Vector3(handOffset.x, handOffset.y, 0);
		_handRotation = handRotation;
		_highlight.transform.localScale = highlightScale;
	}

	public void HighlightPosition(Vector3 highlightPosition, Vector3 handPosition, float handRotation, Vector2 highlightScale)
	{
		_attached = false;
		_target = null;

		_highlight.transform.position = new Vector3(highlightPosition.x, highlightPosition.y, 0);
		_handDestPosition = new Vector3(handPosition.x, handPosition.y, 0);
		_handRotation = handRotation;
		_highlight.transform.localScale = highlightScale;
	}

	public void DisplayOverlay(bool display)
	{
		_overlayTransparency = display ? 1 : 0;
	}

	public Vector3 GetHandPosition()
	{
		return _hand.position;
	}

	public void SetHandPosition(Vector3 pos)
	{
		_hand.position = pos;
	}

	void Update()
	{
		// With no target this stays at zero, so the hand destination is taken as a world position.
		Vector3 targetPosition = Vector3.zero;

		if (_target != null)
		{
			targetPosition += _target.position;
			_highlight.transform.position = _target.position + _highlightOffset;
		}

		if (_attached)
		{
			_hand.position = targetPosition + _handDestPosition;
		}
		else
		{
			// Each frame covers speed × deltaTime of the remaining gap; at 60 fps that is about a
			// sixth.
			Vector3 increment = ((targetPosition + _handDestPosition) - _hand.position) * _interpolationSpeed * Time.deltaTime;
			_hand.position += increment;

			// Once a step is below 0.05 the hand locks on and follows moving targets exactly.
			if (increment.magnitude < 0.05f)
			{
				_attached = true;
			}
		}

		// Rotation eases the same way, on the shortest signed angle difference, so 350 toward 10
		// turns the short way round.
		float angle = Mathf.DeltaAngle(_hand.eulerAngles.z, _handRotation) * _interpolationSpeed * Time.deltaTime;
		_hand.eulerAngles += new Vector3(0, 0, angle);

		// All images fade by the step worked out from the first image's alpha, toward 0.75 when
		// shown and 0 when hidden.
		float alpha = ((_overlayTransparency * _highlightMaximumOppacity) - _background[0].color.a) * _interpolationSpeed * Time.deltaTime;
		foreach (Image i in _background)
		{
			i.color += new Color(0, 0, 0, alpha);
		}
	}
}
