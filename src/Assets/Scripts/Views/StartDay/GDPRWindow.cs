/*
 * Stores the analytics consent value passed by the pressed button and closes the window.
 */
using UnityEngine;

public class GDPRWindow : MonoBehaviour
{
    public void ConsentButton(bool consentValue)
    {
        OptionsService.AnalyticsConsent = consentValue;
        transform.GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
}
