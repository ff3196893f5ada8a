/*
 * Helpers for the ItemCondition enum covering parsing, localized names, display colour, price
 * multiplier and the overlay sprite name for each condition. Every switch handles TERRIBLE, BAD,
 * GOOD and VERY_GOOD, and logs an error on any other value before returning a fallback: black, a
 * zero multiplier or the text ERROR.
 */
using System;
using Localization;
using UnityEngine;

public static class ItemConditionMethods
{
    private static readonly Color COLOR_TERRIBLE = new Color32(195, 49, 49, 255);
    private static readonly Color COLOR_BAD = new Color32(138, 95, 55, 255);
    private static readonly Color COLOR_GOOD = new Color32(49, 118, 26, 255);
    private static readonly Color COLOR_VERY_GOOD = new Color32(34, 120, 204, 255);


    const string ITEM_CONDITION_LAYER_TERRIBLE_NAME = "itemConditionLayer_terrible";
    const string ITEM_CONDITION_LAYER_BAD_NAME = "itemConditionLayer_bad";
    const string ITEM_CONDITION_LAYER_GOOD_NAME = "itemConditionLayer_good";
    const string ITEM_CONDITION_LAYER_V_GOOD_NAME = "itemConditionLayer_v_good";

    /// <summary>
    /// Upper-cases the input. Falls back to TERRIBLE, the condition with the lowest price
    /// multiplier, when the text is null, empty or unmatched.
    /// </summary>
    public static ItemCondition ParseItemCondition(string itemConditionString)
    {
        try
        {
            if (!string.IsNullOrEmpty(itemConditionString))
            {
                return (ItemCondition)Enum.Parse(typeof(ItemCondition), itemConditionString.ToUpper());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse ItemCondition " + e.Message);
        }
        Debug.LogError("Cannot parse ItemCondition " + itemConditionString);
        return ItemCondition.TERRIBLE;
    }
    public static string GetEnumName()
    {
        return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemCondition"));
    }
    public static string GetName(this ItemCondition condition)
    {
        // The key is itemCondition followed by the lower-cased enum name passed through
        // TextService.Capitalize.
        return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemCondition"+TextService.Capitalize(condition.ToString().ToLower()));
    }
    
    public static Color GetTextColor(this ItemCondition itemCondition)
    {
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE: return COLOR_TERRIBLE;
            case ItemCondition.BAD:      return COLOR_BAD;
            case ItemCondition.GOOD:     return COLOR_GOOD;
            case ItemCondition.VERY_GOOD:return COLOR_VERY_GOOD;
            default:
                Debug.LogError("GetColor unknown for itemCondition "+itemCondition.ToString());
                return Color.black;
        }
    }

    /// <summary>
    /// Item.FinalPrice multiplies by these values: 0.3, 0.6, 1 and 1.2 from worst to best.
    /// Restoring a TERRIBLE item to VERY_GOOD therefore quadruples its price before rounding. The 0
    /// fallback would make FinalPrice zero.
    /// </summary>
    public static float GetPriceModifier(this ItemCondition itemCondition)
    {
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE: return 0.3f;
            case ItemCondition.BAD:      return 0.6f;
            case ItemCondition.GOOD:     return 1;
            case ItemCondition.VERY_GOOD:return 1.2f;
            default:
                Debug.LogError("PriceModifier unknown for itemCondition "+itemCondition.ToString());
                return 0;
        }
    }

    /// <summary>
    /// Returns only the sprite name string; each condition maps to its own itemConditionLayer_
    /// name.
    /// </summary>
    public static string GetLayerSpriteName(this ItemCondition itemCondition)
    {
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE: return ITEM_CONDITION_LAYER_TERRIBLE_NAME;
            case ItemCondition.BAD: return ITEM_CONDITION_LAYER_BAD_NAME;
            case ItemCondition.GOOD: return ITEM_CONDITION_LAYER_GOOD_NAME;
            case ItemCondition.VERY_GOOD: return ITEM_CONDITION_LAYER_V_GOOD_NAME;
            default: Debug.LogError($"ConditionLayer unknown for itemCondition {itemCondition}"); return "ERROR";
        }
    }
}
