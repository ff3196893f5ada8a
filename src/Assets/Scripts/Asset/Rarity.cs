/*
 * Maps the Rarity enum to parsed values, localized names, display colors and numeric modifiers
 * through extension methods. Each method is a standalone switch or lookup, and they share only the
 * static color constants. The price methods throw for rarities they don't cover, so callers must
 * pass only the rarities those methods list.
 */
using System;
using Localization;
using UnityEngine;

public static class RarityMethods
{
	private static readonly Color32 COLOR_COMMON = new Color32(104, 104, 104, 255);
	private static readonly Color32 COLOR_UNCOMMON = new Color32(87, 246, 87, 255);
	private static readonly Color32 COLOR_RARE = new Color32(75, 100, 223, 255);
	private static readonly Color32 COLOR_EPIC = new Color32(154, 59, 201, 255);
	private static readonly Color32 COLOR_LEGENDARY = new Color32(255, 174, 75, 255);
	private static readonly Color32 COLOR_MYTHIC = new Color32(52, 226, 255, 255);

	/// <summary>
	/// Null, empty or unparseable text logs an error and falls back to COMMON. The input is
	/// uppercased first, so "rare" matches RARE.
	/// </summary>
	public static Rarity ParseRarity(string rarityString)
	{
		try
		{
			if (!string.IsNullOrEmpty(rarityString))
			{
				return (Rarity)Enum.Parse(typeof(Rarity), rarityString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse Rarity " + e.Message);
		}
		Debug.LogError("Cannot parse Rarity " + rarityString);
		return Rarity.COMMON;
	}

	public static string GetEnumName()
	{
		return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("rarity"));
	}

	public static string GetName(this Rarity rarity)
	{
		// The localization key is "rarity" followed by the lowercased enum name run through
		// TextService.Capitalize.
		return LocalizationManager.Instance.GetTextByKey("rarity" + TextService.Capitalize(rarity.ToString().ToLower()));
	}

	public static Color GetTextColor(this Rarity rarity)
	{
		switch (rarity)
		{
			case Rarity.COMMON:
				return COLOR_COMMON;
			case Rarity.UNCOMMON:
				return COLOR_UNCOMMON;
			case Rarity.RARE:
				return COLOR_RARE;
			case Rarity.EPIC:
				return COLOR_EPIC;
			case Rarity.LEGENDARY:
				return COLOR_LEGENDARY;
			case Rarity.MYTHIC:
				return COLOR_MYTHIC;
			default:
				Debug.LogError("GetColor of an unknown Rarity " + rarity.ToString());
				return Color.black;
		}
	}

	/// <summary>
	/// COMMON, and any value not listed, gets 0 through the default branch.
	/// </summary>
	public static float GetFakeProbabilityRange(this Rarity rarity)
	{
		switch (rarity)
		{
			case Rarity.UNCOMMON:
			case Rarity.RARE:
				return 0.05f;
			case Rarity.EPIC:
				return 0.08f;
			case Rarity.LEGENDARY:
			case Rarity.MYTHIC:
				return 0.1f;
			default:
				return 0f;
		}
	}

	/// <summary>
	/// Only COMMON through EPIC have a multiplier; LEGENDARY and MYTHIC throw a UnityException.
	/// </summary>
	public static float GetPriceModifierForProductionYearRarity(this Rarity rarity)
	{
		switch (rarity)
		{
			case Rarity.COMMON:
				return 1f;
			case Rarity.UNCOMMON:
				return 2f;
			case Rarity.RARE:
				return 3f;
			case Rarity.EPIC:
				return 4f;
			default:
				throw new global::UnityEngine.UnityException("No priceModifier for rarity " + rarity.ToString());
		}
	}

	/// <summary>
	/// COMMON and UNCOMMON throw here. RARE maps to 0, and each step above adds 0.025, up to 0.075
	/// for MYTHIC.
	/// </summary>
	public static float GetPriceModifierForAuctionSell(this Rarity rarity)
	{
		switch (rarity)
		{
			case Rarity.RARE:
				return 0.0f;
			case Rarity.EPIC:
				return 0.025f;
			case Rarity.LEGENDARY:
				return 0.050f;
			case Rarity.MYTHIC:
				return 0.075f;
			default:
				throw new global::UnityEngine.UnityException("No priceModifier for rarity " + rarity.ToString());
		}
	}
}
