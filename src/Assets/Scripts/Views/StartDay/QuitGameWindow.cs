/*
 * Asks for confirmation before quitting. It shows a warning with the alert sound, and its OK
 * button asks the level manager to quit.
 */
using UnityEngine;

public class QuitGameWindow : MonoBehaviour
{
    public void Initialize()
    {
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.Warning(),
            Localization.LocalizationManager.Instance.GetTextByKey("quitWindowDescription"),
            "QuitButton"
            );
        SoundManager.Instance.PlayAlertSound();
    }

    public void QuitButton()
    {
        LevelManager.Instance.QuitRequest();
    }
}
