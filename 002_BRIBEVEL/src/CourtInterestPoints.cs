/*
 * Builds the struct from four points given in the order left-bottom, right-bottom, right-top,
 * left-top, and assigns each to its same-named member.
 */
using UnityEngine;

[System.Serializable]
public partial struct CourtInterestPoints {
    public CourtInterestPoints(Vector3 leftBottom, Vector3 rightBottom, Vector3 rightTop, Vector3 leftTop) {
        LeftBottom = leftBottom;
        RightBottom = rightBottom;
        RightTop = rightTop;
        LeftTop = leftTop;
    }
}
