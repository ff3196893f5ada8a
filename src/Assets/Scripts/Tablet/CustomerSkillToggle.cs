/*
 * Renders a yes/no customer skill. A known value shows either the tick or the cross, chosen by
 * Utils.BoolFromInt; the unknown value hides both, shows placeholder text and greys the icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomerSkillToggle : MonoBehaviour
{
    [SerializeField] private Image skillIcon;
    [SerializeField] private GameObject checkV;
    [SerializeField] private GameObject checkX;
    [SerializeField] private GameObject unknownValue;

    private void Start()
    {
        unknownValue.GetComponent<TextMeshProUGUI>().text = TextService.UnkownValue();
    }

    public void Initialize(int skillValue)
    {
        skillIcon.color = skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE
            ? TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR
            : (Color32)Color.white;
        // For any value, exactly one of checkV, checkX and unknownValue ends up active.
        checkV.SetActive(skillValue != TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE &&
                         Utils.BoolFromInt(skillValue));
        checkX.SetActive(skillValue != TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE &&
                         !Utils.BoolFromInt(skillValue));
        unknownValue.SetActive(skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE);
    }
}
