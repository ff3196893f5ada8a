/*
 * Shows a scanned inventory item on the tablet: its name, item asset, description, expert and fake
 * stamps, and an optional quick-estimate button. Initialize stores the item in currentItem, which
 * ShowItemInfo and QuickEstimateButton then read, so Initialize must run first.
 * QuickEstimateButton asks the game to run the expert estimate, reports success or failure in a
 * window, and then redraws the info.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletScanItem : MonoBehaviour
{
    [SerializeField]
    private Transform backgroundBlock = default;
    [SerializeField]
    private ItemAsset itemAsset = default;
    [SerializeField]
    private TextMeshProUGUI itemDescription = default;
    [SerializeField]
    private GameObject estimateStamp = default;
    [SerializeField]
    private GameObject fakeStamp = default;
    [SerializeField]
    private GameObject quickEstimateBlock = default;
    [SerializeField]
    private GameObject goBackButtonBlock = default;

    private InventoryItem currentItem;

    /// <summary>
    /// With the defaults, the go-back button is shown, the quick-estimate block is hidden and the
    /// full description is used.
    /// </summary>
    public void Initialize(InventoryItem inventoryItem, bool isDirectScan = false, bool showQuickEstimate = false, bool showDetails = true)
    {
        SoundManager.Instance.PlayScanItemSound();
        currentItem = inventoryItem;

        // The name is written into every text component under the background block.
        // GetComponentsInChildren without includeInactive skips inactive objects, so hidden texts
        // keep their old value.
        var tmpList = backgroundBlock.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI item in tmpList)
        {
            item.text = inventoryItem.Item.BaseItem.Name;
        }

        itemAsset.Initialize(inventoryItem.Item, false);

        goBackButtonBlock.SetActive(!isDirectScan);

        ShowItemInfo(showQuickEstimate, showDetails);
    }

    public void ShowItemInfo(bool showQuickEstimate, bool showDetails)
    {
        // Detailed mode uses the inventory item's full description; otherwise the base item's
        // plain description is shown.
        itemDescription.text = showDetails ? currentItem.FullDescription : currentItem.Item.Description;
        estimateStamp.SetActive(currentItem.EstimatedByExpert);
        fakeStamp.SetActive(currentItem.IdentifiedAsFake);

        quickEstimateBlock.SetActive(showQuickEstimate);
        if (showQuickEstimate)
        {
            // Without an expert employee, the button is disabled and its label cleared. With one,
            // the button is enabled only while this item's estimate is unused and charges remain.
            // The label shows the charge count followed by the Charge sprite tag, for example 3
            // charges gives 3 then the icon, and it is emptied once the estimate is used.
            if (GameManager.Instance.Game.Shop.HasEmployeeOfType(EmployeeType.EXPERT))
            {
                quickEstimateBlock.GetComponent<ItemButton>().SetEnabled(!currentItem.QuickEstimateUsed && GameManager.Instance.Game.Shop.HasExpertCharges);
                quickEstimateBlock.transform.GetComponentInChildren<TextMeshProUGUI>().text = (currentItem.QuickEstimateUsed) ? "" : GameManager.Instance.Game.Shop.ExpertCharges + "<sprite name=\"Charge\">";
            }
            else
            {
                quickEstimateBlock.GetComponent<ItemButton>().SetEnabled(false);
                quickEstimateBlock.transform.GetComponentInChildren<TextMeshProUGUI>().text = "";
            }
        }
    }

    public void QuickEstimateButton()
    {
        // The boolean result picks the window. On success it shows the new and previous estimated
        // price and whether the item is now identified as fake.
        if (GameManager.Instance.Game.PerformExpertQuickEstimate(currentItem))
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(
                LocalizationManager.Instance.GetTextByKey("scanItemQuickEstimateTitle"), 
                TextService.QuickEstimateSuccessDescription(currentItem.EstimatedPrice, currentItem.PreviousEstimatedPrice, currentItem.IdentifiedAsFake), 
                true
            );
        }
        else
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(
                LocalizationManager.Instance.GetTextByKey("scanItemQuickEstimateTitle"), 
                TextService.QuickEstimateFailDescription(), 
                true
            );
        }
        // Redraws with both quick estimate and details on, whatever Initialize was given, so the
        // stamps and button state reflect the estimate just attempted.
        ShowItemInfo(true, true);
    }
}
