using UnityEngine;
using static Utils;

/// <summary>
/// Platform-dependent values. The static readonly fields call Application and the platform checks
/// when the class is first initialised, so they must run inside a Unity player.
/// </summary>
public static class GlobalConstants
{
	// NOTE - False must be assigned for the production release, true for testing only
	public const bool IS_PREMIUM_VERSION = true;
	public const bool IS_DEMO_VERSION = false;
	
	//Version code built as version + build code with all build commands also the build code needs to be increased
	//if the build isn't to be released but just for testing purpose and if in the need of more builds per same version
	public static readonly string VERSION = "V. " + Application.version + "_" + BuildCodePerCurrentPlatform + BuildNumberPerCurrentPlatform;
	
	//Android version code
	private const string BUILD_CODE_ANDROID = "A";
	
	//IOS store code
	private const string BUILD_CODE_IOS = "I";
	
	//Steam version code
	private const string BUILD_CODE_WINDOWS = "W";

	private static readonly string ANDROID_STORE_URL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
	/// <summary>
	/// The market scheme is handled by the store app on the device instead of a web page.
	/// </summary>
	private static readonly string ANDROID_RATE_US_URL = "market://details?id=" + Application.identifier;
	
	private const string STEAM_APP_ID = "STEAM_APP_ID";
	private static readonly string STEAM_STORE_URL = "https://store.steampowered.com/app/" + STEAM_APP_ID;
	private static readonly string STEAM_RATE_US_URL = "https://store.steampowered.com/recommended/recommendgame/" + STEAM_APP_ID;
	
	public static readonly string DISCORD_PAGE_URL = "https://discord.gg/example";
	public static readonly string FACEBOOK_PAGE_URL = "https://www.facebook.com/ExampleGame/";
	public static readonly string TWITTER_PROFILE_URL = "https://twitter.com/ExampleGame";
	public static readonly string STEAM_DEVELOPER_PAGE_URL = "https://store.steampowered.com/developer/ExampleStudio";
	public static readonly string DRABELOR_WEBSITE_URL = "https://studio.example";
	
	/// <summary>
	/// Android is checked first, then iOS, then Windows. iOS also gets an empty string, so callers
	/// must handle an empty link.
	/// </summary>
	public static string StoreURL
	{
		get
		{
			if (IsAndroidPlatformOrTarget())
			{
				return ANDROID_STORE_URL;
			}
			else if (IsIOSPlatformOrTarget())
			{
				return "";
			}
			else if (IsWindows64PlatformOrTarget())
			{
				return STEAM_STORE_URL;
			}
			
			Debug.LogError("Trying to extract store URL for an unknown platform");
			return "";
		}
	}
	
	/// <summary>
	/// Supplies the letter in VERSION. For example, version 1.2 on a Windows player gives "V.
	/// 1.2_W29".
	/// </summary>
	private static string BuildCodePerCurrentPlatform
	{
		get
		{
			if (IsAndroidPlatformOrTarget())
			{
				return BUILD_CODE_ANDROID;
			}
			else if (IsIOSPlatformOrTarget())
			{
				return BUILD_CODE_IOS;
			}
			else if (IsWindows64PlatformOrTarget())
			{
				return BUILD_CODE_WINDOWS;
			}
			
			Debug.LogError("Trying to extract build code for an unknown platform");
			// An unrecognised platform is tagged "X" in VERSION, so its builds still stand apart.
			return "X";
		}
	}
	
	/// <summary>
	/// The number is appended right after the platform letter. Bump only the branch of the platform
	/// being built.
	/// </summary>
	public static int BuildNumberPerCurrentPlatform
	{
		get
		{
			if (IsAndroidPlatformOrTarget())
			{
				return 1;
			}
			else if (IsIOSPlatformOrTarget())
			{
				return 1;
			}
			else if (IsWindows64PlatformOrTarget())
			{
				return 29;
			}
			
			Debug.LogError("Trying to extract build number for an unknown platform");
			return 1;
		}
	}

#region default screen resolution
	//Default screen resolution and aspect ratio
	public const float DEFAULT_RESOLUTION_X = 1920f;
	public const float DEFAULT_RESOLUTION_Y = 1080f;
	/// <summary>
	/// Both operands are const, so this is fixed at compile time as 1920 / 1080 = 1.777….
	/// </summary>
	public const float DEFAULT_ASPECT_RATIO = DEFAULT_RESOLUTION_X / DEFAULT_RESOLUTION_Y;
#endregion

#region Test Nicknames
    public const string TEST_NICK_ONE = "IDDQD";
	public const string TEST_NICK_TWO = "IDKFA";
	/// <summary>
	/// The array is readonly, but its elements can still be reassigned.
	/// </summary>
	public static readonly string[] TEST_NICK_LIST =  new string[]{TEST_NICK_ONE, TEST_NICK_TWO};
#endregion
	
#region workers limitations
	// Maximum number of workers
	public const int MAXIMUM_ACTIVE_EMPLOYEES = 3;
	public const int MAXIMUM_PASSIVE_EMPLOYEES = 1;
	
	// Number of slots in the Trophy Hall
	public const int TROPHY_HALL_SLOTS = 5;
#endregion
}
