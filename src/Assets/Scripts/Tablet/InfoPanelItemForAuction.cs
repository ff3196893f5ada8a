/*
 * Sets up the auction-sell button for an item and, when the sale proceeds, builds a buyer customer
 * and hands it to the AuctionCanvas before closing the tablet.
 */
using Localization;
using UnityEngine;

public class InfoPanelItemForAuction : ItemInfoPanel
{
    [SerializeField] private TabletButton sellOnAuctionButton;

    public override void ShowButtons()
    {
        // Order matters: a fake or under-rarity item reports requisites not met even if it also
        // has a running task; only eligible items then get the task check.
        if (CurrentItem.IdentifiedAsFake ||
            CurrentItem.Item.FinalRarity < AuctionTypeMethods.GetMinimumItemRarity(AuctionType.SELL))
        {
            sellOnAuctionButton.Initialize(LocalizationManager.Instance.GetTextByKey("requisitesNotMet"), false);
        }
        else if (CurrentItem.HasTask)
        {
            sellOnAuctionButton.Initialize(LocalizationManager.Instance.GetTextByKey("unavailable"), false);
        }
        else
        {
            sellOnAuctionButton.Initialize(LocalizationManager.Instance.GetTextByKey("startDayAdTitleAuctionSell"),
                true);
        }
    }

    /// <summary>
    /// Plays the tablet click and starts a fade, passing this panel's GameObject to FaderCanvas.
    /// </summary>
    public void SellOnAuctionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        FaderCanvas.Instance.Fade(gameObject);
    }

    /// <summary>
    /// Finds the AuctionCanvas in the scene, gives it a freshly generated buyer and closes the
    /// tablet.
    /// </summary>
    private void ExecuteAfterFade()
    {
        AuctionCanvas auctionCanvas = FindObjectOfType<AuctionCanvas>();

        auctionCanvas.ReadyToStartAuctionSell(GenerateCustomerForAuctionSell());

        GetComponentInParent<TabletCanvas>().CloseTablet();
    }

    /// <summary>
    /// The buyer depends on the item, fame level, difficulty, shop and the active encounter price
    /// modifier.
    /// </summary>
    private Customer GenerateCustomerForAuctionSell()
    {
        return CustomerGeneratorService.GenerateAuctionBuyerCustomer(CurrentItem,
            GameManager.Instance.Game.FameLevel,
            GameManager.Instance.Game.Difficulty,
            GameManager.Instance.Game.Shop,
            GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
    }
}
