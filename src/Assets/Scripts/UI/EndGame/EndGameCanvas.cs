/*
 * Fills the end-of-game screen for a given ending type, picking the music, background, description
 * text, button groups and avatar layers from that type. Winning endings offer an extra button that
 * clears the ending and switches to infinite mode. After a fade, that button hands control back to
 * EndDayCanvas so the next day can start. The other buttons leave for a new game, the main menu or
 * the store page.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndGameCanvas : MonoBehaviour
{
    [SerializeField] private Image backgroundImage;

    [SerializeField] private TextMeshProUGUI description;

    [SerializeField] private GameObject endGameButtonsBlock;
    [SerializeField] private GameObject justOneMoreDayButton;
    [SerializeField] private GameObject endDemoButtonsBlock;

    [SerializeField] private GameObject avatar;
    [SerializeField] private GameObject avatarDirt;

    [SerializeField] private EndDayCanvas endDayCanvas;

    public void Initialize(EndGameType endGameType)
    {
        // NONE is rejected before any display changes, so the canvas keeps whatever it showed
        // before.
        if (endGameType == EndGameType.NONE)
        {
            Debug.LogError("Initializing EndGameCanvas with EndGameType NONE!");
            return;
        }

        // Music
        SetEndGameMusic(endGameType);

        // Background

        backgroundImage.sprite = AssetBundleManager.Instance.GetEndGameBackgroundImage(endGameType);

        // Text description

        description.text = TextService.GetEndGameDescription(endGameType,
            GetEndGameValueParameter(endGameType));

        // Buttons

        endGameButtonsBlock.SetActive(endGameType != EndGameType.DEMO);
        // Only the three WIN types offer continuing; LOSE_CASH and DEMO do not.
        justOneMoreDayButton.SetActive(endGameType == EndGameType.WIN_CASH ||
                                       endGameType == EndGameType.WIN_DAYS ||
                                       endGameType == EndGameType.WIN_LEVEL);

        endDemoButtonsBlock.SetActive(endGameType == EndGameType.DEMO);

        // Avatar

        avatar.GetComponent<Image>().sprite =
            AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);

        avatar.SetActive(endGameType != EndGameType.DEMO);

        // The dirt overlay uses the BAD item condition sprite and is shown only for LOSE_CASH.
        avatarDirt.GetComponent<Image>().sprite =
            AssetBundleManager.Instance.GetConditionLayerSprite(ItemConditionMethods.GetLayerSpriteName
                (ItemCondition.BAD));

        avatarDirt.SetActive(endGameType == EndGameType.LOSE_CASH);
    }

    /// <summary>
    /// DEMO shares the winning music; any type not listed only logs a message and leaves the music
    /// unchanged.
    /// </summary>
    private void SetEndGameMusic(EndGameType endGameType)
    {
        switch (endGameType)
        {
            case EndGameType.WIN_CASH:
            case EndGameType.WIN_LEVEL:
            case EndGameType.WIN_DAYS:
            case EndGameType.DEMO:
                MusicManager.Instance.GameWon();
                break;

            case EndGameType.LOSE_CASH:
                MusicManager.Instance.GameLost();
                break;

            default:
                Debug.Log($"No music defined for EndGameType - {endGameType.ToString()}");
                break;
        }
    }

    // ======================
    // Get value of parameter
    // ======================

    private int GetEndGameValueParameter(EndGameType endGameType)
    {
        // The returned number is passed into the description text; types without a case get 0.
        switch (endGameType)
        {
            case EndGameType.WIN_CASH:
                return 1000000000;

            case EndGameType.WIN_DAYS:
                return 1680;

            default:
                return 0;
        }
    }

    // ==================
    // Buttons management
    // ==================

    public void JustOneMoreDayButton()
    {
        // The ending must be cleared after starting infinite mode, because ReadyToFinishEndDay
        // checks GameEnding and would otherwise show the end game again instead of the next day.
        GameManager.Instance.StartInfiniteMode();
        GameManager.Instance.Game.SetGameEnding(EndGameType.NONE); // need to remove endGame state for infinite mode.
        
        // Return to the special district moment music.
        MusicManager.Instance.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
        
        FaderCanvas.Instance.Fade(gameObject);
    }

    /// <summary>
    /// Called by name from FaderCanvas's broadcast once the fade is ready; it hides this canvas and
    /// resumes the end-of-day flow.
    /// </summary>
    private void ExecuteAfterFade()
    {
        gameObject.SetActive(false);
        endDayCanvas.ReadyToFinishEndDay();
    }

    public void NewGameButton()
    {
        LevelManager.Instance.StartGame();
    }

    public void MainMenuButton()
    {
        LevelManager.Instance.LoadMainMenu();
    }

    public void GoToSteamButton()
    {
        Application.OpenURL(GlobalConstants.StoreURL);
    }
}
