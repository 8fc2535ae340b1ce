/*
 * Every frame, places marker transforms along this rect's height at the times of the curve's
 * interior keys.
 */
using UnityEngine;

public class StrokeStrengthRegionView : MonoBehaviour 
{
	private RectTransform _rectTransform;
	[SerializeField] private RectTransform[] _fixedTransforms;

	private AnimationCurve _curve;

	private void Awake()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	private void Update()
	{
		// The first and last keys are skipped, and key i drives marker i-1; for example, a key at
		// time 0.4 in a 200-high rect sits 80 up. SetRegions must run before the first Update.
		for (int i = 1; i < (_curve.keys.Length - 1); i++)
		{
			Keyframe key = _curve.keys[i];
			_fixedTransforms[i - 1].anchoredPosition = new Vector3(0, key.time * _rectTransform.rect.height, 0);
		}
	}

	public void SetRegions(AnimationCurve curve)
	{
		_curve = curve;
	}
}
