/*
 * Models one concrete item: a BaseItem template plus condition, fake, stolen and replica flags, an
 * optional context and personality, and a production year. FinalRarity takes the highest of the
 * base rarity, a rarity derived from where the production year falls in the base item's year
 * range, and any context or personality rarity. FinalPrice multiplies the base price by modifiers
 * for that year rarity, condition, context and personality, then rounds through Utils, unless a
 * forced price is set. Both throw when BaseItem is missing.
 */
using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;
using SQLite4Unity3d;


[Serializable]
public class Item
{
    [SerializeField] private BaseItem baseItem;
    [SerializeField] private ItemCondition itemCondition;
    [SerializeField] private bool fake;
    [SerializeField] private bool stolen;
    [SerializeField] private bool replica;
    [SerializeField] private ItemContext context;
    [SerializeField] private ItemPersonality personality;
    [SerializeField] private int productionYear;

    public BaseItem BaseItem { get => baseItem; set => baseItem = value; }
    public ItemCondition ItemCondition { get => itemCondition; set => itemCondition = value; }
    public bool Fake { get => fake; set => fake = value; }
    public bool Stolen { get => stolen; set => stolen = value; }
    public bool Replica { get => replica; set => replica = value; }
    public ItemContext Context { get => context; set => context = value; }
    /// <summary>
    /// An Id of 0 counts as absent, so a non-null object with no real id adds nothing to rarity,
    /// price or description.
    /// </summary>
    public bool HasContext => context != null && context.Id != 0;
    public ItemPersonality Personality { get => personality; set => personality = value; }
    public bool HasPersonality => personality != null && personality.Id != 0;
    public int ProductionYear { get => productionYear; set => productionYear = value; }

    /// <summary>
    /// -1 means no forced price. Any other value, including 0, makes FinalPrice return it directly,
    /// and only ResetForcedPrice restores the calculation.
    /// </summary>
    [SerializeField] private long forcedPrice = -1;
    public long ForcedPrice { set => forcedPrice = value; }
    public void ResetForcedPrice()
    {
        forcedPrice = -1;
    }

    /// <summary>
    /// Rarities are compared by their integer values, so the enum order defines which one is
    /// higher.
    /// </summary>
    public Rarity FinalRarity
    {
        get
        {
            if(baseItem == null)
            {
                throw new UnityEngine.MissingComponentException("BaseItem is missing, cannot calculate highest rarity");
            }
            var finalRarity = (int)baseItem.Rarity;
            var productionYearRarity = (int)CalculateProductionYearRangeRarity();
            if(finalRarity < productionYearRarity)
            {
                finalRarity = productionYearRarity;
            }
            if (HasContext)
            {
                var contextRarity = (int)context.Rarity;
                if (finalRarity < contextRarity)
                {
                    finalRarity = contextRarity;
                }
            }
            if (HasPersonality)
            {
                var personalityRarity = (int)personality.Rarity;
                if (finalRarity < personalityRarity)
                {
                    finalRarity = personalityRarity;
                }
            }           
            return (Rarity)finalRarity;
        }
    }

    public long FinalPrice
    {
        get
        {
            // The forced price is checked before BaseItem, so an item with a forced price reports
            // it even when it has no BaseItem.
            if(forcedPrice != -1)
            {
                return forcedPrice;
            }
            if(baseItem == null)
            {
                throw new UnityEngine.MissingComponentException("BaseItem is missing, cannot calculate final price");
            }
            var productionYearModifier = RarityMethods.GetPriceModifierForProductionYearRarity(CalculateProductionYearRangeRarity());
            var contextModifier = 1.0f;
            if (HasContext)
            {
                contextModifier = context.PriceModifier;
            }
            var personalityModifier = 1.0f;
            if (HasPersonality)
            {
                personalityModifier = personality.PriceModifier;
            }

            // Example: base price 1000, a year modifier of 1.0, GOOD condition at 1, a context of
            // 150% and no personality gives 1500 before rounding by increment.
            return Utils.GetPriceRoundedByIncrement(Convert.ToInt64(Mathf.Round(baseItem.Price * productionYearModifier * itemCondition.GetPriceModifier() * contextModifier * personalityModifier)), true);
            }
    }

    public string Description
    {
        get
        {
            // Fills the itemName and itemYear placeholders, then appends context and personality
            // sentences. Their text keys are formed by appending the id, such as itemContext
            // followed by the context id.
            var _description = TextService.ReplacePlaceholders(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemDescription"), new[]
           {
                new KeyValuePair<string, string>("itemName", baseItem.Name),
                new KeyValuePair<string, string>("itemYear", productionYear.ToString())
            });
            if (HasContext)
            {
                _description += " " + TextService.ReplacePlaceholders(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemContextDescription"), "context", MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemContext" + context.Id.ToString()));
            }
            if (HasPersonality)
            {
                _description += " " + TextService.ReplacePlaceholders(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemPersonalityDescription"), "personality", MonoSingleton<LocalizationManager>.Instance.GetTextByKey("itemPersonality" + personality.Id.ToString()));
            }
            return _description;
        }
    }

    public string RarityDescription => TextService.GetLabelAndValue(RarityMethods.GetEnumName(), TextService.ColoredText(FinalRarity.GetTextColor(), FinalRarity.GetName()), false, true);
    public string ConditionDescription => TextService.GetLabelAndValue(ItemConditionMethods.GetEnumName(), TextService.ColoredText(itemCondition.GetTextColor(), itemCondition.GetName()), false, true);
    /// <summary>
    /// Unlike rarity and condition, the category value is shown without colour.
    /// </summary>
    public string CategoryDescription => TextService.GetLabelAndValue(ItemCategoryMethods.GetEnumName(), baseItem.Category.GetName(), false, true);

    /// <summary>
    /// Measures how close the production year is to YearMax as a share of the base range, split
    /// into four bands. Example: for a range of 1900 to 1999 (100 years), year 1990 gives delta 10
    /// and ceil(10*4/100)=1, COMMON; year 1920 gives delta 80 and ceil(3.2)=4, EPIC. Ranges shorter
    /// than 4 years return COMMON with a warning. Years outside the range give values outside 1..4,
    /// which log an error and fall back to COMMON.
    /// </summary>
    private Rarity CalculateProductionYearRangeRarity()
    {
        if (baseItem == null)
        {
            throw new UnityEngine.MissingComponentException("BaseItem is missing, cannot calculate highest rarity");
        }
        var yearRangeDelta = (baseItem.YearMax - productionYear) + 1;
        var baseItemYearRange = (baseItem.YearMax - baseItem.YearMin) + 1;
        if(baseItemYearRange < 4)
        {
            Debug.LogWarning("CalculateProductionYearRangeRarity for item id "+baseItem.Id+"has a very short baseItemYearRange: "+baseItemYearRange+", returning COMMON to avoid issues!");
            return Rarity.COMMON;
        }
        var value = Mathf.CeilToInt(yearRangeDelta * 4f / baseItemYearRange);
        if (value == 1)
        {
            return Rarity.COMMON;
        }
        else if (value == 2)
        {
            return Rarity.UNCOMMON;
        }
        else if (value == 3)
        {
            return Rarity.RARE;
        }
        else if (value == 4)
        {
            return Rarity.EPIC;
        }
        Debug.LogError("Could not extract rarity for year range with yearMin "+ baseItem.YearMin + ", yearMax " + baseItem.YearMax + " and production year "+ productionYear);
        return Rarity.COMMON;
    }

    public override string ToString()
    {
        return string.Format("[Item: BaseItem={0}, ItemCondition={1}, Fake={2}, Stolen={3}, Context={4}, Personality={5}, ProductionYear={6}, FinalPrice={7}, FinalRarity={8}]", baseItem.ToString(), itemCondition.ToString(), fake, stolen, HasContext ? context.ToString() : "", HasPersonality ? personality.ToString() : "", productionYear, FinalPrice, FinalRarity.ToString());
    }
}
