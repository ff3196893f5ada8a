/*
 * One slot of an inventory page. It shows an item through ItemAsset and keeps only the item's id
 * for the page to read back. Selection is shown by a border, and IsSelected reports that border's
 * active state, so the two cannot disagree.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemAsset : MonoBehaviour
{
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private GameObject selectionBorder;

    private string inventoryItemID;

    public string InventoryItemID => inventoryItemID;
    public bool IsSelected => selectionBorder.activeSelf;

    // Slot di una pagina dell'inventario: l'oggetto, oppure uno slot vuoto (inventoryItem nullo) non selezionabile
    public void Initialize(InventoryItem inventoryItem)
    {
        // Null for an empty slot, so InventoryItemID is null there as well.
        inventoryItemID = inventoryItem?.Id;
        if (inventoryItem != null)
        {
            itemAsset.Initialize(inventoryItem.Item, false);
        }
        else
        {
            itemAsset.Invisibilize();
        }

        // An empty slot cannot be clicked, so its button cannot select it, although SetSelection
        // still can.
        GetComponent<Button>().interactable = inventoryItem != null;
    }

    public void SetSelection(bool isSelected)
    {
        selectionBorder.SetActive(isSelected);
    }
}
