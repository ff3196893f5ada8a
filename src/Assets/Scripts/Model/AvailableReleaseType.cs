/*
 * Turns an available-release state into a localized message: empty text for NONE, otherwise a key
 * built from the enum name.
 */
using Localization;
using UnityEngine;

public static class AvailableReleaseTypeMethods
{
    public static string GetMessage(this AvailableReleaseType availableReleaseType)
    {
        switch (availableReleaseType)
        {
            case AvailableReleaseType.NONE:
                return "";
            case AvailableReleaseType.BETA:
            case AvailableReleaseType.PRODUCTION:
                // The enum name is lowercased, passed to TextService.Capitalize and appended to
                // "availableRelease" to form the key.
                return LocalizationManager.Instance.GetTextByKey("availableRelease" + TextService.Capitalize(availableReleaseType.ToString().ToLower()));
        }
        // Any value not handled above logs an error and returns empty text, like NONE.
        Debug.LogError("GetMessage - Unknown availableReleaseType:" + availableReleaseType);
        return "";
    }
}
