/*
 * Fills the inventory item panel with either a running-task progress bar or action buttons for
 * lock, estimate, repair, forge and trash. While the item has a task, only the progress bar shows.
 * Otherwise each button's availability is worked out from the game phase, the item's flags and
 * whether the shop has an employee of the matching type. The button handlers toggle the lock, open
 * trash or task windows, and report inventory changes up to the parent TabletCanvas.
 */
using Localization;
using UnityEngine;

/// <summary>
/// Pannello informazioni su item dell'inventario
/// </summary>
public class InfoPanelInventory : ItemInfoPanel
{
    [SerializeField] private GameObject buttonsBlock; // Gestito fra blocco pulsanti e blocco task interno ad item
    [SerializeField] private ItemButton lockButton;
    [SerializeField] private ItemButton estimateButton;
    [SerializeField] private ItemButton repairButton;
    [SerializeField] private ItemButton forgeButton;
    [SerializeField] private ItemButton trashButton;

    [SerializeField] private GameObject sliderBlock; //Gestito fra blocco pulsanti e blocco task interno ad item

    /// <summary>
    /// Called by ItemInfoPanel.Initialize once the item id is set, so CurrentItem is available
    /// here.
    /// </summary>
    public override void ShowButtons()
    {
        // Se sto facendo un task l'oggetto non è disponibile
        if (CurrentItem.HasTask)
        {
            ShowTaskSlider();
            return;
        }

        // Altrimenti mostro i soliti bottoni
        ShowItemButtons();
    }

    /// <summary>
    /// The slider block must carry a RunningTask component, which reads the task's employee, item
    /// and remaining life.
    /// </summary>
    private void ShowTaskSlider()
    {
        buttonsBlock.SetActive(false);
        sliderBlock.SetActive(true);

        RunningTask task = sliderBlock.GetComponent<RunningTask>();
        task.Initialize(CurrentItem.Task);
    }

    private void ShowItemButtons()
    {
        buttonsBlock.SetActive(true);
        sliderBlock.SetActive(false);

        // Locking can only be changed at the StartDay phase; in other phases the button is drawn
        // dimmed and not clickable.
        lockButton.SetLockButton(CurrentItem.Locked,
            (GameManager.Instance.Game.GamePhase == GamePhase.StartDay));

        // Memorizzo se è possibile fare l'operazione qui per non dover ricalcolare
        bool isCurrentItemEstimatable = GameManager.Instance.Game.GamePhase == GamePhase.StartDay &&
                                        !CurrentItem.EstimatedByExpert &&
                                        GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(
                                            EmployeeType.EXPERT) != null;
        bool isCurrentItemRepairable = GameManager.Instance.Game.GamePhase == GamePhase.StartDay &&
                                       CurrentItem.CanBeRepaired &&
                                       GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(
                                           EmployeeType.RESTORER) != null;
        bool isCurrentItemForgeable = GameManager.Instance.Game.GamePhase == GamePhase.StartDay &&
                                      CurrentItem.CanBeForged &&
                                      GameManager.Instance.Game.Shop.GetHighestLevelAvailableEmployeeOfType(
                                          EmployeeType.FORGER) != null;

        // Per i pulsanti di task posso usare SetEneable perchè se l'oggetto non è disponibile siamo in slider
        estimateButton.SetEnabled(isCurrentItemEstimatable);
        repairButton.SetEnabled(isCurrentItemRepairable);
        forgeButton.SetEnabled(isCurrentItemForgeable);

        // The parent TabletCanvas decides whether this item can be thrown away.
        trashButton.SetEnabled(GetComponentInParent<TabletCanvas>().IsItemTrashable(CurrentItem));
    }

    // SCAN ITEM
    public void ScanItemButton()
    {
        GetComponentInParent<TabletCanvas>().InitializeScanItemFromInventory(CurrentItem);
    }

    // LOCK ITEM
    public void LockButton()
    {
        // XOR with true flips the flag; the button is redrawn at once with the same StartDay rule
        // used in ShowItemButtons.
        CurrentItem.Locked ^= true;
        lockButton.SetLockButton(CurrentItem.Locked, 
            (GameManager.Instance.Game.GamePhase == GamePhase.StartDay));

        if (CurrentItem.Locked)
        {
            SoundManager.Instance.PlayLockSound();
        }
        else
        {
            SoundManager.Instance.PlayUnlockSound();
        }

        // Tells the tablet the inventory changed after the lock flip.
        ItemsJustChanged();
    }

    // TRASH
    public void TrashButton()
    {
        // The trash window receives this panel and the item id.
        AllWindowsCanvas.Instance.ShowTrashItemWindow(this, CurrentItem.Id);
    }

    // CHECK ITEM       
    public void EstimateButton()
    {
        TaskButton(EmployeeType.EXPERT);
    }

    // RESTORE ITEM
    public void RepairButton()
    {
        TaskButton(EmployeeType.RESTORER);
    }

    // FORGE ITEM
    public void ForgeButton()
    {
        TaskButton(EmployeeType.FORGER);
    }

    /// <summary>
    /// Shared by the estimate, repair and forge handlers; the task built by CreateTask is handed to
    /// the begin-task window together with this panel.
    /// </summary>
    private void TaskButton(EmployeeType employeeType)
    {
        InventoryItemTask task = GameManager.Instance.Game.CreateTask(CurrentItem.Id, employeeType);
        AllWindowsCanvas.Instance.ShowBeginTaskWindow(this, task);
    }

    /// <summary>
    /// Forwards an inventory change to the parent TabletCanvas.
    /// </summary>
    public void ItemsJustChanged()
    {
        GetComponentInParent<TabletCanvas>().InventoryChanged();
    }

    /// <summary>
    /// Asks the parent TabletItemsSection to show its items, passing the given item id.
    /// </summary>
    public void ShowItems(string inventoryItemID)
    {
        GetComponentInParent<TabletItemsSection>().ShowItems(inventoryItemID);
    }
}
