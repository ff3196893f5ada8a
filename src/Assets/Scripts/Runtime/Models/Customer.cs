/*
 * A serializable record of one customer: traits, the skills the player can see, the item brought
 * in with its estimated price, an optional encounter, and the appearance ids and skin colour that
 * CustomerAsset uses to draw the customer. Each property reads or writes its field directly, with
 * no checks. Callers therefore have to keep the values consistent, for example the appearance ids
 * with what the sprite lookups accept.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Customer
{
    [SerializeField] private CustomerType type;
    [SerializeField] private Generality generality;
    [SerializeField] private int greed;
    [SerializeField] private int competence;
    [SerializeField] private bool impatient;
    [SerializeField] private bool collector;
    /// <summary>
    /// Starts as an empty list rather than null, so ToString and readers of VisibleSkillList work
    /// on a fresh customer. The setter can still replace it with null.
    /// </summary>
    [SerializeField] private List<CustomerSkill> visibleSkillList = new List<CustomerSkill>();
    [SerializeField] private InventoryItem inventoryItem;
    [SerializeField] private long estimatedPrice;
    [SerializeField] private Encounter encounter;
    [SerializeField] private int bodyId;
    [SerializeField] private int dressId;
    [SerializeField] private int faceId;
    [SerializeField] private int hairId;
    [SerializeField] private SkinColor skinColor;

    public CustomerType Type { get => type; set => type = value; }
    public Generality Generality { get => generality; set => generality = value; }
    public int Greed { get => greed; set => greed = value; }
    public int Competence { get => competence; set => competence = value; }
    public bool Impatient { get => impatient; set => impatient = value; }
    public bool Collector { get => collector; set => collector = value; }
    public List<CustomerSkill> VisibleSkillList { get => visibleSkillList; set => visibleSkillList = value; }
    public InventoryItem InventoryItem { get => inventoryItem; set => inventoryItem = value; }
    /// <summary>
    /// False when no item has been set, so callers can test for one without handling a null
    /// InventoryItem themselves.
    /// </summary>
    public bool HasInventoryItem => inventoryItem != null;
    public long EstimatedPrice { get => estimatedPrice; set => estimatedPrice = value; }
    public Encounter Encounter { get => encounter; set => encounter = value; }
    public int BodyId { get => bodyId; set => bodyId = value; }
    public int DressId { get => dressId; set => dressId = value; }
    public int FaceId { get => faceId; set => faceId = value; }
    public int HairId { get => hairId; set => hairId = value; }
    public SkinColor SkinColor { get => skinColor; set => skinColor = value; }

    /// <summary>
    /// Turns a skill into a number. GREED and COMPETENCE give their stored ints, and IMPATIENT and
    /// COLLECTOR give their flags through Utils.BoolToInt.
    /// </summary>
    public int GetSkillValue(CustomerSkill customerSkill)
    {
        switch (customerSkill)
        {
            case CustomerSkill.GREED:
                return greed;
            case CustomerSkill.COMPETENCE:
                return competence;
            case CustomerSkill.IMPATIENT:
                return Utils.BoolToInt(impatient);
            case CustomerSkill.COLLECTOR:
                return Utils.BoolToInt(collector);
            default:
                // Any other enum value logs an error and returns -1, so callers that compare skill
                // values get -1 instead of an exception.
                Debug.LogError("Unknown value for unknown CustomerSkill " + customerSkill);
                return -1;
        }
    }

    public override string ToString()
    {
        // Leaves out the appearance fields. The skill list is formatted through
        // Utils.ListToString.
        return string.Format("[Customer: Type={0}, Generality={1}, Greed={2}, Competence={3}, Impatient={4}, Collector={5}, VisibleSkillList={6}, InventoryItem={7}, EstimatedPrice={8}, Encounter={9}]", type, generality, greed, competence, impatient, collector, Utils.ListToString(visibleSkillList), inventoryItem, estimatedPrice, encounter);
    }
}
