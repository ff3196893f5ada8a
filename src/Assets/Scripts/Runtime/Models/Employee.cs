/*
 * A serializable employee record. Weekly cost, daily charges and skill boost are not stored: each
 * is computed from the type at the current level, so changing Level changes all three.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Employee
{
    /// <summary>
    /// Each new Employee gets a fresh GUID string in D format, which is 32 hex digits in
    /// hyphen-separated groups. Id has no setter.
    /// </summary>
    [SerializeField] private string id = Guid.NewGuid().ToString("D");
    [SerializeField] private Generality generality;
    [SerializeField] private EmployeeType type;
    [SerializeField] private int level;

    public string Id => id;
    public Generality Generality { get => generality; set => generality = value; }
    public EmployeeType Type { get => type; set => type = value; }
    public int Level { get => level; set => level = value; }
    public int WeeklyCost => type.GetWeeklyCost(level);
    public int ChargesPerDay => type.GetChargesPerDay(level);
    public int PlayerSkillBoostValue => type.GetPlayerSkillBoostValue(level);

    public string GetDescription(bool withLevel)
    {
        // Only the type name is capitalized. The level string is appended after a space only when
        // withLevel is true.
        return TextService.Capitalize(type.GetName()) + " " + generality.GetFullName() + (withLevel ? " " + EmployeeTypeMethods.GetLevelString(level) : "");
    }

    public override string ToString()
    {
        return string.Format("[Employee: Id={0}, Generality={1}, Type={2}, Level={3}]", id, generality, type, level);
    }
}
