using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI label;

    private string methodName;
    private object parameter;
    private bool isSpecialChoice;
    private bool executeSoundOnPressed;

    /// <summary>
    /// Inizializza il pulsante: premuto, manda methodName (con parameter) al proprio oggetto e ai suoi genitori,
    /// dove una finestra o un canvas ha il metodo.
    /// </summary>
    public void Initialize(string text, string methodName, object parameter = null, bool isSpecialChoice = false,
        bool isInteractable = true, bool executeSoundOnPressed = true)
    {
        label.text = text;
        this.methodName = methodName;
        this.parameter = parameter;
        this.isSpecialChoice = isSpecialChoice;
        this.executeSoundOnPressed = executeSoundOnPressed;
        GetComponent<Button>().interactable = isInteractable;
    }

    // OnClick del Button (e tasti delle scelte del dialogo)
    public void ChoiceButtonPressed()
    {
        if (executeSoundOnPressed)
        {
            if (isSpecialChoice)
            {
                SoundManager.Instance.PlaySpecialChoiceButtonSound();
            }
            else
            {
                SoundManager.Instance.PlayChoiceButtonSound();
            }
        }

        SendMessageUpwards(methodName, parameter);
    }
}
