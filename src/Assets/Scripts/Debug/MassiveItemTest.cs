/*
 * A debug harness that, when go is set, generates numberOfIterations items for every fame level
 * and logs statistics about them. For each item it tallies counterfeits, age band, rarity, price
 * range, special features and base-item id. It also builds a seller customer holding the item to
 * collect estimated prices. Each level ends with two logs: a labelled report and the same figures
 * as bare values, one per line. PriceRangeMethods maps a price to the first range whose threshold
 * covers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveItemTest : MonoBehaviour
{
	/// <summary>
	/// Items generated per fame level. This is also the denominator of every count percentage in
	/// the report.
	/// </summary>
	public int numberOfIterations = 1000;
	private int numberOfRealItem;
	/// <summary>
	/// Start does nothing unless this is set.
	/// </summary>
	public bool go;

	private void Start()
	{
		if (!go)
		{
			return;
		}

		// Milliseconds from the system tick counter, used for the total runtime logged at the end.
		int startTime = Environment.TickCount;
		FameLevel[] levels = (FameLevel[])Enum.GetValues(typeof(FameLevel));
		foreach (FameLevel fameLevel in levels)
		{
			// Counters and dictionaries are rebuilt for each level, so results never mix between
			// levels.
			numberOfRealItem = this.numberOfIterations;
			int iterationNumber = 0;
			int counterfeitItemCount = 0;
			int modernItemCount = 0;
			int oldItemCount = 0;
			int renaissanceItemCount = 0;
			int medievalItemCount = 0;
			int ancientItemCount = 0;
			var totalMoneyByRarity = new Dictionary<Rarity, long>();
			var rarityCountDictionary = new Dictionary<Rarity, int>();
			var totalRangeDictionary = new Dictionary<PriceRange, int>();

			// Every rarity and price range gets a zero entry up front. The increments below can
			// then read the key, and zero counts still appear in the report.
			Rarity[] allRarities = (Rarity[])Enum.GetValues(typeof(Rarity));
			foreach (Rarity r in allRarities)
			{
				rarityCountDictionary[r] = 0;
				totalMoneyByRarity[r] = 0;
			}
			var priceRangeValues = (PriceRange[])Enum.GetValues(typeof(PriceRange));
			foreach (PriceRange pr in priceRangeValues)
			{
				totalRangeDictionary[pr] = 0;
			}
			long minPrice = 0;
			string minPriceItemDescription = "";
			long maxPrice = 0;
			string maxPriceItemDescription = "";
			long totalItemPrice = 0;
			// Keys 0, 1 and 2 count items with neither, one, or both of personality and context.
			var specialFeaturesItemDictionary = new Dictionary<int, int>() { { 0, 0 }, { 1, 0 }, { 2, 0 } };
			var itemOccurrenciesByItemId = new Dictionary<int, int>();
			long totalCustomerPrice = 0;
			// 0 in the min fields means no value yet, so the first item always sets them.
			long minCustomerPrice = 0;
			long maxCustomerPrice = 0;
			while (iterationNumber < this.numberOfIterations)
			{
				// A null item aborts the whole run with an exception.
				Item testItem = ItemGeneratorService.GenerateNewItem(fameLevel, 0);
				if (testItem == null)
				{
					throw new UnityException("Porcoddue test con un item null!");
				}
				iterationNumber++;

				if (testItem.Fake)
				{
					counterfeitItemCount++;
					numberOfRealItem--;
				}

				// Bands are checked newest first, so each item lands in exactly one. For example,
				// 1750 fails the modern test and counts as old.
				if (testItem.ProductionYear >= TestUtils.MODERN_ITEM_THRESHOLD)
				{
					modernItemCount++;
				}
				else if (testItem.ProductionYear >= TestUtils.OLD_ITEM_THRESHOLD)
				{
					oldItemCount++;
				}
				else if (testItem.ProductionYear >= TestUtils.RENAISSANCE_ITEM_THRESHOLD)
				{
					renaissanceItemCount++;
				}
				else if (testItem.ProductionYear >= TestUtils.MEDIEVAL_ITEM_THRESHOLD)
				{
					medievalItemCount++;
				}
				else
				{
					ancientItemCount++;
				}

				// Rarity and its price total use FinalRarity, so the per-rarity average below is
				// price sum over count.
				rarityCountDictionary[testItem.FinalRarity] = rarityCountDictionary[testItem.FinalRarity] + 1;
				totalMoneyByRarity[testItem.FinalRarity] = totalMoneyByRarity[testItem.FinalRarity] + testItem.FinalPrice;

				// Counts the item in the first range whose upper bound is at or above its price.
				PriceRange itemPriceRange = PriceRangeMethods.GetPriceRange(testItem.FinalPrice);
				totalRangeDictionary[itemPriceRange] = totalRangeDictionary[itemPriceRange] + 1;

				int count_specialFeatures = 0;
				if (testItem.HasPersonality && testItem.HasContext)
				{
					count_specialFeatures = 2;
				}
				else if (testItem.HasPersonality || testItem.HasContext)
				{
					count_specialFeatures = 1;
				}
				specialFeaturesItemDictionary[count_specialFeatures] += 1;

				totalItemPrice += testItem.FinalPrice;

				// Stores the item's text as well, so the report can show which item set each
				// extreme.
				if (minPrice == 0 || testItem.FinalPrice < minPrice)
				{
					minPrice = testItem.FinalPrice;
					minPriceItemDescription = testItem.ToString();
				}
				if (testItem.FinalPrice > maxPrice)
				{
					maxPrice = testItem.FinalPrice;
					maxPriceItemDescription = testItem.ToString();
				}

				// Gets this item's estimated price from a seller customer at normal difficulty.
				// Its sum and extremes are compared with item prices in the report.
				Customer customer = CustomerGeneratorService.GenerateNewCustomer(fameLevel, null, 0, false, CustomerType.SELLER);
				customer.InventoryItem = new InventoryItem(testItem);
				CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customer, DifficultyLevel.NORMAL, 0);

				totalCustomerPrice += customer.EstimatedPrice;

				if (minCustomerPrice == 0 || customer.EstimatedPrice < minCustomerPrice)
				{
					minCustomerPrice = customer.EstimatedPrice;
				}
				if (customer.EstimatedPrice > maxCustomerPrice)
				{
					maxCustomerPrice = customer.EstimatedPrice;
				}

				// Counts how often each base item is drawn.
				if (itemOccurrenciesByItemId.ContainsKey(testItem.BaseItem.Id))
				{
					itemOccurrenciesByItemId[testItem.BaseItem.Id] += 1;
				}
				else
				{
					itemOccurrenciesByItemId[testItem.BaseItem.Id] = 1;
				}
			}

			string result = "Generated " + iterationNumber + " items for progressionLevel " + fameLevel.ToString() + " (" + (int)fameLevel + ")!\n\n";
			result += "counterfeitItemCount " + counterfeitItemCount + " - ( " + TestUtils.GetPercentageString(counterfeitItemCount, this.numberOfIterations) + ")\n\n";

			result += "modernItemCount " + modernItemCount + " - ( " + TestUtils.GetPercentageString(modernItemCount, this.numberOfIterations) + " )\n";

			result += "oldItemCount " + oldItemCount + " - ( " + TestUtils.GetPercentageString(oldItemCount, this.numberOfIterations) + " )\n";

			result += "renaissanceItemCount " + renaissanceItemCount + " - ( " + TestUtils.GetPercentageString(renaissanceItemCount, this.numberOfIterations) + " )\n";

			result += "medievalItemCount " + medievalItemCount + " - ( " + TestUtils.GetPercentageString(medievalItemCount, this.numberOfIterations) + " )\n";

			result += "ancientItemCount " + ancientItemCount + " - ( " + TestUtils.GetPercentageString(ancientItemCount, this.numberOfIterations) + " )\n\n";

			// Per-rarity averages use GetAverageString, which yields 0 for a rarity never drawn
			// because both sum and count are 0.
			foreach (KeyValuePair<Rarity, int> entry in rarityCountDictionary)
			{
				result += "" + entry.Key.ToString() + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, this.numberOfIterations) + " )" +
					" - averagePrice " + TestUtils.GetAverageString(totalMoneyByRarity[entry.Key], entry.Value) + "\n";
			}
			result += "\n";

			foreach (KeyValuePair<PriceRange, int> entry in totalRangeDictionary)
			{
				result += "" + entry.Key.ToString() + "ItemCount " + entry.Value + " - ( " + TestUtils.GetPercentageString(entry.Value, this.numberOfIterations) + " )" +
					"\n";
			}
			result += "\n";

			foreach (KeyValuePair<int, int> pair in specialFeaturesItemDictionary)
			{
				result += "" + pair.Key.ToString() + "SpecialFeaturesItemCount " + pair.Value + " - ( " + TestUtils.GetPercentageString(pair.Value, this.numberOfIterations) + " )\n";
			}
			result += "\n";

			result = result + "minimumPrice " + minPrice + "\n";
			result = result + "minimumPriceItemDescription " + minPriceItemDescription + "\n";
			result = result + "maximumPrice " + maxPrice + "\n";
			result = result + "maximumPriceItemDescription " + maxPriceItemDescription + "\n";
			// Averages divide by iterationNumber, which equals numberOfIterations once the loop
			// ends.
			result = result + "averagePrice " + TestUtils.GetAverage(totalItemPrice, iterationNumber, true) + "\n";
			result = result + "customerMinimumEstimatedPrice " + minCustomerPrice + "\n";
			result = result + "customerMaximumEstimatedPrice " + maxCustomerPrice + "\n";
			result = result + "customerAverageEstimatedPrice " + TestUtils.GetAverage(totalCustomerPrice, iterationNumber, true) + "\n";
			// Customer estimates as a percentage of item prices: totals of 900000 against 1000000
			// give 90%.
			result = result + "averageDifference " + TestUtils.GetPercentageString(totalCustomerPrice, totalItemPrice) + "\n";

			// Ordered by occurrence count, most-drawn base items first.
			var sortedOccurrencies = itemOccurrenciesByItemId.OrderByDescending(entry => entry.Value).ToDictionary(t => t.Key, t => t.Value);
			result = result + "occurrenciesPerItem " + sortedOccurrencies.DictionaryToString() + "\n";
			Debug.Log(result);

			// The same figures as the report, in the same order, without labels.
			string clipBoardData = "" + counterfeitItemCount + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(counterfeitItemCount, this.numberOfIterations) + "\n";
			clipBoardData = clipBoardData + "" + modernItemCount + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(modernItemCount, this.numberOfIterations) + "\n";
			clipBoardData = clipBoardData + "" + oldItemCount + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(oldItemCount, this.numberOfIterations) + "\n";
			clipBoardData = clipBoardData + "" + renaissanceItemCount + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(renaissanceItemCount, this.numberOfIterations) + "\n";
			clipBoardData = clipBoardData + "" + medievalItemCount + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(medievalItemCount, this.numberOfIterations) + "\n";
			clipBoardData = clipBoardData + "" + ancientItemCount + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(ancientItemCount, this.numberOfIterations) + "\n";

			foreach (KeyValuePair<Rarity, int> entry in rarityCountDictionary)
			{
				clipBoardData = clipBoardData + "" + entry.Value + "\n";
				clipBoardData = clipBoardData + TestUtils.GetPercentageString(entry.Value, this.numberOfIterations) + "\n";
				clipBoardData = clipBoardData + TestUtils.GetAverageString(totalMoneyByRarity[entry.Key], entry.Value) + "\n";
			}

			foreach (KeyValuePair<PriceRange, int> entry in totalRangeDictionary)
			{
				clipBoardData = clipBoardData + "" + entry.Value + "\n";
				clipBoardData = clipBoardData + TestUtils.GetPercentageString(entry.Value, this.numberOfIterations) + "\n";
			}

			foreach (KeyValuePair<int, int> pair in specialFeaturesItemDictionary)
			{
				clipBoardData = clipBoardData + "" + pair.Value + "\n";
				clipBoardData = clipBoardData + TestUtils.GetPercentageString(pair.Value, this.numberOfIterations) + "\n";
			}

			clipBoardData = clipBoardData + "" + minPrice + "\n";
			clipBoardData = clipBoardData + "" + maxPrice + "\n";
			clipBoardData = clipBoardData + TestUtils.GetAverage(totalItemPrice, iterationNumber, true) + "\n";
			clipBoardData = clipBoardData + "" + minCustomerPrice + "\n";
			clipBoardData = clipBoardData + "" + maxCustomerPrice + "\n";
			clipBoardData = clipBoardData + TestUtils.GetAverage(totalCustomerPrice, iterationNumber, true) + "\n";
			clipBoardData = clipBoardData + TestUtils.GetPercentageString(totalCustomerPrice, totalItemPrice) + "\n";
			Debug.Log(clipBoardData);
		}

		// Covers every fame level together.
		Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
	}

}

public static class PriceRangeMethods
{
	/// <summary>
	/// Upper bound of each range, treated as inclusive by GetPriceRange. The last case returns
	/// Int64.MaxValue, so every price fits somewhere. An unknown value logs an error and returns 0.
	/// </summary>
	public static long GetThresholdValue(this PriceRange priceRange)
	{
		switch (priceRange)
		{
			case PriceRange.ONE_THOUSAND:
				return 1000;
			case PriceRange.FIVE_THOUSAND:
				return 5000;
			case PriceRange.TEN_THOUSAND:
				return 10000;
			case PriceRange.FIFTY_THOUSAND:
				return 50000;
			case PriceRange.ONE_HUNDRED_THOUSAND:
				return 100000;
			case PriceRange.FIVE_HUNDRED_THOUSAND:
				return 500000;
			case PriceRange.ONE_MILLION:
				return 1000000;
			case PriceRange.FIVE_MILLION:
				return 5000000;
			case PriceRange.TEN_MILLION:
				return 10000000;
			case PriceRange.PORCODDUE_MILLION:
				return Int64.MaxValue;
			default:
				Debug.LogError("GetThresholdValue of an unknown PriceRange " + priceRange.ToString());
				return 0;
		}
	}
	/// <summary>
	/// Casts 0, 1, 2 and so on to PriceRange, so it relies on the enum's values being consecutive
	/// from zero and ordered by rising threshold. It returns the first range whose bound is at or
	/// above the price. For example, 7500 passes 5000 and lands in TEN_THOUSAND.
	/// </summary>
	public static PriceRange GetPriceRange(long itemPrice)
	{
		for (int i = 0; i < Enum.GetValues(typeof(PriceRange)).Length; i++)
		{
			if (itemPrice <= ((PriceRange)i).GetThresholdValue())
			{
				return (PriceRange)i;
			}
		}
		// Reached only if no threshold covers the price.
		Debug.LogError("GetPriceRange could not get PriceRange for price " + itemPrice);
		return PriceRange.PORCODDUE_MILLION;
	}
}
