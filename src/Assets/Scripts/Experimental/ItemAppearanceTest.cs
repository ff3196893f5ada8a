/*
 * Previews every base item from the database through an ItemAsset. Buttons step through the items,
 * their condition, and whether a large item is shown in a photo frame. Each change updates one
 * field and calls RenderItem, which builds a fresh Item from the current selections and
 * re-initializes the asset and the three labels. Start must load the list before any change call,
 * since every call reads it, and RenderItem needs at least one base item.
 */
using TMPro;
using UnityEngine;

public class ItemAppearanceTest : MonoBehaviour
{

    [SerializeField] ItemAsset itemAsset;
    [SerializeField] TextMeshProUGUI itemText, conditionText, inPhotoText;

    System.Collections.Generic.List<BaseItem> allBaseItemsList;
    int currentItemIndex;
    ItemCondition currentItemCondition = ItemCondition.VERY_GOOD;
    bool currentItemInPhotoIfLarge = true;

    void Start()
    {
        allBaseItemsList = DatabaseManager.Instance.DataService.FindAllBaseItem();

        RenderItem();
    }

    public void ChangeItem(bool increment)
    {
        // Wraps around at both ends: with 5 items, stepping back from index 0 gives 4 and stepping
        // forward from 4 gives 0.
        currentItemIndex = increment ? currentItemIndex + 1 : currentItemIndex - 1;
        if (currentItemIndex < 0)
        {
            currentItemIndex = allBaseItemsList.Count - 1;
        }
        else if (currentItemIndex >= allBaseItemsList.Count)
        {
            currentItemIndex = 0;
        }

        RenderItem();
    }

    public void ChangeCondition(bool increment)
    {
        // Steps the enum's integer value by one. A result below 0 becomes VERY_GOOD and one above
        // 3 becomes TERRIBLE, so only the values 0 to 3 reach RenderItem.
        currentItemCondition = (ItemCondition)(increment ? (int)currentItemCondition + 1 : (int)currentItemCondition - 1);
        if ((int)currentItemCondition < 0)
        {
            currentItemCondition = ItemCondition.VERY_GOOD;
        }
        else if ((int)currentItemCondition > 3)
        {
            currentItemCondition = ItemCondition.TERRIBLE;
        }

        RenderItem();
    }

    public void ChangePhotoFrame()
    {
        currentItemInPhotoIfLarge = !currentItemInPhotoIfLarge;
        RenderItem();
    }

    private void RenderItem()
    {
        // A new Item is built on every render and carries only the chosen base item and condition.
        Item item = new Item();
        item.BaseItem = allBaseItemsList[currentItemIndex];
        item.ItemCondition = currentItemCondition;

        itemAsset.Initialize(item, currentItemInPhotoIfLarge);
        itemText.text = TextService.GetLabelAndValue(item.BaseItem.Id.ToString(), item.BaseItem.Name, false, true);
        conditionText.text = ItemConditionMethods.GetName(currentItemCondition);
        inPhotoText.text = currentItemInPhotoIfLarge.ToString();
    }
}
