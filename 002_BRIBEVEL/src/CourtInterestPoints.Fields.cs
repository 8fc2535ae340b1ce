/*
 * Four corner points of a court rectangle, each named by its side.
 */
using UnityEngine;

public partial struct CourtInterestPoints {
    public Vector3 LeftBottom;
    public Vector3 RightBottom;
    public Vector3 RightTop;
    public Vector3 LeftTop;
}
