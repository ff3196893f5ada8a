/*
 * Sets a tablet button's label and enabled state; enabling changes the label colour, clickability
 * and the visibility of its shadow together.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletButton : MonoBehaviour
{
    [SerializeField] private Color32 enabledButtonLabelColor = Color.white;
    [SerializeField] private Color32 disabledButtonLabelColor = Color.white;

    [SerializeField] private GameObject shadow;
    [SerializeField] private TextMeshProUGUI buttonLabel;

    public void Initialize(string labelText, bool isEnabled)
    {
        buttonLabel.text = labelText;
        SetEnabled(isEnabled);
    }

    public void SetEnabled(bool isEnabled)
    {
        buttonLabel.color = isEnabled
            ? enabledButtonLabelColor
            : disabledButtonLabelColor;
        GetComponent<Button>().interactable = isEnabled;
        // The shadow shows only while the button is enabled.
        shadow.SetActive(isEnabled);
    }
}
