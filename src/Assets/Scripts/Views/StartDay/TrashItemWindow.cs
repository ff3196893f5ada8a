using UnityEngine;

public class TrashItemWindow : MonoBehaviour
{
    private InfoPanelInventory caller;
    private string inventoryItemID;

    public void Initialize(InfoPanelInventory caller, string inventoryItemID)
    {
        this.caller = caller;
        this.inventoryItemID = inventoryItemID;
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            Localization.LocalizationManager.Instance.GetTextByKey("uSureTrashItem"),
            "TrashButton",
            false
            );
        SoundManager.Instance.PlayAlertSound();
    }

    public void TrashButton()
    {
        SoundManager.Instance.PlayTrashItemSound();

        // The index must be taken before removal, since the item can no longer be found
        // afterwards.
        int itemIndex = GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID));

        GameManager.Instance.Game.Shop.RemoveItem(inventoryItemID);

        // l'item specificato da mostrare dopo la distruzione è il successivo rispetto a quello che è stato rimosso.
        // se però l'item rimosso era l'ultimo del conteggio si mostra il precedente (che ora si trova in ultima posizione)
        string itemToShow = null;
        // With A,B,C, removing B (index 1) shows C, now at index 1. Removing C (index 2) leaves 2
        // items, so B at index 1 is shown. An empty inventory passes null.
        if (GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots != 0)
        {
            if (itemIndex != GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots)
            {
                itemToShow = GameManager.Instance.Game.Shop.Inventory[itemIndex].Id;
            }
			else itemToShow = GameManager.Instance.Game.Shop.Inventory[itemIndex - 1].Id;
		}

        caller.ShowItems(itemToShow);
        caller.ItemsJustChanged();

        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
