using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one item in either the normal block or the framed large block. Every render method turns
/// one block on and the other off, so after any call exactly one block is active.
/// </summary>
public class ItemAsset : MonoBehaviour
{
    // NormalPrefab
    [SerializeField] private GameObject normalItemBlock;

    // LargePrefab
    [SerializeField] private GameObject largeItemBlock;

    // NormalPrefab
    [SerializeField] private Image normalItemImage;
    [SerializeField] private Image normalItemConditionLayer;
    [SerializeField] private Image normalItemHighlightPanel;

    // LargePrefab
    [SerializeField] private Image largeItemImage;
    [SerializeField] private Image largeItemConditionLayer;
    [SerializeField] private Image largeItemHighlightPanel1;
    [SerializeField] private Image largeItemHighlightPanel2;
    [SerializeField] private Image largeItemHighlightPanel3;

    // Inizializza l'asset, che può essere di diverse strutture
    // Se usePhotoFrameForLargeItems è false non verrà utilizzata la struttura photoframe tra le immagini con struttura

    // Può essere utilizzato sia per visualizzare set item o in generale InventaryItem
    public void Initialize(Item item, bool usePhotoFrameForLargeItems = true)
    {
        // A null item is logged, and the asset keeps showing whatever it showed before.
        if (item == null)
        {
            Debug.LogError("Inizializzazione con item nullo");
            return;
        }

        // Large items fall back to the normal block when usePhotoFrameForLargeItems is false.
        if (item.BaseItem.IsLarge && usePhotoFrameForLargeItems)
        {
            RenderLargeItem(item);
        } 
        else
        {
            RenderNormalItem(item);
        }
    }

    // Normale
    private void RenderNormalItem(Item item)
    {
        normalItemBlock.SetActive(true);
        largeItemBlock.SetActive(false);

        normalItemImage.sprite = AssetBundleManager.Instance.GetItemSprite(item.BaseItem.SpriteName);
        normalItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(item.ItemCondition.GetLayerSpriteName());
    }

    // Large con la cornice
    private void RenderLargeItem(Item item)
    {
        normalItemBlock.SetActive(false);
        largeItemBlock.SetActive(true);

        largeItemImage.sprite = AssetBundleManager.Instance.GetItemSprite(item.BaseItem.SpriteName);
        largeItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(item.ItemCondition.GetLayerSpriteName());
    }

    // C'è da notare che la cornice che viene visualizzata è di tipo "struttura normale"
    public void RenderMoneyTier(long price)
    {
        normalItemBlock.SetActive(true);
        largeItemBlock.SetActive(false);

        normalItemImage.sprite = AssetBundleManager.Instance.GetMoneyTierSprite(price);
        // VERY_GOOD is used so that money tiers carry the condition layer of an item in top
        // condition rather than a worn one.
        normalItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemCondition.VERY_GOOD.GetLayerSpriteName());
    }

    // Reimposta ai valori di NormalPrefab e imposta la condizione al massimo, utile per far sparire effetti condizione per livelli di denaro e slot vuoti
    public void Invisibilize()
    {
        normalItemBlock.SetActive(true);
        largeItemBlock.SetActive(false);

        normalItemImage.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemCondition.VERY_GOOD.GetLayerSpriteName());
        normalItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemCondition.VERY_GOOD.GetLayerSpriteName());
    }

    // Effetto hover sugli item in fila, utile per confrontare gli item del giocatore con quelli dei clienti
    public void HighlightItem()
    {
        // Without a Button the highlight always shows; with one, it shows only while the button is
        // interactable.
        if (GetComponent<Button>() == null || GetComponent<Button>().IsInteractable())
        {
            // Panels of both layouts are switched on together, whichever block is currently
            // active.
            largeItemHighlightPanel1.gameObject.SetActive(true);
            largeItemHighlightPanel2.gameObject.SetActive(true);
            largeItemHighlightPanel3.gameObject.SetActive(true);
            normalItemHighlightPanel.gameObject.SetActive(true);
        }
    }

    // Stop effetto hover sugli item in fila, utile per confrontare gli item del giocatore con quelli dei clienti
    public void StopHighlightingItem()
    {
        // Switched off unconditionally, so an earlier highlight is cleared even after the button
        // stops being interactable.
        largeItemHighlightPanel1.gameObject.SetActive(false);
        largeItemHighlightPanel2.gameObject.SetActive(false);
        largeItemHighlightPanel3.gameObject.SetActive(false);
        normalItemHighlightPanel.gameObject.SetActive(false);
    }

}
