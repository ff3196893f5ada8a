/// <summary>
/// Item categories start at 1, so the default value 0 matches no category.
/// </summary>
[System.Serializable]
public enum ItemCategory {
    CULTURE = 1,
    APPAREL,
    HOME,
    WEAPON,
    LEISURE,
    HOLIDAY,
}
