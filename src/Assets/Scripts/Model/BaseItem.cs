using Localization;
using SQLite4Unity3d;
using System;
using UnityEngine;

[Serializable]
public class BaseItem
{

    [SerializeField] int id;
    [SerializeField] int price; // prezzo di acquisto base
    [SerializeField] Rarity rarity;
    [SerializeField] int yearMin; // anno di produzione minimo
    [SerializeField] int yearMax; // anno di produzione massimo
    [SerializeField] bool isLarge; // Indica se l'oggetto è grande o piccolo
    [SerializeField] ItemCategory category;
    [SerializeField] string spriteName; // Nome del file .asset relativo a questo oggetto
    [SerializeField] string flavorTextKey; // Key da usare nella localization per ricavare il flavor text. :P

    /// <summary>
    /// Applies to Id, the next member; the comment in between does not change that.
    /// </summary>
    [PrimaryKey]

    /**
     * Metodi get/set
     */
    public int Id { get => id; set => id = value; }
    public int Price { get => price; set => price = value; }
    public Rarity Rarity { get => rarity; set => rarity = value; }
    public int YearMin { get => yearMin; set => yearMin = value; }
    public int YearMax
    {
        get
        {
            // If YearMax value is (custom) 3000 and I have NOT generated/updated db,
            // set YearMax by assigning the system year
            if (yearMax == CSVLoader.MAX_YEAR_USE_CURRENT_YEAR && !DatabaseManager.Instance.GetIsGenerateDatabase())
            {
                // Writes back to the field, so after the first read outside database generation
                // the sentinel is gone.
                yearMax = DateTime.Now.Year;
            }
            return yearMax;
        }
        set => yearMax = value;
    }
    public bool IsLarge { get => isLarge; set => isLarge = value; }
    public ItemCategory Category { get => category; set => category = value; }
    public string FlavorTextKey { get => flavorTextKey; set => flavorTextKey = value; }

    public string SpriteName { get => spriteName; set => spriteName = value; }

    /// <summary>
    /// Not a SQLite column; the value comes from localization.
    /// </summary>
    [Ignore]
    ///<summary>
    ///Ritorna il nome dell'oggetto localizzato o un testo di errore (se manca la relativa key)
    ///</summary>

    public string Name
    {
        get
        {
            // Key is "itemName" plus the id, e.g. id 12 reads "itemName12".
            return LocalizationManager.Instance.GetTextByKey("itemName" + id).Capitalize();
        }
    }

    [Ignore]
    ///<summary>
    ///Ritorna il flavor text dell'oggetto localizzato o un testo di errore (se manca la relativa key)
    ///</summary>

    public string FlavorText
    {
        get
        {
            // Key is "flavorText" followed by the capitalized flavor text key.
            return LocalizationManager.Instance.GetTextByKey("flavorText" + flavorTextKey.Capitalize());
        }
    }

    public override string ToString()
    {
        return string.Format(
            "[BaseItem: Id={0}, Price={1}, Rarity={2}, YearMin={3}, YearMax={4}, IsLarge={5}, Category={6}, SpriteName={7}, FlavorTextKey={8}]",
            id, price, rarity, yearMin, yearMax, isLarge, category.ToString(), spriteName, flavorTextKey);
    }
}
