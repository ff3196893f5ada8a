/// <summary>
/// Game-ending outcomes; NONE is 0, the default value of an unset field.
/// </summary>
[System.Serializable]
public enum EndGameType {
    NONE,
    WIN_CASH,
    WIN_LEVEL, 
    WIN_DAYS,
    LOSE_CASH,
    DEMO
}
