/// <summary>
/// The three difficulty levels, mapped to starting resources by DifficultyLevelMethods.
/// </summary>
[System.Serializable]
public enum DifficultyLevel {
    EASY,
    NORMAL,
    HARD
}
