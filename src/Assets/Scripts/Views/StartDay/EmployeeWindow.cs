/*
 * One window serves two confirmations, chosen by isTaskRunning: stopping an employee's running
 * task, or firing the employee.
 */
using UnityEngine;

public class EmployeeWindow : MonoBehaviour
{
    private TabletEmployeesSection caller;
    private Employee employee;
    private bool isTaskRunning;

    public void Initialize(TabletEmployeesSection caller, Employee employee, bool isTaskRunning)
    {
        this.caller = caller;
        this.employee = employee;
        this.isTaskRunning = isTaskRunning;
        string message = this.isTaskRunning ? Localization.LocalizationManager.Instance.GetTextByKey("uSureStopTask") : 
            Localization.LocalizationManager.Instance.GetTextByKey("uSureFireEmployee");
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            message,
            "EmployeeButton",
            isTaskRunning);
        SoundManager.Instance.PlayAlertSound();
    }

    public void EmployeeButton()
    {
        if (isTaskRunning)
        {
            GameManager.Instance.Game.Shop.GetInventoryItemTaskedByEmployee(employee.Id).RemoveTask();

        }
        else
        {
            GameManager.Instance.Game.FireEmployee(employee);
            SoundManager.Instance.PlayFireEmployeeSound();
        }
        // After a task is stopped, the section reopens on the same employee. After a firing it
        // gets null, since that employee was fired.
        caller.Initialize(isTaskRunning? employee : null);
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
