using UnityEngine;

public partial class TutorialOverlayView
{
    /// <summary>
    /// Added to the followed target's position to place the highlight.
    /// </summary>
    private Vector3 _highlightOffset;

    /// <summary>
    /// Where the hand eases to: an offset from the followed target, or a world position when there
    /// is none.
    /// </summary>
    private Vector3 _handDestPosition;
}
