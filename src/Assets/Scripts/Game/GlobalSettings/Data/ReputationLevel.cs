/// <summary>
/// Reputation levels ordered from CRIMINAL at 0 up to RESPECTABLE at 4.
/// </summary>
[System.Serializable]
public enum ReputationLevel {
    CRIMINAL,
    DISHONEST,
    SUSPECT,
    HONEST,
    RESPECTABLE
}
