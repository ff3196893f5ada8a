/*
 * Serializable avatar record holding an id, five attribute scores and a viewing order, with
 * get/set properties and a ToString that lists every field.
 */
using SQLite4Unity3d;
using System;
using UnityEngine;

[Serializable]
public class Avatar
{

    [SerializeField] int id;
    [SerializeField] int charisma;
    [SerializeField] int competence;
    [SerializeField] int insight;
    [SerializeField] int luck;
    [SerializeField] int reputation;
    [SerializeField] int viewingOrder;

    /// <summary>
    /// The attribute applies to the next member declaration, the Id property, despite the comment
    /// between them, so Id is the SQLite table key.
    /// </summary>
    [PrimaryKey]

    /**
    * Metodi get/set
    */
    public int Id { get => id; set => id = value; }
    public int Charisma { get => charisma; set => charisma = value; }
    public int Competence { get => competence; set => competence = value; }
    public int Insight { get => insight; set => insight = value; }
    public int Luck { get => luck; set => luck = value; }
    public int Reputation { get => reputation; set => reputation = value; }
    public int ViewingOrder { get => viewingOrder; set => viewingOrder = value; }

    public override string ToString()
    {
        return string.Format("[Avatar: Id={0}, Charisma={1}, Competence={2}, Insight={3}, Luck={4}, Reputation={5}, ViewingOrder={6}]", id, charisma, competence, insight, luck, reputation, viewingOrder);
    }
}
