/*
 * Shows an effect's description with an empty title. Closing it, by button or by key, hands the
 * stored next-customer flag and next dialogue id back to the dialogue manager before the window
 * closes, so the manager acts only after the player dismisses it.
 */
using UnityEngine;

public class ResolveEffectWindow : MonoBehaviour
{
    private DialogueManager dialogueManager;
    private bool callNextCustomer;
    private int nextDialogueId;

    public void Initialize(DialogueManager dialogueManager, string description, bool callNextCustomer, int nextDialogueId)
    {
        this.dialogueManager = dialogueManager;
        this.callNextCustomer = callNextCustomer;
        this.nextDialogueId = nextDialogueId;
        GetComponentInChildren<GenericWindow>().InitializeOkWindow(
            "",
            description,
            "CloseWindowButton", false);
    }

    public void CloseWindowButton()
    {
        dialogueManager.ExecuteActionAfterResolveEffect(callNextCustomer, nextDialogueId);
        GetComponentInParent<AllWindowsCanvas>().CloseButton();
    }

    private void CloseByKey()
    {
        CloseWindowButton();
    }
}
