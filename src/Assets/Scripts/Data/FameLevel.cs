/*
 * Maps fame points to FameLevel tiers through fixed thresholds, parses and localizes level names,
 * and derives a cash multiplier from a level's enum value. The fame cap is the skill point cap
 * plus the premium shop point cap.
 */
using System;
using UnityEngine;

public static class FameLevelMethods
{
	private const int MAXIMUM_SKILL_POINTS = 36;
	private const int MAXIMUM_SHOP_POINTS_LITE = 14;
	private const int MAXIMUM_SHOP_POINTS_PREMIUM = 19;
	/// <summary>
	/// 36 + 19 = 55, and the lite shop cap is not part of this sum.
	/// </summary>
	public const int MAXIMUM_FAME_POINTS = MAXIMUM_SKILL_POINTS + MAXIMUM_SHOP_POINTS_PREMIUM;

	public static FameLevel ParseFameLevel(string fameLevelString)
	{
		try
		{
			if (!string.IsNullOrEmpty(fameLevelString))
			{
				return (FameLevel) Enum.Parse(typeof(FameLevel), fameLevelString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse ReputationLevel " + e.Message);
		}
		
		Debug.LogError("Cannot parse ReputationLevel " + fameLevelString);
		return FameLevel.NOVICE;
	}
	
	public static string GetEnumName()
	{
        return TextService.Capitalize(Localization.LocalizationManager.Instance.GetTextByKey("fameLevel"));
	}
	
	public static string GetName(this FameLevel fameLevel)
	{
		return Localization.LocalizationManager.Instance.GetTextByKey("fameLevel" + TextService.Capitalize(fameLevel.ToString().ToLower()));
	}
	
	public static int GetMinimumPointsForLevel(this FameLevel fameLevel)
	{
		switch (fameLevel)
		{
			case FameLevel.NOVICE: return 0;
			case FameLevel.BEGINNER: return 4;
			case FameLevel.APPRENTICE: return 7;
			case FameLevel.TALENTED: return 11;
			case FameLevel.REGULAR: return 16;
			case FameLevel.EXPERIENCED: return 22;
			case FameLevel.EXPERT: return 30;
			case FameLevel.MASTER: return 40;
			case FameLevel.GRANDMASTER: return 50;
			// Any value outside the listed tiers throws a UnityException.
			default: throw new UnityException("FameLevel " + fameLevel + " unknown!");
		}
	}

	/// <summary>
	/// Thresholds are tested from highest to lowest, and the first one met wins. Fame 25 fails 50,
	/// 40 and 30, then meets 22 and returns EXPERIENCED. Negative fame meets no threshold and
	/// throws.
	/// </summary>
	public static FameLevel GetFameLevelFromFamePoints(int fame)
	{
		if (fame >= GetMinimumPointsForLevel(FameLevel.GRANDMASTER))
		{
			return FameLevel.GRANDMASTER;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.MASTER))
		{
			return FameLevel.MASTER;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.EXPERT))
		{
			return FameLevel.EXPERT;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.EXPERIENCED))
		{
			return FameLevel.EXPERIENCED;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.REGULAR))
		{
			return FameLevel.REGULAR;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.TALENTED))
		{
			return FameLevel.TALENTED;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.APPRENTICE))
		{
			return FameLevel.APPRENTICE;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.BEGINNER))
		{
			return FameLevel.BEGINNER;
		}
		else if (fame >= GetMinimumPointsForLevel(FameLevel.NOVICE))
		{
			return FameLevel.NOVICE;
		}
		else
		{
			throw new UnityException("Fame " + fame + " has an unknown level!");
		}
	}
	
	public static float GetCashMultiplierByLevel(this FameLevel level)
	{
		// For the level's underlying integer n this is n(n+1)/2, a triangular number: n = 2 gives
		// 3, n = 3 gives 6, and n = 0 gives 0.
		return (int)level * (((int)level + 1) / 2f);
	}
}
