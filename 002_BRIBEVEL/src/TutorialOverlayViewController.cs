/*
 * Passes highlight, overlay and hand-position calls straight to its TutorialOverlayView. Present
 * and Dismiss do nothing, so the overlay changes only through these calls and the view's own
 * Update.
 */
using UI;
using UnityEngine;

public class TutorialOverlayViewController : SceneViewControllerImplementation<TutorialOverlayView>
{

    public TutorialOverlayViewController(TutorialOverlayView viewPrefab) : base(viewPrefab)

    {
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    /// <summary>
    /// Uses the target-following overload, so the offsets are relative to the target's position.
    /// </summary>
    public void HighlightTarget(Transform target, Vector3 highlightOffset, Vector3 handOffset, float handRotation, Vector2 highlightScale)
    {
        _view.HighlightPosition(target, highlightOffset, handOffset, handRotation, highlightScale);
    }

    /// <summary>
    /// Uses the fixed-position overload, which clears any followed target.
    /// </summary>
    public void HighlightPosition(Vector3 highlightPosition, Vector3 handPosition, float handRotation, Vector2 highlightScale)
    {
        _view.HighlightPosition(highlightPosition, handPosition, handRotation, highlightScale);
    }

    public void DisplayOverlay(bool display)
    {
        _view.DisplayOverlay(display);
    }

    public Vector3 GetHandPosition()
    {
        return _view.GetHandPosition();
    }

    public void SetHandPosition(Vector3 pos)
    {
        _view.SetHandPosition(pos);
    }
}
