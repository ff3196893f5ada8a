/*
 * Drives the character creation screen. It steps through the avatars returned by the data service
 * and shows the chosen one's full image, four starting skill values and reputation. On start it
 * hands the typed name, avatar and selected difficulty to GameManager before loading the main
 * game. The avatar index is the only state kept between button presses, and each change re-reads
 * the avatar list and refreshes every display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCreationCanvas : MonoBehaviour
{
    [SerializeField] private Image characterImage;
    [SerializeField] private TMP_InputField characterName;
    [SerializeField] private PlayerStartingSkillDisplay competenceBlock;
    [SerializeField] private PlayerStartingSkillDisplay charismaBlock;
    [SerializeField] private PlayerStartingSkillDisplay insightBlock;
    [SerializeField] private PlayerStartingSkillDisplay luckBlock;
    [SerializeField] private PlayerReputationDisplay reputationBlock;
    [SerializeField] private DifficultyButtons difficultyButtons;

    /// <summary>
    /// Position in the list from GetAllAvatar; it must stay within 0..Count-1 because Initialize
    /// indexes that list directly.
    /// </summary>
    private int currentAvatarIndex;
    private Avatar currentAvatar;

    // ==============
    // Initialization
    // ==============

    private void Start()
    {
        currentAvatarIndex = 0;

        Initialize();
    }

    /// <summary>
    /// Re-fetches the avatar list on every call and picks the entry at currentAvatarIndex, so an
    /// empty list throws here; the cached currentAvatar is what StartButton later passes on.
    /// </summary>
    private void Initialize()
    {
        // Select current avatar

        currentAvatar = DatabaseManager.Instance.DataService.GetAllAvatar()[currentAvatarIndex];

        // Set avatar image

        characterImage.sprite = AssetBundleManager.Instance.GetAvatarFullImage(currentAvatar.Id);

        // Initialize skills blocks

        competenceBlock.Initialize(currentAvatar.Competence);
        charismaBlock.Initialize(currentAvatar.Charisma);
        insightBlock.Initialize(currentAvatar.Insight);
        luckBlock.Initialize(currentAvatar.Luck);

        // Initialize reputation block

        reputationBlock.Initialize(currentAvatar.Reputation);
    }

    /// <summary>
    /// Wraps around both ends: with 5 avatars, next from index 4 goes to 0 and previous from 0 goes
    /// to 4.
    /// </summary>
    public void ChangeAvatarButton(bool next)
    {
        // Get total avatar in the database

        int totalAvatar = DatabaseManager.Instance.DataService.GetAllAvatar().Count;

        SoundManager.Instance.PlayLeftRightArrowButtonSound();

        if (next)
        {
            // Next Avatar with torus

            if (currentAvatarIndex == totalAvatar - 1)
            {
                currentAvatarIndex = 0;
            }
            else
            {
                currentAvatarIndex++;
            }
        }
        else
        {
            // Before Avatar with torus

            if (currentAvatarIndex == 0)
            {
                currentAvatarIndex = totalAvatar - 1;
            }
            else
            {
                currentAvatarIndex--;
            }
        }

        // Initialize again

        Initialize();
    }

    // ==================
    // Buttons management
    // ==================

    public void StartButton()
    {
        // Only null or empty names are rejected; a name made only of spaces passes this check.
        if (string.IsNullOrEmpty(characterName.text))
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("charCreationPleaseEnterName"), false);
            SoundManager.Instance.PlayErrorSound();
            return;
        }

        // The new game is created before the main game scene load is requested.
        GameManager.Instance.StartNewGame(characterName.text, currentAvatar, difficultyButtons.DifficultyLevel);
        LevelManager.Instance.LoadMainGame();
        SoundManager.Instance.PlayStartGameSound();
    }

    public void BackButton()
    {
        LevelManager.Instance.LoadMainMenu();
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    public void SkillInfoButton()
    {
        // Shows the general skills explanation, unlike SkillButton, which describes one skill.
        AllWindowsCanvas.Instance.ShowGenericWindow(PlayerSkillMethods.GetEnumName(), TextService.GetPlayerSkillsInfoDescription(), true);
    }

    // =========================
    // Internal skill management
    // =========================

    private void SkillButton(PlayerSkill skill)
    {
        // Shared by the four tutorial buttons below, each of which passes a fixed skill.
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, PlayerSkillMethods.GetName(skill)), PlayerSkillMethods.GetDescription(skill), true);
    }

    public void CompetenceTutorialButton() => SkillButton(PlayerSkill.COMPETENCE);

    public void CharismaTutorialButton() => SkillButton(PlayerSkill.CHARISMA);

    public void InsightTutorialButton() => SkillButton(PlayerSkill.INSIGHT);

    public void LuckTutorialButton() => SkillButton(PlayerSkill.LUCK);
}
