/*
 * Three-tab viewer for shops: the current shop, the next shop to upgrade to, and a browsable list
 * of all shops. allShopsList is loaded once in Start and read by every tab. Shops relate by Id:
 * the upgrade is the shop whose Id is the current Id plus one. In the all-shops tab, any shop
 * beyond that is shown locked. Each tab sets the tab selection, the arrows, the buy button and the
 * locked background itself. SetUpgradeShopButton disables the upgrade tab once no next shop
 * exists.
 */
using System.Collections.Generic;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletShopSection : MonoBehaviour
{
    private static readonly Color32 CURRENT_SHOP_COLOR = new Color32(200, 200, 200, 255);
    private static readonly Color32 NEXT_SHOP_COLOR = Color.white;

    [SerializeField]
    private Image shopImage = default;
    [SerializeField]
    private TextMeshProUGUI shopName = default;
    [SerializeField]
    private TextMeshProUGUI shopDescription = default;
    [SerializeField]
    private SelectableButton currentShopButton = default;
    [SerializeField]
    private SelectableButton upgradeShopButton = default;
    [SerializeField]
    private SelectableButton allShopsButton = default;
    [SerializeField]
    private TabletButton buyNextShopButton = default;
    [SerializeField]
    private GameObject prevShopButton = default;
    [SerializeField]
    private GameObject nextShopButton = default;
    [SerializeField]
    private GameObject lockedBackground = default;


    /// <summary>
    /// Set only when the upgrade tab opens; BuyNewShop hands it to the purchase window.
    /// </summary>
    private BaseShop nextShop;
    private List<BaseShop> allShopsList;
    /// <summary>
    /// Position in allShopsList, not a shop Id; the arrows move it by one.
    /// </summary>
    private int currentShopOfAllShopsIndex;

    private void Start()
    {
        // Initialize and every tab read this list, so they depend on Start having run first.
        allShopsList = DatabaseManager.Instance.DataService.GetAllBaseShop();
    }

    public void Initialize()
    {
        // Opening the section shows the current shop without playing a sound.
        CurrentShopButton(false);
    }

    public void CurrentShopButton(bool executeSound = true)
    {
        currentShopButton.SetSelected(true);
        upgradeShopButton.SetSelected(false);
        allShopsButton.SetSelected(false);

        SetUpgradeShopButton();

        prevShopButton.SetActive(false);
        nextShopButton.SetActive(false);
        buyNextShopButton.gameObject.SetActive(false);
        lockedBackground.SetActive(false);

        shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(GameManager.Instance.Game.Shop.BaseShop.SpriteName);
        shopName.text = GameManager.Instance.Game.Shop.BaseShop.Name;
        shopDescription.text = GameManager.Instance.Game.Shop.BaseShop.GetFullDescription();

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }


    public void UpgradeShopButton()
    {
        // For example, with a current shop Id of 2, this looks up Id 3. Find returns null when no
        // such shop exists.
        nextShop = allShopsList.Find(x => x.Id == GameManager.Instance.Game.Shop.BaseShop.Id + 1);

        currentShopButton.SetSelected(false);
        upgradeShopButton.SetSelected(true);
        allShopsButton.SetSelected(false);
        
        prevShopButton.SetActive(false);
        nextShopButton.SetActive(false);
        buyNextShopButton.gameObject.SetActive(true);

        // Buying is offered only in the StartDay phase, with the button enabled when cash covers
        // the rent cost. In any other phase the button is disabled and labelled as available in
        // the morning.
        if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
        {
            buyNextShopButton.Initialize(TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("buy")), LocalizationManager.Instance.GetLocalizedStringForCurrency(nextShop.RentCost)), (GameManager.Instance.Game.Cash >= nextShop.RentCost));
        }
        else
        {
            buyNextShopButton.Initialize(LocalizationManager.Instance.GetTextByKey("availableAtMorning"), false);
        }
        lockedBackground.SetActive(false);
        

        shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(nextShop.SpriteName);
        shopName.text = nextShop.Name;
        // The next shop's description is built relative to the current shop, which is passed in.
        shopDescription.text = nextShop.GetFullDescription(GameManager.Instance.Game.Shop.BaseShop);

        SoundManager.Instance.PlayTabletButtonSound();
    }

    public void AllShopsButton()
    {
        AllShops();
    }

    public void BuyNewShop()
    {
        AllWindowsCanvas.Instance.ShowBuyNewShopWindow(this, nextShop);
    }

    /// <summary>
    /// Notifies the parent canvas first, then silently returns to the current-shop tab so the newly
    /// bought shop is shown.
    /// </summary>
    public void UpdateShopAfterUpgrade()
    {
        GetComponentInParent<TabletCanvas>().ShopUpgraded();

        CurrentShopButton(false);
    }

    /// <summary>
    /// An index of -1 means the list is positioned on the player's own shop. For example, with list
    /// Ids 1 to 5 and a current Id of 2, the index is 1, so both arrows are enabled.
    /// </summary>
    public void AllShops(int currentShopIndex = -1, bool executeSound = true)
    {
        currentShopOfAllShopsIndex = (currentShopIndex == -1) ? allShopsList.FindIndex(x => x.Id == GameManager.Instance.Game.Shop.BaseShop.Id) : currentShopIndex;

        currentShopButton.SetSelected(false);
        upgradeShopButton.SetSelected(false);
        allShopsButton.SetSelected(true);

        SetUpgradeShopButton();

        prevShopButton.SetActive(true);
        nextShopButton.SetActive(true);
        prevShopButton.GetComponent<Button>().interactable = currentShopOfAllShopsIndex > 0;
        nextShopButton.GetComponent<Button>().interactable = currentShopOfAllShopsIndex < allShopsList.Count - 1;
        buyNextShopButton.gameObject.SetActive(false);

        // Shops up to the current Id plus one are unlocked. With a current Id of 2, the shop with
        // Id 3 is shown normally, but Id 4 is locked and shopImage keeps the sprite set earlier.
        if (allShopsList[currentShopOfAllShopsIndex].Id <= GameManager.Instance.Game.Shop.BaseShop.Id + 1)
        {
            lockedBackground.SetActive(false);
            shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(allShopsList[currentShopOfAllShopsIndex].SpriteName);
        }
        else
        {
            lockedBackground.SetActive(true);
        }

        if (allShopsList[currentShopOfAllShopsIndex].Id <= GameManager.Instance.Game.Shop.BaseShop.Id + 1)
        {
            shopName.text = allShopsList[currentShopOfAllShopsIndex].Name;
            shopDescription.text = allShopsList[currentShopOfAllShopsIndex].GetFullDescription(GameManager.Instance.Game.Shop.BaseShop);
        }
        else
        {
            // Locked shops still show their name, but their description comes from their district.
            shopName.text = allShopsList[currentShopOfAllShopsIndex].Name;
            shopDescription.text = DistrictMethods.GetDescription(allShopsList[currentShopOfAllShopsIndex].District);
        }

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }

    public void ChangeShop(bool increment)
    {
        // The clamp keeps the index inside the list even at either end. It passes false so only
        // the arrow sound plays, not the tab sound as well.
        AllShops(Mathf.Clamp((increment) ? (currentShopOfAllShopsIndex + 1) : (currentShopOfAllShopsIndex - 1), 0, (allShopsList.Count - 1)), false);

        SoundManager.Instance.PlayLeftRightArrowButtonSound();
    }

    private void SetUpgradeShopButton()
    {
        upgradeShopButton.gameObject.GetComponent<TabletButton>().SetEnabled(!IsLastShop());
        upgradeShopButton.GetComponentInChildren<TextMeshProUGUI>().text = (IsLastShop()) ? LocalizationManager.Instance.GetTextByKey("maxReached") : LocalizationManager.Instance.GetTextByKey("tabletShopUpgradeShop");
    }

    /// <summary>
    /// True when no shop has the current Id plus one, which disables the upgrade tab and changes
    /// its label to max reached.
    /// </summary>
    private bool IsLastShop()
    {
        return null == allShopsList.Find(x => x.Id == GameManager.Instance.Game.Shop.BaseShop.Id + 1);
    }
}
