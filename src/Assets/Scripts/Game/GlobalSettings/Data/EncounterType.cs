/// <summary>
/// Encounter types have explicit values -1, 0 and 1, ordered negative to positive.
/// </summary>
[System.Serializable]
public enum EncounterType {
    NEGATIVE = -1,
    NEUTRAL = 0,
    POSITIVE = 1
}
