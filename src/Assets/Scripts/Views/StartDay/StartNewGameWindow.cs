/*
 * Shows a warning confirmation. Confirming starts the game through the level manager, closes the
 * window and plays the main-menu button sound.
 */
using UnityEngine;

public class StartNewGameWindow : MonoBehaviour
{
    public void Initialize()
    {
        GetComponentInChildren<GenericWindow>().InitializeOkCancelWindow(
            TextService.Warning(),
            Localization.LocalizationManager.Instance.GetTextByKey("mainMenuOverrideDescription"),
            "StartNewGameButton",
            false
            );
    }

    public void StartNewGameButton()
    {
        LevelManager.Instance.StartGame();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
        SoundManager.Instance.PlayMainMenuButtonSound();
    }
}
