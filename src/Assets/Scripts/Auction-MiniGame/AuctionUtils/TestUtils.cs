/*
 * Number helpers for the debug reports, year bands for sorting items by age, and builders for test
 * items with a chosen price and rarity.
 */
using System;
using UnityEngine;

public static class TestUtils
{
	/// <summary>
	/// Lower year bounds, checked from newest down. Anything below the last one counts as ancient.
	/// </summary>
	public const int MODERN_ITEM_THRESHOLD = 1900;
	public const int OLD_ITEM_THRESHOLD = 1600;
	public const int RENAISSANCE_ITEM_THRESHOLD = 1300;
	public const int MEDIEVAL_ITEM_THRESHOLD = 1000;

	/// <summary>
	/// Unlike GetAverage, this rounds by default.
	/// </summary>
	public static string GetAverageString(long totalSumOfOccurrencies, int totalNumberOfEntries, bool rounded = true)
	{
		return GetAverage(totalSumOfOccurrencies, totalNumberOfEntries, rounded) + "";
	}
	/// <summary>
	/// With zero entries it returns 0 only when the sum is also 0, and throws otherwise. Rounding
	/// uses Mathf.Round, which sends halves to the even number: 5/2 gives 2 and 7/2 gives 4.
	/// </summary>
	public static float GetAverage(long sumOfValues, int totalNumberOfEntries, bool rounded = false)
	{
		if (totalNumberOfEntries == 0)
		{
			if (sumOfValues != 0)
			{
				throw new UnityException("Average error");
			}

			return 0;
		}
		if (rounded)
		{
			return Mathf.Round(sumOfValues / (float)totalNumberOfEntries);
		}
		return (float)sumOfValues / totalNumberOfEntries;
	}

	/// <summary>
	/// Keeps two decimals: 1 of 3 gives 33.33%.
	/// </summary>
	public static string GetPercentageString(long value, long totalValue)
	{
		return Math.Round(GetPercentage(value, totalValue), 2) + "%";
	}

	public static float GetPercentage(long value, long totalValue)
	{
		return (float)value / totalValue * 100;
	}

	public static Item GetTestItem(long finalPrice, Rarity rarity)
	{
		Item testItem = new Item();
		BaseItem baseItem = new BaseItem();
		baseItem.Rarity = rarity;
		testItem.BaseItem = baseItem;
		// The year range spans the last hundred years, and the production year is the current one.
		testItem.BaseItem.YearMax = DateTime.Now.Year;
		testItem.BaseItem.YearMin = DateTime.Now.Year - 100;
		testItem.ProductionYear = DateTime.Now.Year;
		// A price of 0 leaves ForcedPrice unset.
		if (finalPrice != 0)
		{
			testItem.ForcedPrice = finalPrice;
		}
		return testItem;
	}

	public static InventoryItem GetTestInventoryItem(long finalPrice, Rarity rarity)
	{
		return new InventoryItem(GetTestItem(finalPrice, rarity));
	}
}
