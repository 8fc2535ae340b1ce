/*
 * Checks whether a ball footprint at a scene transform counts as inbounds. The court rectangle is
 * either the rally area for one half or a service box, chosen from the test flags. The ellipse is
 * built from the transform's position and facing, shown in the review camera, and judged by
 * OfficialReview.BallLandedInsideCourt, with the result written to a label.
 */
using UnityEngine;
using UnityEngine.UI;

public class InboundsEllipseTest : MonoBehaviour
{
    [SerializeField] Transform _referenceTransform;
    [SerializeField] OfficialReviewCamera _reviewCamera;
    [SerializeField] Text _label;
    [SerializeField] TennisCourtProperties _courtProperties;

	[Header("Test Parameters")]
	[SerializeField] HalfCourtSide _verticalSide;
    [SerializeField] CourtSide _horizontalSide;
    [SerializeField] bool _isService;

    void Update() {
        Rect inboundsRect;
        // A rally rect depends only on the vertical half; a service rect needs both the horizontal
        // and vertical side.
        if (!_isService)
        {
            inboundsRect = _courtProperties.GetRallyInboundsRect(_verticalSide);
        }
        else
        {
            inboundsRect = _courtProperties.GetServiceInboundsRect(_horizontalSide, _verticalSide);
        }

        var ballEllipse = GetBallEllipse(_referenceTransform);
        _reviewCamera.Show(ballEllipse, Vector3.forward);
        if (BallWillLandInBounds(inboundsRect, ballEllipse)) {
            _label.text = "Inbounds!";
        }
        else {
            _label.text = "Out of bounds!";
        }
    }

    bool BallWillLandInBounds(Rect inboundsRect, OfficialReview.BallEllipse ballEllipse)
    {
        return OfficialReview.BallLandedInsideCourt(ballEllipse, inboundsRect);
    }

    /// <summary>
    /// The ball's travel direction is taken from where the transform faces, normalized after To2d.
    /// The same 0.08 radius and 0.12 line thickness are used as in the other tests.
    /// </summary>
    OfficialReview.BallEllipse GetBallEllipse(Transform referenceTransform)
    {
        var position = referenceTransform.position.To2d();
        var direction = referenceTransform.forward.To2d().normalized;
        const float ballRadius = 0.080f;
        const float courtMarkingsThickness = 0.120f;

        return new OfficialReview.BallEllipse(direction, position, ballRadius, courtMarkingsThickness);
    }
}
