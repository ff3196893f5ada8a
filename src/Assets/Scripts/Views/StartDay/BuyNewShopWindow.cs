/*
 * Confirms buying a new shop, with its rent cost formatted as currency and filled into the
 * localized question. On confirm the game buys the shop and the tablet section refreshes, and the
 * boolean returned by BuyShop chooses the follow-up.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuyNewShopWindow : MonoBehaviour
{
    private TabletShopSection caller;
    private BaseShop shopToBuy;

    public void Initialize(TabletShopSection caller, BaseShop shop)
    {
        this.caller = caller;
        shopToBuy = shop;
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            Localization.LocalizationManager.Instance.GetTextByKey("tabletShopUpgradeShop"),
            TextService.ReplacePlaceholders(Localization.LocalizationManager.Instance.GetTextByKey("uSureBuyNewShop"),
                new KeyValuePair<string, string>("shopCost", Localization.LocalizationManager.Instance.GetLocalizedStringForCurrency(shopToBuy.RentCost))),
            "BuyNewShop",
            false
            );
        SoundManager.Instance.PlayAlertSound();
    }

    public void BuyNewShop()
    {
        var isNextLevelReached = GameManager.Instance.Game.BuyShop(shopToBuy);
        caller.UpdateShopAfterUpgrade();
        // If a new level is reached, a congratulations window is shown with the level-up sound
        // instead of closing. Otherwise the window closes and the buy-shop sound plays.
        if (isNextLevelReached)
        {
            GetComponentInParent<AllWindowsCanvas>().ShowGenericWindow(
            Localization.LocalizationManager.Instance.GetTextByKey("congratulations"),
            Localization.LocalizationManager.Instance.GetTextByKey("nextLevelReached"), false);
            SoundManager.Instance.PlayLevelUpSound();
        }
        else
        {
            GetComponentInParent<AllWindowsCanvas>().CloseButton();
            SoundManager.Instance.PlayBuyShopSound();
        }
    }
}
