/*
 * Shared UI colors with components from 0 to 1.
 */
using UnityEngine;

public static class UIConstants
{
    public static Color RedLabelColor = new Color(0.89f, 0.298f, 0.376f, 1);
    /// <summary>
    /// The green is written as 0-255 values divided by 255, so 89 becomes about 0.349.
    /// </summary>
    public static Color UpgradeReadyGreenColor = new Color(89.0f / 255.0f, 238.0f / 255.0f, 96.0f / 255.0f, 1);
    public static Color UpgradeProgressBlueColor = new Color(0.31305622f, 0.69821572f, 0.9905661f, 1);

    public static Color CommonRarityColor = new Color(0.298f, 0.8549f, 1, 1);
    public static Color RareRarityColor = new Color(1, 0.78f, 0.38f, 1);
    public static Color EpicRarityColor = new Color(0.52f, 0.26f, 1, 1);
    public static Color EpicLabelRarityColor = new Color(0.32f, 0.0f, 0.91f, 1);
}
