/*
 * Controls the main menu: it switches between the main button group and the extra button group,
 * starts a new game or continues save slot 1, and opens external pages. Two coroutines started in
 * Start wait until the remote-config instance supplies a news URL and a release message, then
 * enable the news button and extend its scrolling text. CreditsButton stores the credits canvas,
 * and ExecuteAfterFade activates that canvas later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;
using System;

public class MainMenuCanvas : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI gameVersionText = default;

    [SerializeField]
    private GameObject continueButton = default;
    [SerializeField]
    private GameObject newGameButton = default;
    [SerializeField]
    private GameObject optionsButton = default;
    [SerializeField]
    private GameObject gameServicesButton = default;
    [SerializeField]
    private GameObject creditsButton = default;
    [SerializeField]
    private GameObject newsButton = default;
    [SerializeField]
    private GameObject trophyHallButton = default;
    [SerializeField]
    private GameObject itemsCatalogueButton = default;
    [SerializeField]
    private GameObject extraMenuButton = default;
    [SerializeField]
    private GameObject mainMenuButton = default;

    [SerializeField]
    private GameObject creditsCanvas = default;

    [SerializeField]
    private bool convertSavegame = default;

    /// <summary>
    /// Filled by ExecuteContinue and then handed to GameManager.LoadGame.
    /// </summary>
    private Game loadedGame = default;

    private GameObject canvasToActivateAfterFade = default;

    private void Start() {
        gameVersionText.text = GlobalConstants.VERSION;
        StartCoroutine(UpdateNewsURL());
        StartCoroutine(UpdateNewsMessage());
        ShowMenu(true);
    }

    private void ShowMenu(bool mainMenu) {
        // Continue appears only in the main group and only when save slot 1 exists. The remaining
        // buttons are shown in exactly one of the two groups.
        continueButton.SetActive(mainMenu && SaveService.SavegameExists(1));
        newGameButton.SetActive(mainMenu);
        optionsButton.SetActive(mainMenu);
        newsButton.SetActive(mainMenu);
        extraMenuButton.SetActive(mainMenu);
        trophyHallButton.SetActive(!mainMenu);
        itemsCatalogueButton.SetActive(!mainMenu);
        gameServicesButton.SetActive(!mainMenu);
        creditsButton.SetActive(!mainMenu);
        mainMenuButton.SetActive(!mainMenu);
    }

    //// BUTTONS ////

    public void NewGameButton() {
        // If a save already exists, a confirmation window opens with an alert sound instead of
        // starting the game.
        if (SaveService.SavegameExists(1)) {
            AllWindowsCanvas.Instance.ShowStartNewGameWindow();
            SoundManager.Instance.PlayAlertSound();
            return;
        }
        LevelManager.Instance.StartGame();
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void ContinueButton() {
        ExecuteContinue(1);
        SoundManager.Instance.PlayStartGameSound();
    }

    public void OptionsButton() {
        AllWindowsCanvas.Instance.ShowOptionsWindow();
    }

    public void GameServicesButton() {
    }

    public void CreditsButton() {
        // The target canvas is stored before the fade starts, because ExecuteAfterFade activates
        // whatever was stored here.
        canvasToActivateAfterFade = creditsCanvas;
        FaderCanvas.Instance.Fade(gameObject);
    }

    public void NewsButton() {
        // Does nothing while the remote URL is null or empty. The Start coroutine keeps the button
        // non-interactable until then.
        if (!string.IsNullOrEmpty(GetNewsURL())) {
            Application.OpenURL(GetNewsURL());
            SoundManager.Instance.PlayMainMenuButtonSound();
        }
    }

    public void TrophyHallButton() {
    }

    public void ItemsCatalogueButton() {
    }

    public void ExtraMenuButton() {
        ShowMenu(false);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void MainMenuButton() {
        ShowMenu(true);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void SteamButton() {
        Application.OpenURL(GlobalConstants.STEAM_DEVELOPER_PAGE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void DiscordButton() {
        Application.OpenURL(GlobalConstants.DISCORD_PAGE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void FacebookButton() {
        Application.OpenURL(GlobalConstants.FACEBOOK_PAGE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void TwitterButton() {
        Application.OpenURL(GlobalConstants.TWITTER_PROFILE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    public void DrabelorButton() {
        Application.OpenURL(GlobalConstants.DRABELOR_WEBSITE_URL);
        SoundManager.Instance.PlayMainMenuButtonSound();
    }

    //// METHODS ////

    private void ShowGDPRWindow() {
        // The consent window is skipped on the 64-bit Windows platform or target, and also when a
        // consent answer is already stored.
        if (Utils.IsWindows64PlatformOrTarget()) {
            Debug.Log("Playing on PC, skipping consent window");
            return;
        }
        if (OptionsService.AnalyticsConsent.HasValue) {
            Debug.Log("Consent already asked: " + OptionsService.AnalyticsConsent);
            return;
        }
        AllWindowsCanvas.Instance.ShowGDPRWindow();
    }

    public void ExecuteContinue(int loadedGameIndex) {
        try {
            // In the editor, with convertSavegame set, slot 1 is converted to plain text before
            // loading, whatever index is passed.
            if (Application.isEditor && convertSavegame) {
                SaveService.ConvertSavegameInPlainText(1);
            }
            loadedGame = SaveService.LoadGame(loadedGameIndex);
            // A null result means the main save could not be loaded. The backup is then copied and
            // loaded, and if that also gives null a warning is shown and loading stops.
            if (loadedGame == null) {
                Debug.LogError("Can't load save, trying with backup save...");
                loadedGame = SaveService.CopySavegameBackupAndLoad(loadedGameIndex);
                if (loadedGame == null) {
                    Debug.LogError("Can't load backup save...");
                    AllWindowsCanvas.Instance.ShowGenericWindow(
                            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
                            LocalizationManager.Instance.GetTextByKey("savegameIssueDescription"),
                            false);
                    return;
                }
                // The backup loaded, so the player is told before the game continues with it.
                AllWindowsCanvas.Instance.ShowGenericWindow(
                        TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
                        LocalizationManager.Instance.GetTextByKey("backupLoadedDescription"),
                        false);
            }
        } catch (Exception exception) {
            // Any exception while loading is logged, and the game is not started.
            Debug.LogException(exception);
            return;
        }

        // Only reached with a non-null game, whether from the main save or from the backup.
        GameManager.Instance.LoadGame(loadedGame);
        LevelManager.Instance.LoadMainGame();
    }
    
    private IEnumerator UpdateNewsURL() {
        newsButton.GetComponent<Button>().interactable = false;
        // WaitUntil checks the URL once per frame, so the button becomes interactable on the first
        // frame a non-empty URL is available.
        yield return new WaitUntil(() => !string.IsNullOrEmpty(GetNewsURL()));
        newsButton.GetComponent<Button>().interactable = true;
    }

    private IEnumerator UpdateNewsMessage() {
        newsButton.GetComponentInChildren<ContinuousScrollingText>().Initialize(
                LocalizationManager.Instance.GetTextByKey("latestNews"), false);
        // The scrolling text first shows only the base label. Once a release message arrives, it
        // is rebuilt with the message appended after " - ".
        yield return new WaitUntil(() => !string.IsNullOrEmpty(GetNewsReleaseMessage()));
        newsButton.GetComponentInChildren<ContinuousScrollingText>().Initialize(
                LocalizationManager.Instance.GetTextByKey("latestNews") + " - " + GetNewsReleaseMessage(), true);
    }

    private void OnDisable() {
        StopCoroutine(UpdateNewsURL());
        StopCoroutine(UpdateNewsMessage());
    }

    private void OnDestroy() {
        StopCoroutine(UpdateNewsURL());
        StopCoroutine(UpdateNewsMessage());
    }

    private string GetNewsURL() {
        // Both getters return null while no remote-config instance exists, which the coroutines
        // and NewsButton treat as not yet available.
        if (RemoteConfigManager.Instance != null) {
            return RemoteConfigManager.Instance.MainMenuNewsURL;
        }
        return null;
    }

    private string GetNewsReleaseMessage() {
        if (RemoteConfigManager.Instance != null) {
            return RemoteConfigManager.Instance.AvailableRelease.GetMessage();
        }
        return null;
    }

    private void ExecuteAfterFade() {
        canvasToActivateAfterFade.SetActive(true);
    }

}
