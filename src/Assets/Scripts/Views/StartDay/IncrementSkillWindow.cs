/*
 * Confirms raising a player skill by one, with the skill name and the localized increment cost
 * filled into the question. On confirm the game increments the skill and the tablet player section
 * redraws.
 */
using System.Collections.Generic;
using UnityEngine;

public class IncrementSkillWindow : MonoBehaviour
{
    private TabletPlayerSection caller;
    private PlayerSkill skill;

    public void Initialize(TabletPlayerSection caller, PlayerSkill skill, int incrementCost)
    {
        this.caller = caller;
        this.skill = skill;
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            Localization.LocalizationManager.Instance.GetTextByKey("tabletPlayerSkillIncrement"),
            TextService.ReplacePlaceholders(Localization.LocalizationManager.Instance.GetTextByKey("uSureSkillIncrement"),
                new KeyValuePair<string, string>("skill",PlayerSkillMethods.GetName(skill)),
                new KeyValuePair<string, string>("incrementCost",Localization.LocalizationManager.Instance.GetLocalizedStringForCurrency(incrementCost))),
            "IncrementSkill",
            false
            );
        SoundManager.Instance.PlayAlertSound();
    }

    public void IncrementSkill()
    {
        // The section is redrawn before the branch, so it shows the new skill value in both
        // outcomes.
        var isNextLevelReached = GameManager.Instance.Game.IncrementPlayerSkillByOne(skill);
        caller.Initialize();
        // If the increment reaches the next level, a congratulations window replaces this one with
        // the level-up sound. Otherwise the window closes with the skill purchase sound.
        if (isNextLevelReached)
        {
            GetComponentInParent<AllWindowsCanvas>().ShowGenericWindow(
            Localization.LocalizationManager.Instance.GetTextByKey("congratulations"),
            Localization.LocalizationManager.Instance.GetTextByKey("nextLevelReached"), false);
            SoundManager.Instance.PlayLevelUpSound();
        }
        else
        {
            GetComponentInParent<AllWindowsCanvas>().CloseButton();
            SoundManager.Instance.PlayBuySkillSound();
        }
    }
}
