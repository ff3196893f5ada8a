using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RenderShop sets the background and table for the current shop but leaves the shelves untouched;
/// RenderItemsOnShelves refreshes them separately.
/// </summary>
public class ShopAsset : MonoBehaviour
{
    // SHOP BACKGROUND
    [SerializeField] private Image shopBackground;

    // TABLE
    [SerializeField] private ShopTable shopTable;

    // ITEMS ON SHELVES
    [SerializeField] private ItemsOnShelves itemsOnShelves;

    public void RenderShop()
    {
        shopBackground.sprite = AssetBundleManager.Instance.GetShopSprite(GameManager.Instance.Game.Shop.BaseShop.SpriteName);

        shopTable.Initialize(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    // Chiamo questo metodo solo quando serve refreshare gli item a scaffale
    public void RenderItemsOnShelves()
    {
        // ItemsOnShelves sorts the list it receives in place.
        itemsOnShelves.Initialize(GameManager.Instance.Game.Shop.GetSellableItems(true));
    }
}
