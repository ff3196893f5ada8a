/*
 * Asks the player to confirm an employee task on an inventory item. The confirm button is enabled
 * only when the task cost is at most the current cash; for example, a cost of 300 with 300 cash is
 * allowed. Confirming adds the task to the game, reopens the info panel on the task's item, marks
 * the items as changed, and then closes the window.
 */
using UnityEngine;

public class BeginTaskWindow : MonoBehaviour
{
    private InfoPanelInventory caller;
    private InventoryItemTask task;

    public void Initialize(InfoPanelInventory caller, InventoryItemTask task)
    {
        this.caller = caller;
        this.task = task;
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            Localization.LocalizationManager.Instance.GetTextByKey("employeeTaskRequested"),
            TextService.RequestedTaskDescription(
                GameManager.Instance.Game.Shop.GetEmployee(this.task.EmployeeId),
                this.task
                ),
            "TaskButton",
            false,
            (this.task.Cost <= GameManager.Instance.Game.Cash)
            );
        SoundManager.Instance.PlayAlertSound();
    }

    public void TaskButton()
    {
        GameManager.Instance.Game.AddTask(task);
        caller.Initialize(task.InventoryItemId);
        caller.ItemsJustChanged();

        GetComponentInParent<AllWindowsCanvas>().CloseButton();
        SoundManager.Instance.PlayBeginTaskSound();
    }
}
