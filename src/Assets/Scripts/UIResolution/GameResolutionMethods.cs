/*
 * Converts between the fixed set of GameResolution values and pixel sizes, and names the default
 * windowed resolution. GetWidth and GetHeight read the size from an enum value.
 * GetGameResolutionFromResolution goes the other way by exact match, falling back to the windowed
 * default.
 */
using UnityEngine;

public static class GameResolutionMethods
{
    /// <summary>
    /// Default windowed size, also the fallback for sizes that match no GameResolution.
    /// </summary>
    public static GameResolution GetStartringWindowedResolution()
    {
        return GameResolution.RES_1366_768;
    }

    /// <summary>
    /// Unhandled values log an error and return -1, so callers need to check for it before using
    /// the result as a size.
    /// </summary>
    public static int GetWidth(this GameResolution gameResolution)
    {
        switch (gameResolution)
        {
            case GameResolution.RES_1024_576:
                return 1024;
            case GameResolution.RES_1152_648:
                return 1152;
            case GameResolution.RES_1280_720:
                return 1280;
            case GameResolution.RES_1366_768:
                return 1366;
            case GameResolution.RES_1600_900:
                return 1600;
            case GameResolution.RES_1920_1080:
                return 1920;
            case GameResolution.RES_2560_1440:
                return 2560;
            case GameResolution.RES_3840_2160:
                return 3840;
            default:
                Debug.LogError("Resolution not handled!");
                return -1;
        }
    }

    /// <summary>
    /// Pairs with GetWidth; an unhandled value likewise logs and returns -1.
    /// </summary>
    public static int GetHeight(this GameResolution gameResolution)
    {
        switch (gameResolution)
        {
            case GameResolution.RES_1024_576:
                return 576;
            case GameResolution.RES_1152_648:
                return 648;
            case GameResolution.RES_1280_720:
                return 720;
            case GameResolution.RES_1366_768:
                return 768;
            case GameResolution.RES_1600_900:
                return 900;
            case GameResolution.RES_1920_1080:
                return 1080;
            case GameResolution.RES_2560_1440:
                return 1440;
            case GameResolution.RES_3840_2160:
                return 2160;
            default:
                Debug.LogError("Resolution not handled!");
                return -1;
        }
    }

    /// <summary>
    /// Only exact width and height pairs match. 1920 by 1080 gives RES_1920_1080, while 1920 by
    /// 1200 matches nothing and yields RES_1366_768 without any error.
    /// </summary>
    public static GameResolution GetGameResolutionFromResolution(int width, int height)
    {
        if (width == 1024 && height == 576)
        {
            return GameResolution.RES_1024_576;
        }
        else if (width == 1152 && height == 648)
        {
            return GameResolution.RES_1152_648;
        }
        else if (width == 1280 && height == 720)
        {
            return GameResolution.RES_1280_720;
        }
        else if (width == 1366 && height == 768)
        {
            return GameResolution.RES_1366_768;
        }
        else if (width == 1600 && height == 900)
        {
            return GameResolution.RES_1600_900;
        }
        else if (width == 1920 && height == 1080)
        {
            return GameResolution.RES_1920_1080;
        }
        else if (width == 2560 && height == 1440)
        {
            return GameResolution.RES_2560_1440;
        }
        else if (width == 3840 && height == 2160)
        {
            return GameResolution.RES_3840_2160;
        }
        else
        {
            // No error is logged here, so an unsupported screen size is silently replaced by the
            // windowed default.
            return GetStartringWindowedResolution();
        }
    }
}
