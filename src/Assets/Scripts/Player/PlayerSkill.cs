/*
 * Turns skill values into gameplay numbers: parsing and localized names for PlayerSkill,
 * probabilities and modifiers derived from insight, charisma and luck, and the price table for
 * raising a skill. Most charisma and luck formulas are piecewise linear. They climb steeply up to
 * a threshold of 6 and more gently above it, continuing from the value reached at the threshold.
 * Player uses SKILL_MAXIMUM_POINTS and GetIncrementPrice to limit increments, and the randomized
 * checks are passed to Utils.ProbabilityCheck.
 */
using System;
using System.Collections.Generic;
using Localization;
using UnityEngine;

public static class PlayerSkillMethods
{
	public const int SKILL_MINIMUM_POINTS = 0;

	public const int SKILL_MAXIMUM_POINTS = 9;

	public const int SKILL_MAXIMUM_VALUE = 12;

	private const float RECOGNIZE_FAKE_BASE_PROBABILITY = 0.08f;

	private const float RECOGNIZE_FAKE_INSIGHT_MODIFIER = 0.07f;

	private const float CUSTOMER_BONUS_LUCK_MODIFIER = 0.05f;

	private const float POSITIVE_EVENT_BASE_PROBABILITY = 0.3f;

	private const int POSITIVE_EVENT_LUCK_THRESHOLD = 6;

	private const float POSITIVE_EVENT_LUCK_MODIFIER = 0.06f;
	private const float POSITIVE_EVENT_LUCK_MODIFIER_LOW = 0.03f;

	private const int DISCOUNT_CHARISMA_THRESHOLD = 6;

	private const float DISCOUNT_CHARISMA_MODIFIER = 0.04f;
	private const float DISCOUNT_CHARISMA_MODIFIER_LOW = 0.02f;

	// The more charismatic the player, the higher chance of a customer last call
	private const int LAST_CALL_CHARISMA_THRESHOLD = 6;

	private const float LAST_CALL_CHARISMA_MODIFIER = 0.02f;
	private const float LAST_CALL_CHARISMA_MODIFIER_LOW = 0.01f;

	private const float IDENTIFY_FAKE_CHARISMA_COUNTER_MODIFIER = 0.05f;

	private const int COUNTER_OFFER_CHARISMA_THRESHOLD = 6;

	private const float COUNTER_OFFER_CHARISMA_MODIFIER = 0.03f;
	private const float COUNTER_OFFER_CHARISMA_MODIFIER_LOW = 0.015f;

	public const float ESTIMATE_PRICE_MIN_DEVIATION_BASE = 0.62f;

	public const float ESTIMATE_PRICE_MIN_DEVIATION_COMPETENCE_MODIFIER = 0.03f;

	public const float ESTIMATE_PRICE_MAX_DEVIATION_BASE = 1.38f;

	public const float ESTIMATE_PRICE_MAX_DEVIATION_COMPETENCE_MODIFIER = -0.03f;

	public const float ESTIMATE_PRICE_CHECK_BASE_PROBABILITY = 0.85f;

	public const float ESTIMATE_PRICE_CHECK_COMPETENCE_MODIFIER = 0.05f;

	public const float ESTIMATE_PRICE_CHECK_RARITY_MODIFIER = 0.15f;

	public const float ESTIMATE_PRICE_CHECK_AUCTION_MODIFIER = 0.15f;

	/// <summary>
	/// Null, empty or unknown text logs an error and returns CHARISMA. Matching ignores case
	/// because the input is uppercased.
	/// </summary>
	public static PlayerSkill ParsePlayerSkill(string playerSkillString)
	{
		try
		{
			if (!string.IsNullOrEmpty(playerSkillString))
			{
				return (PlayerSkill)Enum.Parse(typeof(PlayerSkill), playerSkillString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse PlayerSkill " + e.Message); ;
		}
		Debug.LogError("Cannot parse PlayerSkill " + playerSkillString);
		return PlayerSkill.CHARISMA;
	}

	public static string GetEnumName()
	{
		return TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("playerSkill"));
	}

	public static string GetName(this PlayerSkill playerSkill)
	{
		return LocalizationManager.Instance.GetTextByKey("playerSkill" + TextService.Capitalize(playerSkill.ToString().ToLower()));
	}

	public static string GetDescription(this PlayerSkill playerSkill)
	{
		return LocalizationManager.Instance.GetTextByKey("playerSkillDescription" + TextService.Capitalize(playerSkill.ToString().ToLower()));
	}

	/// <summary>
	/// The probability starts at 0.08 and grows by 0.07 per insight point; insight 9 gives 0.08 +
	/// 0.63 = 0.71.
	/// </summary>
	public static bool CheckFake(int insight)
	{
		return Utils.ProbabilityCheck(RECOGNIZE_FAKE_BASE_PROBABILITY + RECOGNIZE_FAKE_INSIGHT_MODIFIER * insight);
	}

	public static float GetPriceVariationPercentageModifier(int charisma)
	{
		if (charisma <= DISCOUNT_CHARISMA_THRESHOLD)
		{
			return DISCOUNT_CHARISMA_MODIFIER * charisma;
		}
		// 0.24 equals the threshold value of 6 × 0.04, so the curve has no jump at 6. Charisma 8
		// gives 0.24 + 0.02 × 2 = 0.28.
		return 0.24f + DISCOUNT_CHARISMA_MODIFIER_LOW * (charisma - DISCOUNT_CHARISMA_THRESHOLD);
	}

	public static float GetCounterOfferModifier(int charisma)
	{
		if (charisma <= COUNTER_OFFER_CHARISMA_THRESHOLD)
		{
			return COUNTER_OFFER_CHARISMA_MODIFIER * charisma;
		}
		// Charisma 9 gives 6 × 0.03 + 0.015 × 3 = 0.18 + 0.045 = 0.225.
		return COUNTER_OFFER_CHARISMA_THRESHOLD * COUNTER_OFFER_CHARISMA_MODIFIER + COUNTER_OFFER_CHARISMA_MODIFIER_LOW * (charisma - COUNTER_OFFER_CHARISMA_THRESHOLD);
	}

	public static float GetLastCallProbabilityModifier(int charisma)
	{
		if (charisma <= LAST_CALL_CHARISMA_THRESHOLD)
		{
			return LAST_CALL_CHARISMA_MODIFIER * charisma;
		}
		// 0.12 equals 6 × 0.02 at the threshold; charisma 9 gives 0.12 + 0.03 = 0.15.
		return 0.12f + LAST_CALL_CHARISMA_MODIFIER_LOW * (charisma - LAST_CALL_CHARISMA_THRESHOLD);
	}

	/// <summary>
	/// Linear with no threshold: 0.05 per charisma point, or 0.45 at 9.
	/// </summary>
	public static float GetFakeDiscoveryProbabilityModifier(int charisma)
	{
		return IDENTIFY_FAKE_CHARISMA_COUNTER_MODIFIER * charisma;
	}

	public static float GetCustomerBonusByLuck(int luck)
	{
		return CUSTOMER_BONUS_LUCK_MODIFIER * luck;
	}

	/// <summary>
	/// Each of the four customer skills is rolled independently, so the result can hold none, some
	/// or all of them. At insight 0, IMPATIENT has a base of 0. At insight 9 the chances are 0.9
	/// for greed, 0.84 for collector, 0.78 for competence and 0.72 for impatient.
	/// </summary>
	public static List<CustomerSkill> GetVisibleNPCSkillsByInsight(int insight)
	{
		List<CustomerSkill> result = new List<CustomerSkill>();
		float greedBaseModifier = 0.45f;
		float greedModifier = 0.05f;
		if (Utils.ProbabilityCheck(greedBaseModifier + greedModifier * insight))
		{
			result.Add(CustomerSkill.GREED);
		}

		float collectorBaseModifier = 0.3f;
		float collectorModifier = 0.06f;
		if (Utils.ProbabilityCheck(collectorBaseModifier + collectorModifier * insight))
		{
			result.Add(CustomerSkill.COLLECTOR);
		}

		float competenceBaseModifier = 0.15f;
		float competenceModifier = 0.07f;
		if (Utils.ProbabilityCheck(competenceBaseModifier + competenceModifier * insight))
		{
			result.Add(CustomerSkill.COMPETENCE);
		}

		float impatientBaseModifier = 0f;
		float impatientModifier = 0.08f;
		if (Utils.ProbabilityCheck(impatientBaseModifier + impatientModifier * insight))
		{
			result.Add(CustomerSkill.IMPATIENT);
		}

		return result;
	}

	public static float GetPositiveEncounterProbability(int luck)
	{
		if (luck <= POSITIVE_EVENT_LUCK_THRESHOLD)
		{
			return POSITIVE_EVENT_BASE_PROBABILITY + POSITIVE_EVENT_LUCK_MODIFIER * luck;
		}
		// Luck 6 gives 0.66. Luck 9 gives 0.3 + 6 × 0.06 + 0.03 × 3 = 0.3 + 0.36 + 0.09 = 0.75.
		return POSITIVE_EVENT_BASE_PROBABILITY + POSITIVE_EVENT_LUCK_THRESHOLD * POSITIVE_EVENT_LUCK_MODIFIER + POSITIVE_EVENT_LUCK_MODIFIER_LOW * (luck - POSITIVE_EVENT_LUCK_THRESHOLD);
	}

	/// <summary>
	/// Prices cover current values 0 to 8. A skill at 9, or any other value, logs an error and
	/// returns -1.
	/// </summary>
	public static int GetIncrementPrice(int currentValue)
	{
		switch (currentValue)
		{
			case 0:
				return 1500;
			case 1:
				return 4000;
			case 2:
				return 10000;
			case 3:
				return 20000;
			case 4:
				return 50000;
			case 5:
				return 150000;
			case 6:
				return 500000;
			case 7:
				return 1500000;
			case 8:
				return 5000000;
			default:
				Debug.LogError("Unknown price for skill, currentValue: " + currentValue);
				return -1;
		}
	}
}
