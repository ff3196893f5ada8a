/// <summary>
/// The four districts a shop can be located in.
/// </summary>
[System.Serializable]
public enum District {
    SUBURB,
    INDUSTRIAL,
    ARTISTIC,
    LUXURY_TOWER
}
