/*
 * Checks the game's calendar arithmetic, which uses seven-day weeks and 28-day months counted from
 * day 1. It also checks price rounding and stepping by range increments, SafeLong arithmetic and
 * equality, and a JSON round trip of a serializable dictionary through Unity's JsonUtility.
 */
using UnityEngine;
using Xunit;

public class UtilityTests
{
	/// <summary>
	/// Day 29 is the first day after four full weeks, so it is week 5, month 2, day 1 of both; the
	/// next first day of a week is 29 + 8 - 1 = 36.
	/// </summary>
	[Theory]
	[InlineData(1, 1, 1, 1, 1)]
	[InlineData(7, 1, 1, 7, 7)]
	[InlineData(8, 2, 1, 1, 8)]
	[InlineData(28, 4, 1, 7, 28)]
	[InlineData(29, 5, 2, 1, 1)]
	public void DaysFallInTheirWeekAndMonthOfSevenAndTwentyEightDays(int day, int week, int month, int dayOfWeek, int dayOfMonth)
	{
		Assert.Equal(week, Utils.GetWeekNumber(day));
		Assert.Equal(month, Utils.GetMonthNumber(day));
		Assert.Equal(dayOfWeek, Utils.GetDayOfWeekNumber(day));
		Assert.Equal(dayOfMonth, Utils.GetDayOfMonthNumber(day));
		Assert.Equal(dayOfWeek == 7, Utils.IsLastDayOfWeek(day));
		Assert.Equal(dayOfMonth == 1, Utils.IsFirstDayOfMonth(day));
		Assert.Equal(day + 8 - dayOfWeek, Utils.GetNextFirstDayOfWeek(day));
	}

	[Fact]
	public void PricesRoundAndStepByTheIncrementOfTheirRange()
	{
		// 1234 rounds up to 1240 or, with false, down to 1220; a price already on a step, such as
		// 5000, stays unchanged.
		Assert.Equal(1240, Utils.GetPriceRoundedByIncrement(1234));
		Assert.Equal(1220, Utils.GetPriceRoundedByIncrement(1234, false));
		Assert.Equal(5000, Utils.GetPriceRoundedByIncrement(5000));
		Assert.Equal(100, Utils.GetIncrementToIncreasePrice(5000));
		// going down from the bottom of a range steps by the increment of the range below
		Assert.Equal(-50, Utils.GetDecrementToDecreasePrice(5000));
		Assert.Equal(-100, Utils.GetDecrementToDecreasePrice(5001));
	}

	[Fact]
	public void SafeLongKeepsItsValueThroughArithmeticAndItsOffset()
	{
		var a = new SafeLong(1500);
		var b = new SafeLong(250);

		Assert.Equal(1750, (a + b).Value);
		Assert.Equal(1250, (a - b).Value);
		Assert.Equal(375000, (a * b).Value);
		Assert.True(a == new SafeLong(1500));
		// Equals accepts a plain long or int and compares it with the stored value; null is never
		// equal.
		Assert.True(a.Equals(1500L));
		Assert.True(new SafeLong(7).Equals(7));
		Assert.False(a.Equals(null));
	}

	[Fact]
	public void SerializableDictionaryRoundTripsThroughItsKeysAndValues()
	{
		// JsonUtility cannot serialize a Dictionary directly, so this type is written out as
		// parallel lists, which is why the JSON has a "keys" field.
		var stats = new LifetimeStatSerializableDictionary { [GameStatType.ITEMS_SOLD] = 12, [GameStatType.ITEMS_BOUGHT] = 3 };

		string json = JsonUtility.ToJson(stats);
		var loaded = JsonUtility.FromJson<LifetimeStatSerializableDictionary>(json);

		Assert.Contains("\"keys\"", json);
		Assert.Equal(2, loaded.Count);
		Assert.Equal(12, loaded[GameStatType.ITEMS_SOLD]);
		Assert.Equal(3, loaded[GameStatType.ITEMS_BOUGHT]);
	}
}
