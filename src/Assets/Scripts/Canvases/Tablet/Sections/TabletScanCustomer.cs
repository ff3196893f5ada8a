/*
 * Shows a scanned customer's name and four traits on the tablet, and hides any trait the customer
 * has not revealed. Initialize plays the scan sound and asks GetCustomerSkillValue for each trait.
 * It feeds the results to two sliders and two toggles. A trait missing from the customer's visible
 * list comes back as the sentinel UNKNOWN_CUSTOMER_SKILL_VALUE. The widgets receive the sentinel
 * unchanged, and it also raises a flag that decides whether a hint naming the player's insight
 * skill is shown. The info buttons only open generic description windows.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletScanCustomer : MonoBehaviour
{
    public static readonly Color32 UNKNOWN_CUSTOMER_SKILL_COLOR = new Color32(255, 255, 255, 80);
    /// <summary>
    /// Sentinel for a hidden trait: each trait is tested against it by equality, so a genuine trait
    /// value equal to it would also be treated as hidden.
    /// </summary>
    public static readonly int UNKNOWN_CUSTOMER_SKILL_VALUE = 666;

    [SerializeField]
    private CustomerAsset customerAsset = default;
    [SerializeField]
    private TextMeshProUGUI customerName = default;
    [SerializeField]
    private CustomerSkillSlider competenceSkillSlider = default;
    [SerializeField]
    private CustomerSkillSlider greedSkillSlider = default;
    [SerializeField]
    private GreedSkillSliderCurrencyIcon greedSkillSliderCurrency = default;
    [SerializeField]
    private CustomerSkillToggle impatientSkillToggle = default;
    [SerializeField]
    private CustomerSkillToggle collectorSkillToggle = default;
    [SerializeField]
    private TextMeshProUGUI traitsMissingText = default;

    public void Initialize(Customer customer)
    {
        SoundManager.Instance.PlayScanCustomerSound();
        customerAsset.Initialize(customer);

        bool attributeMissing = false;

        // Encounter customers are labelled through their encounter character. All others use the
        // full name from their generality.
        customerName.text = (customer.Type != CustomerType.ENCOUNTER) ? customer.Generality.GetFullName() : CustomerTypeMethods.GetNameForBaloonLabel(customer.Type, customer.Encounter.Character);

        int skillValue = GetCustomerSkillValue(customer, CustomerSkill.COMPETENCE);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) { attributeMissing = true; }
        competenceSkillSlider.Initialize(skillValue);

        skillValue = GetCustomerSkillValue(customer, CustomerSkill.GREED);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) { attributeMissing = true; }
        greedSkillSlider.Initialize(skillValue);
        // The greed currency icon is switched on only when the greed value is known, that is, when
        // it differs from the sentinel.
        greedSkillSliderCurrency.Initialize(!(skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE));

        skillValue = GetCustomerSkillValue(customer, CustomerSkill.IMPATIENT);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) { attributeMissing = true; }
        impatientSkillToggle.Initialize(skillValue);

        skillValue = GetCustomerSkillValue(customer, CustomerSkill.COLLECTOR);
        if (skillValue == UNKNOWN_CUSTOMER_SKILL_VALUE) { attributeMissing = true; }
        collectorSkillToggle.Initialize(skillValue);

        // The hint appears only when at least one trait is hidden and the customer is not an
        // encounter. For example, hidden greed on a regular customer shows it, but hidden greed on
        // an encounter leaves the text empty. The "insight" placeholder is replaced by the green,
        // localized player skill name.
        traitsMissingText.text = (attributeMissing && customer.Type != CustomerType.ENCOUNTER) ? TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("customerScanTraitsMissing"), "insight", TextService.ColoredText(TextService.GREEN_TEXT_COLOR, LocalizationManager.Instance.GetTextByKey("playerSkillInsight"))) : "";
    }

    /// <summary>
    /// Visibility decides the result, not the value: a skill absent from VisibleSkillList yields
    /// the sentinel even if the customer has a real value for it.
    /// </summary>
    private int GetCustomerSkillValue(Customer customer, CustomerSkill skill)
    {
        if (customer.VisibleSkillList.Contains(skill))
        {
            return customer.GetSkillValue(skill);
        }

        return UNKNOWN_CUSTOMER_SKILL_VALUE;
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            LocalizationManager.Instance.GetTextByKey("scanCustomerInfoTitle"),
            TextService.GetCustomerTraitsInfoDescription(), 
            true
        );
    }

    /// <summary>
    /// Shared by the four trait info buttons: the trait name in green becomes the title and its
    /// description the body.
    /// </summary>
    private void CustomerSkillButton(CustomerSkill skill)
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            TextService.ColoredText(TextService.GREEN_TEXT_COLOR, CustomerSkillMethods.GetName(skill)),
            CustomerSkillMethods.GetDescription(skill),
            true
        );
    }
    public void CompetenceInfoButton()
    {
        CustomerSkillButton(CustomerSkill.COMPETENCE);
    }
    public void GreedInfoButton()
    {
        CustomerSkillButton(CustomerSkill.GREED);
    }
    public void CollectorInfoButton()
    {
        CustomerSkillButton(CustomerSkill.COLLECTOR);
    }
    public void ImpatientInfoButton()
    {
        CustomerSkillButton(CustomerSkill.IMPATIENT);
    }
}
