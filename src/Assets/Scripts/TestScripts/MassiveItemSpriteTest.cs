/*
 * Checks every base item in the database for a usable sprite when go is set. Items whose sprite
 * name is DummyBox count as default errors. For the others the sprite is loaded, and a returned
 * sprite named DummyBox counts as a missing asset. Both counts are logged at the end.
 */
using Databases;
using UnityEngine;

public class MassiveItemSpriteTest : MonoBehaviour
{
    public bool go;
    
    private void Start()
    {
        if (!go) return;

        var itemList = DatabaseManager.Instance.DataService.FindAllBaseItem();
        Debug.Log("Total base item are: " + itemList.Count);

        var defaultErrors = 0;
        var nullErrors = 0;

        foreach (var item in itemList)
            if (item.SpriteName == "DummyBox") // check default
            {
                Debug.LogWarning("Sprite name default base item " + item.Name);
                defaultErrors++;
            }
            else // check null error
            {
                var sprite = AssetBundleManager.Instance.GetItemSprite(item.SpriteName);
                if (sprite.name == "DummyBox")
                {
                    Debug.LogError("Sprite name " + item.SpriteName + " not found for base item " + item.Name);
                    nullErrors++;
                }
            }

        Debug.Log("ItemSpriteTest ended with " + defaultErrors + " defaultError(s) and " + nullErrors +
                  " nullError(s)");
    }
}
