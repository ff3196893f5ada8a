/*
 * Records game statistics per GameStatType in one serialized dictionary of GameStatValues,
 * creating entries on first use. Public actions such as payments, earnings, sales, purchases and
 * completed tasks all funnel into the private Increase or CheckAndIncrementMaximumValue. Those
 * update the entry and then raise an event with the same arguments. EndDayResetStats is what
 * clears daily totals and, when Utils marks the end of a week or month, the longer periods. The
 * text methods read period totals back into labeled, localized lines, and ToJson serializes the
 * dictionary.
 */
using System;
using Localization;
using UnityEngine;

[Serializable]
public class GameStats {

	[SerializeField]
	private GameStatSerializableDictionary stats = new GameStatSerializableDictionary();
	
	/// <summary>
	/// Lazily adds a zeroed entry for a missing key, so every read or write works without prior
	/// setup. As a side effect, merely reading a stat (as the text methods do) adds it to the
	/// dictionary and to the JSON.
	/// </summary>
	private GameStatValues GetStats(GameStatType statType) {
		if (!stats.ContainsKey(statType)) {
			stats[statType] = new GameStatValues();
		}
		return stats[statType];
	}

	/// <summary>
	/// Clears daily totals on every call, and weekly or monthly totals only when Utils reports that
	/// the given day ends a week or month. Game totals are not reset here.
	/// </summary>
	public void EndDayResetStats (int day) {
		// GetStats does not insert here because each key already exists, so the loop does not
		// modify the collection it enumerates. Adding a stat to the dictionary inside these loops
		// would break enumeration.
		foreach (GameStatType gameStatType in stats.Keys) {
			GetStats(gameStatType).ResetDaily();
		}
		// The weekly and monthly checks are independent, so a day that ends both a week and a
		// month clears both.
		if (Utils.IsLastDayOfWeek(day)) {
			foreach (GameStatType gameStatType in stats.Keys) {
				GetStats(gameStatType).ResetWeekly();
			}
		}
		if (Utils.IsLastDayOfMonth(day)) {
			foreach (GameStatType gameStatType in stats.Keys) {
				GetStats(gameStatType).ResetMonthly();
			}
		}
	}

	/// <summary>
	/// Listeners receive every increment, including the BALANCE entries, so one payment raises this
	/// event twice.
	/// </summary>
	public delegate void IncreaseStatsCallback(GameStatType gameStatType, long value);
	public event IncreaseStatsCallback OnIncreaseStats;
	/// <summary>
	/// Every counter change funnels through here, keeping the dictionary update and the event
	/// together. The event is raised after the value changes, so listeners see the new totals.
	/// </summary>
	private void Increase(GameStatType gameStatType, long value) {
		GetStats(gameStatType).Increase(value);
		if (OnIncreaseStats != null) {
			OnIncreaseStats(gameStatType, value);
		}
	}

	public delegate void CheckAndIncrementMaximumValueStatsCallback(GameStatType gameStatType, long value);
	public event CheckAndIncrementMaximumValueStatsCallback OnCheckAndIncrementMaximumValueStats;
	/// <summary>
	/// The event fires with the candidate value whether or not any maximum actually changed.
	/// </summary>
	private void CheckAndIncrementMaximumValue(GameStatType gameStatType, long value) {
		GetStats(gameStatType).CheckAndIncrementMaximumValue(value);
		if (OnCheckAndIncrementMaximumValueStats != null) {
			OnCheckAndIncrementMaximumValueStats(gameStatType, value);
		}
	}

	/// <summary>
	/// Records the category expense, then the balance. PayForItem(100) adds 100 to EXPENSES_ITEM
	/// and -100 to BALANCE, raising OnIncreaseStats with (EXPENSES_ITEM, 100) and then (BALANCE,
	/// -100).
	/// </summary>
	public void PayForItem(long value) {
		Increase(GameStatType.EXPENSES_ITEM, value);
		Pay(value);
	}

	public void PayForShop(long value) {
		Increase(GameStatType.EXPENSES_SHOP, value);
		Pay(value);
	}

	public void PayForSkill(long value) {
		Increase(GameStatType.EXPENSES_SKILL, value);
		Pay(value);
	}

	public void PayForEncounters(long value) {
		Increase(GameStatType.EXPENSES_ENCOUNTER, value);
		Pay(value);
	}

	public void PayForBank(long value) {
		Increase(GameStatType.EXPENSES_BANK, value);
		Pay(value);
	}

	/// <summary>
	/// Expenses are stored as positive amounts while BALANCE takes the negated value, so BALANCE
	/// ends as earnings minus expenses across every category.
	/// </summary>
	private void Pay(long value) {
		Increase(GameStatType.BALANCE, -value);
	}

	/// <summary>
	/// Mirrors the Pay methods: the category gains the amount and BALANCE rises by the same amount.
	/// </summary>
	public void EarnFromItem(long value) {
		Increase(GameStatType.EARNINGS_ITEM, value);
		Earn(value);
	}

	public void EarnFromShop(long value) {
		Increase(GameStatType.EARNINGS_SHOP, value);
		Earn(value);
	}

	public void EarnFromEncounters(long value) {
		Increase(GameStatType.EARNINGS_ENCOUNTER, value);
		Earn(value);
	}

	public void EarnFromBank(long value) {
		Increase(GameStatType.EARNINGS_BANK, value);
		Earn(value);
	}

	/// <summary>
	/// Positive counterpart of Pay; together they are the only writers of BALANCE shown here.
	/// </summary>
	private void Earn(long value) {
		Increase(GameStatType.BALANCE, value);
	}

	/// <summary>
	/// Counts the sale and offers the item's Earned amount as a new highest sale price. It counts
	/// the item as an identified fake if flagged, then counts it under its final rarity before
	/// notifying listeners.
	/// </summary>
	public void SellItem (InventoryItem inventoryItem) {
		Increase(GameStatType.ITEMS_SOLD, 1);
		// Only the highest Earned value per period is kept, not a sum.
		CheckAndIncrementMaximumValue(GameStatType.ITEMS_SOLD_MAX_PRICE, inventoryItem.Earned);
		// Counted in addition to the rarity counter, not instead of it.
		if (inventoryItem.IdentifiedAsFake) {
			Increase(GameStatType.ITEMS_SOLD_FAKE_IDENTIFIED, 1);
		}
		// Each rarity maps to its own counter. An unlisted rarity is only logged, while the total,
		// the maximum and OnItemSold still happen.
		switch (inventoryItem.Item.FinalRarity) {
			case Rarity.COMMON:
				Increase(GameStatType.ITEMS_SOLD_COMMON, 1);
			break;
			case Rarity.UNCOMMON:
				Increase(GameStatType.ITEMS_SOLD_UNCOMMON, 1);
			break;
			case Rarity.RARE:
				Increase(GameStatType.ITEMS_SOLD_RARE, 1);
			break;
			case Rarity.EPIC:
				Increase(GameStatType.ITEMS_SOLD_EPIC, 1);
			break;
			case Rarity.LEGENDARY:
				Increase(GameStatType.ITEMS_SOLD_LEGENDARY, 1);
			break;
			case Rarity.MYTHIC:
				Increase(GameStatType.ITEMS_SOLD_MYTHIC, 1);
			break;
			default:
				Debug.LogError("IncrementItemsSold does not know what to do with rarity " + inventoryItem.Item.FinalRarity);
			break;
		}
		// Raised last, so listeners see every sale counter already updated.
		if (OnItemSold != null) {
			OnItemSold(inventoryItem);
		}
	}

	public delegate void ItemSoldCallback(InventoryItem inventoryItem);
	public event ItemSoldCallback OnItemSold;
	
	/// <summary>
	/// Same steps as SellItem but with the item's Paid amount for the highest purchase price and
	/// the ITEMS_BOUGHT counters.
	/// </summary>
	public void PurchaseItem (InventoryItem inventoryItem) {
		Increase(GameStatType.ITEMS_BOUGHT, 1);
		CheckAndIncrementMaximumValue(GameStatType.ITEMS_BOUGHT_MAX_PRICE, inventoryItem.Paid);
		if (inventoryItem.IdentifiedAsFake) {
			Increase(GameStatType.ITEMS_BOUGHT_FAKE_IDENTIFIED, 1);
		}
		switch (inventoryItem.Item.FinalRarity) {
			case Rarity.COMMON:
				Increase(GameStatType.ITEMS_BOUGHT_COMMON, 1);
			break;
			case Rarity.UNCOMMON:
				Increase(GameStatType.ITEMS_BOUGHT_UNCOMMON, 1);
			break;
			case Rarity.RARE:
				Increase(GameStatType.ITEMS_BOUGHT_RARE, 1);
			break;
			case Rarity.EPIC:
				Increase(GameStatType.ITEMS_BOUGHT_EPIC, 1);
			break;
			case Rarity.LEGENDARY:
				Increase(GameStatType.ITEMS_BOUGHT_LEGENDARY, 1);
			break;
			case Rarity.MYTHIC:
				Increase(GameStatType.ITEMS_BOUGHT_MYTHIC, 1);
			break;
			default:
				Debug.LogError("IncrementItemsBought does not know what to do with rarity " + inventoryItem.Item.FinalRarity);
			break;
		}
		// Raised after all purchase counters are updated, even when the rarity was not handled.
		if (OnItemPurchased != null) {
			OnItemPurchased(inventoryItem);
		}
	}

	public delegate void ItemPurchasedCallback (InventoryItem inventoryItem);

	public event ItemPurchasedCallback OnItemPurchased;
	
	/// <summary>
	/// Adds the given count rather than 1, widened to long.
	/// </summary>
	public void IncrementPeople (int value) {
		Increase(GameStatType.TOTAL_PEOPLE, value);
	}
	
	public void IncrementDeals () {
		Increase(GameStatType.DEALS, 1);
	}

	public void IncrementNoDeals () {
		Increase(GameStatType.NO_DEALS, 1);
	}

	/// <summary>
	/// Several task types share a counter: ESTIMATE and ESTIMATE_WITH_TREASURE both count as
	/// estimate tasks, and PAWN_RETURN and PAWN_ESCAPE as pawn tasks. Other types are only logged
	/// and count nothing.
	/// </summary>
	public void IncrementCompletedTask (InventoryItemTaskType inventoryItemTaskType) {
		switch (inventoryItemTaskType) {
			case InventoryItemTaskType.RESTORE:
				Increase(GameStatType.RESTORE_TASKS_COMPLETED, 1);
				break;
			case InventoryItemTaskType.ESTIMATE:
			case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
				Increase(GameStatType.ESTIMATE_TASKS_COMPLETED, 1);
				break;
			case InventoryItemTaskType.FORGE:
				Increase(GameStatType.FORGER_TASKS_COMPLETED, 1);
				break;
			case InventoryItemTaskType.PAWN_RETURN:
			case InventoryItemTaskType.PAWN_ESCAPE:
				Increase(GameStatType.PAWN_TASKS_COMPLETED, 1);
				break;
			default:
				Debug.LogError("InventoryItemTaskType " + inventoryItemTaskType + " not handled in IncrementCompletedTask");
				break;
		}
	}

	/// <summary>
	/// Adds the number of charges used, so one call can count several completed tasks.
	/// </summary>
	public void IncrementExpertQuickEstimate(int numberOfCharges) {
		Increase(GameStatType.EXPERT_QUICK_TASKS_COMPLETED, numberOfCharges);
	}

	public void IncrementBrainwasherBrainwash(int numberOfCharges) {
		Increase(GameStatType.BRAINWASHER_TASKS_COMPLETED, numberOfCharges);
	}

	/// <summary>
	/// Hiring and firing are separate counters; neither adjusts the other.
	/// </summary>
	public void HireEmployee() {
		Increase(GameStatType.EMPLOYEE_HIRED, 1);
	}

	public void FireEmployee() {
		Increase(GameStatType.EMPLOYEE_FIRED, 1);
	}

	public void EncounterCompleted () {
		Increase(GameStatType.ENCOUNTERS, 1);
	}

	/// <summary>
	/// Each auction type has its own completion counter; unhandled types are logged and not
	/// counted.
	/// </summary>
	public void AuctionCompleted(AuctionType auctionType) {
		switch(auctionType) {
			case AuctionType.BUY:
				Increase(GameStatType.AUCTION_BUY_COMPLETED, 1);
				break;
			case AuctionType.STORAGE:
				Increase(GameStatType.AUCTION_STORAGE_COMPLETED, 1);
				break;
			case AuctionType.SELL:
				Increase(GameStatType.AUCTION_SELL_COMPLETED, 1);
				break;
			default:
				Debug.LogError("AuctionType " + auctionType + " not managed in AuctionCompleted");
				break;
		}
	}

	/// <summary>
	/// Builds the daily summary: the colored BALANCE line, a blank line, then earnings and
	/// expenses, then counts of people, items sold and items bought, one per line. The BALANCE line
	/// reflects every category, including shop and bank amounts not listed separately.
	/// </summary>
	public string DailyStatsText () {
		// Money stats go through the LocalizationManager's currency formatting while counts use
		// plain ToString, so moving a stat between the groups changes how it is displayed.
		return

		TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE),
		TextService.ColoredValue(GetStats(GameStatType.BALANCE).DailyTotal, true, false, true), false, true) + "\n\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ITEM).DailyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ENCOUNTER).DailyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ITEM).DailyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SHOP).DailyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SKILL).DailyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ENCOUNTER).DailyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), GetStats(GameStatType.TOTAL_PEOPLE).DailyTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), GetStats(GameStatType.ITEMS_SOLD).DailyTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), GetStats(GameStatType.ITEMS_BOUGHT).DailyTotal.ToString(), false, true);
	}

	/// <summary>
	/// Same layout as DailyStatsText but reading the weekly totals.
	/// </summary>
	public string WeeklyStatsText () {
		return

		TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE),
		TextService.ColoredValue(GetStats(GameStatType.BALANCE).WeeklyTotal, true, false, true), false, true) + "\n\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ITEM).WeeklyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ENCOUNTER).WeeklyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ITEM).WeeklyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SHOP).WeeklyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SKILL).WeeklyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ENCOUNTER).WeeklyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), GetStats(GameStatType.TOTAL_PEOPLE).WeeklyTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), GetStats(GameStatType.ITEMS_SOLD).WeeklyTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), GetStats(GameStatType.ITEMS_BOUGHT).WeeklyTotal.ToString(), false, true);
	}

	/// <summary>
	/// Same layout as DailyStatsText but reading the monthly totals.
	/// </summary>
	public string MonthlyStatsText () {
		return

		TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE),
		TextService.ColoredValue(GetStats(GameStatType.BALANCE).MonthlyTotal, true, false, true), false, true) + "\n\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ITEM).MonthlyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ENCOUNTER).MonthlyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ITEM).MonthlyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SHOP).MonthlyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SKILL).MonthlyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ENCOUNTER).MonthlyTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), GetStats(GameStatType.TOTAL_PEOPLE).MonthlyTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), GetStats(GameStatType.ITEMS_SOLD).MonthlyTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), GetStats(GameStatType.ITEMS_BOUGHT).MonthlyTotal.ToString(), false, true);
	}

	/// <summary>
	/// Whole-game totals in the daily layout, followed by two blocks, separated by blank lines, of
	/// sold and bought counts per rarity, labeled by GetName's rarity branch.
	/// </summary>
	public string GameStatsText () {
		return

		TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.BALANCE),
		TextService.ColoredValue(GetStats(GameStatType.BALANCE).GameTotal, true, false, true), false, true) + "\n\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ITEM).GameTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EARNINGS_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EARNINGS_ENCOUNTER).GameTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ITEM),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ITEM).GameTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SHOP),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SHOP).GameTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_SKILL),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_SKILL).GameTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.EXPENSES_ENCOUNTER),
		MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(GetStats(GameStatType.EXPENSES_ENCOUNTER).GameTotal), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.TOTAL_PEOPLE), GetStats(GameStatType.TOTAL_PEOPLE).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD), GetStats(GameStatType.ITEMS_SOLD).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT), GetStats(GameStatType.ITEMS_BOUGHT).GameTotal.ToString(), false, true) + "\n\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_COMMON), GetStats(GameStatType.ITEMS_SOLD_COMMON).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_UNCOMMON), GetStats(GameStatType.ITEMS_SOLD_UNCOMMON).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_RARE), GetStats(GameStatType.ITEMS_SOLD_RARE).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_EPIC), GetStats(GameStatType.ITEMS_SOLD_EPIC).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_LEGENDARY), GetStats(GameStatType.ITEMS_SOLD_LEGENDARY).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_SOLD_MYTHIC), GetStats(GameStatType.ITEMS_SOLD_MYTHIC).GameTotal.ToString(), false, true) + "\n\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_COMMON), GetStats(GameStatType.ITEMS_BOUGHT_COMMON).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_UNCOMMON), GetStats(GameStatType.ITEMS_BOUGHT_UNCOMMON).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_RARE), GetStats(GameStatType.ITEMS_BOUGHT_RARE).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_EPIC), GetStats(GameStatType.ITEMS_BOUGHT_EPIC).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_LEGENDARY), GetStats(GameStatType.ITEMS_BOUGHT_LEGENDARY).GameTotal.ToString(), false, true) + "\n"
		+ TextService.GetLabelAndValue(GameStatTypeMethods.GetName(GameStatType.ITEMS_BOUGHT_MYTHIC), GetStats(GameStatType.ITEMS_BOUGHT_MYTHIC).GameTotal.ToString(), false, true);
	}

	/// <summary>
	/// Lists every stored stat with its four totals, one per line; only stats already in the
	/// dictionary appear.
	/// </summary>
	public override string ToString () {
		string dictionaryAsString = "";
		// Reads through GetStats on existing keys, so no entry is added during enumeration.
		foreach (GameStatType gameStatType in stats.Keys) {
			dictionaryAsString = dictionaryAsString + gameStatType + " - " + GetStats(gameStatType).ToString() + "\n";
		}
		return "[GameStats: \n" + dictionaryAsString + "]";
	}

	/// <summary>
	/// Serializes through Unity's JsonUtility, which writes serialized fields such as the stats
	/// dictionary. Any exception is logged and null is returned, which callers must handle.
	/// </summary>
	public string ToJson() {
		try {
			return JsonUtility.ToJson(this);
		}
		catch (Exception ex) {
			Debug.LogException(ex);
		}
		return null;
	}
}
