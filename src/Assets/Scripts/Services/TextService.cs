/*
 * Builds the game's player-facing strings: each text is looked up by key through
 * LocalizationManager, its "{name}" placeholders are filled, and parts are wrapped in rich-text
 * tags for colour, size or bold. Money amounts go through the localization manager's currency
 * format. Enum values choose a key variant through KeySuffix, so every prefix-plus-suffix key
 * built here must exist in the localized texts. Signed values are coloured by whether a rise helps
 * the player. The class holds no state of its own beyond its constants; it reads the currency
 * choice from OptionsService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Localization;
using UnityEngine;

public static class TextService
{
    /// <summary>
    /// Alpha is 255, so ColoredText writes these colours fully opaque, ending the hex code in "FF".
    /// </summary>
    public static readonly Color32 RED_TEXT_COLOR = new Color32(205, 45, 45, 255);
    public static readonly Color32 GREEN_TEXT_COLOR = new Color32(40, 160, 70, 255);

    /// <summary>
    /// Indexed by OptionsService.CurrencyId in GetCurrencyCharacter, so that id must be 0 to 3 or
    /// the lookup throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] CURRENCY_LIST = { "$", "€", "£", "¥" };

    private static string GetText(string key)
    {
        return LocalizationManager.Instance.GetTextByKey(key);
    }

    private static string Currency(long amount)
    {
        return LocalizationManager.Instance.GetLocalizedStringForCurrency(amount);
    }

    /// <summary>
    /// Turns an enum member into a key suffix by lower-casing its name and upper-casing the first
    /// letter; a member named LUXURY_TOWER gives "Luxury_tower", with the underscore kept.
    /// </summary>
    private static string KeySuffix(Enum value)
    {
        return Capitalize(value.ToString().ToLower());
    }

    #region FORMATTING

    /// <summary>
    /// Null and empty strings come back unchanged; only the first character is upper-cased and the
    /// rest is left as it is.
    /// </summary>
    public static string Capitalize(this string text)
    {
        return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
    }

    public static string ColoredText(Color32 color, string text)
    {
        // Each channel is written as two uppercase hex digits, so RED_TEXT_COLOR gives
        // "<color=#CD2D2DFF>text</color>".
        return string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>", color.r, color.g, color.b, color.a, text);
    }

    public static string SizedText(int size, string text)
    {
        return "<size=" + size + ">" + text + "</size>";
    }

    ///<summary>
    /// The value with its sign, green when it is good for the player, red when bad (zero stays plain)
    ///</summary>
    public static string ColoredValue(this long value, bool isCurrency = false, bool inBrackets = false, bool isPositiveGood = true)
    {
        // Only positive values get a "+" here; a negative sign comes from the currency formatter
        // or from ToString.
        string text = (value > 0 ? "+" : "") + (isCurrency ? Currency(value) : value.ToString());
        if (value != 0)
        {
            // Green when the sign matches isPositiveGood: with the default true, -300 is red,
            // while with isPositiveGood false, +10 is red.
            text = ColoredText((value > 0) == isPositiveGood ? GREEN_TEXT_COLOR : RED_TEXT_COLOR, text);
        }
        return inBrackets ? "(" + text + ")" : text;
    }

    /// <summary>
    /// Widened to long so that one body formats both types.
    /// </summary>
    public static string ColoredValue(this int value, bool isCurrency = false, bool inBrackets = false, bool isPositiveGood = true)
    {
        return ColoredValue((long)value, isCurrency, inBrackets, isPositiveGood);
    }

    /// <summary>
    /// With a null or empty label only the value is returned, with no colon; otherwise "cost" and
    /// "$5" with boldLabel give "&lt;b&gt;cost&lt;/b&gt;: $5".
    /// </summary>
    public static string GetLabelAndValue(this string label, string value, bool valueOnNewLine = false, bool boldLabel = false)
    {
        if (string.IsNullOrEmpty(label))
        {
            return value;
        }
        return (boldLabel ? "<b>" + label + "</b>" : label) + ":" + (valueOnNewLine ? "\n" : " ") + value;
    }

    /// <summary>
    /// Every occurrence of "{placeholder}" is replaced; placeholders with no matching name stay in
    /// the text.
    /// </summary>
    public static string ReplacePlaceholders(string text, string placeholder, string value)
    {
        return text.Replace("{" + placeholder + "}", value);
    }

    public static string ReplacePlaceholders(string text, params KeyValuePair<string, string>[] placeholders)
    {
        // Pairs are applied in order, each on the result of the one before, so a value that itself
        // contains "{x}" can be filled by a later pair.
        return placeholders.Aggregate(text, (result, placeholder) => ReplacePlaceholders(result, placeholder.Key, placeholder.Value));
    }

    public static string GetActualValueOnTotalValue(int actualValue, int totalValue)
    {
        return actualValue + "/" + totalValue;
    }

    public static string GetResolutionText(int width, int height)
    {
        return width + " x " + height;
    }

    public static string GetCurrencyCharacter()
    {
        return CURRENCY_LIST[OptionsService.CurrencyId];
    }

    public static string UnkownValue()
    {
        return "???";
    }

    #endregion // FORMATTING

    #region WORDS

    public static string Warning() => GetText("warning");
    public static string Cash() => GetText("cash");
    public static string Item() => GetText("item");
    public static string Employee() => GetText("employee");
    public static string InventorySlots() => GetText("inventorySlots");
    public static string EmployeeSlots() => GetText("employeeSlots");
    public static string CustomerSlots() => GetText("customerSlots");
    public static string NothingHappens() => GetText("nothingHappens");

    public static string InsufficientSomething(string something)
    {
        return ReplacePlaceholders(GetText("insufficientSomething"), "something", something);
    }

    public static string DaysLeft(int days)
    {
        // The singular key is used only for exactly 1; zero and negative counts take the plural
        // key.
        return ReplacePlaceholders(GetText(days == 1 ? "dayLeft" : "daysLeft"), "days", days.ToString());
    }

    public static string GetSkillIncrementPriceText(int price)
    {
        return ReplacePlaceholders(GetText("skillIncrementPrice"), "price", Currency(price));
    }

    #endregion // WORDS

    #region ENCOUNTER EFFECTS

    public static string ConsumeChargesLabel(EmployeeType employeeType, int charges)
    {
        // The employee type's name fills "{emp}" in the label, which is capitalized and bold; the
        // charge count is coloured, with positive green.
        return GetLabelAndValue(ReplacePlaceholders(GetText("employeeCharges"), "emp", employeeType.GetName()).Capitalize(), ColoredValue(charges), false, true);
    }

    public static string CustomerSlotModifier(int percentage, int days)
    {
        return GetModifierLabel(CustomerSlots(), percentage, days, true);
    }

    public static string ItemPriceModifier(int percentage, int days)
    {
        return GetModifierLabel(GetText("itemPrices"), percentage, days, true);
    }

    public static string FakeModifier(int percentage, int days)
    {
        return GetModifierLabel(GetText("fakeItems"), percentage, days, false);
    }

    private static string GetModifierLabel(string label, int percentage, int days, bool isPositiveGood)
    {
        // For example, percentage 20 with the label "item prices" gives "<b>Item prices</b>: +20%
        // (…)" with the +20 green; FakeModifier passes isPositiveGood false, so the same +20 turns
        // red.
        return GetLabelAndValue(label.Capitalize(), ColoredValue(percentage, false, false, isPositiveGood) + "% (" + DaysLeft(days) + ")", false, true);
    }

    #endregion // ENCOUNTER EFFECTS

    #region TRADES AND TASKS

    public static string GetEndTradeWindowTitle(CustomerType customerType)
    {
        // The key is the prefix plus the customer type's suffix, one localized title per type.
        return GetText("endTradeTitle" + KeySuffix(customerType));
    }

    public static string AcceptedOffer(Customer customer, long offer)
    {
        return ReplacePlaceholders(GetText("acceptedOffer" + KeySuffix(customer.Type)), "offer", Currency(offer));
    }

    public static string CompletedTaskTitle(InventoryItemTaskType taskType)
    {
        return GetText("completedTaskTitle" + KeySuffix(taskType));
    }

    ///<summary>
    /// Pawn tasks have no employee, and a returned pawn has already left the inventory
    ///</summary>
    public static string CompletedTaskDescription(InventoryItemTask task, Employee employee, InventoryItem inventoryItem)
    {
        // Missing employee or item fields are filled with empty strings, so their placeholders
        // disappear instead of staying in the text; the cost is always filled.
        return ReplacePlaceholders(GetText("completedTaskDesc" + KeySuffix(task.Type)),
            new KeyValuePair<string, string>("emp", employee != null ? employee.Type.GetName() : ""),
            new KeyValuePair<string, string>("item", inventoryItem != null ? inventoryItem.Item.BaseItem.Name : ""),
            new KeyValuePair<string, string>("condition", inventoryItem != null ? inventoryItem.Item.ItemCondition.GetName() : ""),
            new KeyValuePair<string, string>("estimate", inventoryItem != null ? Currency(inventoryItem.EstimatedPrice) : ""),
            new KeyValuePair<string, string>("cash", Currency(task.Cost)));
    }

    public static string RequestedTaskDescription(Employee employee, InventoryItemTask task)
    {
        // Unlike CompletedTaskDescription, the employee is dereferenced directly, so a null
        // employee throws NullReferenceException; the bold cost line follows after a blank line.
        return ReplacePlaceholders(GetText("requestedTaskDesc" + KeySuffix(task.Type)),
            new KeyValuePair<string, string>("emp", employee.Type.GetName()),
            new KeyValuePair<string, string>("days", task.Life.ToString())) + "\n\n"
            + GetLabelAndValue(GetText("cost").Capitalize(), Currency(task.Cost), false, true);
    }

    public static string ItemEstimateDescription(long estimatedPrice)
    {
        return GetLabelAndValue(GetText("estimatedPrice").Capitalize(), Currency(estimatedPrice), false, true);
    }

    public static string ItemPaidDescription(long paid)
    {
        return GetLabelAndValue(GetText("paid").Capitalize(), Currency(paid), false, true);
    }

    public static string QuickEstimateSuccessDescription(long estimatedPrice, long previousEstimatedPrice, bool identifiedAsFake)
    {
        // The change from the previous estimate is shown in brackets as a coloured currency value:
        // 500 after 400 adds a green "+" and 100 in currency. The fake warning is appended in red
        // only when identifiedAsFake is true.
        return ReplacePlaceholders(GetText("quickEstimateSuccess"), "estimate",
            Currency(estimatedPrice) + " " + ColoredValue(estimatedPrice - previousEstimatedPrice, true, true))
            + (identifiedAsFake ? "\n\n" + ColoredText(RED_TEXT_COLOR, GetText("quickEstimateFake")) : "");
    }

    public static string QuickEstimateFailDescription() => GetText("quickEstimateFail");

    public static string GetStampInfoDescription(StampType stampType)
    {
        return GetText("stampInfo" + KeySuffix(stampType));
    }

    public static string InventorySectionInfoButton() => GetText("inventorySectionInfo");

    #endregion // TRADES AND TASKS

    #region AUCTIONS

    public static string GetAuctionAdTitle(AuctionType auctionType)
    {
        return GetText("startDayAdTitleAuction" + KeySuffix(auctionType));
    }

    public static string GetAuctionDescription(AuctionType auctionType, int itemsNumber, Rarity minimumRarity)
    {
        return ReplacePlaceholders(GetText("auctionDescription" + KeySuffix(auctionType)),
            new KeyValuePair<string, string>("items", itemsNumber.ToString()),
            new KeyValuePair<string, string>("rarity", ColoredText(minimumRarity.GetTextColor(), minimumRarity.GetName())));
    }

    public static string GetAuctionAdDescription(AuctionEvent auctionEvent, bool isFameLevelEnough, FameLevel fameLevelNeeded, Rarity minimumRarity)
    {
        // The red fame requirement line is appended after a blank line only when the player's fame
        // level is not enough.
        return GetAuctionDescription(auctionEvent.AuctionType, auctionEvent.ItemsNumber, minimumRarity)
            + (isFameLevelEnough ? "" : "\n\n" + ColoredText(RED_TEXT_COLOR, GetLabelAndValue(GetText("fameLevelNeeded"), fameLevelNeeded.GetName())));
    }

    public static string GetAuctionDirectorStartingSpeech(AuctionType auctionType, long startingPrice, bool isFake)
    {
        // A fake item selects a separate key by adding "Fake" after the auction type's suffix.
        return ReplacePlaceholders(GetText("auctionDirectorStart" + KeySuffix(auctionType) + (isFake ? "Fake" : "")), "price", Currency(startingPrice));
    }

    public static string GetAuctionDirectorStartingPriceSpeech(long startingPrice)
    {
        return ReplacePlaceholders(GetText("auctionDirectorStartingPrice"), "price", Currency(startingPrice));
    }

    public static string GetAuctionDirectorNewOfferSpeech(string bidder, long currentBid, long nextBid)
    {
        return ReplacePlaceholders(GetText("auctionDirectorNewOffer"),
            new KeyValuePair<string, string>("bidder", bidder),
            new KeyValuePair<string, string>("bid", Currency(currentBid)),
            new KeyValuePair<string, string>("nextBid", Currency(nextBid)));
    }

    public static string AuctionEndedDescription(string winnerName, long pricePaid)
    {
        return ReplacePlaceholders(GetText("auctionEndedDescription"),
            new KeyValuePair<string, string>("winner", winnerName),
            new KeyValuePair<string, string>("price", Currency(pricePaid)));
    }

    public static string GetAuctionSellFakeItemWindowDescription(int reputationChange)
    {
        // The label is the reputation enum's name, and the change is coloured with positive green.
        return GetText("auctionSellFakeDescription") + "\n\n" + GetLabelAndValue(ReputationLevelMethods.GetEnumName(), ColoredValue(reputationChange), false, true);
    }

    #endregion // AUCTIONS

    #region INFO

    public static string GetPlayerSkillsInfoDescription()
    {
        // One label-and-description entry per PlayerSkill member, in the order Enum.GetValues
        // returns them, separated by blank lines; skill names are green.
        return GetText("playerSkillsInfo") + "\n\n" + string.Join("\n\n", Enum.GetValues(typeof(PlayerSkill)).Cast<PlayerSkill>()
            .Select(skill => GetLabelAndValue(ColoredText(GREEN_TEXT_COLOR, skill.GetName()), skill.GetDescription())));
    }

    public static string GetCustomerTraitsInfoDescription()
    {
        // The intro fills "{insight}" with the green INSIGHT skill name, then lists each
        // CustomerSkill in the same format as the player skills.
        return ReplacePlaceholders(GetText("customerTraitsInfo"), "insight", ColoredText(GREEN_TEXT_COLOR, PlayerSkill.INSIGHT.GetName())) + "\n\n"
            + string.Join("\n\n", Enum.GetValues(typeof(CustomerSkill)).Cast<CustomerSkill>()
            .Select(skill => GetLabelAndValue(ColoredText(GREEN_TEXT_COLOR, CustomerSkillMethods.GetName(skill)), CustomerSkillMethods.GetDescription(skill))));
    }

    public static string GetEndGameDescription(EndGameType endGameType, int value)
    {
        // The same value fills both "{cash}" (as currency) and "{days}"; the text chosen for the
        // end-game type decides which placeholder actually appears.
        return ReplacePlaceholders(GetText("endGameDesc" + KeySuffix(endGameType)),
            new KeyValuePair<string, string>("cash", Currency(value)),
            new KeyValuePair<string, string>("days", value.ToString()));
    }

    #endregion // INFO
}
