/// <summary>
/// Release kinds, NONE, BETA and PRODUCTION, stored as serializable values.
/// </summary>
[System.Serializable]
public enum AvailableReleaseType {
    NONE,
    BETA,
    PRODUCTION
}
