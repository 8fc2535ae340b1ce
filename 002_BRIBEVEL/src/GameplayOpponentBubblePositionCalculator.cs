/*
 * Places an opponent's bubble in reference-resolution units. The character position is projected
 * to screen, and so is a copy raised to world height _height. The vertical pixel gap between the
 * two is the unit for the bubble's up and right offsets. Setup and SetReferenceResolution must
 * both run first; with the default zero resolution the position comes out as (0,0).
 */
using System;
using UnityEngine;

public class GameplayOpponentBubblePositionCalculator : IBubblePositionCalculator
{
    private Camera _camera;
    private Transform _characterTransform;
    private Vector2 _referenceResolution;
    private float _height;

    public void Setup(Camera camera, Transform characterTransform, float height)
    {
        _camera = camera;
        _characterTransform = characterTransform;
        _height = height;
    }

    public Vector2 CalculateBubblePosition()
    {
        Vector3 origin = _characterTransform.position;
        Vector3 headWorldPosition = _camera.WorldToScreenPoint(origin);
        // The y value is replaced rather than added, so _height is an absolute world y, not an
        // offset above the character.
        origin.y = _height;
        Vector3 headRealPositionInWorld = _camera.WorldToScreenPoint(origin);
        Vector2 retVal = new Vector2(headWorldPosition.x, headWorldPosition.y);
        float distance = headRealPositionInWorld.y - headWorldPosition.y;
        // Example: a gap of 100 px moves the bubble 80 px up and 100*5/4/4 = 31.25 px to the
        // right.
        retVal.y += distance * 0.8f;
        retVal.x += distance * 5f / 4f / 4f;
        // Takes the larger of the two axis ratios. For a 1080x1920 reference on a 540x960 screen,
        // max(2, 2) = 2 and the point doubles.
        float resolutionAspectRatio = Math.Max(_referenceResolution.x / Screen.width, _referenceResolution.y / Screen.height);
        retVal.x = retVal.x * resolutionAspectRatio;
        retVal.y = retVal.y * resolutionAspectRatio;
        return retVal;
    }

    public float CalculateBubbleScale()
    {
        Vector3 headWorldPosition = _camera.WorldToScreenPoint(_characterTransform.position);
        // z is the depth in front of the camera, so the bubble shrinks with distance: z = 30 gives
        // 0.5, and z = 0 divides by zero.
        return 15 / headWorldPosition.z;
    }

    public void SetReferenceResolution(Vector2 resolution)
    {
        _referenceResolution = resolution;
    }
}
