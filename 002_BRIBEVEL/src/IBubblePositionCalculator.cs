/*
 * Computes a bubble's position and scale against a set reference resolution.
 */
using UnityEngine;

public interface IBubblePositionCalculator {
    Vector2 CalculateBubblePosition();
    float CalculateBubbleScale();
    void SetReferenceResolution(Vector2 resolution);
}
