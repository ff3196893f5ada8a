using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the auction screens through this object's Animator triggers. The tablet on the table is
/// hidden while an auction runs and is shown again only in ReadyToExit.
/// </summary>
public class AuctionCanvas : MonoBehaviour
{
    [SerializeField] private TabletCanvas tabletCanvas;

    // Scheda di scelta di alzate di prezzi per l'asta di acquisto
    [SerializeField] private AuctionBuySelection auctionBuySelection;

    // Scheda di compravendita per l'asta di acquisto
    [SerializeField] private AuctionBuy auctionBuy;

    // Scheda di scelta di alzate di prezzi per l'asta di compravendita
    [SerializeField] private AuctionStorage storageAuction;

    // Scheda di compravendita per l'asta di vendita
    [SerializeField] private AuctionSell auctionSell;

    // Cambia trigger dell'animator di questo oggettto
    private void StateChange(string newState)
    {
        // This needs an Animator on this same object, and every trigger name passed here must
        // exist in its controller.
        this.GetComponent<Animator>().SetTrigger(newState);
    }

    // Scheda di scelta di alzate di prezzi per l'asta di acquisto
    public void InitializeAuctionBuySelection(int itemsNumber)
    {
        // Hidden at the start of each auction flow; only ReadyToExit makes it visible again.
        SetTabletOnTheTableVisibility(false);

        StateChange("auctionBuySelection");

        // Musica speciale
        MusicManager.Instance.AuctionHasStarted();

        // Collego broker a finestra giusta
        auctionBuySelection.Initialize(itemsNumber);
    }

    // Scheda di compravendita per l'asta di acquisto
    public void ReadyToStartAuctionBuy(Customer auction)
    {
        StateChange("startAuctionBuy");

        // Collego broker a finestra giusta
        auctionBuy.Initialize(auction);
    }

    // Torna alla scena di scelta di alzate di prezzi per l'asta di acquisto
    public void BackToAuctionBuySelection()
    {
        StateChange("endAuctionBuy");

        // A tablet left open during the trade is closed before returning to the selection view.
        CloseTabletIfOpened();

        auctionBuySelection.PopulateScene();

        SoundManager.Instance.PlayAuctionExitSound();
    }

    // Cambia trigger dell'animator di questo oggetto -> auctionStorage: scelta di alzate di prezzi per l'asta di vendita
    public void ReadyToStorageAuction(int itemsNumber)
    {
        SetTabletOnTheTableVisibility(false);

        StateChange("storageAuction");

        // Musica speciale
        MusicManager.Instance.AuctionHasStarted();

        storageAuction.Initialize(itemsNumber);
    }

    // Scheda di compravendita per l'asta di vendita
    public void ReadyToStartAuctionSell(Customer auction)
    {
        SetTabletOnTheTableVisibility(false);

        StateChange("auctionSell");

        // Musica speciale
        MusicManager.Instance.AuctionHasStarted();

        // Collego broker a finestra giusta
        auctionSell.Initialize(auction);
    }

    // Sono tutti pronti all'uscita --> Transizione
    public void ReadyToExit()
    {
        SetTabletOnTheTableVisibility(true);

        CloseTabletIfOpened();

        StateChange("exit");

        // Musica normale
        MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    // Pressione del bottone "?" di un item per visualizzarne le informazioni
        public void ScanButton(InventoryItem inventoryItem, bool showDetails)
    {
        tabletCanvas.ScanItem(inventoryItem, false, false, showDetails);
    }

    private void SetTabletOnTheTableVisibility(bool isVisible)
    {
        // This depends on hierarchy order: the table image must be child index 1 of the tablet
        // canvas.
        tabletCanvas.transform.GetChild(1).GetComponent<Image>().enabled = isVisible;
    }

    private void CloseTabletIfOpened()
    {
        // Chiudi il tablet se aperto
        if (tabletCanvas.isTabletOpened)
        {
            tabletCanvas.CloseTablet();
        }
    }
}
