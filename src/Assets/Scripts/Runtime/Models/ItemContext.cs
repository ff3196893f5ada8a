/*
 * Stores one item context row keyed by Id: a percentage price modifier, a rarity and a year range.
 * Item reads its Id, rarity and price modifier. YearMax may hold the CSVLoader marker for the
 * current year. Outside database generation, the getter replaces the marker with the current year
 * on first read and keeps that value. PriceModifier is excluded from the table and turns the
 * percentage into a multiplier, so 150 becomes 1.5.
 */
using SQLite4Unity3d;
using UnityEngine;

[System.Serializable]
public class ItemContext
{
    [SerializeField] private int id;
    [SerializeField] private int percentageModifier;
    [SerializeField] private Rarity rarity;
    [SerializeField] private int yearMin;
    [SerializeField] private int yearMax;

    [PrimaryKey]
    public int Id { get => id; set => id = value; }
    public int PercentageModifier { get => percentageModifier;set => percentageModifier=value; }
    public Rarity Rarity { get => rarity; set => rarity = value; }
    public int YearMin { get =>  yearMin; set => yearMin = value; }
    public int YearMax
    {
        get
        {
            if (yearMax == CSVLoader.MAX_YEAR_USE_CURRENT_YEAR && !DatabaseManager.Instance.GetIsGenerateDatabase())
            {
                yearMax = System.DateTime.Now.Year;
            }
            return yearMax;
        }
        set
        {
            yearMax = value;
        }
    }
    [Ignore]
    public float PriceModifier => percentageModifier / 100f;

    public override string ToString()
    {
        return string.Format("[ItemContext: Id={0}, PercentageModifier={1}, Rarity={2}, YearMin={3}, YearMax={4}]", this.id, this.percentageModifier, this.rarity, this.yearMin, this.yearMax);
    }
}
