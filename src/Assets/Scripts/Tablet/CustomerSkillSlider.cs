/*
 * Renders a customer's numeric skill as a partly filled bar and colours its icon, plus sign and
 * minus sign; Initialize must run before the bar shows anything. A skill equal to
 * TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE empties the bar, tints those parts with the
 * unknown colour and shows a placeholder text instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomerSkillSlider : MonoBehaviour
{
    private const float MAX_SLIDER_FILL_VALUE = 0.75f;

    [SerializeField] private Image sliderImage;
    [SerializeField] private Image skillIcon;
    [SerializeField] private TextMeshProUGUI plusChar;
    [SerializeField] private TextMeshProUGUI minusChar;
    [SerializeField] private GameObject unknownValue;

    /// <summary>
    /// Number of equal steps the fill range is split into; each step is MAX_SLIDER_FILL_VALUE / 7.
    /// </summary>
    private const float SKILL_POINTS_NUMBER = 7f;
    private float unityFillAmountValue;
    private const int BASIC_INCREMENT = 4; // Il valore minimo di stat parte da +-4 nello slider

    private void Start()
    {
        unknownValue.GetComponent<TextMeshProUGUI>().text = TextService.UnkownValue();
    }

    public void Initialize(int skillValue)
    {
        unityFillAmountValue = MAX_SLIDER_FILL_VALUE / SKILL_POINTS_NUMBER;
        // Shifting by BASIC_INCREMENT makes -4 an empty bar: skill 0 gives 0.75/7*4 ≈ 0.43, and
        // skill 3 gives 0.75/7*7 = 0.75, the maximum fill.
        sliderImage.fillAmount = skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE
            ? 0
            : unityFillAmountValue * (skillValue + BASIC_INCREMENT);
        skillIcon.color = GetColorBySkillValue(skillValue);
        plusChar.color = GetColorBySkillValue(skillValue);
        minusChar.color = GetColorBySkillValue(skillValue);
        unknownValue.SetActive(skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE);
    }

    private Color32 GetColorBySkillValue(int? skillValue)
    {
        if (skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE)
        {
            return TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR;
        }

        return Color.white;
    }
}
