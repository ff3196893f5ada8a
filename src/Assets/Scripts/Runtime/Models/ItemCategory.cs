/*
 * Helpers for the ItemCategory enum. Parsing is case-insensitive and logs, then falls back to
 * CULTURE, on null, empty or unknown text. GetName builds its localization key by appending the
 * lower-cased enum name, passed through TextService.Capitalize, to itemCategory.
 */
using System;
using Localization;
using UnityEngine;

public static class ItemCategoryMethods
{
    public static ItemCategory ParseItemCategory(string itemCategoryString)
    {
        try
        {
            if (!string.IsNullOrEmpty(itemCategoryString))
            {
                return (ItemCategory)Enum.Parse(typeof(ItemCategory), itemCategoryString.ToUpper());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse ItemCategory " + e.Message);
        }
        Debug.LogError("Cannot parse ItemCategory " + itemCategoryString);
        return ItemCategory.CULTURE;
    }
    public static string GetEnumName()
    {
        return TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemCategory"));
    }
    public static string GetName(this ItemCategory itemCategory)
    {
        return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemCategory"+TextService.Capitalize(itemCategory.ToString().ToLower()));
    }
}
