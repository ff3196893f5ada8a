/*
 * Base for tablet item panels: Initialize stores an item id, fills the description and the
 * estimated, fake and pawned stamps, then lets the subclass draw its buttons through ShowButtons.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Classe generica per item info panels.
/// </summary>
public abstract class ItemInfoPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI itemDescriptionText;
    [SerializeField] private GameObject estimateStamp;
    [SerializeField] private GameObject fakeStamp;
    [SerializeField] private GameObject pawnedStamp;

    /// <summary>
    /// Only the id is kept, not the item itself.
    /// </summary>
    private string currentItemID;

    /// <summary>
    /// Looked up from the shop on every access, so each read reflects the shop's current state for
    /// that id.
    /// </summary>
    protected InventoryItem CurrentItem
    {
        get
        {
            return GameManager.Instance.Game.Shop.GetInventoryItem(currentItemID);
        }
    }

    public void Initialize(string inventoryItemID)
    {
        currentItemID = inventoryItemID;

        itemDescriptionText.text = CurrentItem.FullDescription;

        // Il timbro item stimato
        estimateStamp.SetActive(CurrentItem.EstimatedByExpert);

        // Il timbro item falso
        fakeStamp.SetActive(CurrentItem.IdentifiedAsFake);

        // Il timbro pegno
        pawnedStamp.SetActive(CurrentItem.IsPawned);

        // Runs last, after currentItemID is set, because subclasses read CurrentItem inside
        // ShowButtons.
        ShowButtons();
    }

    public abstract void ShowButtons();
}
