/*
 * Parses district names and fetches a district's localized description. A null, empty or unknown
 * name logs an error and gives SUBURB.
 */
using System;
using Localization;
using UnityEngine;

public static class DistrictMethods
{
    public static District ParseDistrict(string districtString)
    {
        try
        {
            if (!string.IsNullOrEmpty(districtString))
            {
                return (District)Enum.Parse(typeof(District), districtString.ToUpper());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse District " + e.Message);
        }
        Debug.LogError("Cannot parse District " + districtString);
        return District.SUBURB;
    }

    public static string GetDescription(this District district)
    {
        // LUXURY_TOWER becomes luxury_tower before being capitalized, so the key ends in that
        // lower-cased name.
        return LocalizationManager.Instance.GetTextByKey("districtDescription" + TextService.Capitalize(district.ToString().ToLower()));
    }
}
