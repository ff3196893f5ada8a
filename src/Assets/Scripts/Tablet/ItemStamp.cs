/*
 * Opens a generic window describing a stamp, with the int argument cast to StampType.
 */
using UnityEngine;

public class ItemStamp : MonoBehaviour
{
    public void InfoButton(int stampType)
    {
        AllWindowsCanvas.Instance.ShowGenericWindow("",
            TextService.GetStampInfoDescription((StampType)stampType), true);
    }
}
