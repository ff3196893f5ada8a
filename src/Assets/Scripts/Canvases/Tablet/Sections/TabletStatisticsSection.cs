/*
 * Shows one of four statistics texts, daily, weekly, monthly or for the whole game, and highlights
 * the matching tab. Initialize picks the starting tab from the game phase and day, and it hides
 * the back button at the end of the day. Each of the four handlers selects its own tab, deselects
 * the other three, fills the title and description from GameStats, and plays the tablet sound
 * unless told not to.
 */
using Localization;
using TMPro;
using UnityEngine;

public class TabletStatisticsSection : MonoBehaviour
{
    [SerializeField]
    private GameObject backButton = default;
    [SerializeField]
    private TextMeshProUGUI infoBlockTitle = default;
    [SerializeField]
    private TextMeshProUGUI infoBlockDescription = default;
    [SerializeField]
    private SelectableButton dailyStatsButton = default;
    [SerializeField]
    private SelectableButton weeklyStatsButton = default;
    [SerializeField]
    private SelectableButton monthlyStatsButton = default;
    [SerializeField]
    private SelectableButton overallStatsButton = default;

    /// <summary>
    /// Called when the section opens, so the tab it chooses and the back button's state depend on
    /// the phase at that moment.
    /// </summary>
    public void Initialize()
    {
        // Se il giorno è in corso allora torna indietro, altrimenti non permetterlo.
        backButton.SetActive(GameManager.Instance.Game.GamePhase != GamePhase.EndDay);

        // During the day the daily tab always opens. At EndDay, the longest period that has just
        // closed is shown instead. Month end is tested before week end, so a day that ends both a
        // week and a month opens the monthly tab.
        if (GameManager.Instance.Game.GamePhase != GamePhase.EndDay)
        {
            // Passing false keeps the opening silent; only clicks on the tabs themselves play the
            // sound.
            DailyStatsButton(false);
        }
        else if (Utils.IsLastDayOfMonth(GameManager.Instance.Game.Day))
        {
            MonthlyStatsButton(false);
        }
        else if (Utils.IsLastDayOfWeek(GameManager.Instance.Game.Day))
        {
            WeeklyStatsButton(false);
        }
        else
        {
            DailyStatsButton(false);
        }
    }

    /// <summary>
    /// The sound is on by default, which tab clicks rely on; Initialize passes false.
    /// </summary>
    public void DailyStatsButton(bool executeSound = true)
    {
        dailyStatsButton.SetSelected(true);
        weeklyStatsButton.SetSelected(false);
        monthlyStatsButton.SetSelected(false);
        overallStatsButton.SetSelected(false);
        
        infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("dailyStats");
        // The description text is built entirely by GameStats; this section only picks which
        // period to ask for.
        infoBlockDescription.text = GameManager.Instance.Game.GameStats.DailyStatsText();

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }
    public void WeeklyStatsButton(bool executeSound = true)
    {
        dailyStatsButton.SetSelected(false);
        weeklyStatsButton.SetSelected(true);
        monthlyStatsButton.SetSelected(false);
        overallStatsButton.SetSelected(false);

        infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("weeklyStats");
        infoBlockDescription.text = GameManager.Instance.Game.GameStats.WeeklyStatsText();

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }
    public void MonthlyStatsButton(bool executeSound = true)
    {
        dailyStatsButton.SetSelected(false);
        weeklyStatsButton.SetSelected(false);
        monthlyStatsButton.SetSelected(true);
        overallStatsButton.SetSelected(false);

        infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("monthlyStats");
        infoBlockDescription.text = GameManager.Instance.Game.GameStats.MonthlyStatsText();

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }

    /// <summary>
    /// Tab for whole-game totals, using the overall stats button and the gameStats title key.
    /// </summary>
    public void GameStatsButton(bool executeSound = true)
    {
        dailyStatsButton.SetSelected(false);
        weeklyStatsButton.SetSelected(false);
        monthlyStatsButton.SetSelected(false);
        overallStatsButton.SetSelected(true);

        infoBlockTitle.text = LocalizationManager.Instance.GetTextByKey("gameStats");
        infoBlockDescription.text = GameManager.Instance.Game.GameStats.GameStatsText();

        if (executeSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }
}
