/*
 * Keeps four court corner Transforms as children of this object, so other components can target
 * them. CreateInterestPoints must run first: it builds the four objects and positions them, and
 * until then UpdatePositions and the properties meet null fields. Calling it again makes four new
 * children and leaves the old ones in place.
 */
using UnityEngine;

public class CourtInterestPointsHolder : MonoBehaviour
{
    private Transform _leftBottom;
    private Transform _rightBottom;
    private Transform _rightTop;
    private Transform _leftTop;

    public Transform LeftBottom => _leftBottom;
    public Transform RightBottom => _rightBottom;
    public Transform RightTop => _rightTop;
    public Transform LeftTop => _leftTop;

    public void CreateInterestPoints(CourtInterestPoints points)
    {
        (_leftBottom = new GameObject("LeftBottom").transform).SetParent(transform);
        (_rightBottom = new GameObject("RightBottom").transform).SetParent(transform);
        (_rightTop = new GameObject("RightTop").transform).SetParent(transform);
        (_leftTop = new GameObject("LeftTop").transform).SetParent(transform);
        UpdatePositions(points);
    }

    public void UpdatePositions(CourtInterestPoints points)
    {
        _leftBottom.position = points.LeftBottom;
        _rightBottom.position = points.RightBottom;
        _rightTop.position = points.RightTop;
        _leftTop.position = points.LeftTop;
    }

    public Transform[] GetTransforms()
    {
        // The order is left-bottom, right-bottom, right-top, left-top, in a new array on each
        // call.
        return new[] { _leftBottom, _rightBottom, _rightTop, _leftTop };
    }
}
