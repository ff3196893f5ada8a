/*
 * Shows a newspaper auction ad in the generic OK/cancel window and routes the player into the
 * auction when they join. Initialize stores the ad and the event, picks the picture for the
 * auction type, and enables the join button only when inventory space and fame level both allow
 * it. Joining marks the ad as used. Buy and storage auctions then start a fade of this window,
 * while sell auctions close the window and open the tablet's item chooser. ExecuteAfterFade opens
 * the auction canvas for buy or storage with the event's item count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AuctionAdWindow : MonoBehaviour
{
    [SerializeField] private Image auctionImage;
    [SerializeField] private Sprite auctionBuySprite;
    [SerializeField] private Sprite auctionStorageSprite;
    [SerializeField] private Sprite auctionSellSprite;

    private NewspaperAd newspaperAd;
    private AuctionEvent auctionEvent;
    private bool goPremium;

    /// <summary>
    /// The description gets whether fame suffices, the fame level needed and the minimum rarity for
    /// this type, so it can explain why the join button is disabled.
    /// </summary>
    public void Initialize(NewspaperAd caller, AuctionEvent auctionEvent)
    {
        newspaperAd = caller;
        this.auctionEvent = auctionEvent;
        goPremium = false;
        SetAuctionImage(this.auctionEvent.AuctionType);

        // Passing true makes the OK button play its sound, and the OK label is replaced by the
        // localized "join" text.
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.GetAuctionAdTitle(this.auctionEvent.AuctionType),
            TextService.GetAuctionAdDescription(
                this.auctionEvent,
                IsFameLevelEnoughForAuction(this.auctionEvent.AuctionType),
                AuctionTypeMethods.GetFameLevelNeededByAuctionType(this.auctionEvent.AuctionType),
                AuctionTypeMethods.GetMinimumItemRarity(this.auctionEvent.AuctionType)),
            "JoinAuctionButton",
            true,
            IsAuctionJoinable(this.auctionEvent.AuctionType),
            Localization.LocalizationManager.Instance.GetTextByKey("join")
            );
    }

    public void JoinAuctionButton()
    {
        // The ad is marked used before the branch, so it is consumed even for a type that reaches
        // the default and throws.
        newspaperAd.ArticleUsed();
        switch (auctionEvent.AuctionType)
        {
            case AuctionType.BUY:
            case AuctionType.STORAGE:
                FaderCanvas.Instance.Fade(gameObject);
                break;
            case AuctionType.SELL:
                GetComponentInParent<AllWindowsCanvas>().CloseButton();
                FindObjectOfType<TabletCanvas>().ChooseItemForAuction();
                break;
            default:
                Debug.LogError("AuctionType non previsto - " + auctionEvent.AuctionType);
                throw new UnityException();
        }
    }

    /// <summary>
    /// Only buy and storage are valid here: a sell type reaching this point logs an error and
    /// throws. The window closes only after the auction canvas has been set up.
    /// </summary>
    private void ExecuteAfterFade()
    {
        switch (auctionEvent.AuctionType)
        {
            case AuctionType.BUY:
                FindObjectOfType<AuctionCanvas>().InitializeAuctionBuySelection(auctionEvent.ItemsNumber);
                break;
            case AuctionType.STORAGE:
                FindObjectOfType<AuctionCanvas>().ReadyToStorageAuction(auctionEvent.ItemsNumber);
                break;
            default:
                Debug.LogError("AuctionType di acquisto non previsto - " + auctionEvent.AuctionType);
                throw new UnityException();
        }
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    private void SetAuctionImage(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                auctionImage.sprite = auctionBuySprite;
                break;
            case AuctionType.STORAGE:
                auctionImage.sprite = auctionStorageSprite;
                break;
            case AuctionType.SELL:
                auctionImage.sprite = auctionSellSprite;
                break;
            default:
                Debug.LogError("AuctionType non previsto");
                break;
        }
    }

    /// <summary>
    /// Both checks must pass. For example, a storage ad for 3 items with 5 free slots but too
    /// little fame stays disabled.
    /// </summary>
    private bool IsAuctionJoinable(AuctionType auctionType)
    {
        return IsInventorySpaceEnoughForAuction(auctionType) && IsFameLevelEnoughForAuction(auctionType);
    }

    /// <summary>
    /// An unknown type logs an error and returns false, which keeps the join button disabled.
    /// </summary>
    private bool IsInventorySpaceEnoughForAuction(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                // Con il buy basta avere un posto libero nell'inventario
                return !GameManager.Instance.Game.Shop.IsInventoryFull;

            case AuctionType.STORAGE:
                // Con lo storage bisogna avere abbastanza posti liberi
                return GameManager.Instance.Game.Shop.NumberOfFreeInventorySlots >= auctionEvent.ItemsNumber;

            case AuctionType.SELL:
                // Con il sell bisogna avere almeno un item in inventario
                return !GameManager.Instance.Game.Shop.IsInventoryEmpty;

            default:
                Debug.LogError("AuctionType " + auctionType + " non gestito");
                return false;
        }
    }

    private bool IsFameLevelEnoughForAuction(AuctionType auctionType)
    {
        return AuctionTypeMethods.IsFameLevelEnoughForAuction(auctionType, GameManager.Instance.Game.FameLevel);
    }
}
