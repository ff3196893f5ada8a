/// <summary>
/// Fame levels start at 1, so the default value 0 matches no level.
/// </summary>
[System.Serializable]
public enum FameLevel {
    NOVICE = 1,
    BEGINNER,
    APPRENTICE,
    TALENTED,
    REGULAR,
    EXPERIENCED,
    EXPERT,
    MASTER,
    GRANDMASTER
}
