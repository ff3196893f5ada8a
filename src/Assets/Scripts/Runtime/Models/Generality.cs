/*
 * Holds a person's id, name, surname and gender as Unity-serialized private fields exposed through
 * properties, with Id marked as the SQLite primary key. GetFullName joins the name and surname
 * with one space.
 */
using SQLite4Unity3d;
using UnityEngine;

[System.Serializable]
public class Generality
{
    [SerializeField] private int id;
    [SerializeField] private string name;
    [SerializeField] private string surname;
    [SerializeField] private Gender gender;

    [PrimaryKey]
    public int Id { get => id; set => id = value; }
    public string Name { get => name; set => name = value; }
    public string Surname { get => surname; set => surname = value; }
    public Gender Gender { get => gender; set => gender = value; }
    public string GetFullName()
    {
        // A null Name or Surname concatenates as an empty string, which leaves a leading or
        // trailing space.
        return Name + " " + Surname;
    }

    public override string ToString()
    {
        return string.Format("[Generality: Id={0}, Name={1}, Surname={2}, Gender={3}]", Id, Name, Surname, Gender);
    }
}
