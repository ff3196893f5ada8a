/*
 * Browses the shop's employees one at a time, showing image, name, job, details and any running
 * task. Initialize either shows a no-employees message or picks the starting employee, then
 * ShowEmployee redraws everything for currentEmployee. The prev and next buttons are enabled from
 * currentEmployee's index in the shop's employee list, and ShowOtherEmployee moves that index by
 * one. The action button fires the employee or stops their task depending on isTaskRunning, which
 * ShowEmployee sets.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletEmployeesSection : MonoBehaviour
{
    [SerializeField] private Image employeeImage;
    [SerializeField] private TextMeshProUGUI employeeName;
    [SerializeField] private TextMeshProUGUI employeeJob;
    [SerializeField] private TextMeshProUGUI employeeDetails;
    [SerializeField] private GameObject runningTaskBlock;
    [SerializeField] private TabletButton employeeButton;
    [SerializeField] private Button nextEmployeeButton;
    [SerializeField] private Button prevEmployeeButton;

    [SerializeField] private GameObject employeeInfoBlock;
    [SerializeField] private GameObject noEmployeesTextBlock;

    /// <summary>
    /// Shared state read by every handler; it is only set by Initialize and ShowOtherEmployee.
    /// </summary>
    private Employee currentEmployee;
    private bool isTaskRunning;

    /// <summary>
    /// Pass an employee to open on them; with no argument the first employee in the shop list is
    /// shown.
    /// </summary>
    public void Initialize(Employee employee = null)
    {
        // Se non ho assunto nessuno mostro il messaggio di default
        employeeInfoBlock.SetActive(GameManager.Instance.Game.Shop.HasEmployee);
        employeeImage.gameObject.SetActive(GameManager.Instance.Game.Shop.HasEmployee);
        noEmployeesTextBlock.SetActive(!GameManager.Instance.Game.Shop.HasEmployee);

        // With no employees the method returns early, leaving currentEmployee untouched and both
        // arrows disabled.
        if (!GameManager.Instance.Game.Shop.HasEmployee)
        {
            noEmployeesTextBlock.GetComponent<TextMeshProUGUI>().text =
                LocalizationManager.Instance.GetTextByKey("nothingToShow").ToUpper();
            
            nextEmployeeButton.interactable = false;
            prevEmployeeButton.interactable = false;
            return;
        }
        
        currentEmployee = employee ?? GameManager.Instance.Game.Shop.Employees[0];
        ShowEmployee();
    }

    private void ShowEmployee()
    {
        employeeImage.sprite =
            AssetBundleManager.Instance.GetEmployeeFullImage(currentEmployee.Type, currentEmployee.Level);
        employeeName.text = currentEmployee.Generality.GetFullName();
        employeeJob.text = EmployeeTypeMethods.GetName(currentEmployee.Type);
        employeeDetails.text = EmployeeTypeMethods.GetDetails(currentEmployee.Type, currentEmployee.Level, "");

        var task = GameManager.Instance.Game.Shop.GetTaskByEmployee(currentEmployee.Id);
        // Cached so EmployeeButton can tell the window whether to stop a task or fire.
        isTaskRunning = task != null;

        runningTaskBlock.SetActive(task != null);
        if (task != null)
        {
            runningTaskBlock.GetComponent<RunningTask>().Initialize(task);
        }

        // The action button is always enabled; only its label changes between stop task and fire.
        employeeButton.Initialize(isTaskRunning
                ? LocalizationManager.Instance.GetTextByKey("tabletEmpStopTask")
                : LocalizationManager.Instance.GetTextByKey("tabletEmpFire"),
            true);

        // Controlli sulla visibilità dei pulsante per mostrare altri employee
        nextEmployeeButton.interactable = GetCurrentEmployeeIndex() + 1 < GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots;
        prevEmployeeButton.interactable = GetCurrentEmployeeIndex() > 0;
    }

    /// <summary>
    /// IndexOf matches by the list's equality for Employee objects.
    /// </summary>
    private int GetCurrentEmployeeIndex()
    {
        return GameManager.Instance.Game.Shop.Employees.IndexOf(currentEmployee);
    }

    public void EmployeeButton()
    {
        AllWindowsCanvas.Instance.ShowEmployeeWindow(this, currentEmployee, isTaskRunning);
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            EmployeeTypeMethods.GetName(currentEmployee.Type),
            EmployeeTypeMethods.GetDescription(currentEmployee.Type), false);
        SoundManager.Instance.PlayPopupSound();
    }

    /// <summary>
    /// Moves one place in the shop list; the arrow buttons' interactable state keeps the index
    /// within bounds.
    /// </summary>
    public void ShowOtherEmployee(bool showNext)
    {
        currentEmployee =
            GameManager.Instance.Game.Shop.Employees[showNext ? GetCurrentEmployeeIndex() + 1 : GetCurrentEmployeeIndex() - 1];
        ShowEmployee();
        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }
}
