/*
 * Checks every encounter in the database at start-up, but only when the go flag is set. Each
 * dialogue description and each choice label is tested for the localization error prefix. Each
 * non-final choice must also name a dialogue that exists in its own encounter. Problems are logged
 * as errors, and the elapsed time is logged in milliseconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EncounterDatabaseTest : MonoBehaviour
{

    public bool go;
    /// <summary>
    /// This prefix marks text whose localization key could not be resolved. A match is logged and
    /// does not stop the scan.
    /// </summary>
    const string STARTING_STRING_FOR_LOCALIZATION_ERROR = "[ERROR KEY";

    private void Start()
    {
        // Lets the component sit in a scene without running unless go is ticked in the Inspector.
        if (!go)
        {
            return;
        }

        int startingTime = Environment.TickCount;

        List<Encounter> allEncounterList = DatabaseManager.Instance.DataService.GetAllEncounter();
        foreach (Encounter encounter in allEncounterList)
        {
            foreach (EncounterDialogue encounterDialogue in encounter.DialogueList)
            {
                if (encounterDialogue.Description.StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                {
                    Debug.LogError("Localization key error in EncounterDialogue id " + encounterDialogue.Id);
                }

                foreach (EncounterChoice encounterChoice in encounterDialogue.ChoiceList)
                {
                    if (encounterChoice.GetLabel().StartsWith(STARTING_STRING_FOR_LOCALIZATION_ERROR))
                    {
                        Debug.LogError("Localization key error in EncounterDialogue id " + encounterDialogue.Id + " and choice id " + encounterChoice.Id);
                    }

                    // Final choices need no next dialogue. Any other choice must resolve to a
                    // dialogue within the same encounter, not in another one.
                    if (!encounterChoice.IsFinal && encounter.GetDialogue(encounterChoice.NextEncounterDialogueId) == null)
                    {
                        Debug.LogError("EncounterChoice has NextEncounterDialogueId " + encounterChoice.NextEncounterDialogueId + " not present in encounter id " + encounter.Id);
                    }
                }
            }
        }

        // Environment.TickCount counts milliseconds, so the difference is the elapsed time of the
        // scan.
        Debug.Log("Total time in ms: " + (Environment.TickCount - startingTime));
    }
}
