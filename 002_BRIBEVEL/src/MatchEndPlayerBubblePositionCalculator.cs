/*
 * Places the player's end-of-match bubble by shifting the character's screen point right by half
 * its rect width and up by half its height. With a centred pivot, that point is the character's
 * upper-right corner. The scale is fixed at 1.
 */
using UnityEngine;

public class MatchEndPlayerBubblePositionCalculator : IBubblePositionCalculator
{
    // Data
    private RectTransform _characterTransform;
    private Vector2 _referenceResolution;

    public void Setup(RectTransform characterTransform)
    {
        _characterTransform = characterTransform;
    }

    public Vector2 CalculateBubblePosition()
    {
        // A null camera makes WorldToScreenPoint treat the world position as already being in
        // screen space, as on an overlay canvas.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(null, _characterTransform.transform.position);
        // Align to closer side
        pos.x += _characterTransform.rect.width / 2;

        // Align to top
        pos.y += _characterTransform.rect.height / 2;

        return pos; 
    }

    public float CalculateBubbleScale()
    {
        return 1;
    }

    public void SetReferenceResolution(Vector2 resolution)
    {
        _referenceResolution = resolution;
    }
}
