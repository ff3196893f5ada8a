/// <summary>
/// Four player skills, numbered 0 to 3 in declaration order.
/// </summary>
[System.Serializable]
public enum PlayerSkill {
    CHARISMA,
    COMPETENCE,
    INSIGHT,
    LUCK
}
