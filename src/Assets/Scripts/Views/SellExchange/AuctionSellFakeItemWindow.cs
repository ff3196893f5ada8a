/*
 * Shows a red upper-case "fake" warning with a description built from the reputation change and
 * plays the trade failure sound. OK calls the caller's SeizeAndExit and then closes the window.
 */
using UnityEngine;

public class AuctionSellFakeItemWindow : MonoBehaviour
{
    private AuctionSell caller;

    public void Initialize(AuctionSell caller, int reputationChange)
    {
        this.caller = caller;
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.ColoredText(TextService.RED_TEXT_COLOR, Localization.LocalizationManager.Instance.GetTextByKey("fake").ToUpper()),
            TextService.GetAuctionSellFakeItemWindowDescription(reputationChange),
            "OkButton"
            );
        SoundManager.Instance.PlayEndTradeFailureSound();
    }

    public void OkButton()
    {
        caller.SeizeAndExit();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
