/// <summary>
/// Serializable set of five encounter characters, numbered 0 to 4 in order.
/// </summary>
[System.Serializable]
public enum EncounterCharacter {
    AVATAR,
    POLICEMAN,
    WINGMAN,
    BUREAUCRAT,
    MICKEY
}
