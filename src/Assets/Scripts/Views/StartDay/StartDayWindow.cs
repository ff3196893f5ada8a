/*
 * Shows a start-of-day message with an OK button. Closing it, by button or by key, calls
 * ShowStartDayWindow on the caller canvas and then closes this window.
 */
using UnityEngine;

public class StartDayWindow : MonoBehaviour
{
    private StartDayCanvas startDayCanvas;

    public void Initialize(StartDayCanvas caller, string title, string description)
    {
        startDayCanvas = caller;
        GetComponentInChildren<GenericWindow>().InitializeOkWindow(
            title,
            description,
            "StartDayWindowCloseButton");
    }

    public void StartDayWindowCloseButton()
    {
        startDayCanvas.ShowStartDayWindow();
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    private void CloseByKey()
    {
        StartDayWindowCloseButton();
    }
}
