using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the shelf slots with the sellable items, most valuable first; slots without an item are
/// invisibilized.
/// </summary>
public class ItemsOnShelves : MonoBehaviour
{
    public void Initialize(List<InventoryItem> sellableItems)
    {
        if (sellableItems == null)
        {
            Debug.LogError("Inizializzazione con lista inventory nulla");
            return;
        }

        // Recupera tutti gli ItemAsset dei figli oggetto (che sono il numero di shelvingSlots di una shop)
        ItemAsset[] itemsAsset = GetComponentsInChildren<ItemAsset>();

        // Ordina la lista degli item del giocatore per prezzo decrescente
        sellableItems.Sort((a, b) => b.EstimatedPrice.CompareTo(a.EstimatedPrice));

        // The sort above reorders the caller's list in place. Example: 3 items and 5 slots put
        // items in slots 0 to 2 and invisibilize slots 3 and 4.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Se c'è almeno un item da mettere a scaffale lo metto
            if (sellableItems.Count > i)
            {
                itemsAsset[i].Initialize(sellableItems[i].Item);
            } 
            // Altrimenti lo rendo invisibile
            else
            {
                itemsAsset[i].Invisibilize();
            }
        }
    }
}
