/*
 * Options panel with effect and music volume regulators, language and currency selectors, a
 * screen-mode selector, and main-menu, quit and continue buttons. Initialize decides what is
 * visible from the active scene. Language and currency can be changed only in the main menu, and
 * screen mode also needs Utils.IsWindows64PlatformOrTarget to be true. The main-menu button
 * appears only outside the main menu. Button labels come from localization, so they are rebuilt
 * after each language change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionsWindow : MonoBehaviour
{
    [SerializeField] private VolumeRegulator fxVolumeRegulator;
    [SerializeField] private VolumeRegulator musicVolumeRegulator;
    [SerializeField] private GameObject languageSelector;
    [SerializeField] private GameObject currencySelector;
    [SerializeField] private ScreenMode screenModeSelector;
    [SerializeField] private ChoiceButton mainMenuButton;
    [SerializeField] private ChoiceButton quitButton;
    [SerializeField] private ChoiceButton cancelButton;

    public void Initialize()
    {
        fxVolumeRegulator.Initialize(VolumeType.FX, OptionsService.EffectsVolume);
        musicVolumeRegulator.Initialize(VolumeType.MUSIC, OptionsService.MusicVolume);

        languageSelector.SetActive(IsCurrentlyMainMenu());
        currencySelector.SetActive(IsCurrentlyMainMenu());
        // The currency label is written only while the selector is visible, which means only in
        // the main menu.
        if (currencySelector.activeSelf)
            currencySelector.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = TextService.GetCurrencyCharacter();
        // you can't do the choice between fullscreen and windowed in Unity's WebGL
        if (Utils.IsWindows64PlatformOrTarget() && IsCurrentlyMainMenu())
        {
            screenModeSelector.gameObject.SetActive(true);
            screenModeSelector.Initialize();
        }
        else
        {
            screenModeSelector.gameObject.SetActive(false);
        }

        ButtonsInitialize();

        mainMenuButton.gameObject.SetActive(!IsCurrentlyMainMenu());

        SoundManager.Instance.PlayPopupSound();
    }

    /// <summary>
    /// Compares the active scene's name with the main-menu enum's name, so a scene with a different
    /// name never counts as the main menu.
    /// </summary>
    private bool IsCurrentlyMainMenu()
    {
        return SceneManager.GetActiveScene().name == LevelManager.SceneNames.AA_MainMenu.ToString();
    }

    private void ButtonsInitialize()
    {
        mainMenuButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("mainMenu"), "MainMenuButton", isSpecialChoice: false, executeSoundOnPressed: true);
        // Quit plays no press sound and opens the quit confirmation instead of quitting directly.
        quitButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("quitGame"), "QuitButton", isSpecialChoice: false, executeSoundOnPressed: false);
        cancelButton.Initialize(Localization.LocalizationManager.Instance.GetTextByKey("continue"), "CloseButton", isSpecialChoice: false, executeSoundOnPressed: true);
    }

    public void QuitButton()
    {
        AllWindowsCanvas.Instance.ShowQuitWindow();
    }

    public void MainMenuButton()
    {
        // Windows are closed before the main menu load is requested.
        AllWindowsCanvas.Instance.CloseButton();
        LevelManager.Instance.LoadMainMenu();
    }

    public void ChangeLanguageButton(bool next)
    {
        if (next)
        {
            Localization.LocalizationManager.Instance.SetNextLocalization();
        }
        else
        {
            Localization.LocalizationManager.Instance.SetPrevLocalization();
        }
        
        // Re-labels the three buttons in the newly selected language.
        ButtonsInitialize();

        SoundManager.Instance.PlayChoiceButtonSound();
    }

    public void ChangeCurrencyButton(bool next)
    {
        int currencyId = OptionsService.CurrencyId;
        if (next)
        {
            currencyId++;
        }
        else
        {
            currencyId--;
        }

        // Wraps around the list. With 4 currencies, stepping back from 0 gives 3 and stepping
        // forward from 3 gives 0.
        if (currencyId < 0)
        {
            currencyId = TextService.CURRENCY_LIST.Length - 1;
        }
        else if (currencyId >= TextService.CURRENCY_LIST.Length)
        {
            currencyId = 0;
        }

        OptionsService.CurrencyId = currencyId;

        currencySelector.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = TextService.GetCurrencyCharacter();

        SoundManager.Instance.PlayChoiceButtonSound();
    }
}
