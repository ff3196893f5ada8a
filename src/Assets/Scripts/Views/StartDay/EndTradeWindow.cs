/*
 * Announces an accepted offer, with a title chosen by customer type. OK, or closing by key, tells
 * the main game canvas to get ready for the next customer with false and then closes the window.
 */
using UnityEngine;

public class EndTradeWindow : MonoBehaviour

{
    private MainGameCanvas mainGameCanvas;

    public void Initialize(MainGameCanvas caller, Customer customer, long offer)
    {
        mainGameCanvas = caller;
        GetComponentInChildren<GenericWindow>().InitializeOkWindow(
            TextService.GetEndTradeWindowTitle(customer.Type),
            TextService.AcceptedOffer(customer, offer),
            "EndTradeWindowButton");
    }

    public void EndTradeWindowButton()
    {
        mainGameCanvas.ReadyToNextCustomer(false);
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }
    private void CloseByKey()
    {
        EndTradeWindowButton();
    }
}
