/*
 * Builds the localized display label for each GameStatType from the enum value's own name, so
 * renaming an enum value changes which localization keys are looked up. Paired stats get a base
 * label plus a qualifier in parentheses, and the rarity stats reuse the ITEMS_SOLD or ITEMS_BOUGHT
 * label as their base.
 */
using Localization;

public static class GameStatTypeMethods {
	
	public static string GetName (this GameStatType gameStatType) {
		switch (gameStatType) {
			case GameStatType.EARNINGS_ITEM:
			case GameStatType.EXPENSES_ITEM:
			case GameStatType.EARNINGS_SHOP:
			case GameStatType.EXPENSES_SHOP:
			case GameStatType.EARNINGS_ENCOUNTER:
			case GameStatType.EXPENSES_ENCOUNTER:
			case GameStatType.EARNINGS_BANK:
			case GameStatType.EXPENSES_BANK:
				// The name splits on '_' into a kind and a category. For EXPENSES_SHOP, the base
				// key is 'gameStatType' plus 'expenses' passed through Capitalize, and 'shop' is
				// looked up as a key on its own and shown capitalized in parentheses.
				return
					MonoSingleton<LocalizationManager>.Instance.GetTextByKey("gameStatType" + TextService.Capitalize(gameStatType.ToString().Split('_')[0].ToLower()))
					+ " (" + TextService.Capitalize(MonoSingleton<LocalizationManager>.Instance.GetTextByKey(gameStatType.ToString().Split('_')[1].ToLower())) + ")";
			case GameStatType.EXPENSES_SKILL:
				// Same base label as the case above, but the text in parentheses comes from
				// PlayerSkillMethods.GetEnumName() instead of a key made from 'skill'.
				return
					MonoSingleton<LocalizationManager>.Instance.GetTextByKey("gameStatType" + TextService.Capitalize(gameStatType.ToString().Split('_')[0].ToLower()))
					+ " (" + PlayerSkillMethods.GetEnumName() + ")";
			case GameStatType.ITEMS_SOLD_COMMON:
			case GameStatType.ITEMS_SOLD_UNCOMMON:
			case GameStatType.ITEMS_SOLD_RARE:
			case GameStatType.ITEMS_SOLD_EPIC:
			case GameStatType.ITEMS_SOLD_LEGENDARY:
			case GameStatType.ITEMS_SOLD_MYTHIC:
				// Part 2 of the split is the rarity word. ITEMS_SOLD_EPIC yields 'EPIC', which is
				// parsed to a Rarity, named, lowercased and capitalized, after the ITEMS_SOLD
				// label from the default case.
				return
					GetName(GameStatType.ITEMS_SOLD)
					+ " (" + TextService.Capitalize(RarityMethods.GetName(RarityMethods.ParseRarity(gameStatType.ToString().Split('_')[2])).ToLower()) + ")";
			case GameStatType.ITEMS_BOUGHT_COMMON:
			case GameStatType.ITEMS_BOUGHT_UNCOMMON:
			case GameStatType.ITEMS_BOUGHT_RARE:
			case GameStatType.ITEMS_BOUGHT_EPIC:
			case GameStatType.ITEMS_BOUGHT_LEGENDARY:
			case GameStatType.ITEMS_BOUGHT_MYTHIC:
				return
					GetName(GameStatType.ITEMS_BOUGHT)
					+ " (" + TextService.Capitalize(RarityMethods.GetName(RarityMethods.ParseRarity(gameStatType.ToString().Split('_')[2])).ToLower()) + ")";
			default:
				// The whole enum name, lowercased and passed through Capitalize, completes the
				// key, so each plain stat needs a matching 'gameStatType' entry.
				return
					MonoSingleton<LocalizationManager>.Instance.GetTextByKey("gameStatType" + TextService.Capitalize(gameStatType.ToString().ToLower()));
		}
	}
}
