/*
 * Schedules and selects encounters for a Game. GenerateNextEncounterDay picks the next encounter
 * day a few days ahead. Priority encounters are taken in database order, and the first one whose
 * conditions all hold is used. Standard encounters are filtered by a randomly drawn rarity and by
 * the sign of their type, and the rarity is stepped down when nothing matches. Both selection
 * paths share IsValidEncounter, and both return null when no encounter qualifies.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class EncounterGeneratorService
{
    #region STATIC_PROPERTIES
    const int MINIMUM_DAYS_TO_NEW_ENCOUNTER = 6;
    const int MAXIMUM_DAYS_TO_NEW_ENCOUNTER = 9;
    public const int DAYS_WITHOUT_ENCOUNTERS = -1;
    public const int DIALOGUE_ID_WHEN_FINAL_CHOICE = -1;
    public const int ISTANT_EFFECT_LIFE = 0;
    public const Rarity RARITY_FOR_PRIORITY_ENCOUNTER = Rarity.MYTHIC;
    #endregion

    #region STATIC_METHODS
    public static int GenerateNextEncounterDay(int currentDay)
    {
        int nextEncounterDay;
        // Random.Range with ints excludes the upper bound, so the +1 gives 6 to 9 days inclusive.
        int daysToNextEncounter = Random.Range(MINIMUM_DAYS_TO_NEW_ENCOUNTER, MAXIMUM_DAYS_TO_NEW_ENCOUNTER+1);
        if(currentDay <= DAYS_WITHOUT_ENCOUNTERS){
            // Before any encounter (day -1 or earlier) the count starts from -1, so the first
            // encounter lands on day 5 to 8.
            nextEncounterDay = DAYS_WITHOUT_ENCOUNTERS + daysToNextEncounter;
            Debug.Log("GenerateNextEncounterDay - FIRST TIME: "+nextEncounterDay);
        } else {            
            nextEncounterDay = currentDay + daysToNextEncounter;
            Debug.Log("GenerateNextEncounterDay: "+nextEncounterDay);
        }
        return nextEncounterDay;
    }

    public static Encounter GeneratePriorityEncounter(Game game)
    {
        List<Encounter> allPriorityEncounters = DatabaseManager.Instance.DataService.GetAllPriorityEncounter();
        foreach (Encounter encounter in allPriorityEncounters)
        {
            if (IsValidEncounter(encounter, game))
            {
                Debug.Log("GeneratePriorityEncounter: returning Encounter with id " + encounter.Id);
                return encounter;
            }
        }
        return null;
    }

    public static Encounter GenerateStandardEncounter(Game game, bool isPositiveEncounter)
    {
        Rarity selectedRarity = GetRandomEncounterRarity();
        List<Encounter> validEncounters = new List<Encounter>();
        do
        {
            List<Encounter> allStandardEncounters = DatabaseManager.Instance.DataService.GetAllStandardEncounter();
            foreach (Encounter encounter in allStandardEncounters)
            {
                if(encounter.Rarity == selectedRarity)
                {
                    // && binds tighter than ||, so positive requests take Type 0 or above and
                    // negative ones take Type 0 or below; a Type of 0 fits either.
                    if (isPositiveEncounter && encounter.Type >= 0 || !isPositiveEncounter && encounter.Type <= 0)
                    {
                        if (IsValidEncounter(encounter, game))
                        {
                            validEncounters.Add(encounter);
                        }
                    }
                }                
            }
            // When nothing matches, the rarity drops by one and the list is fetched and filtered
            // again; the loop ends once a match is found or the rarity falls below COMMON.
            if(validEncounters.Count == 0 && selectedRarity >= Rarity.COMMON)
            {
                Debug.LogWarning("No valid encounter with isPositive = " + isPositiveEncounter + " and rarity = " + selectedRarity + " in current game state! Lowering rarity...");
                selectedRarity -= 1; 
            } else
            {
                break;
            }
        }while (validEncounters.Count == 0 && selectedRarity >= Rarity.COMMON);

        if (validEncounters.Count == 0)
        {
            Debug.LogWarning("No valid encounter with isPositive = " + isPositiveEncounter + " and rarity = " + selectedRarity + " in current game state!");
            return null;
        } else if(validEncounters.Count == 1)
        {
            int id = validEncounters.ElementAt(0).Id;
            Debug.Log("Only one valid encounter with isPositive = " + isPositiveEncounter + " in current game state: " + id);
        }

        return validEncounters.ElementAt(Utils.GetRandomIndexForList(validEncounters.Count));
    }

    public static Rarity GetRandomEncounterRarity()
    {
        const float LOW_PROBABILITY_VALUE = 6.0f;
        const float MID_PROBABILITY_VALUE = 3.0f;
        const float HIGH_PROBABILITY_VALUE = 1.0f;

        float[] rarityProbabilities = new float[] { LOW_PROBABILITY_VALUE, MID_PROBABILITY_VALUE, HIGH_PROBABILITY_VALUE };
        // The drawn index 0, 1 or 2 is cast straight to Rarity with weights 6, 3 and 1, which
        // means 60%, 30% and 10% for a proportional draw.
        return (Rarity)(RandomFromDistribution.RandomChoiceFollowingDistribution(rarityProbabilities.ToList()));
    }

    #endregion

    #region PRIVATE_METHODS
    private static bool IsValidEncounter(Encounter encounter, Game game)
    {        
        // Every condition must hold, so an encounter with an empty condition list is always valid.
        foreach (EncounterCondition ec in encounter.ConditionList)
        {            
            if (!ConditionMethods.IsValid(ec.Key, ec.Value, game))
            {
                return false;
            }
        }
        return true;
    }    
    #endregion
}
