/*
 * Static helpers for a day-counted calendar, probability rolls, price rounding and estimation,
 * platform detection, bool/int conversion and deep cloning. The calendar treats days as 1-based,
 * with 7-day weeks and fixed 28-day months. Price estimation first rolls whether an estimate is
 * possible at all. It then draws a value from a normal distribution between competence-dependent
 * bounds and rounds it up to the price tier's increment. Platform checks compare
 * Application.platform, and GetPlatformName logs an error and returns "unknown" when no known
 * platform matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using static RandomFromDistribution;
using Random = UnityEngine.Random;

public static class Utils
{
	public static string ArrayToString(object[] array)
	{
		// A null or empty array yields a visible placeholder instead of an empty string.
		if (array == null || array.Length == 0)
		{
			return "*EMPTY*";
		}

		return string.Join(",", array);
	}
	
	public static string ListToString<T>(IList<T> list)
	{
		// Elements are joined with commas and no spaces inside braces, e.g. {1,2,3}.
		return "{" + string.Join(",", list.Select(k => k.ToString()).ToArray()) + "}";
	}
	
	public static string DictionaryToString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
	{
		// Extension method; pairs render as key=value, e.g. {a=1, b=2}.
		return "{" + string.Join(", ", dictionary.Select(kv => kv.Key + "=" + kv.Value).ToArray()) + "}";
	}

	public static int GetWeekNumber(int day)
	{
		// Days are 1-based, so day 7 gives week 1 and day 8 gives week 2.
		return Mathf.CeilToInt(day / 7f);
	}

	public static int GetMonthNumber(int day)
	{
		return Mathf.CeilToInt(day / 28f);
	}

	public static int GetDayOfWeekNumber(int day)
	{
		// Multiples of 7 map to 7 instead of 0, keeping positive days in 1..7: day 14 gives 7, day
		// 15 gives 1.
		if (day % 7 == 0)
		{
			return 7;
		}
		
		return day % 7;
	}

	public static int GetWeekOfMonthNumber(int day)
	{
		// Reduces to the day of the month first, so day 30 becomes day 2 and falls in week 1.
		return GetWeekNumber(GetDayOfMonthNumber(day));
	}

	public static bool IsFirstDayOfWeek(int day)
	{
		return GetDayOfWeekNumber(day) == 1;
	}

	public static bool IsLastDayOfWeek(int day)
	{
		return GetDayOfWeekNumber(day) == 7;
	}

	public static int GetNextFirstDayOfWeek(int day)
	{
		// Day 10 (weekday 3) gives 10 + 5 = 15, which is weekday 1; on a first day it returns day
		// + 7.
		return day + (8 - GetDayOfWeekNumber(day));
	}

	public static bool IsFirstDayOfMonth(int day)
	{
		return GetDayOfMonthNumber(day) == 1;
	}

	public static bool IsLastDayOfMonth(int day)
	{
		return GetDayOfMonthNumber(day) == 28;
	}

	public static int GetDayOfMonthNumber(int day)
	{
		// Same wrap as the weekday case, on a fixed 28-day month: day 28 gives 28, day 29 gives 1.
		if (day % 28 == 0)
		{
			return 28;
		}

		return day % 28;
	}
	
    public static bool ProbabilityCheck(float probability)
    {
        return ProbabilityCheck(Random.value, probability);
    }

    public static bool CoinToss()
    {
        // The int overload excludes its max, so the result is 0 or 1.
        return Random.Range(0, 2) == 1;
    }
    
    public static bool ProbabilityCheck(float randomValue, float probability)
    {
        // Near-0 and near-1 probabilities are decided without looking at randomValue.
        if (probability <= 0.0001f)
        {
            return false;
        }

        if (probability >= 0.9999f)
        {
            return true;
        }

        return randomValue <= probability;
    }

    public static int GetRandomIndexForList(int listSize)
    {
	    // Size 0 returns 0; otherwise the result is a 0-based index in 0..listSize-1.
	    if (listSize == 0)
	    {
		    return 0;
	    }
	    
	    return Random.Range(0, listSize);
    }
	
    public static int GetRandomIndexForTable(int tableSize)
    {
	    if (tableSize == 0)
	    {
		    return 0;
	    }
	    
	    // 1-based variant: the result is in 1..tableSize.
	    return Random.Range(1, tableSize + 1);
    }
    
    private static long GetPriceIncrementValue(long price)
    {
	    // Steps follow a 1-2-5 pattern per power of ten and stop at 1,000,000 from 50,000,000
	    // upward.
	    if (price < 100)
		    return 1;

	    if (price < 200)
		    return 2;

	    if (price < 500)
		    return 5;

	    if (price < 1000)
		    return 10;

	    if (price < 2000)
		    return 20;

	    if (price < 5000)
		    return 50;
	    
	    if (price < 10000)
		    return 100;
	    
	    if (price < 20000)
		    return 200;
	    
	    if (price < 50000)
		    return 500;
	    
	    if (price < 100000)
		    return 1000;
	    
	    if (price < 200000)
		    return 2000;
	    
	    if (price < 500000)
		    return 5000;
	    
	    if (price < 1000000)
		    return 10000;
	    
	    if (price < 2000000)
		    return 20000;
	    
	    if (price < 5000000)
		    return 50000;
	    
	    if (price < 10000000)
		    return 100000;
	    
	    if (price < 20000000)
		    return 200000;
	    
	    if (price < 50000000)
		    return 500000;

	    return 1000000;
    }
    
    public static long GetPriceRoundedByIncrement(long price, bool eccess = true)
    {
	    long increment = GetPriceIncrementValue(price);
	    // Price 1234 falls in the step-20 tier with rest 14, so rounding up gives 1240 and
	    // rounding down gives 1220.
	    long rest = price % increment;
        if (rest == 0)
        {
	        return price;
        }

	    if (eccess)
	    {
		    return price + (increment - rest);
	    }

	    return price - rest;
    }

    public static long GetIncrementToIncreasePrice(long price)
    {
	    return GetPriceIncrementValue(price);
    }

    public static long GetDecrementToDecreasePrice(long price)
    {
	    // Looks up the step below the price, so a decrease at a tier boundary uses the lower tier:
	    // 500 steps down by 5 to 495, not by 10.
	    return -GetPriceIncrementValue(price - 1);
    }
	
    private static bool EstimatePriceCheck(Rarity itemRarity, int competence, bool isAuction)
    {
        // Chance falls with rarity and for auctions: competence 2, a rarity whose int value is 1,
        // and an auction give 0.85 + 0.10 - 0.15 - 0.15 = 0.65.
        return ProbabilityCheck(0.85f + 0.05f * competence - 0.15f * (int) itemRarity - (isAuction ? 0.15f : 0f));
    }

    private static float EstimatedPriceMinDeviation(int competence)
    {
	    // The window narrows with competence, from 0.62–1.38 at competence 0 to 0.98–1.02 at
	    // competence 12.
	    return 0.62f + 0.03f * competence;
    }
    
    private static float EstimatedPriceMaxDeviation(int competence)
    {
	    return 1.38f -  0.03f * competence;
    }
    
    private static ConfidenceLevel_e EstimatedPriceConfidenceLevel(int competence)
    {
	    // Each two points of competence move to the next confidence level; 12 or more takes the
	    // last one.
	    if (competence < 2)
		    return ConfidenceLevel_e._80;

	    if (competence < 4)
		    return ConfidenceLevel_e._90;

	    if (competence < 6)
		    return ConfidenceLevel_e._95;
	    
	    if (competence < 8)
		    return ConfidenceLevel_e._98;
	    
	    if (competence < 10)
		    return ConfidenceLevel_e._99;
	    
	    if (competence < 12)
		    return ConfidenceLevel_e._998;

	    return ConfidenceLevel_e._999;
    }

    private static long EstimatePrice(long itemFinalPrice, int competence)
    {
	    // For a price of 1000 at competence 0, the bounds are 620 and 1380.
	    var min = Convert.ToInt64(Mathf.Round(itemFinalPrice * EstimatedPriceMinDeviation(competence)));
	    var max = Convert.ToInt64(Mathf.Round(itemFinalPrice * EstimatedPriceMaxDeviation(competence)));
	    var confidenceLevel = EstimatedPriceConfidenceLevel(competence);

	    var estimatedPrice = Convert.ToInt64(Mathf.Round(RandomRangeNormalDistribution(min, max, confidenceLevel)));
	    // Rounds up to the tier increment, so estimates land on tier steps.
	    return GetPriceRoundedByIncrement(estimatedPrice);
    }

    public static long EstimatePriceForItem(long finalPrice, Rarity finalRarity, int competence, bool isAuction)
    {
        if (!EstimatePriceCheck(finalRarity, competence, isAuction))
        {
            // 0 signals that no estimate was obtained.
            return 0;
        }

        return EstimatePrice(finalPrice, competence); 
    }
    
    public static long EstimatePriceForItemByExpert(long itemFinalPrice)
    {
	    // Competence 12 gives the narrowest window and the highest confidence, and it skips the
	    // probability check.
	    return EstimatePrice(itemFinalPrice, 12); 
    }
    
    public static long GetLevelCash(int baseValue, FameLevel fameLevel)
    {
	    return Convert.ToInt64(Mathf.Round(baseValue * fameLevel.GetCashMultiplierByLevel()));
    }

    //Android
    public static bool IsAndroidPlatform()
    {
	    return Application.platform == RuntimePlatform.Android;
    }

    public static bool IsAndroidPlatformOrTarget()
    {
	    // Currently the same as the runtime check alone.
	    return IsAndroidPlatform();
    }

    private static string AndroidPlatformName()
    {
	    return RuntimePlatform.Android.ToString();
    }

    //IOS
    public static bool IsIOSPlatform()
    {
	    return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsIOSPlatformOrTarget()
    {
	    return IsIOSPlatform();
    }

    private static string IOSPlatformName()
    {
	    return RuntimePlatform.IPhonePlayer.ToString();
    }

    public static bool IsMobilePlatform()
    {
	    return IsAndroidPlatform() || IsIOSPlatform();
    }

    public static bool IsMobilePlatformOrTarget()
    {
	    return IsAndroidPlatformOrTarget() || IsIOSPlatformOrTarget();
    }

    //WINDOWS - STEAM VERSION
    public static bool IsWindows64PlatformOrTarget()
    {
	    // Matches only the Windows player runtime, not the editor.
	    return Application.platform == RuntimePlatform.WindowsPlayer;
    }

    private static string WindowsPlatformName()
    {
	    return RuntimePlatform.WindowsPlayer.ToString();
    }



    public static string GetPlatformName()
    {
	    // Checks run in order and the first match wins.
	    if (IsAndroidPlatformOrTarget())
	    {
		    return AndroidPlatformName();
	    }
     
        if (IsIOSPlatformOrTarget())
        {
            return IOSPlatformName();
        }
     
	    if (IsWindows64PlatformOrTarget())
        {
            return WindowsPlatformName();
        }
	    
        Debug.LogError("GetPlatformName: Unknown PlatformName");
        return "unknown";
    }

    public static bool BoolFromInt(int value)
    {
	    // Only exactly 1 counts as true; 2 or -1 give false.
	    if (value != 1)
	    {
		    return false;
	    }

	    return true;
    }
    
    public static int BoolToInt(bool value)
    {
	    return Convert.ToInt32(value);
    }
    
    public static T Clone<T>(T source)
    {
	    // Checks the static type T rather than the runtime type of source.
	    if (!typeof(T).IsSerializable)
	    {
		    throw new ArgumentException("Clone accepts only serializable types.");
	    }

	    // A null source returns default before any serialization is attempted.
	    if (ReferenceEquals(source, null))
	    {
		    return default(T);
	    }

	    // A BinaryFormatter round trip through memory yields a deep copy of the serializable
	    // object graph.
	    System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
	    System.IO.Stream stream = new System.IO.MemoryStream();
	    using (stream)
	    {
		    formatter.Serialize(stream, source);
		    // The stream must be rewound after writing, or Deserialize would start reading at the
		    // end.
		    stream.Seek(0, System.IO.SeekOrigin.Begin);
		    return (T) formatter.Deserialize(stream);
	    }
    }
}
