/*
 * Gives the shop table the look of the shop's district. Initialize loads five background images
 * from AssetBundleManager, keyed by the district, then gives each of the four buttons a normal
 * sprite and a pressed sprite through SetButtonSprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTable : MonoBehaviour
{
    // Componenti per far cambiare lo skin al tavolo

    // OGGETTI

    // Tavolo
    [SerializeField] private Image table;

    // Tappeto
    [SerializeField] private Image mat;

    // Gestore tablet
    [SerializeField] private Image tabletHandler;

    // Connettore freccia
    [SerializeField] private Image arrowConnector;

    // Schermo
    [SerializeField] private Image offerDisplay;

    // BOTTONI

    // Ok
    [SerializeField] private GameObject vButton;

    // Rifiuta
    [SerializeField] private GameObject xButton;

    // Freccia in alto
    [SerializeField] private GameObject arrowUpButton;

    // Freccia in basso
    [SerializeField] private GameObject arrowDownButton;

    // Inizializza il tavolo in base al distretto del negozio
    public void Initialize(District shopDistrict)
    {
        // OGGETTI

        table.sprite = AssetBundleManager.Instance.GetTableSprite(shopDistrict);

        // Every sprite here is looked up by the same district, so the whole table changes look
        // together.
        mat.sprite = AssetBundleManager.Instance.GetMatSprite(shopDistrict);

        tabletHandler.sprite = AssetBundleManager.Instance.GetTabletHandlerSprite(shopDistrict);

        arrowConnector.sprite = AssetBundleManager.Instance.GetArrowConnectorSprite(shopDistrict);

        offerDisplay.sprite = AssetBundleManager.Instance.GetDisplaySprite(shopDistrict);

        // BOTTONI

        SetButtonSprites(vButton, AssetBundleManager.Instance.GetVButtonSprite(shopDistrict), AssetBundleManager.Instance.GetVButtonPushSprite(shopDistrict));

        // Each button needs two lookups: one for the resting image and one for the pressed image.
        SetButtonSprites(xButton, AssetBundleManager.Instance.GetXButtonSprite(shopDistrict), AssetBundleManager.Instance.GetXButtonPushSprite(shopDistrict));

        SetButtonSprites(arrowUpButton, AssetBundleManager.Instance.GetArrowUpSprite(shopDistrict), AssetBundleManager.Instance.GetArrowUpPushSprite(shopDistrict));

        SetButtonSprites(arrowDownButton, AssetBundleManager.Instance.GetArrowDownSprite(shopDistrict), AssetBundleManager.Instance.GetArrowDownPushSprite(shopDistrict));
    }

    // Sprite del pulsante pressabile
    private void SetButtonSprites(GameObject button, Sprite normalButtonSprite, Sprite pushedButtonSprite)
    {
        // The resting look comes from the button's Image sprite, not from the SpriteState.
        button.GetComponent<Image>().sprite = normalButtonSprite;

        // A new SpriteState replaces the Button's whole sprite state, so only the pressed sprite
        // is set; the other state sprites are left at the struct's defaults, and the pressed
        // sprite shows only if the Button uses a sprite-swap transition.
        SpriteState buttonState = new SpriteState();
        buttonState.pressedSprite = pushedButtonSprite;

        button.GetComponent<Button>().spriteState = buttonState;
    }
}
