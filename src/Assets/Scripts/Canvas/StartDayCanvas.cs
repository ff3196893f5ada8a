/*
 * Runs the start of a day. An animation event advances the game to a new day (or keeps a
 * just-loaded one), resets the newspaper ads, and turns each task completed since the last day
 * into a title and description entry. ShowStartDayWindow then presents those entries one window at
 * a time. The open button triggers the newspaper-hide animation, after which OpenShop hands
 * control to the main game.
 */
using System.Collections.Generic;
using UnityEngine;

public class StartDayCanvas : MonoBehaviour {

    ///// SERIALIZE FIELDS /////

    [SerializeField]
    private MainGameDirector mainGameDirector = default;

    [SerializeField]
    private NewspaperAdList newspaperAdList = default;

    ///// FIELDS /////

    private List<StartDayWindowData> startDayWindowsList = default;

    ///// METHODS /////

    //// Ready to... methods ////

    public void ReadyToShowNewspaper() {
        GetComponent<Animator>().SetTrigger("ShowNewspaper");
        SoundManager.Instance.PlayStartDaySound();
    }

    private void ReadyToHideNewspaper() {
        GetComponent<Animator>().SetTrigger("HideNewspaper");
        SoundManager.Instance.PlayStartDaySound();
    }

    //// Animation Event methods ////

    private void ExecuteStartDay() {
        // As in the main canvas, a just-loaded game skips starting a new day once and clears the
        // flag.
        if (!mainGameDirector.IsGameLoaded) {
            GameManager.Instance.StartNewDay();
        } else {
            mainGameDirector.IsGameLoaded = false;
        }
        newspaperAdList.Initialize();
        startDayWindowsList = new List<StartDayWindowData>();
        // One window entry is built per completed task, in the order Game.CompletedTasks lists
        // them. The employee and the inventory item are looked up by the ids the task stores.
        foreach (InventoryItemTask task in GameManager.Instance.Game.CompletedTasks) {
            StartDayWindowData taskData = new StartDayWindowData(
                    TextService.CompletedTaskTitle(task.Type),
                    TextService.CompletedTaskDescription(
                            task,
                            GameManager.Instance.Game.Shop.GetEmployee(task.EmployeeId),
                            GameManager.Instance.Game.Shop.GetInventoryItem(task.InventoryItemId)));
            startDayWindowsList.Add(taskData);
        }
        ShowStartDayWindow();
    }

    private void OpenShop() {
        mainGameDirector.GoToMainGame();
    }

    //// Buttons methods ////

    public void OpenButton() {
        ReadyToHideNewspaper();
    }

    //// Other methods ////

    public void ShowStartDayWindow() {
        // An empty list ends the sequence silently.
        if (startDayWindowsList.Count == 0) {
            return;
        }
        SoundManager.Instance.PlayStartDayWindowSound();
        AllWindowsCanvas.Instance.ShowStartDayWindow(
                this, 
                startDayWindowsList[0].Title,
                startDayWindowsList[0].Description);
        // Each call shows the first entry and removes it. With three completed tasks, three calls
        // show them in order and a fourth returns at once.
        startDayWindowsList.RemoveAt(0);
    }
}
