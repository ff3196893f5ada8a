/// <summary>
/// Screen resolutions named width by height, ordered smallest to largest, numbered 0 to 7.
/// </summary>
[System.Serializable]
public enum GameResolution {
    RES_1024_576,
    RES_1152_648,
    RES_1280_720,
    RES_1366_768,
    RES_1600_900,
    RES_1920_1080,
    RES_2560_1440,
    RES_3840_2160
}
