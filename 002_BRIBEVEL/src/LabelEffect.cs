/*
 * Holds the settings of a label effect: whether it is on, its colour, and either a padding or an
 * offset distance.
 */
using UnityEngine;

internal class LabelEffect
{
    public bool enabled;
    public Color color;
    public Vector2 distance;
    public int padding;

    /// <summary>
    /// Chains with a zero distance, then sets the padding.
    /// </summary>
    internal LabelEffect(bool enabled, Color color, int padding)
        :this(enabled, color, Vector2.zero)
    {
        this.padding = padding;
    }
    
    internal LabelEffect(bool enabled, Color color, Vector2 distance) {
        this.enabled = enabled;
        this.color = color;
        this.distance = distance;
    }
}
