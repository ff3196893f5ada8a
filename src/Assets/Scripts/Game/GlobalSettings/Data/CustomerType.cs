/// <summary>
/// The four customer kinds; ENCOUNTER customers follow encounter dialogue.
/// </summary>
[System.Serializable]
public enum CustomerType {
    SELLER,
    BUYER,
    PAWNER,
    ENCOUNTER
}
