using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared dialog body with a title, a description and one or two ChoiceButtons bound by method
/// name. The grid constraint follows how many buttons are visible.
/// </summary>
public class GenericWindow : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private GridLayoutGroup buttonsBlock;
    [SerializeField] private GameObject button1;
    [SerializeField] private GameObject button2;

    /// <summary>
    /// Inizializza la finestra con un solo pulsante. La finestra potrebbe essere
    /// una semplice informazione con un tasto ok (skippabile) per chiuderla, oppure
    /// potrebbe essere una finestra di scelta di attenzione, per evitare che il tasto
    /// possa essere usato skippato.
    /// </summary>
    public void InitializeOkWindow(string title, string description, string closeMethodName = "CloseButton", bool executeSoundOnOkButtonPressed = true)
    {
        InitializeTextElements(title, description);
        
        // The grid constraint matches the single visible button.
        buttonsBlock.constraintCount = 1;

        SetWindowButton(button1, Localization.LocalizationManager.Instance.GetTextByKey("ok"),
            closeMethodName, isInteractable: true, executeSoundOnPressed: executeSoundOnOkButtonPressed);

        // The second button is hidden so a reused window shows no leftover cancel.
        HideButton(button2);
    }

    /// <summary>
    /// Inizializza la finestra con un pulsante Ok (con metodo menzionato in parametro)
    /// </summary>
    public void InitializeOkCancelWindow(string title, string description, string okMethodName, bool executeSoundOnOkButtonPressed = true,
        bool okButtonInteractable = true,
        string okButtonLabelText = null)
    {
        InitializeTextElements(title, description);

        buttonsBlock.constraintCount = 2;

        // A null or empty label falls back to the localized "ok".
        if (string.IsNullOrEmpty(okButtonLabelText))
            okButtonLabelText = Localization.LocalizationManager.Instance.GetTextByKey("ok");

        SetWindowButton(button1, okButtonLabelText, okMethodName, isInteractable: okButtonInteractable, executeSoundOnPressed: executeSoundOnOkButtonPressed);

        // Cancel is always bound to the name CloseButton, interactable and with sound.
        SetWindowButton(button2, Localization.LocalizationManager.Instance.GetTextByKey("cancel"), "CloseButton");
    }

    private void SetWindowButton(GameObject button, string buttonText, string buttonEffectMethodName,
        bool isSpecialChoice = false,
        bool isInteractable = true,
        bool executeSoundOnPressed = true)
    {

        // The button is activated first, since a previous InitializeOkWindow may have hidden it.
        button.SetActive(true);
        button.GetComponent<ChoiceButton>().Initialize(buttonText, buttonEffectMethodName, null, isSpecialChoice, isInteractable,
            executeSoundOnPressed);
    }

    private void HideButton(GameObject button)
    {
        button.SetActive(false);
    }

    private void InitializeTextElements(string title, string description)
    {
        SetTitle(title);
        SetDescription(description);
    }

    private void SetTitle(string text)
    {
        title.text = text;
    }

    private void SetDescription(string text)
    {
        description.text = text;
    }

    public void CloseByKey()
    {
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
