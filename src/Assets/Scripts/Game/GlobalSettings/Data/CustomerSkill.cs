/// <summary>
/// The traits a customer can have.
/// </summary>
[System.Serializable]
public enum CustomerSkill {
    GREED,
    COMPETENCE,
    IMPATIENT,
    COLLECTOR
}
