/*
 * Colours an item action button's border and icon and sets whether its Button can be clicked; the
 * lock variant uses red when locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour
{
    /// <summary>
    /// The disabled variants keep the same RGB but drop alpha from 255 to 90, so a disabled button
    /// is drawn semi-transparent.
    /// </summary>
    private static readonly Color32 RED_FOR_LOCKED_ICON = new Color32(173, 69, 69, 255);
    private static readonly Color32 RED_FOR_LOCKED_ICON_DISABLED = new Color32(173, 69, 69, 90);
    private static readonly Color32 BUTTON_DISABLED_COLOR = new Color32(255, 255, 255, 90);

    [SerializeField] private Image borderImage;
    [SerializeField] private Image iconImage;

    // Il pulsante dei blocchi in uno state particolare
    public void SetLockButton(bool isLocked, bool isEnabled)
    {
        // A locked item stays red whether the button is enabled or not; isEnabled only decides
        // full or faded red.
        if (isLocked)
        {
            borderImage.color = isEnabled
                ? RED_FOR_LOCKED_ICON
                : RED_FOR_LOCKED_ICON_DISABLED;
            iconImage.color = isEnabled
                ? RED_FOR_LOCKED_ICON
                : RED_FOR_LOCKED_ICON_DISABLED;
        }
        else
        {
            borderImage.color = isEnabled
                ? (Color32)Color.white
                : BUTTON_DISABLED_COLOR;
            iconImage.color = isEnabled
                ? (Color32)Color.white
                : BUTTON_DISABLED_COLOR;
        }
        
        // Requires a Button component on the same GameObject.
        GetComponent<Button>().interactable = isEnabled;
    }

    /// <summary>
    /// Same as SetLockButton for an unlocked item: white when enabled, faded white when disabled.
    /// </summary>
    public void SetEnabled(bool isEnabled)
    {
        borderImage.color = isEnabled
            ? (Color32)Color.white
            : BUTTON_DISABLED_COLOR;
        iconImage.color = isEnabled
            ? (Color32)Color.white
            : BUTTON_DISABLED_COLOR;

        GetComponent<Button>().interactable = isEnabled;
    }
}
