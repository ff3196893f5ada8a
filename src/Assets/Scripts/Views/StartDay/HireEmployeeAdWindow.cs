/*
 * Shows a newspaper ad for hiring an employee, with a portrait, the capitalized type name in the
 * title and a detailed description. The hire button's label and state are chosen in order: no free
 * employee slot, then the type's hiring limit reached, otherwise a normal hire label. Hiring adds
 * the employee, consumes the ad and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireEmployeeAdWindow : MonoBehaviour

{
    [SerializeField] private Image employeePortrait;

    private NewspaperAd newspaperAd;
    private Employee employee;
    private bool goPremium;

    public void Initialize(NewspaperAd caller, Employee employee)
    {
        newspaperAd = caller;
        this.employee = employee;
        goPremium = false;
        string buttonText;
        bool isInteractable;
        // Slot shortage is tested first. With no free slot and the type limit also reached, the
        // label shows the insufficient-slots text.
        if (!GameManager.Instance.Game.Shop.HasFreeEmployeeSlot)
        {
            buttonText = TextService.InsufficientSomething(TextService.EmployeeSlots());
            isInteractable = false;
        }
        else if (!GameManager.Instance.Game.Shop.EmployeeTypeCanBeHired(this.employee.Type))
		{
            buttonText = Localization.LocalizationManager.Instance.GetTextByKey("maxReached");
            isInteractable = false;
        }
        else
        { 
            buttonText = Localization.LocalizationManager.Instance.GetTextByKey("startDayAdHireEmployee");
            isInteractable = true;
        }

        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.ReplacePlaceholders(Localization.LocalizationManager.Instance.GetTextByKey("startDayAdTitleEmployee"),
            "emp", TextService.Capitalize(EmployeeTypeMethods.GetName(this.employee.Type))),
            EmployeeTypeMethods.GetDescriptionWithDetails(this.employee.Type, this.employee.Level, "#323232"),
            "HireEmployeeButton",
            false,
            okButtonInteractable: isInteractable,
            okButtonLabelText: buttonText
        );

        employeePortrait.sprite = AssetBundleManager.Instance.GetEmployeePortraitImage(this.employee.Type, this.employee.Level);
    }

    public void HireEmployeeButton()
    {
        // While goPremium is true the press is ignored. Initialize resets it to false.
        if (goPremium) return;
        SoundManager.Instance.PlayHireEmployeeSound();
        GameManager.Instance.Game.HireEmployee(employee);
        newspaperAd.ArticleUsed();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
