/*
 * Accumulates stats across games. It keeps per-type counters in a serializable dictionary, game
 * start, win and loss counts, the ids of every base item bought, and two capped rankings of the
 * highest-paid purchases and highest-earning sales. Lookups through GetStats create a zero entry
 * for unseen stat types, so the dictionary grows whenever a stat is read or written. ToJson
 * serializes the whole object with JsonUtility and returns null after logging if that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class LifetimeStats
{
	[SerializeField]
	private LifetimeStatSerializableDictionary stats = new LifetimeStatSerializableDictionary();
	[SerializeField]
	private int numberOfGamesStarted;
	[SerializeField]
	private int numberOfGamesLost;
	[SerializeField]
	private int numberOfGamesWon;
	[SerializeField]
	private List<int> unlockedBaseItemList = new List<int>();
	[SerializeField]
	private List<InventoryItem> trophyHallPurchased = new List<InventoryItem>();
	[SerializeField]
	private List<InventoryItem> trophyHallSold = new List<InventoryItem>();

	public int NumberOfGamesStarted => numberOfGamesStarted;

	public int NumberOfGamesLost => numberOfGamesLost;

	public int NumberOfGamesWon => numberOfGamesWon;

	public List<int> UnlockedBaseItemList => unlockedBaseItemList;

	/// <summary>
	/// A missing key is inserted with 0 before the value is returned, so even reading a stat adds
	/// it to the dictionary.
	/// </summary>
	private long GetStats(GameStatType statType)
	{
		if (!stats.ContainsKey(statType))
		{
			stats[statType] = 0L;
		}
		return stats[statType];
	}

	public void Increase(GameStatType gameStatType, long value)
	{
		long currentValue = GetStats(gameStatType);
		this.stats[gameStatType] = currentValue + value;
	}

	/// <summary>
	/// Keeps the larger of the stored value and the new one. Because unseen stats start at 0, a
	/// negative newValue leaves the stored value at 0.
	/// </summary>
	public void CheckAndIncrementMaximumValue(GameStatType gameStatType, long newValue)
	{
		long currentValue = GetStats(gameStatType);
		if (newValue > currentValue)
		{
			this.stats[gameStatType] = newValue;
		}
	}

	public void GameStarted()
	{
		numberOfGamesStarted++;
	}

	public void GameLost()
	{
		numberOfGamesLost++;
	}

	public void GameWon()
	{
		numberOfGamesWon++;
	}

	public void ItemPurchased(InventoryItem inventoryItem)
	{
		// Each id is recorded once, so buying the same base item again adds no duplicate.
		if (!unlockedBaseItemList.Contains(inventoryItem.Item.BaseItem.Id))
		{
			unlockedBaseItemList.Add(inventoryItem.Item.BaseItem.Id);
		}

		bool isAddingEntryToList = false;
		bool didRemoveLastEntry = false;
		if (trophyHallPurchased.Count < GlobalConstants.TROPHY_HALL_SLOTS)
		{
			isAddingEntryToList = true;
		}
		else
		{
			// The list is kept sorted by Paid in descending order, so its last entry is the
			// cheapest and the scan from the end compares against that entry first. Example with a
			// full hall of Paid 500, 300 and 100: an item paid 200 beats 100, so 100 is dropped
			// and the list becomes 500, 300, 200. An item paid 50, or exactly 100, is not added.
			for (int i = trophyHallPurchased.Count - 1; i >= 0; i--)
			{
				if (trophyHallPurchased.ElementAt(i).Paid < inventoryItem.Paid)
				{
					didRemoveLastEntry = true;
					isAddingEntryToList = true;
					break;
				}
			}
		}
		if (isAddingEntryToList)
		{
			if (didRemoveLastEntry)
			{
				trophyHallPurchased.RemoveAt(trophyHallPurchased.Count - 1);
			}
			// The list stores the result of Utils.Clone rather than the caller's instance, and the
			// sort restores descending order after the append.
			trophyHallPurchased.Add(Utils.Clone(inventoryItem));
			trophyHallPurchased.Sort((InventoryItem x, InventoryItem y) => y.Paid.CompareTo(x.Paid));
		}
	}

	public void ItemSold(InventoryItem inventoryItem)
	{
		bool isAddingEntryToList = false;
		bool didRemoveLastEntry = false;
		if (trophyHallSold.Count < GlobalConstants.TROPHY_HALL_SLOTS)
		{
			isAddingEntryToList = true;
		}
		else
		{
			// Uses the same capped ranking as purchases, ordered by Earned instead of Paid.
			for (int i = trophyHallSold.Count - 1; i >= 0; i--)
			{
				if (trophyHallSold.ElementAt(i).Earned < inventoryItem.Earned)
				{
					didRemoveLastEntry = true;
					isAddingEntryToList = true;
					break;
				}
			}
		}
		if (isAddingEntryToList)
		{
			if (didRemoveLastEntry)
			{
				trophyHallSold.RemoveAt(trophyHallSold.Count - 1);
			}
			trophyHallSold.Add(Utils.Clone(inventoryItem));
			trophyHallSold.Sort((InventoryItem x, InventoryItem y) => y.Earned.CompareTo(x.Earned));
		}
	}

	public override string ToString()
	{
		string stats = "";
		foreach (GameStatType key in this.stats.Keys)
		{
			stats = stats + key + " - " + GetStats(key) + "\n";
		}
		return "[LifetimeStats: \n" + stats + "]";
	}

	public string ToJson()
	{
		try
		{
			return JsonUtility.ToJson(this);
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
		return null;
	}
}
