using UnityEngine;

public class MainGameDirector : MonoBehaviour {

    ///// SERIALIZE FIELDS /////

    [SerializeField]
    private StartDayCanvas startDayCanvas = default;
    [SerializeField]
    private MainGameCanvas mainGameCanvas = default;
    [SerializeField]
    private EndDayCanvas endDayCanvas = default;

    ///// PROPERTIES /////

    // True for a continued game until its phase's canvas has skipped the step already done
    public bool IsGameLoaded { get; set; }

    ///// METHODS /////

    private void Start() {
        // Any stored phase other than NULL means a continued game, so the flag is raised for it;
        // NULL and StartDay both fall to the default branch and open the start of day.
        IsGameLoaded = GameManager.Instance.Game.GamePhase != GamePhase.NULL;
        switch (GameManager.Instance.Game.GamePhase) {
            case GamePhase.MainGame:
                GoToMainGame();
                break;
            case GamePhase.EndDay:
                GoToEndDay();
                break;
            default:
                GoToStartDay();
                break;
        }
    }

    //// Go to... methods ////

    public void GoToStartDay() {
        ChangePhase(GamePhase.StartDay);
        startDayCanvas.ReadyToShowNewspaper();
    }

    public void GoToMainGame() {
        ChangePhase(GamePhase.MainGame);
        mainGameCanvas.ReadyToOpenShop();
    }

    public void GoToEndDay() {
        ChangePhase(GamePhase.EndDay);
        endDayCanvas.ReadyToEndDay();
    }

    //// Other methods ////

    // The shop (MainGameCanvas) stays behind the newspaper and the end of day
    private void ChangePhase(GamePhase gamePhase) {
        // The phase is stored before the caller's Ready call runs, so the canvas being readied
        // already sees the new phase; for example, the tablet shop offers buying only in StartDay.
        GameManager.Instance.Game.GamePhase = gamePhase;
        startDayCanvas.gameObject.SetActive(gamePhase == GamePhase.StartDay);
        endDayCanvas.gameObject.SetActive(gamePhase == GamePhase.EndDay);
    }
}
