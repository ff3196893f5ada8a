/*
 * Builds localization keys from the skill's enum name, lowercased and then passed through
 * TextService.Capitalize, with customerSkill or customerSkillDescription in front. A key missing
 * from the table comes back as LocalizationManager's error text.
 */
using Localization;

public static class CustomerSkillMethods
{
    public static string GetName(this CustomerSkill customerSkill)
    {
        return LocalizationManager.Instance.GetTextByKey("customerSkill" + TextService.Capitalize(customerSkill.ToString().ToLower()));
    }

    public static string GetDescription(this CustomerSkill customerSkill)
    {
        return LocalizationManager.Instance.GetTextByKey("customerSkillDescription" + TextService.Capitalize(customerSkill.ToString().ToLower()));
    }
}
