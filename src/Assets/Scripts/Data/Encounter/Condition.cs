/*
 * Turns condition names from data into Condition values, then checks them against a Game and
 * builds their player-facing text. Each condition comes with a string value whose meaning depends
 * on the condition: an amount, a count, a level, a rarity or a category. IsValid and
 * GetDescription parse that value on every call, so a value that does not fit its condition fails
 * only when it is checked or shown.
 */
using System;
using System.Linq;
using Localization;
using UnityEngine;

public static class ConditionMethods
{
	public static Condition ParseCondition(string conditionString)
	{
		// NOTE: A missing condition (e.g. an EncounterChoice always available) is NONE
		if (string.IsNullOrEmpty(conditionString))
		{
			return Condition.NONE;
		}
		
		try
		{
			// Names are upper-cased first, so 'item_fake' and 'ITEM_FAKE' both parse.
			return (Condition) Enum.Parse(typeof(Condition), conditionString.ToUpper());
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse Condition " + e.Message);
		}
		
		// An unknown name logs twice, first the exception's message and then the raw string. It
		// then falls back to NONE, which IsValid always accepts.
		Debug.LogError("Cannot parse Condition " + conditionString);
		return Condition.NONE;
	}
	
	public static bool IsValid(this Condition condition, string value, Game game)
	{
		Shop shop = game.Shop;
		
		switch (condition)
		{
			case Condition.NONE: return true;
			case Condition.CASH: return game.Cash >= long.Parse(value);
			// LEVEL_CASH turns its value into an amount through the current fame level before
			// comparing.
			case Condition.LEVEL_CASH: return game.Cash >= Utils.GetLevelCash(int.Parse(value), game.FameLevel);
			case Condition.ITEM: return shop.GetItemsForEncounter().Count >= int.Parse(value);
			case Condition.ITEM_FREE_SLOTS: return shop.NumberOfFreeInventorySlots >= int.Parse(value);
			
			// NOTE: The number of items needed is in the name of the condition (e.g. ITEM_RARITY_2), the rarity or category in the value
			case Condition.ITEM_RARITY_1:
			case Condition.ITEM_RARITY_2:
			case Condition.ITEM_RARITY_3:
				// The count needed is the third part of the name: ITEM_RARITY_2 splits into ITEM,
				// RARITY and 2, so two items of the value's rarity are required.
				return shop.GetItemsForEncounter(RarityMethods.ParseRarity(value)).Count >= int.Parse(condition.ToString().Split('_')[2]);
			case Condition.ITEM_CATEGORY_1:
			case Condition.ITEM_CATEGORY_2:
			case Condition.ITEM_CATEGORY_3:
				return shop.GetItemsForEncounter(null, ItemCategoryMethods.ParseItemCategory(value)).Count >= int.Parse(condition.ToString().Split('_')[2]);
			
			case Condition.ITEM_FAKE: return shop.GetItemsForEncounter(null, null, true).Count >= int.Parse(value);
			// ITEM_NO_FAKES ignores its value and holds only when the shop has no fake item.
			case Condition.ITEM_NO_FAKES: return shop.GetItemsForEncounter(null, null, true).Count == 0;
			case Condition.ITEM_REPAIRABLE: return shop.NumberOfRepairableItems >= int.Parse(value);
			case Condition.ITEM_DAMAGEABLE: return shop.NumberOfDamageableItems >= int.Parse(value);
			case Condition.EMPLOYEE: return shop.NumberOfFilledEmployeeSlots >= int.Parse(value);
			case Condition.EMPLOYEE_FREE_SLOTS: return shop.NumberOfFreeEmployeeSlots >= int.Parse(value);
			
			// NOTE: The level of the best employee of the type named by the condition
			case Condition.ANALYST:
			case Condition.CLERK:
			case Condition.LUCKY_GUY:
			case Condition.PROFILER:
			case Condition.ADVERTISER:
			case Condition.BOUNCER:
			case Condition.EXPERT:
			case Condition.RESTORER:
			case Condition.BRAINWASHER:
			case Condition.FORGER:
				// The employee type is parsed from the condition's own name. With no employee of
				// that type the level is 0, so a value of 1 fails and a value of 0 passes.
				return shop.GetEmployeeListByType(EmployeeTypeMethods.ParseEmployeeType(condition.ToString())).Select(x => x.Level).DefaultIfEmpty(0).Max() >= int.Parse(value);
			
			case Condition.CHARISMA:
			case Condition.COMPETENCE:
			case Condition.INSIGHT:
			case Condition.LUCK:
				return game.GetActualPlayerSkillValue(PlayerSkillMethods.ParsePlayerSkill(condition.ToString())) >= int.Parse(value);
			
			// Levels compare by enum order. MIN bounds the current level from below and MAX from
			// above, both inclusive.
			case Condition.FAME_LEVEL_MIN: return game.FameLevel >= FameLevelMethods.ParseFameLevel(value);
			case Condition.FAME_LEVEL_MAX: return game.FameLevel <= FameLevelMethods.ParseFameLevel(value);
			case Condition.REPUTATION_LEVEL_MIN: return game.Player.ReputationLevel >= ReputationLevelMethods.ParseReputationLevel(value);
			case Condition.REPUTATION_LEVEL_MAX: return game.Player.ReputationLevel <= ReputationLevelMethods.ParseReputationLevel(value);
			case Condition.CHARGE_BRAINWASHER: return shop.BrainwashCharges >= int.Parse(value);
			case Condition.CHARGE_EXPERT: return shop.ExpertCharges >= int.Parse(value);
			// Any Condition missing from this switch throws instead of passing.
			default: throw new UnityException("IsValid: Unhandled Condition " + condition);
		}
	}
	
	public static string GetDescription(this Condition condition, string value, Game game)
	{
		switch (condition)
		{
			case Condition.NONE: return "";
			
			case Condition.ANALYST:
			case Condition.CLERK:
			case Condition.LUCKY_GUY:
			case Condition.PROFILER:
			case Condition.ADVERTISER:
			case Condition.BOUNCER:
			case Condition.EXPERT:
			case Condition.RESTORER:
			case Condition.BRAINWASHER:
			case Condition.FORGER:
				// Employee and skill conditions return finished text and skip the localized
				// template below.
				return TextService.Capitalize(EmployeeTypeMethods.ParseEmployeeType(condition.ToString()).GetNameAndLevel(int.Parse(value)));
			
			case Condition.CHARISMA:
			case Condition.COMPETENCE:
			case Condition.INSIGHT:
			case Condition.LUCK:
				return PlayerSkillMethods.ParsePlayerSkill(condition.ToString()).GetName() + " " + value;
			
			// These cases rewrite value into display text. Conditions not listed here, such as
			// ITEM or EMPLOYEE, keep their raw value for the template.
			case Condition.CASH: value = LocalizationManager.Instance.GetLocalizedStringForCurrency(long.Parse(value)); break;
			case Condition.LEVEL_CASH: value = LocalizationManager.Instance.GetLocalizedStringForCurrency(Utils.GetLevelCash(int.Parse(value), game.FameLevel)); break;
			case Condition.ITEM_RARITY_1:
			case Condition.ITEM_RARITY_2:
			case Condition.ITEM_RARITY_3:
				value = RarityMethods.ParseRarity(value).GetName(); break;
			case Condition.ITEM_CATEGORY_1:
			case Condition.ITEM_CATEGORY_2:
			case Condition.ITEM_CATEGORY_3:
				value = ItemCategoryMethods.ParseItemCategory(value).GetName(); break;
			case Condition.FAME_LEVEL_MIN:
			case Condition.FAME_LEVEL_MAX:
				value = FameLevelMethods.ParseFameLevel(value).GetName(); break;
			case Condition.REPUTATION_LEVEL_MIN:
			case Condition.REPUTATION_LEVEL_MAX:
				value = ReputationLevelMethods.ParseReputationLevel(value).GetName(); break;
		}
		
		// NOTE: The other conditions show their value in the text of their key (e.g. "conditionItem_free_slots")
		return TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("condition" + TextService.Capitalize(condition.ToString().ToLower())), "value", value);
	}
}
