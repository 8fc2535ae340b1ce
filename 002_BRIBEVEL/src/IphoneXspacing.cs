/*
 * Stores the element's starting anchored position on Awake and calls CheckOffset when the object
 * is enabled and on every frame. OffsetOrientation places the element at that start plus the
 * serialized offsets, and RollBackOffsetOrientation returns it to the start.
 */
using UnityEngine;
using UI;

public class IphoneXspacing : MonoBehaviour
{
    [SerializeField]
    private ScreenOrientation _affectedOrientation;
    [SerializeField]
    private float _offsetX;
    [SerializeField]
    private float _offsetY;

    private float _initialX;
    private float _initialY;
    private RectTransform _rectTransform;

    private ScreenOrientation _currentOrientation;
    
    void Awake ()
    {
        _rectTransform = GetComponent<RectTransform>();
        // Captured before any offset is applied, so a rollback restores the authored position.
        _initialX = _rectTransform.anchoredPosition.x;
        _initialY = _rectTransform.anchoredPosition.y;
        _currentOrientation = ScreenOrientation.Unknown;
    }

    void OnEnable()
    {
        CheckOffset();
    }

    private void Update()
    {
        CheckOffset();
    }

    private void CheckOffset()
    {
        var platform = Application.platform;
    }
    
    private void OffsetOrientation(ScreenOrientation orientation)
    {
        // The offset is absolute from the stored start, so repeated calls do not drift.
        _rectTransform.anchoredPosition = new Vector2(_initialX + _offsetX, _initialY + _offsetY);
    }
    
    private void RollBackOffsetOrientation(ScreenOrientation orientation)
    {
        _rectTransform.anchoredPosition = new Vector2(_initialX, _initialY);
    }

}
