using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current game day as day-of-week, week-of-month and month numbers, and redraws them
/// whenever the game day changes.
/// </summary>
public class ShopCalendar : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI day = default;
    [SerializeField]
    private TextMeshProUGUI week = default;
    [SerializeField]
    private TextMeshProUGUI month = default;

    // Metodi di gestione del pannello calendario.

    private void Start()
    {
        // Draws once at start, because the day-change event alone would leave the labels empty
        // until the first change.
        ShowCalendar();
    }

    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so a hidden or destroyed panel gets
    /// no day-change callbacks.
    /// </summary>
    private void OnEnable()
    {
        GameManager.Instance.Game.OnChangeDay += CalendarUpdater;
    }

    private void OnDisable()
    {
        GameManager.Instance.Game.OnChangeDay -= CalendarUpdater;
    }
    ///<summary>
    /// Aggiorna la UI del calendario, chiamato dalla callback OnChangeDay.
    ///</summary>
    private void CalendarUpdater()
    {
        ShowCalendar();
    }

    ///<summary>
    /// Mostra il calendario in base alla data di gioco.
    ///</summary>
    private void ShowCalendar()
    {
        day.text = Utils.GetDayOfWeekNumber(GameManager.Instance.Game.Day).ToString();
        week.text = Utils.GetWeekOfMonthNumber(GameManager.Instance.Game.Day).ToString();
        month.text = Utils.GetMonthNumber(GameManager.Instance.Game.Day).ToString();
    }
}
