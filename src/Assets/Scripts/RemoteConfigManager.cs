using Unity.RemoteConfig;
using UnityEngine;

/// <summary>
/// Persistent singleton that fetches Unity Remote Config once at startup. Until a fetch completes,
/// the URL and theme stay empty and both build numbers stay 0.
/// </summary>
public class RemoteConfigManager : MonoBehaviour
{
    private static RemoteConfigManager instance;

    private const string ENVIRONMENT_ID_DEVELOPMENT = "YOUR_DEVELOPMENT_ENVIRONMENT_ID";
    private const string ENVIRONMENT_ID_PRODUCTION = "YOUR_PRODUCTION_ENVIRONMENT_ID";
    private const string MAIN_MENU_NEWS_URL_SETTING = "mainMenuNewsURL";
    private const string HOLIDAY_THEME_SETTING = "holidayTheme";
    private const string BUILD_NUMBER_BETA_SETTING = "buildNumberBeta";
    private const string BUILD_NUMBER_PRODUCTION_SETTING = "buildNumberProduction";

    /// <summary>
    /// Empty: no user attributes are sent with the fetch.
    /// </summary>
    public struct userAttributes
    {
    }

    /// <summary>
    /// Sent with every fetch, so config rules can match on platform and language.
    /// </summary>
    public struct appAttributes
    {
        public string platform;
        public string language;

        public appAttributes(string platf, string lang)
        {
            platform = platf;
            language = lang;
        }

    }

    // Setting managed by RemoteConfigManager

    private string mainMenuNewsURL = "";

    private string holidayTheme = "";
    private int buildNumberBeta = 0;
    private int buildNumberProduction = 0;

    /// <summary>
    /// Themes are matched by name, not number. holidayTheme must hold the exact enum name, such as
    /// "XMAS".
    /// </summary>
    public enum HolidayType { XMAS = 1, EASTER, SUMMER, HALLOWEEN }

    // Getters/Setters

    /// <summary>
    /// URL impostato su Remote Config.
    /// </summary>
    /// <value>URL della pagina web contenente le news sul gioco.</value>
    public string MainMenuNewsURL
    {
        get { return mainMenuNewsURL; }
    }

    /// <summary>
    /// Controlla se la versione imposta su Remote Config è XMAS.
    /// </summary>
    /// <value>Booleano.</value>
    public bool IsHolidayXmas { get { return IsHoliday(HolidayType.XMAS); } }
    
    public bool IsHolidayEaster { get { return IsHoliday(HolidayType.EASTER); } }
    
    public bool IsHolidaySummer { get { return IsHoliday(HolidayType.SUMMER); } }
    
    public bool IsHolidayHalloween { get { return IsHoliday(HolidayType.HALLOWEEN); } }
    
    /// <summary>
    /// Controlla se il tipo di release disponibile su Remote Config.
    /// </summary>
    /// <returns>Il tipo di release disponibile su Remote Config.</returns>
    public AvailableReleaseType AvailableRelease
    {
        get
        {
            // Production is checked first. With a local build of 40, production 42 and beta 45
            // gives PRODUCTION, while production 40 and beta 45 gives BETA. Remote values left at
            // 0 give NONE.
            if (buildNumberProduction > GlobalConstants.BuildNumberPerCurrentPlatform)
            {
                return AvailableReleaseType.PRODUCTION;
            }
            else if (buildNumberBeta > GlobalConstants.BuildNumberPerCurrentPlatform)
            {
                return AvailableReleaseType.BETA;
            }
            return AvailableReleaseType.NONE;
        }
    }

    private bool IsHoliday(HolidayType holiday)
    {
        // Ordinal, case-sensitive comparison. An empty or unknown theme matches no holiday.
        return holiday.ToString().Equals(holidayTheme);
    }

    // Methods

    /*
     * Unity lifecycle begins
    */
    void Awake()
    {
        // Singleton implementation
        if (instance != null && instance != this)
        {
            // A duplicate destroys its whole GameObject and returns before fetching, so only the
            // first instance subscribes and fetches.
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);

        // Set-up Config
        FetchRemoteConfiguration();
    }

    public static RemoteConfigManager Instance
    {
        // Null until the first instance has run Awake.
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Inizializza Remote Config e avvia la richiesta per ottenere le impostazioni dal service
    /// </summary>
    void FetchRemoteConfiguration()
    {
        // Add a listener to apply settings when successfully retrieved:
        ConfigManager.FetchCompleted += ApplyRemoteSettings;

        // Set the environment before fetching
        if (Application.isEditor)
        {
            // The editor always reads the development environment; built players read production.
            ConfigManager.SetEnvironmentID(ENVIRONMENT_ID_DEVELOPMENT);
        }
        else
        {
            ConfigManager.SetEnvironmentID(ENVIRONMENT_ID_PRODUCTION);
        }

        string platformName = Utils.GetPlatformName();
        // Language falls back to "unknown" when no LocalizationManager instance exists at this
        // point.
        string languageName = MonoSingleton<Localization.LocalizationManager>.Instance != null ? MonoSingleton<Localization.LocalizationManager>.Instance.Localization : "unknown";
        ConfigManager.FetchConfigs(new userAttributes(), new appAttributes(platformName, languageName));
    }

    void ApplyRemoteSettings(ConfigResponse configResponse)
    {
        // Conditionally update settings, depending on the response's origin:
        switch (configResponse.requestOrigin)
        {
            // Default keeps the field initializers: an empty URL, no holiday, and build numbers of
            // 0, so AvailableRelease is NONE.
            case ConfigOrigin.Default:
                Debug.Log("No Setting Loaded this session; using default values");
                break;

            // Cached values from an earlier session are applied exactly like fresh remote ones.
            case ConfigOrigin.Cached:
                Debug.Log("No settings loaded this session; using cached values from a previous session.");
                SetAllSettings();
                break;

            case ConfigOrigin.Remote:
                Debug.Log("New Settings loaded this session; updating values...");
                SetAllSettings();
                break;
        }
    }

    /// <summary>
    /// Each setter uses the same default as its field initializer, so a key missing from the
    /// response resets that value to empty or 0.
    /// </summary>
    private void SetAllSettings()
    {
        SetNewsSettings();
        SetHolidayThemeSettings();
        SetBuildNumberSettings();
    }

    private void SetNewsSettings()
    {
        //get the default values in case the remote setting is not set
        mainMenuNewsURL = ConfigManager.appConfig.GetString(MAIN_MENU_NEWS_URL_SETTING, "");
        Debug.Log("Remote NewsSettings: mainMenuNewsURL = " + mainMenuNewsURL);
    }


    private void SetHolidayThemeSettings()
    {
        //get the default values in case the remote setting is not set
        holidayTheme = ConfigManager.appConfig.GetString(HOLIDAY_THEME_SETTING, "");
        Debug.Log("Remote HolidayThemeSettings: holidayTheme = " + holidayTheme);
    }


    private void SetBuildNumberSettings()
    {
        //get the default values in case the remote setting is not set
        buildNumberBeta = ConfigManager.appConfig.GetInt(BUILD_NUMBER_BETA_SETTING, 0);
        buildNumberProduction = ConfigManager.appConfig.GetInt(BUILD_NUMBER_PRODUCTION_SETTING, 0);
        Debug.Log($"Remote BuildNumberSettings: buildNumberBeta = {buildNumberBeta}, buildNumberProduction = {buildNumberProduction}");
    }

    
    private void OnDestroy()
    {
        // This also runs for destroyed duplicates; removing a handler that was never added does
        // nothing.
        ConfigManager.FetchCompleted -= ApplyRemoteSettings;
    }
}
