/// <summary>
/// Item conditions ordered worst to best, from TERRIBLE at 0 to VERY_GOOD at 3.
/// </summary>
[System.Serializable]
public enum ItemCondition {
    TERRIBLE,
    BAD,
    GOOD,
    VERY_GOOD
}
