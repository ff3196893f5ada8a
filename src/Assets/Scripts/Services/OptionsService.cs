/*
 * Persists player options in Unity PlayerPrefs, one key per option, with getters returning a
 * built-in default when a key has never been written. Consent is stored as an int so that it can
 * also hold an unanswered state. Both volume setters snap values near the ends of the 0 to 1 range
 * to exactly 0 or 1.
 */
using UnityEngine;

public static class OptionsService
{
    private const float DEFAULT_MUSIC_VOLUME = 0.5f;
    private const float DEFAULT_EFFECTS_VOLUME = 0.7f;

    public const string DEFAULT_LOCALIZATION_ID = "";
    public const int DEFAULT_CURRENCY_ID = 0;
    
    /// <summary>
    /// Sentinel meaning the player has not answered yet; it is used only as the getter's default
    /// and is never written by the setter.
    /// </summary>
    private const int DEFAULT_ANALYTICS_CONSENT = -1;

    private const string EFFECTS_VOLUME = "FX_VOLUME";
    private const string MUSIC_VOLUME = "MUSIC_VOLUME";
    private const string LOCALIZATION_ID = "LOCALIZATION_ID";
    private const string CURRENCY_ID = "CURRENCY_ID";
    private const string ANALYTICS_CONSENT = "ANALYTICS_CONSENT";

    public static string LocalizationId
    {
        get => PlayerPrefs.GetString(LOCALIZATION_ID, DEFAULT_LOCALIZATION_ID);
        set => PlayerPrefs.SetString(LOCALIZATION_ID, value);
    }
    
    public static int CurrencyId
    {
        get => PlayerPrefs.GetInt(CURRENCY_ID, DEFAULT_CURRENCY_ID);
        set => PlayerPrefs.SetInt(CURRENCY_ID, value);
    }

    /// <summary>
    /// Reads as null until a value has been set, then true only for a stored 1; any other stored
    /// int reads as false.
    /// </summary>
    public static bool? AnalyticsConsent
    {
        get
        {
            var iConsent = PlayerPrefs.GetInt(ANALYTICS_CONSENT, DEFAULT_ANALYTICS_CONSENT);
            if (iConsent == DEFAULT_ANALYTICS_CONSENT)
            {
                return null;
            }
            
            return iConsent == 1;
        }
        set
        {
            // Null is refused, so once consent is set it cannot be returned to the unanswered
            // state through this property.
            if (value == null)
            {
                throw new UnityException("AnalyticsConsent cannot be set to null");
            }

            // ReSharper disable once PossibleInvalidOperationException
            PlayerPrefs.SetInt(ANALYTICS_CONSENT, (bool) value ? 1 : 0);
        }
    }

    public static float EffectsVolume
    {
        get => PlayerPrefs.GetFloat(EFFECTS_VOLUME, DEFAULT_EFFECTS_VOLUME);
        set
        {
            // Values at or below 0.01 store 0 and values at or above 0.99 store 1, which also
            // clamps out-of-range input. For example, -0.3 stores 0, 1.5 stores 1 and 0.5 stores
            // 0.5.
            if (value <= 0.01f)
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 0f);
            }
            else if (value >= 0.99f)
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, 1f);
            }
            else
            {
                PlayerPrefs.SetFloat(EFFECTS_VOLUME, value);
            }
        }
    }

    public static float MusicVolume
    {
        get => PlayerPrefs.GetFloat(MUSIC_VOLUME, DEFAULT_MUSIC_VOLUME);
        set
        {
            // Same snapping as EffectsVolume: 0.005 stores 0 and 0.995 stores 1.
            if (value <= 0.01f)
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 0f);
            }
            else if (value >= 0.99f)
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, 1f);
            }
            else
            {
                PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
            }
        }
    }
}
