/*
 * Shown when an auction ends or when the player tries to leave one. For an ended auction it is an
 * OK-only "sold" notice with the winner and the price; otherwise it asks the player to confirm
 * leaving. Confirming always exits the auction, while CloseButton returns to it.
 */
using UnityEngine;

public class EndAuctionWindow : MonoBehaviour
{
    private Auction caller;
    private bool isAuctionEnded;

    public void Initialize(Auction caller, bool isAuctionEnded, string winnerName = "", long pricePaid = 0)
    {
        this.caller = caller;
        this.isAuctionEnded = isAuctionEnded;
        if (isAuctionEnded)
        {
            GetComponentInChildren<GenericWindow>().InitializeOkWindow(
                Localization.LocalizationManager.Instance.GetTextByKey("sold").ToUpper(),
                TextService.AuctionEndedDescription(winnerName, pricePaid),
                "EndAuctionWindowButton",
                false
                );
        }
        else
        {
            GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
                TextService.Warning(),
                Localization.LocalizationManager.Instance.GetTextByKey("auctionSureToExitDescription"),
                "EndAuctionWindowButton",
                false
            );
        }
    }

    public void EndAuctionWindowButton()
    {
        caller.ExitAuction();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
    private void CloseButton()
    {
        caller.ReturnToAuction();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
    /// <summary>
    /// Closing by key follows the same split. An ended auction exits as if OK were pressed, while
    /// an ongoing one goes back to the auction instead of leaving.
    /// </summary>
    public void CloseByKey()
    {
        if (isAuctionEnded)
            EndAuctionWindowButton();
        else
            CloseButton();
    }
}
