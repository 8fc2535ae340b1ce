/*
 * Holds the court properties and inspector toggles for drawing service and rally bounds, walk
 * areas, positions, sides, limits, danger rects and the net; nothing in this class reads the
 * toggles.
 */
using UnityEngine;

public class TennisCourtDraw : MonoBehaviour
{
	[SerializeField]
	private TennisCourtProperties _field;
	/// <summary>
	/// Read-only, so the court properties can be set only through the inspector.
	/// </summary>
	public TennisCourtProperties Field { get { return _field; } }
	[SerializeField]
	private bool _drawServiceInbounds;
	[SerializeField]
	private bool _drawRallyInbounds;
	[SerializeField]
	private bool _drawServiceReceiverWalkArea;
	[SerializeField]
	private bool _drawServerWalkArea;
    [SerializeField]
    private bool _drawRallyWalkAreas;
	[SerializeField]
	private bool _drawServicePositions;
	[SerializeField]
	private bool _drawServeReceivePositions;
	[SerializeField]
	private bool _drawAd;
	[SerializeField]
	private bool _drawDeuce;
	[SerializeField]
	private bool _drawPositive;
	[SerializeField]
	private bool _drawNegative;
	[SerializeField]
	private bool _drawLimits;
	[SerializeField]
	private bool _drawDangerRects;
	[SerializeField]
	private bool _drawNet;
}
