/*
 * Holds one stat's running totals for the day, week, month and whole game, serialized by Unity.
 * Increase adds to all four at once, and each reset method zeroes one period.
 * CheckAndIncrementMaximumValue keeps a per-period maximum instead of a sum.
 */
using System;
using UnityEngine;

[Serializable]
public class GameStatValues {

	[SerializeField]
	private long dailyTotal;

	[SerializeField]
	private long weeklyTotal;

	[SerializeField]
	private long monthlyTotal;

	[SerializeField]
	private long gameTotal;

	public long DailyTotal {
		get {
			return dailyTotal;
		}
		set {
			dailyTotal = value;
		}
	}

	public long WeeklyTotal {
		get {
			return weeklyTotal;
		}
		set {
			weeklyTotal = value;
		}
	}

	public long MonthlyTotal {
		get {
			return monthlyTotal;
		}
		set {
			monthlyTotal = value;
		}
	}

	public long GameTotal {
		get {
			return gameTotal;
		}
		set {
			gameTotal = value;
		}
	}

	public void ResetDaily () {
		dailyTotal = 0;
	}

	public void ResetWeekly () {
		weeklyTotal = 0;
	}

	public void ResetMonthly () {
		monthlyTotal = 0;
	}

	/// <summary>
	/// Negative values lower every total; BALANCE uses this for payments.
	/// </summary>
	public void Increase(long value) {
		dailyTotal += value;
		weeklyTotal += value;
		monthlyTotal += value;
		gameTotal += value;
	}

	/// <summary>
	/// Each period is raised only if the new value exceeds it. With daily 5 and weekly 9, a
	/// newValue of 7 sets daily to 7 and leaves weekly at 9.
	/// </summary>
	public void CheckAndIncrementMaximumValue(long newValue) {
		if (newValue > dailyTotal) {
			dailyTotal = newValue;				
		}
		if (newValue > weeklyTotal) {
			weeklyTotal = newValue;				
		}
		if (newValue > monthlyTotal) {
			monthlyTotal = newValue;				
		}
		if (newValue > gameTotal) {
			gameTotal = newValue;				
		}
	}

	public override string ToString () {
		return string.Format ("[GameStatValues: DailyTotal={0}, WeeklyTotal={1}, MonthlyTotal={2}, GameTotal={3}]", dailyTotal, weeklyTotal, monthlyTotal, gameTotal);
	}
}
