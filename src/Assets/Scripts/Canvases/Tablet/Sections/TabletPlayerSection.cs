/*
 * Fills the tablet's player panel from the current game's player and sends its buttons to popup
 * windows. Initialize reads the avatar, nickname, four skill blocks, fame level and reputation
 * from GameManager.Instance.Game. It must be called before the panel is shown, because nothing
 * here refreshes the panel by itself. The four increment buttons share SkillButton, and the four
 * tutorial buttons share SkillTutorialButton, so each group changes only the skill it passes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletPlayerSection : MonoBehaviour
{
    [SerializeField]
    private Image playerImage = default;
    [SerializeField]
    private TextMeshProUGUI playerName = default;

    [SerializeField]
    private PlayerSkillDisplay competenceBlock = default;
    [SerializeField]
    private PlayerSkillDisplay charismaBlock = default;
    [SerializeField]
    private PlayerSkillDisplay insightBlock = default;
    [SerializeField]
    private PlayerSkillDisplay luckBlock = default;

    [SerializeField]
    private PlayerFameLevelDisplay fameLevelBlock = default;

    [SerializeField]
    private PlayerReputationDisplay reputationBlock = default;

    /// <summary>
    /// Every value is read fresh on each call, so calling it again redraws the whole panel with the
    /// player's current data.
    /// </summary>
    public void Initialize()
    {
        playerImage.sprite = AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);

        playerName.text = GameManager.Instance.Game.Player.Nickname;

        // Each skill block is given only the skill enum, not a number, so the same block type
        // serves all four skills.
        competenceBlock.Initialize(PlayerSkill.COMPETENCE);
        charismaBlock.Initialize(PlayerSkill.CHARISMA);
        insightBlock.Initialize(PlayerSkill.INSIGHT);
        luckBlock.Initialize(PlayerSkill.LUCK);

        fameLevelBlock.Initialize();

        // Unlike the fame block, which is initialized with no arguments, the reputation block is
        // handed the player's reputation value directly.
        reputationBlock.Initialize(GameManager.Instance.Game.Player.Reputation);
    }

    public void SkillInfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            PlayerSkillMethods.GetEnumName(), 
            TextService.GetPlayerSkillsInfoDescription(), 
            true
        );
    }

    /// <summary>
    /// Opens the increment window for one skill, passing this section and the price the player
    /// object computes for that skill at the moment of the click.
    /// </summary>
    private void SkillButton(PlayerSkill skill)
    {
        AllWindowsCanvas.Instance.ShowSkillIncrementWindow(this, skill, GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill));
    }

    public void IncrementCompetenceButton()
    {
        SkillButton(PlayerSkill.COMPETENCE);
    }
    public void IncrementCharismaButton()
    {
        SkillButton(PlayerSkill.CHARISMA);
    }
    public void IncrementInsightButton()
    {
        SkillButton(PlayerSkill.INSIGHT);
    }
    public void IncrementLuckButton()
    {
        SkillButton(PlayerSkill.LUCK);
    }

    /// <summary>
    /// Shows the skill's name, colored with the green text color, as the window title and its
    /// description as the body.
    /// </summary>
    private void SkillTutorialButton(PlayerSkill skill)
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            TextService.ColoredText(TextService.GREEN_TEXT_COLOR, PlayerSkillMethods.GetName(skill)),
            PlayerSkillMethods.GetDescription(skill),
            true
        );
    }
    public void CompetenceTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.COMPETENCE);
    }
    public void CharismaTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.CHARISMA);
    }
    public void InsightTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.INSIGHT);
    }
    public void LuckTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.LUCK);
    }
}
