/*
 * Sets the vertical top and bottom offsets of a target RectTransform while keeping its horizontal
 * offsets. Awake records the starting offsets, applies the base values, then runs the orientation
 * check. Update repeats the check only when Screen.orientation differs from the last recorded
 * orientation. _target must be assigned before Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewOffsetSpacing : MonoBehaviour 
{
    [SerializeField]
	private ScreenOrientation _affectedOrientation;
    [SerializeField]
    private float _topOffset;
    [SerializeField]
    private float _bottomOffset;
    [SerializeField]
    private float _iPhoneXExclusiveTopOffset;
    [SerializeField]
    private float _iPhoneXExclusiveBottomOffset;
    [SerializeField]
    private RectTransform _target;

    private ScreenOrientation _currentOrientation;
    /// <summary>
    /// These are the offsets from before BasicOffset runs, and RollbackIPhoneOffset restores them.
    /// </summary>
    private Vector2 _initialOffsetMin;
    private Vector2 _initialOffsetMax;

	void Awake () 
    {
        _initialOffsetMin = _target.offsetMin;
        _initialOffsetMax = _target.offsetMax;

        BasicOffset();
        CheckIPhoneXOffset();
	}

    void Update() 
    {
        if (_currentOrientation != Screen.orientation)
        {
            CheckIPhoneXOffset();
        }
    }

    void CheckIPhoneXOffset()
    {
        if (NeedsIPhoneOffset() && Screen.orientation == _affectedOrientation)
        {
            IPhoneOffset();
        }

        if (NeedsIPhoneOffset() && Screen.orientation != _affectedOrientation)
        {
            RollbackIPhoneOffset();
        }

        // Recorded after any change, so Update re-checks only on the next orientation switch.
        _currentOrientation = Screen.orientation;
    }

    void BasicOffset()
    {
        // Only y changes: offsetMin.y is the bottom edge inset and offsetMax.y is the top edge
        // inset.
        _target.offsetMin = new Vector2(_target.offsetMin.x, _bottomOffset);
        _target.offsetMax = new Vector2(_target.offsetMax.x, _topOffset);
    }

    void IPhoneOffset()
    {
        // The extra offsets add to the base values; for example, a top of 10 plus an extra 30
        // gives 40.
        _target.offsetMin = new Vector2(_target.offsetMin.x, _bottomOffset + _iPhoneXExclusiveBottomOffset);
        _target.offsetMax = new Vector2(_target.offsetMax.x, _topOffset + _iPhoneXExclusiveTopOffset);
    }

    void RollbackIPhoneOffset()
    {
        // This restores the values from before Awake, which also removes the BasicOffset values.
        _target.offsetMin = _initialOffsetMin;
        _target.offsetMax = _initialOffsetMax;
    }

    bool NeedsIPhoneOffset()
    {
        return false;
    }
}
