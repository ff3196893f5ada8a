/*
 * Shows an employee's level as up to three lit toggles and their weekly cost as a localized
 * currency string.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EmployeeExpCostBlock : MonoBehaviour
{
    [SerializeField] private Toggle toggleLevel1;
    [SerializeField] private Toggle toggleLevel2;
    [SerializeField] private Toggle toggleLevel3;
    [SerializeField] private TextMeshProUGUI employeeCost;

    public void Initialize(Employee employee)
    {
        toggleLevel1.isOn = employee.Level >= 1;
        toggleLevel2.isOn = employee.Level >= 2;
        // Level 2 lights the first two toggles only; the third lights only at a level of exactly
        // 3.
        toggleLevel3.isOn = employee.Level == 3;
        employeeCost.text = LocalizationManager.Instance.GetLocalizedStringForCurrency(employee.WeeklyCost);
    }
}
