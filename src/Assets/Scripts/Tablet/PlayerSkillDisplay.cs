/*
 * Shows a player skill's value with the shop bonus and sets its increment button according to game
 * phase, whether the skill can still grow and whether the player can afford it.
 */
using Localization;
using TMPro;
using UnityEngine;

public class PlayerSkillDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI skillValue;
    [SerializeField] private TabletButton skillButton;

    public void Initialize(PlayerSkill skill)
    {
        skillValue.text = GameManager.Instance.Game.Player.GetSkillValue(skill).ToString();
        // The shop bonus is appended after two spaces through TextService.ColoredValue.
        skillValue.text += "  " + TextService.ColoredValue(GameManager.Instance.Game.Shop.GetPlayerSkillBonus(skill),
            false, true, true);

        // Buying increments is possible only at StartDay; every other phase shows a disabled
        // button.
        if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
        {
            if (GameManager.Instance.Game.Player.IsSkillIncrementable(skill))
            {
                // The label shows the price, and the button is enabled when cash is at least the
                // price, so cash exactly equal to it is enough.
                skillButton.Initialize(
                    TextService.GetSkillIncrementPriceText(
                        GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill)),
                    GameManager.Instance.Game.Cash >= GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill));
            }
            else
            {
                skillButton.Initialize(LocalizationManager.Instance.GetTextByKey("maxReached"), false);
            }
        }
        else
        {
            skillButton.Initialize(LocalizationManager.Instance.GetTextByKey("availableAtMorning"), false);
        }
    }
}
