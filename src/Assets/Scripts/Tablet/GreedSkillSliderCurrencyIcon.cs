/*
 * Sets the currency symbol on a greed slider and tints it white when the skill is known, otherwise
 * with the unknown-skill colour.
 */
using TMPro;
using UnityEngine;

public class GreedSkillSliderCurrencyIcon : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI currency;

    public void Initialize(bool isSkillValueKnown)
    {
        currency.text = TextService.GetCurrencyCharacter();
        currency.color = isSkillValueKnown
            ? (Color32)Color.white
            : TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR;
    }
}
