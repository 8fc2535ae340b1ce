using UnityEngine;

public partial class TutorialOverlayView
{
    private Vector3 _highlightOffset;
    private Vector3 _handDestPosition;
}
