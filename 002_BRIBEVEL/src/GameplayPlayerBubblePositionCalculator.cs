/*
 * Places the player's bubble in reference-resolution units. The character position is projected to
 * screen, and so is a copy at world height _height. The vertical pixel gap between them drives the
 * offsets: up by 1.025 gaps and to the left, the opposite side from the opponent's bubble. Setup
 * and SetReferenceResolution must both run first; with a zero reference resolution the result is
 * (0,0).
 */
using System;
using UnityEngine;

public class GameplayPlayerBubblePositionCalculator : IBubblePositionCalculator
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
        Vector3 playerWorldPosition = _camera.WorldToScreenPoint(origin);
        // Replaces y instead of adding, so _height is an absolute world height.
        origin.y = _height;
        Vector3 playerRealPositionInWorld = _camera.WorldToScreenPoint(origin);
        Vector2 retVal = new Vector2(playerWorldPosition.x, playerWorldPosition.y);
        float distance = playerRealPositionInWorld.y - playerWorldPosition.y;
        // Example: a gap of 100 px moves the bubble 102.5 px up and 31.25 px left.
        retVal.y += distance * 1.025f;
        retVal.x -= distance * 5f / 4f / 4f;
        // The larger axis ratio wins. With a 1080x1920 reference on a 720x1280 screen the ratio is
        // 1.5, so a point at (200, 400) becomes (300, 600).
        float resolutionAspectRatio = Math.Max(_referenceResolution.x / Screen.width, _referenceResolution.y / Screen.height);
        retVal.x = retVal.x * resolutionAspectRatio;
        retVal.y = retVal.y * resolutionAspectRatio;
        return retVal;
    }

    public float CalculateBubbleScale()
    {
        Vector3 headWorldPosition = _camera.WorldToScreenPoint(_characterTransform.position);
        // Scale is 15 divided by the depth from the camera: 0.5 at depth 30. Depth 0 divides by
        // zero.
        return 15 / headWorldPosition.z;
    }

    public void SetReferenceResolution(Vector2 resolution)
    {
        _referenceResolution = resolution;
    }
}
