/*
 * Extension and helper methods for the EmployeeType enum: parsing from text, localized names and
 * descriptions, star-sprite level strings, and per-type tables of weekly cost, daily charges, task
 * cost and skill boosts. Most tables first split types with IsActive; EXPERT, RESTORER,
 * BRAINWASHER and FORGER are active, and the rest are passive. Level tables handle only levels 1,
 * 2 and MAX_LEVEL, and any other level logs an error and returns -1. GetDescriptionWithDetails
 * joins GetDescription and GetDetails, and GetDetails combines GetLevelString with GetWeeklyCost.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public static class EmployeeTypeMethods
{
	/// <summary>
	/// The input is upper-cased before Enum.Parse, so "lucky_guy" matches LUCKY_GUY. Null, empty or
	/// unmatched text logs an error and returns ANALYST; a parse exception logs twice, first its
	/// message and then the input.
	/// </summary>
	public static EmployeeType ParseEmployeeType(string employeeTypeString)
	{
		try
		{
			if (!string.IsNullOrEmpty(employeeTypeString))
			{
				return (EmployeeType) Enum.Parse(typeof(EmployeeType), employeeTypeString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse EmployeeType " + e.Message);
		}
		
		Debug.LogError("Cannot parse EmployeeType " + employeeTypeString);
		return EmployeeType.ANALYST;
	}
	
	public static string GetName(this EmployeeType employeeType)
	{
		// The key is "employeeType" followed by the enum name, lowercased and passed through
		// TextService.Capitalize.
		return Localization.LocalizationManager.Instance.GetTextByKey("employeeType" + TextService.Capitalize(employeeType.ToString().ToLower()));
	}
	
	public static string GetNameAndLevel(this EmployeeType employeeType, int level)
	{
		return Localization.LocalizationManager.Instance.GetTextByKey("employeeType" + TextService.Capitalize(employeeType.ToString().ToLower())) + " " + GetLevelString(level);
	}
	
	/// <summary>
	/// Builds MAX_LEVEL star sprite tags, full up to level and empty after. Level 2 gives two
	/// StarFull tags and then one StarEmpty; level 0 or below gives all empty, and above 3 gives
	/// all full. withSpaces adds a space after every star, the last included.
	/// </summary>
	public static string GetLevelString(int level, bool withSpaces = false, string colorTag = "")
	{
		string levelString = "";
		
		string starFull = "<sprite name=\"StarFull\"" + (string.IsNullOrEmpty(colorTag) ? "" : " color=" + colorTag) + ">";
		string starEmpty = "<sprite name=\"StarEmpty\"" + (string.IsNullOrEmpty(colorTag) ? "" : " color=" + colorTag) + ">";
		
		for (int i = 1; i <= MAX_LEVEL; i++)
		{
			if (i <= level)
			{
				levelString += starFull + (withSpaces ? " " : "");
			}
			else
			{
				levelString += starEmpty + (withSpaces ? " " : "");
			}
		}
		
		return levelString;
	}
	
	public static string GetDescription(this EmployeeType employeeType)
	{
		// Replaces the competence, charisma, insight and luck placeholders in the type's
		// description with the localized skill names in green.
		return TextService.ReplacePlaceholders(Localization.LocalizationManager.Instance.GetTextByKey("employeeTypeDescription" + TextService.Capitalize(employeeType.ToString().ToLower())),
			new KeyValuePair<string, string>("competence", TextService.ColoredText(TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey("playerSkillCompetence"))),
			new KeyValuePair<string, string>("charisma", TextService.ColoredText(TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey("playerSkillCharisma"))),
			new KeyValuePair<string, string>("insight", TextService.ColoredText(TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey("playerSkillInsight"))),
			new KeyValuePair<string, string>("luck", TextService.ColoredText(TextService.GREEN_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey("playerSkillLuck"))));
	}
	
	public static string GetDetails(this EmployeeType employeeType, int level, string colorTag = "")
	{
		// Lines alternate heading and value: the uppercased experience heading, the spaced stars,
		// the uppercased weekly cost heading and the cost as currency. An unsupported level still
		// formats a cost of -1.
		return new System.Text.StringBuilder()
			.Append(Localization.LocalizationManager.Instance.GetTextByKey("tabletEmpExperience").ToUpper())
			.Append("\n")
			.Append(GetLevelString(level, withSpaces: true, colorTag: colorTag))
			.Append("\n")
			.Append(Localization.LocalizationManager.Instance.GetTextByKey("weeklyCost").ToUpper())
			.Append("\n")
			.Append(Localization.LocalizationManager.Instance.GetLocalizedStringForCurrency(GetWeeklyCost(employeeType, level)))
			.ToString();
	}
	
	public static string GetDescriptionWithDetails(this EmployeeType employeeType, int level, string colorTag = "")
	{
		return new System.Text.StringBuilder()
			.Append(GetDescription(employeeType))
			.Append("\n\n")
			.Append(GetDetails(employeeType, level, colorTag)) // NOTE: Pass colorTag
			.ToString();
	}
	
	/// <summary>
	/// Within each price group the cost rises fivefold per level, e.g. ANALYST costs 400, 2000 and
	/// 10000 for levels 1 to 3. Any unlisted type or level logs an error and returns -1.
	/// </summary>
	public static int GetWeeklyCost(this EmployeeType employeeType, int level)
	{
		switch (employeeType)
		{
			case EmployeeType.ANALYST:
			case EmployeeType.CLERK:
			case EmployeeType.LUCKY_GUY:
			case EmployeeType.PROFILER:
				switch (level)
				{
					case 1: return 400;
					case 2: return 2000;
					case MAX_LEVEL: return 10000;
					default: Debug.LogError("Unknown weekly cost for EmployeeType " + employeeType + " and level " + level); return -1;
				}
			
			case EmployeeType.ADVERTISER:
			case EmployeeType.BOUNCER:
				switch (level)
				{
					case 1: return 500;
					case 2: return 2500;
					case MAX_LEVEL: return 12500;
					default: Debug.LogError("Unknown weekly cost for EmployeeType " + employeeType + " and level " + level); return -1;
				}
			
			case EmployeeType.EXPERT:
			case EmployeeType.RESTORER:
			case EmployeeType.FORGER:
				switch (level)
				{
					case 1: return 600;
					case 2: return 3000;
					case MAX_LEVEL: return 15000;
					default: Debug.LogError("Unknown weekly cost for EmployeeType " + employeeType + " and level " + level); return -1;
				}
			
			case EmployeeType.BRAINWASHER:
				switch (level)
				{
					case 1: return 800;
					case 2: return 4000;
					case MAX_LEVEL: return 20000;
					default: Debug.LogError("Unknown weekly cost for EmployeeType " + employeeType + " and level " + level); return -1;
				}
			
			default: Debug.LogError("Unknown weekly cost for EmployeeType " + employeeType + " and level " + level); return -1;
		}
	}
	
	/// <summary>
	/// GetChargesPerDay, GetEmployeeTaskCost, GetPlayerSkillBoost, GetPlayerSkillBoostValue and
	/// GetEmployeeTypeList all branch on this result.
	/// </summary>
	public static bool IsActive(this EmployeeType employeeType)
	{
		return
			employeeType == EmployeeType.EXPERT ||
			employeeType == EmployeeType.RESTORER ||
			employeeType == EmployeeType.BRAINWASHER ||
			employeeType == EmployeeType.FORGER;
	}
	
	public static bool IsPremiumOnly(this EmployeeType employeeType)
	{
		return employeeType == EmployeeType.FORGER;
	}
	
	/// <summary>
	/// Splits the enum values by IsActive and keeps Enum.GetValues order, so one call with true and
	/// one with false cover every value exactly once.
	/// </summary>
	public static List<EmployeeType> GetEmployeeTypeList(bool active)
	{
		List<EmployeeType> employeeTypeList = new List<EmployeeType>();
		
		foreach (EmployeeType employeeType in Enum.GetValues(typeof(EmployeeType)))
		{
			if (active)
			{
				if (employeeType.IsActive())
				{
					employeeTypeList.Add(employeeType);
				}
			}
			else if (!employeeType.IsActive())
			{
				employeeTypeList.Add(employeeType);
			}
		}
		
		return employeeTypeList;
	}
	
	/// <summary>
	/// Passive types return 0 before the switch. Of the active types only EXPERT and BRAINWASHER
	/// have charges, 1, 2 or 3 by level; RESTORER and FORGER fall to the default and get 0.
	/// </summary>
	public static int GetChargesPerDay(this EmployeeType employeeType, int level)
	{
		if (!employeeType.IsActive())
		{
			return 0;
		}
		
		switch (employeeType)
		{
			case EmployeeType.EXPERT:
			case EmployeeType.BRAINWASHER:
				switch (level)
				{
					case 1: return 1;
					case 2: return 2;
					case MAX_LEVEL: return 3;
					default: Debug.LogError("Unknown uses per day for EmployeeType " + employeeType + " and level " + level); return -1;
				}
			
			default: return 0;
		}
	}
	
	/// <summary>
	/// Passive types return -1, and so do BRAINWASHER and FORGER through the default case.
	/// </summary>
	public static int GetEmployeeTaskCost(this EmployeeType employeeType, Item item)
	{
		if (!employeeType.IsActive())
		{
			return -1;
		}
		
		switch (employeeType)
		{
			// The fee is 5% of the final price, e.g. 1000 gives 50.
			case EmployeeType.EXPERT: return Mathf.RoundToInt(item.FinalPrice * EXPERT_COST_PERCENTAGE);
			
			case EmployeeType.RESTORER:
				// The fee is 30% of the price gain from restoring to VERY_GOOD: the price is
				// divided by the current condition's modifier and multiplied by VERY_GOOD's. With
				// price 1000, a current modifier of 0.5 and VERY_GOOD at 1.0, the gain is 2000 -
				// 1000 = 1000 and the fee is 300. An item already at VERY_GOOD costs 0.
				return Mathf.RoundToInt((item.FinalPrice / ItemConditionMethods.GetPriceModifier(item.ItemCondition) * ItemConditionMethods.GetPriceModifier(ItemCondition.VERY_GOOD) - item.FinalPrice) * RESTORER_COST_PERCENTAGE);
			
			default: return -1;
		}
	}
	
	/// <summary>
	/// Active types get null. Each of the four boosting passive types maps to one skill, and any
	/// other passive type, such as ADVERTISER or BOUNCER, also gets null.
	/// </summary>
	public static PlayerSkill? GetPlayerSkillBoost(this EmployeeType employeeType)
	{
		if (employeeType.IsActive())
		{
			return null;
		}
		
		switch (employeeType)
		{
			case EmployeeType.CLERK: return PlayerSkill.CHARISMA;
			case EmployeeType.LUCKY_GUY: return PlayerSkill.LUCK;
			case EmployeeType.ANALYST: return PlayerSkill.COMPETENCE;
			case EmployeeType.PROFILER: return PlayerSkill.INSIGHT;
			
			default: return null;
		}
	}
	
	/// <summary>
	/// Pairs with GetPlayerSkillBoost: the same four types boost by 1, 2 or 3 by level, other types
	/// give 0, and an unsupported level logs an error and gives -1.
	/// </summary>
	public static int GetPlayerSkillBoostValue(this EmployeeType employeeType, int level)
	{
		if (employeeType.IsActive())
		{
			return 0;
		}
		
		switch (employeeType)
		{
			case EmployeeType.CLERK:
			case EmployeeType.LUCKY_GUY:
			case EmployeeType.ANALYST:
			case EmployeeType.PROFILER:
				switch (level)
				{
					case 1: return 1;
					case 2: return 2;
					case MAX_LEVEL: return 3;
					default: Debug.LogError("Unknown Player Skill Bonus Value per day for EmployeeType " + employeeType + " and level " + level); return -1;
				}
			
			default: return 0;
		}
	}

	public static bool CheckForTreasure(this EmployeeType employeeType, int level)
	{
		// Only EXPERT can succeed. The chance passed to Utils.ProbabilityCheck grows by 0.04 per
		// level, so it is 0.12 at level 3, and level is not clamped.
		return employeeType == EmployeeType.EXPERT && Utils.ProbabilityCheck(EXPERT_TREASURE_PROBABILITY * level);
	}

	public const int EXPERT_QUICK_ESTIMATE_COMPETENCE = 8;
	private const float EXPERT_QUICK_ESTIMATE_RECOGNIZE_FAKE_PERCENTAGE = 0.6f;

	public static bool ExpertQuickEstimateCheckFake()
	{
		return Utils.ProbabilityCheck(EXPERT_QUICK_ESTIMATE_RECOGNIZE_FAKE_PERCENTAGE);
	}

	private const float EXPERT_TREASURE_PROBABILITY = 0.04f;
	private const float EXPERT_COST_PERCENTAGE = 0.05f;
	private const float RESTORER_COST_PERCENTAGE = 0.3f;
	public const float FORGE_COST_PERCENTAGE = 0.3f;

	private const float ADVERTISER_CUSTOMER_BONUS_PER_LEVEL = 0.15f;

	public static float GetAdvertiserCustomerBonus(int level)
	{
		// The bonus is linear in level: level 2 gives 0.3 and level 0 gives 0.
		return level * ADVERTISER_CUSTOMER_BONUS_PER_LEVEL;
	}

	private const float BOUNCER_IMPATIENT_MODIFIER_PER_LEVEL = -0.07f; 

	public static float GetBouncerImpatientModifier(int level)
	{
		// The value is negative and grows with level: level 3 gives -0.21.
		return level * BOUNCER_IMPATIENT_MODIFIER_PER_LEVEL;
	}
	
	private const string LEVEL_VISUALIZATION_STRING = "sprite name=\"StarFull\"";
	private const string LEVEL_VISUALIZATION_STRING_FILLER = "sprite name=\"StarEmpty\"";
	
	/// <summary>
	/// Every level switch uses this as its third case label, and GetLevelString uses it as the star
	/// count, so changing it moves the top-level values and the number of stars.
	/// </summary>
	private const int MAX_LEVEL = 3; // NOTE: The max level of all EmployeeTypes
}
