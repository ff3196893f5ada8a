using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paged inventory view used in two modes: the player's own inventory, or choosing an item to sell
/// at auction. Page size is the number of child slots under inventoryItemAssetList.
/// </summary>
public class TabletItemsSection : MonoBehaviour
{
    [SerializeField]
    private GameObject backButton = default;
    [SerializeField]
    private GameObject inventoryItemAssetList = default;
    [SerializeField]
    private Button nextPageButton = default;
    [SerializeField]
    private Button prevPageButton = default;
    [SerializeField]
    private GameObject infoPanelInventory = default;
    [SerializeField]
    private GameObject infoPanelItemForAuction = default;
    [SerializeField]
    private GameObject noItemsTextBlock = default;

    /// <summary>
    /// One-based page number.
    /// </summary>
    private int currentPage;
    private bool auctionSellMode;

    /// <summary>
    /// When false, the next ItemAssetButton call plays no sound and sets it back to true. ShowItems
    /// uses this so its automatic selection stays silent.
    /// </summary>
    private bool makeSound = true;

    ///<summary>
    /// Inizializza la sezione degli oggetti.
    /// Se selectItemForAuctionSellMode è false significa che si vuole usare la sezione degli oggetti per mostrare il proprio Inventario;
    /// Se selectItemForAuctionSellMode è true significa che si vuole usare la sezione degli oggetti per scegliere l'oggetto da mettere all'asta;
    ///</summary>
    public void Initialize(bool selectItemForAuctionSellMode)
    {
        Debug.Log("selectItemForAuctionSellMode:  " + selectItemForAuctionSellMode);
        auctionSellMode = selectItemForAuctionSellMode;
        // There is no back button in auction sell mode.
        backButton.SetActive(!auctionSellMode);

        // A null id opens page 1 and selects its first slot.
        ShowItems(null);
    }

    ///<summary>
    /// Mostra le pagine di oggetti nell'inventario e nella sezione di oggetti per l'asta.
    /// inventoryItemID è l'id dell'oggetto da selezionare.
    ///</summary>
    public void ShowItems(string inventoryItemID)
    {
        // With 6 slots per page, an item at inventory index 7 gives page 2, first index 6 and
        // position 1 in the page.
        currentPage = (inventoryItemID == null) ? 1 : GetPageByInventoryItemID(inventoryItemID);
        int currentItemIndex = GetIndexOfFirstItemInPage(currentPage);
        int itemPositionInPage = (inventoryItemID == null) ? 0 : GetItemPositionInPage(inventoryItemID, currentItemIndex);

        // Fills slots in order. Slots past the last filled inventory slot get null and show as
        // empty.
        foreach(InventoryItemAsset inventoryItemAsset in inventoryItemAssetList.transform.GetComponentsInChildren<InventoryItemAsset>())
        {
            if (currentItemIndex < GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots)
            {
                inventoryItemAsset.Initialize(GameManager.Instance.Game.Shop.Inventory[currentItemIndex]);
                currentItemIndex++;
            }
            else
            {
                inventoryItemAsset.Initialize(null);
            }
        }

        prevPageButton.interactable = currentPage > 1;
        // Next is enabled only if the first index of the next page is still a filled slot. With 6
        // slots and 12 items, page 2 has no next page.
        nextPageButton.interactable = GetIndexOfFirstItemInPage(currentPage + 1) < GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots;

        // The matching info panel must be active before the selection below, because
        // ShowItemDetails finds it with GetComponentInChildren, which skips inactive objects.
        infoPanelInventory.SetActive(!GameManager.Instance.Game.Shop.IsInventoryEmpty && !auctionSellMode);
        infoPanelItemForAuction.SetActive(!GameManager.Instance.Game.Shop.IsInventoryEmpty && auctionSellMode);
        noItemsTextBlock.SetActive(GameManager.Instance.Game.Shop.IsInventoryEmpty);

        // Selects the item at the computed position, with its sound suppressed. An empty inventory
        // instead clears the selection and shows the "nothing to show" text.
        if (!GameManager.Instance.Game.Shop.IsInventoryEmpty)
        {
            makeSound = false;
            ItemAssetButton(itemPositionInPage);
        }
        else
        {
            DeselectPreviousItem();
            noItemsTextBlock.GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetTextByKey("nothingToShow").ToUpper();
        }
    }

    ///<summary>
    /// Restituisce il numero della pagina in cui è presente un determinato oggetto nell'inventario.
    ///</summary>
    private int GetPageByInventoryItemID(string inventoryItemID)
    {
        int itemPosition = GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID));
        // Turns a zero-based index into a one-based page. With 6 slots, index 5 gives page 1 and
        // index 6 gives page 2.
        return Mathf.CeilToInt((1.0f + (float)itemPosition) / inventoryItemAssetList.transform.childCount);
    }

    ///<summary>
    /// Restituisce la posizione all'interno della pagina di un  oggetto nell'inventario.
    ///</summary>
    private int GetItemPositionInPage(string inventoryItemID, int firstItemInPageIndex)
    {
        int itemPosition = GameManager.Instance.Game.Shop.Inventory.IndexOf(GameManager.Instance.Game.Shop.GetInventoryItem(inventoryItemID));
        return itemPosition - firstItemInPageIndex;
    }

    ///<summary>
    /// Restituisce la posizione nell'inventario del primo oggetto della pagina passata come parametro.
    ///</summary>
    private int GetIndexOfFirstItemInPage(int page)
    {
        // With 6 slots, page 1 gives 0 and page 3 gives 12.
        return (page - 1) * inventoryItemAssetList.transform.childCount;
    }

    ///<summary>
    /// Gestisce il bottone relativo ad ogni oggetto (sia dell'inventario che per la vendita dell'asta). position è la posizione dell'oggetto all'interno
    /// del vettore che contiene tutti gli oggetti della pagina corrente.
    ///</summary>
    public void ItemAssetButton(int position)
    {
        // Clears any earlier selection first so only one slot stays highlighted. position is a
        // child index on the current page and must be below the slot count.
        DeselectPreviousItem();

        //seleziona l'oggetto cliccato.
        InventoryItemAsset inventoryItemAsset = inventoryItemAssetList.transform.GetChild(position).GetComponent<InventoryItemAsset>();
        inventoryItemAsset.SetSelection(true);

        ShowItemDetails(inventoryItemAsset.InventoryItemID);
        if(makeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
        else
        {
            makeSound = true;
        }
    }

    ///<summary>
    /// Deseleziona gli oggetti dell'inventario il cui asset è ancora presente nel canvas.
    ///</summary>
    private void DeselectPreviousItem()
    {
        foreach (InventoryItemAsset inventoryItemAsset in inventoryItemAssetList.transform.GetComponentsInChildren<InventoryItemAsset>())
        {
            if (inventoryItemAsset.IsSelected)
            {
                inventoryItemAsset.SetSelection(false);
            }
        }
    }

    ///<summary>
    /// Controlla quale sezione è attiva, inventario o vendita asta, e gestisce d i dettagli in base all'oggetto passato per parametro.
    ///</summary>
    public void ShowItemDetails(string inventoryItemID)
    {
        if(!auctionSellMode)
        {
            GetComponentInChildren<InfoPanelInventory>().Initialize(inventoryItemID);
        }
        else
        {
            GetComponentInChildren<InfoPanelItemForAuction>().Initialize(inventoryItemID);
        }
    }

    ///<summary>
    /// Gestisce la navigazione fra le pagine degli oggetti.
    ///</summary>
    public void ArrowButton(bool nextPage)
    {
        // Moves to the first item of the target page, which ShowItems also selects. The index
        // exists only because each arrow is interactable only when its page has items.
        ShowItems(GameManager.Instance.Game.Shop.Inventory[GetIndexOfFirstItemInPage((nextPage) ? (currentPage + 1) : (currentPage - 1))].Id);
        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }

    ///<summary>
    /// Gestisce il bottone delle dwescrizioni delle due sezioni possibili.
    ///</summary>
    public void InfoButton()
    {
        if (auctionSellMode)
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(
                TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("chooseAnItem")), 
                TextService.GetAuctionDescription(AuctionType.SELL, 0, AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL)), 
                true
            );
        }
        else
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(
                TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("inventorySlots")),
                TextService.InventorySectionInfoButton(), 
                true
            );
        }
    }
}
