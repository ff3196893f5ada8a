/*
 * Maps each SkinColor enum value to a fixed RGB shade, grouped as light and dark pairs for each
 * tone and depth. It also picks a random SkinColor by casting a random index over the enum's
 * member count.
 */
using UnityEngine;

public static class SkinColorMethods
{
    private static readonly Color32 LIGHT_YELLOW_LIGHT = new Color32(240, 225, 213, 255);
    private static readonly Color32 LIGHT_YELLOW_DARK = new Color32(235, 208, 186, 255);
    
    private static readonly Color32 LIGHT_RED_LIGHT = new Color32(240, 223, 217, 255);
    private static readonly Color32 LIGHT_RED_DARK = new Color32(240, 209, 200, 255);
    
    private static readonly Color32 MEDIUM_YELLOW_LIGHT = new Color32(207, 173, 146, 255);
    private static readonly Color32 MEDIUM_YELLOW_DARK = new Color32(173, 139, 113, 255);
    
    private static readonly Color32 MEDIUM_RED_LIGHT = new Color32(206, 164, 149, 255);
    private static readonly Color32 MEDIUM_RED_DARK = new Color32(170, 131, 115, 255);
    
    private static readonly Color32 DARK_YELLOW_LIGHT = new Color32(141, 110, 87, 255);
    private static readonly Color32 DARK_YELLOW_DARK = new Color32(103, 80, 61, 255);
    
    private static readonly Color32 DARK_RED_LIGHT = new Color32(141, 104, 90, 255);
    private static readonly Color32 DARK_RED_DARK = new Color32(103, 74, 66, 255);

    /// <summary>
    /// Each Color32 constant converts implicitly to Color, scaling its 0–255 channels to 0–1. Any
    /// value not listed logs an error and falls back to black.
    /// </summary>
    public static Color GetColor(this SkinColor skinColor)
    {
        switch (skinColor)
        {
            case SkinColor.LIGHT_YELLOW_LIGHT:
                return LIGHT_YELLOW_LIGHT;
            case SkinColor.LIGHT_YELLOW_DARK:
                return LIGHT_YELLOW_DARK;
            case SkinColor.LIGHT_RED_LIGHT:
                return LIGHT_RED_LIGHT;
            case SkinColor.LIGHT_RED_DARK:
                return LIGHT_RED_DARK;
            case SkinColor.MEDIUM_YELLOW_LIGHT:
                return MEDIUM_YELLOW_LIGHT;
            case SkinColor.MEDIUM_YELLOW_DARK:
                return MEDIUM_YELLOW_DARK;
            case SkinColor.MEDIUM_RED_LIGHT:
                return MEDIUM_RED_LIGHT;
            case SkinColor.MEDIUM_RED_DARK:
                return MEDIUM_RED_DARK;
            case SkinColor.DARK_YELLOW_LIGHT:
                return DARK_YELLOW_LIGHT;
            case SkinColor.DARK_YELLOW_DARK:
                return DARK_YELLOW_DARK;
            case SkinColor.DARK_RED_LIGHT:
                return DARK_RED_LIGHT;
            case SkinColor.DARK_RED_DARK:
                return DARK_RED_DARK;
            default:
                Debug.LogError("GetColor unknown for SkinColor " + skinColor);
                return Color.black;
        }
    }

    /// <summary>
    /// The index runs from 0 up to the number of enum names. The cast lands on a declared member
    /// only while the enum values stay numbered 0 to count−1.
    /// </summary>
    public static SkinColor GetRandomSkinColor()
    {
        return (SkinColor)Utils.GetRandomIndexForList(System.Enum.GetNames(typeof(SkinColor)).Length);
    }
}
