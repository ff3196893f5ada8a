using UnityEngine;

public class EndDayCanvas : MonoBehaviour
{
    [SerializeField] private MainGameDirector mainGameDirector;
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private EndGameCanvas endGameCanvas;

    // ==============
    // State handling
    // ==============

    private void StateChange(string triggerName)
    {
        // Trigger names must match the parameters defined on this object's Animator.
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    // ==================
    // External interface
    // ==================

    public void ReadyToEndDay()
    {
        // Starts the end-of-day sequence through the Animator.
        StateChange("startEndDay");
    }

    public void ReadyToFinishEndDay()
    {
        // Call this after a fade-in

        GameManager.Instance.CompleteEndDay();

        // End the game or start the next day. If endGameType is NONE, you will start the next day
        // otherwise you will end the game with a winning or losing state described by the endGameType.

        if (GameManager.Instance.Game.GameEnding != EndGameType.NONE)
        {
            StateChange("endGame");
        }
        else
        {
            StateChange("finishEndDay");
        }
    }

    // ================
    // State management
    // ================

    // ---------
    // START DAY
    // ---------

    private void ShowEndDay()
    {
        // For a freshly loaded game the refresh is skipped once, and the flag is cleared so later
        // days refresh normally.
        if (!mainGameDirector.IsGameLoaded)
        {
            // Refresh game parameters
            GameManager.Instance.ShowEndDay();
        }
        else
        {
            // Game is already loaded, go ahead
            mainGameDirector.IsGameLoaded = false;
        }

        tabletCanvas.EndDay();
    }

    // ------
    // END DAY
    // ------

    private void EndGame()
    {
        endGameCanvas.gameObject.SetActive(true);

        // EndGameCanvas.Initialize also refuses NONE.
        if (GameManager.Instance.Game.GameEnding != EndGameType.NONE)
        {
            endGameCanvas.Initialize(GameManager.Instance.Game.GameEnding);
        }
        else
        {
            Debug.LogError("Trying to start an EndGame with EndGameType.NONE");
        }
    }

    private void GoToNextDay()
    {
        mainGameDirector.GoToStartDay();
    }
}
