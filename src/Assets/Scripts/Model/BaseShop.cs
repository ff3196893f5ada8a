using Localization;
using SQLite4Unity3d;
using System;
using UnityEngine;

/// <summary>
/// Fixed data for a purchasable shop: the fame required, slot counts, district and costs.
/// </summary>
[Serializable]
public class BaseShop
{

    [SerializeField] int id;
    [SerializeField] int famePoints; // Fama da avere per poter acquistare il negozio
    [SerializeField] int inventorySlots; // Numero di slot dell'inventario
    [SerializeField] int employeeSlots; // Numero di slot da dipendente
    [SerializeField] int customerSlots; // Numero di slot clienti
    [SerializeField] District district;
    [SerializeField] int rentCost; // Costo d'acquisto del negozio
    [SerializeField] int weeklyCost; // Costo d'affitto settimanale del negozio, fisso a prescindere dal livello di fama
    [SerializeField] string spriteName; // Nome del file .asset relativo a questo oggetto

    /// <summary>
    /// This PrimaryKey applies to Id below despite the comment block in between.
    /// </summary>
    [PrimaryKey]

    /**
     * Metodi get/set
     */
    public int Id { get => id; set => id = value; }
    public int FamePoints { get => famePoints; set => famePoints = value; }
    public int InventorySlots { get => inventorySlots; set => inventorySlots = value; }
    public int EmployeeSlots { get => employeeSlots; set => employeeSlots = value; }
    public int CustomerSlots { get => customerSlots; set => customerSlots = value; }
    public District District { get => district; set => district = value; }
    public int RentCost { get => rentCost; set => rentCost = value; }
    public int WeeklyCost { get => weeklyCost; set => weeklyCost = value; }
    public string SpriteName { get => spriteName; set => spriteName = value; }

    /// <summary>
    /// Ignore attaches to Name past the doc comment, so the localized name is not mapped as a
    /// column.
    /// </summary>
    [Ignore]

    ///<summary>
    ///Ritorna il nome del negozio localizzato o un testo di errore (se manca la relativa key)
    ///</summary>

    public string Name
    {
        get
        {
            // The key is "shopName" plus the id, so id 4 reads "shopName4".
            return LocalizationManager.Instance.GetTextByKey("shopName" + id);
        }
    }

    ///<summary>
    ///Ritorna la descrizione completa (new line e/o comparativa) del negozio
    ///</summary>

    public string GetFullDescription(BaseShop baseShopToCompare = null)
    {
        // With a shop to compare, each row shows this shop's value, then this value minus the
        // other's. For example, 5 inventory slots against 3 shows 5 followed by a colored 2.
        // Without one, only the values appear.
        var compare = baseShopToCompare != null;
        // Rows follow this fixed order: district, fame, inventory, employee and customer slots,
        // then weekly cost. Rent cost is not shown.
        return
            District.GetDescription() + "\n\n" +
            // Fama del negozio
            (LocalizationManager.Instance.GetTextByKey("famePoints")
            .GetLabelAndValue(famePoints + (compare ? " " + (famePoints - baseShopToCompare.FamePoints)
                .ColoredValue(false, true, true) : "")))
            + "\n" +

            // Slot dell'inventario
            (TextService.InventorySlots().Capitalize()
            .GetLabelAndValue(inventorySlots + (compare ? " " + (inventorySlots - baseShopToCompare.InventorySlots)
                .ColoredValue(false, true, true) : "")))
            + "\n" +

            // Slot dipendenti
            (TextService.EmployeeSlots().Capitalize()
            .GetLabelAndValue(employeeSlots + (compare ? " " + (employeeSlots - baseShopToCompare.EmployeeSlots)
                .ColoredValue(false, true, true) : "")))
            + "\n" +

            // Slot clienti
            (TextService.CustomerSlots().Capitalize()
            .GetLabelAndValue(customerSlots + (compare ? " " + (customerSlots - baseShopToCompare.CustomerSlots)
                .ColoredValue(false, true, true) : "")))
            + "\n\n" +

            // Costo d'affitto settimanale
            (LocalizationManager.Instance.GetTextByKey("weeklyCost")
            .GetLabelAndValue(LocalizationManager.Instance.GetLocalizedStringForCurrency(weeklyCost) +
                (compare ?
                    " " + (weeklyCost - baseShopToCompare.WeeklyCost)
                        .ColoredValue(true, true, false)
                        : "")
                , true));
    }

    public override string ToString()
    {
        return string.Format(
            "[BaseShop: Id={0}, FamePoints={1}, InventorySize={2}, EmployeeSlots={3}, CustomerSlots={4}, District={5}, RentCost={6}, WeeklyCost={7}, SpriteName={8}]",
            id, famePoints, inventorySlots, employeeSlots, customerSlots, district.ToString(), rentCost, weeklyCost, spriteName);
    }
}
