/// <summary>
/// Rarity tiers rise from COMMON at 0 to MYTHIC at 5, so they compare numerically.
/// </summary>
[System.Serializable]
public enum Rarity {
    COMMON = 0,
	UNCOMMON,
   	RARE,
   	EPIC,
   	LEGENDARY,
   	MYTHIC
}
