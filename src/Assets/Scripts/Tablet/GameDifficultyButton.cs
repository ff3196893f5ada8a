/*
 * Paints a difficulty button as selected or unselected by swapping two inspector colours between
 * its background and label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameDifficultyButton : MonoBehaviour
{
    [SerializeField] private Color32 selectedBackgroundColor = Color.white;
    [SerializeField] private Color32 unselectedBackgroundColor = Color.white;

    [SerializeField] private Image background;
    [SerializeField] private TextMeshProUGUI buttonLabel;

    public void SetButton(bool isSelected)
    {
        background.color = isSelected
            ? selectedBackgroundColor
            : unselectedBackgroundColor;
        // The label takes the opposite colour of the background, so a selected button shows
        // unselected-coloured text on the selected background.
        buttonLabel.color = isSelected
            ? unselectedBackgroundColor
            : selectedBackgroundColor;
    }
}
