/*
 * Runs two statistical simulations of encounter generation when the go flag is set and writes the
 * results to the Unity console. First it walks daysToTest days through CheckEncounterProbability,
 * which keeps a scheduled next encounter day in nextEncounterDay, and reports how many days
 * produced an encounter. Then GenerateEncounter attempts numberOfIterations draws. Each draw picks
 * a random rarity and a positive or negative sign, filters every database encounter against the
 * Inspector game-state fields through IsValidEncounter, lowers the rarity when nothing fits, and
 * tallies the chosen id. LogResults then prints the rarity and sign shares, the game-state values
 * in use and the frequency of each id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Databases;
using UnityEngine;

public class MassiveEncounterTest : MonoBehaviour
{
    /// <summary>
    /// Checked at the top of Start; when false, Start returns at once and neither simulation runs.
    /// </summary>
    public bool go;

    /// <summary>
    /// Length of the day-scheduling run in Start, and the numerator of the average
    /// days-per-encounter figure.
    /// </summary>
    public int daysToTest = 1000;

    /// <summary>
    /// Serialized list read by HasCompletedEncounter.
    /// </summary>
    [SerializeField] private List<int> completedEncounterIdList = new List<int>();

    /// <summary>
    /// Number of draws GenerateEncounter attempts, and the denominator of every percentage in
    /// LogResults, even when the draw loop stops early.
    /// </summary>
    public int numberOfIterations = 1000;

    /// <summary>
    /// Cash, reputation and fame are always printed in the report; reputation and fame conditions
    /// compare enum values, so they depend on the declared order of the levels.
    /// </summary>
    public int cash = 10000;
    public ReputationLevel reputation = ReputationLevel.HONEST;
    public FameLevel fameLevel = FameLevel.NOVICE;

    /// <summary>
    /// Every game-state field below defaults to -1, which LogResults treats as unset;
    /// IsValidEncounter still compares the raw value, so at -1 any condition on that field with a
    /// threshold of 0 or more fails.
    /// </summary>
    public int charisma = -1;
    public int competence = -1;
    public int insight = -1;
    public int luck = -1;
    public int itemsFreeSlots = -1;
    public int itemsOwned = -1;
    public int damageableItems = -1;
    public int repairableItems = -1;
    public int fakeItems = -1;

    /// <summary>
    /// Per-rarity and per-category item counts, looked up by name in CheckRarityOrCategoryCondition
    /// rather than through a Condition case of their own.
    /// </summary>
    public int commonItems = -1;
    public int uncommonItems = -1;
    public int rareItems = -1;
    public int epicItems = -1;
    public int legendaryItems = -1;
    public int mythicItems = -1;
    public int apparelItems = -1;
    public int cultureItems = -1;
    public int homeItems = -1;
    public int leisureItems = -1;
    public int weaponItems = -1;

    /// <summary>
    /// Employee counts and role levels, each compared as a minimum against the matching Condition
    /// value.
    /// </summary>
    public int empFreeSlots = -1;
    public int empOwned = -1;
    public int analystLevel = -1;
    public int clerkLevel = -1;
    public int luckyGuyLevel = -1;

    public int profilerLevel = -1;
    public int advertiserLevel = -1;
    public int bouncerLevel = -1;
    public int expertLevel = -1;
    public int restorerLevel = -1;
    public int brainwasherLevel = -1;
    public int forgerLevel = -1;

    public int brainwasherCharges = -1;
    public int expertCharges = -1;

    /// <summary>
    /// Scheduled day of the next encounter; -1 means nothing is scheduled yet, so the first day
    /// checked only schedules and never counts as an encounter. The value is kept between calls, so
    /// CheckEncounterProbability expects increasing days.
    /// </summary>
    private int nextEncounterDay = -1;

    private void Start()
    {
        if (!go) return;
        var startTime = Environment.TickCount; // measure start time 

        var encountersOccurrencies = 0;
        // Collects encounter days, each followed by a comma, e.g. "Encounter on: 5,12,".
        var encountersDay = "Encounter on: ";
        for (var day = 1; day <= daysToTest; day++)
            if (CheckEncounterProbability(day))
            {
                encountersOccurrencies++;
                encountersDay += day + ",";
            }

        // The average uses float division, so zero encounters prints Infinity instead of throwing;
        // e.g. 1000 days with 50 encounters gives 20 days per encounter.
        Debug.Log("Generated " + daysToTest + " days with " + encountersOccurrencies + " (" +
            TestUtils.GetPercentage(encountersOccurrencies, daysToTest) + ") encounters and average " +
            ((float)daysToTest / encountersOccurrencies) + " days per encounter. **IGNORING first " + -1 +
            " day(s) for data!**\n" + encountersDay + "\n\n");

        // The draw simulation does not use nextEncounterDay or the day counts above.
        GenerateEncounter();

        Debug.Log("Total time in ms: " + (Environment.TickCount - startTime)); // measure finish time
    }

    /// <summary>
    /// Returns true only when currentDay equals the scheduled day, and then schedules the next one
    /// from it. If the scheduled day is still ahead it returns false; if it is behind, it
    /// reschedules from currentDay and also returns false. E.g. with next = 7: day 6 gives false,
    /// day 7 gives true and a new next day, and day 8 gives false while that new day is ahead.
    /// </summary>
    private bool CheckEncounterProbability(int currentDay)
    {
        if (nextEncounterDay == currentDay)
        {
            nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(currentDay);
            return true;
        }

        if (nextEncounterDay > currentDay) return false;

        // Reached when the scheduled day is behind currentDay, including the initial -1, so a new
        // day is generated here without counting an encounter.
        nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(currentDay);
        return false;
    }

    /// <summary>
    /// Each draw chooses rarity and sign, collects eligible encounters, falls back to lower
    /// rarities when none qualify, then picks one at random and counts its id; per-rarity and
    /// per-sign totals go to LogResults together with the id counts.
    /// </summary>
    private void GenerateEncounter()
    {
        SetValidEncounterConditionAndOutcomeMap();
        SetCompletedEncounterList();

        var i = 0;

        var encounterOccurrencies = new Dictionary<int, int>();

        // Fetched once and rescanned for every draw and every rarity fallback.
        var allEncounter = DatabaseManager.Instance.DataService.GetAllEncounter();

        var commonEncounters = 0;
        var uncommonEncounters = 0;
        var rareEncounters = 0;
        var positiveEncounters = 0;
        var negativeEncounters = 0;

        while (i < numberOfIterations)
        {
            var eligibleEncounterList = new List<Encounter>();

            var encounterRarity = EncounterGeneratorService.GetRandomEncounterRarity();
            var isPositive = Utils.ProbabilityCheck(PlayerSkillMethods.GetPositiveEncounterProbability(luck));

            // The sign is tallied before eligibility is known, so an iteration that ends in the
            // break below has still been counted as positive or negative.
            if (isPositive)
                positiveEncounters++;
            else
                negativeEncounters++;

            // Rescans all encounters at the current rarity, stepping the rarity down by one after
            // each empty scan until something qualifies or COMMON has been tried; the list is only
            // reused while it is still empty, so no stale entries carry over. E.g. a RARE draw
            // with no match rescans at UNCOMMON, then at COMMON.
            while (true)
            {
                foreach (var encounter in allEncounter)
                {
                    var validEncounter = false;
                    // Encounters without conditions get only the rarity and sign check;
                    // IsValidEncounter would give the same result for them, since its condition
                    // loop would not run.
                    if (encounter.ConditionList.Count == 0)
                        validEncounter = CheckIsPositiveAndRarity(encounter, encounterRarity, isPositive);
                    else
                        validEncounter = IsValidEncounter(encounter, encounterRarity, isPositive);

                    if (validEncounter)
                        eligibleEncounterList.Add(encounter);
                }

                if (eligibleEncounterList.Count != 0 || encounterRarity <= Rarity.COMMON) break;

                Debug.LogWarning("No valid encounter with isPositive = " + isPositive + " and rarity = " +
                                 encounterRarity + " in current game state! Lowering rarity...");
                // Decrementing the enum moves to the next lower Rarity value, matching the <=
                // COMMON stop test above.
                encounterRarity--;
            }

            // Still empty at COMMON: the whole simulation stops here, so fewer than
            // numberOfIterations draws are counted while the percentages still divide by
            // numberOfIterations.
            if (eligibleEncounterList.Count == 0)
            {
                Debug.LogWarning("No valid encounter with isPositive = " + isPositive + " and rarity = " +
                                 encounterRarity + " in current game state!");
                break;
            }

            // Counts the rarity actually used after any fallback, not the one first drawn;
            // rarities other than these three log an error, but the draw still goes on to pick and
            // count an encounter.
            switch (encounterRarity)
            {
                case Rarity.COMMON:
                    commonEncounters++;
                    break;
                case Rarity.UNCOMMON:
                    uncommonEncounters++;
                    break;
                case Rarity.RARE:
                    rareEncounters++;
                    break;
                default:
                    Debug.LogError("EncounterRarity not valid!");
                    break;
            }

            // Picks an index from Utils.GetRandomIndexForList over the eligible list and keeps
            // only the encounter's id.
            var selectedEncounterId =
                eligibleEncounterList.ElementAt(Utils.GetRandomIndexForList(eligibleEncounterList.Count)).Id;

            // Ids that are never picked get no entry, so they never appear in the report.
            if (encounterOccurrencies.ContainsKey(selectedEncounterId))
                encounterOccurrencies[selectedEncounterId] += 1;
            else
                encounterOccurrencies[selectedEncounterId] = 1;

            i++;
        }

        LogResults(encounterOccurrencies, allEncounter, commonEncounters, uncommonEncounters, rareEncounters,
            positiveEncounters, negativeEncounters);
    }

    // placeholder
    private void SetValidEncounterConditionAndOutcomeMap()
    {
    }

    // placeholder
    private void SetCompletedEncounterList()
    {
    }

    /// <summary>
    /// Requires an exact rarity match; a positive draw rejects NEGATIVE encounters and a negative
    /// draw rejects POSITIVE ones, so encounter types other than those two pass for either sign.
    /// </summary>
    private bool CheckIsPositiveAndRarity(Encounter encounter, Rarity encounterRarity, bool isPositive)
    {
        if (encounter.Rarity != encounterRarity) return false;

        if (isPositive && encounter.Type == EncounterType.NEGATIVE ||
            !isPositive && encounter.Type == EncounterType.POSITIVE)
            return false;

        return true;
    }

    /// <summary>
    /// Passes only when rarity and sign match and every condition holds, returning false at the
    /// first failing condition. Most conditions are minimums: the stored string is parsed with
    /// int.Parse, which throws on non-numeric text, and the matching field must be at least that
    /// value. E.g. a CHARISMA condition of "3" passes with charisma 3 or more and fails at the -1
    /// default.
    /// </summary>
    private bool IsValidEncounter(Encounter encounter, Rarity encounterRarity, bool isPositive)
    {
        if (!CheckIsPositiveAndRarity(encounter, encounterRarity, isPositive)) return false;

        foreach (var encounterCondition in encounter.ConditionList)
        {
            var value = encounterCondition.Value;

            switch (encounterCondition.Key)
            {
                case Condition.CASH:
                    if (cash < int.Parse(value)) return false;
                    break;
                case Condition.LEVEL_CASH:
                    // The threshold is computed by Utils.GetLevelCash from the parsed level and
                    // the current fame level, not read directly from the condition.
                    if (cash < Utils.GetLevelCash(int.Parse(value), fameLevel)) return false;
                    break;
                case Condition.ITEM:
                    if (itemsOwned < int.Parse(value)) return false;
                    break;
                case Condition.ITEM_FREE_SLOTS:
                    if (itemsFreeSlots < int.Parse(value)) return false;
                    break;
                case Condition.ITEM_RARITY_1:
                case Condition.ITEM_RARITY_2:
                case Condition.ITEM_RARITY_3:
                case Condition.ITEM_CATEGORY_1:
                case Condition.ITEM_CATEGORY_2:
                case Condition.ITEM_CATEGORY_3:
                    // For these six keys the required count is encoded in the key name, and the
                    // value holds the rarity or category name instead.
                    if (!CheckRarityOrCategoryCondition(encounterCondition.Key, value)) return false;
                    break;
                case Condition.ITEM_FAKE:
                    if (fakeItems < int.Parse(value)) return false;
                    break;
                // Fails only for a positive fake count, so the -1 default passes.
                case Condition.ITEM_NO_FAKES:
                    if (fakeItems > 0) return false;
                    break;
                case Condition.ITEM_REPAIRABLE:
                    if (repairableItems < int.Parse(value)) return false;
                    break;
                case Condition.ITEM_DAMAGEABLE:
                    if (damageableItems < int.Parse(value)) return false;
                    break;
                case Condition.EMPLOYEE:
                    if (empOwned < int.Parse(value)) return false;
                    break;
                case Condition.EMPLOYEE_FREE_SLOTS:
                    if (empFreeSlots < int.Parse(value)) return false;
                    break;
                case Condition.ANALYST:
                    if (analystLevel < int.Parse(value)) return false;
                    break;
                case Condition.CLERK:
                    if (clerkLevel < int.Parse(value)) return false;
                    break;
                case Condition.LUCKY_GUY:
                    if (luckyGuyLevel < int.Parse(value)) return false;
                    break;
                case Condition.PROFILER:
                    if (profilerLevel < int.Parse(value)) return false;
                    break;
                case Condition.ADVERTISER:
                    if (advertiserLevel < int.Parse(value)) return false;
                    break;
                case Condition.BOUNCER:
                    if (bouncerLevel < int.Parse(value)) return false;
                    break;
                case Condition.EXPERT:
                    if (expertLevel < int.Parse(value)) return false;
                    break;
                case Condition.RESTORER:
                    if (restorerLevel < int.Parse(value)) return false;
                    break;
                case Condition.BRAINWASHER:
                    if (brainwasherLevel < int.Parse(value)) return false;
                    break;
                case Condition.FORGER:
                    if (forgerLevel < int.Parse(value)) return false;
                    break;
                case Condition.CHARISMA:
                    if (charisma < int.Parse(value)) return false;
                    break;
                case Condition.COMPETENCE:
                    if (competence < int.Parse(value)) return false;
                    break;
                case Condition.INSIGHT:
                    if (insight < int.Parse(value)) return false;
                    break;
                case Condition.LUCK:
                    if (luck < int.Parse(value)) return false;
                    break;
                // MAX and MIN compare enum values after parsing the stored name; MAX fails above
                // the named level, MIN fails below it.
                case Condition.FAME_LEVEL_MAX:
                    if (fameLevel > FameLevelMethods.ParseFameLevel(value)) return false;
                    break;
                case Condition.FAME_LEVEL_MIN:
                    if (fameLevel < FameLevelMethods.ParseFameLevel(value)) return false;
                    break;
                case Condition.REPUTATION_LEVEL_MAX:
                    if (reputation > ReputationLevelMethods.ParseReputationLevel(value)) return false;
                    break;
                case Condition.REPUTATION_LEVEL_MIN:
                    if (reputation < ReputationLevelMethods.ParseReputationLevel(value)) return false;
                    break;
                case Condition.CHARGE_BRAINWASHER:
                    if (brainwasherCharges < int.Parse(value)) return false;
                    break;
                case Condition.CHARGE_EXPERT:
                    if (expertCharges < int.Parse(value)) return false;
                    break;
                // NONE adds no requirement.
                case Condition.NONE:
                    break;
                // Any Condition without a case throws, which aborts the whole run started in
                // Start.
                default:
                    throw new UnityException("IsValidEncounter: Unhandled Condition " +
                                             encounterCondition.Key);
            }
        }

        return true;
    }

    /// <summary>
    /// Looks up the owned count for the rarity or category named by value and compares it with the
    /// number taken from the condition's enum name: ITEM_RARITY_2 splits into ITEM, RARITY and 2,
    /// so at least 2 are required. E.g. ITEM_CATEGORY_3 with value WEAPON passes when weaponItems
    /// is 3 or more. The lookup does not tie rarity names to rarity keys, so either key kind
    /// accepts any listed name.
    /// </summary>
    private bool CheckRarityOrCategoryCondition(Condition condition, string value)
    {
        int owned;
        switch (value)
        {
            case "COMMON":
                owned = commonItems;
                break;
            case "UNCOMMON":
                owned = uncommonItems;
                break;
            case "RARE":
                owned = rareItems;
                break;
            case "EPIC":
                owned = epicItems;
                break;
            case "LEGENDARY":
                owned = legendaryItems;
                break;
            case "MYTHIC":
                owned = mythicItems;
                break;
            case "APPAREL":
                owned = apparelItems;
                break;
            case "CULTURE":
                owned = cultureItems;
                break;
            case "HOME":
                owned = homeItems;
                break;
            case "LEISURE":
                owned = leisureItems;
                break;
            case "WEAPON":
                owned = weaponItems;
                break;
            // An unknown name logs an error and fails the condition rather than throwing.
            default:
                Debug.LogError("Invalid Rarity or Category - " + value);
                return false;
        }

        return owned >= int.Parse(condition.ToString().Split('_')[2]);
    }

    /// <summary>
    /// Null and empty lists both mean nothing completed; otherwise a linear Contains search
    /// decides.
    /// </summary>
    public bool HasCompletedEncounter(int encounterId)
    {
        if (completedEncounterIdList == null || completedEncounterIdList.Count == 0) return false;

        return completedEncounterIdList.Contains(encounterId);
    }

    /// <summary>
    /// Builds one multi-line string and logs it in a single Debug.Log call, so the whole report
    /// appears as one console entry.
    /// </summary>
    private void LogResults(Dictionary<int, int> encounterOccurrencies, List<Encounter> allEncounterList,
        int commonEncounters, int uncommonEncounters, int rareEncounters, int positiveEncounters,
        int negativeEncounters)
    {
        // Deferred LINQ query, evaluated by the results loop below; the most frequent ids come
        // first.
        var sortedEncounterOccurrencies = from entry in encounterOccurrencies
            orderby entry.Value descending
            select entry;

        // The headline and every percentage use numberOfIterations as the total, not the number of
        // draws that actually finished.
        var results = "Generated " + numberOfIterations + " encounters!\n\n";

        results += "--- GENERAL STATISTICS ---\n";
        results += "COMMON: " + commonEncounters + " (" +
                   TestUtils.GetPercentage(commonEncounters, numberOfIterations) + ")\n";
        results += "UNCOMMON: " + uncommonEncounters + " (" +
                   TestUtils.GetPercentage(uncommonEncounters, numberOfIterations) + ")\n";
        results += "RARE: " + rareEncounters + " (" +
                   TestUtils.GetPercentage(rareEncounters, numberOfIterations) + ")\n";
        results += "POSITIVE: " + positiveEncounters + " (" +
                   TestUtils.GetPercentage(positiveEncounters, numberOfIterations) + ")\n";
        results += "NEGATIVE: " + negativeEncounters + " (" +
                   TestUtils.GetPercentage(negativeEncounters, numberOfIterations) + ")\n";
        results += "\n";

        results += "--- CONDITIONS PARAMETERS ---\n";
        results += "CASH: " + cash + "\n";
        results += "REPUTATION: " + reputation + "\n";
        results += "FAME LEVEL: " + fameLevel + "\n";
        // Fields still at -1 are treated as unset and left out of the report; the three values
        // above are always printed.
        if (charisma > -1)
            results += "CHARISMA: " + charisma + "\n";
        if (competence > -1)
            results += "COMPETENCE: " + competence + "\n";
        if (insight > -1)
            results += "INSIGHT: " + insight + "\n";
        if (luck > -1)
            results += "LUCK: " + luck + "\n";
        if (itemsFreeSlots > -1)
            results += "ITEMS FREE SLOTS: " + itemsFreeSlots + "\n";
        if (itemsOwned > -1)
            results += "ITEMS OWNED: " + itemsOwned + "\n";
        if (damageableItems > -1)
            results += "DAMAGEABLE ITEMS: " + damageableItems + "\n";
        if (repairableItems > -1)
            results += "REPAIRABLE ITEMS: " + repairableItems + "\n";
        if (fakeItems > -1)
            results += "FAKE ITMES: " + fakeItems + "\n";
        if (commonItems > -1)
            results += "COMMON ITEMS: " + commonItems + "\n";
        if (uncommonItems > -1)
            results += "UNCOMMON ITEMS: " + uncommonItems + "\n";
        if (rareItems > -1)
            results += "RARE ITEMS: " + rareItems + "\n";
        if (epicItems > -1)
            results += "EPIC ITEMS: " + epicItems + "\n";
        if (legendaryItems > -1)
            results += "LEGENDARY ITEMS: " + legendaryItems + "\n";
        if (mythicItems > -1)
            results += "MYTHIC ITEMS: " + mythicItems + "\n";
        if (apparelItems > -1)
            results += "APPAREL ITEMS: " + apparelItems + "\n";
        if (cultureItems > -1)
            results += "CULTURE ITEMS: " + cultureItems + "\n";
        if (homeItems > -1)
            results += "HOME ITEMS: " + homeItems + "\n";
        if (leisureItems > -1)
            results += "LEISURE ITEMS: " + leisureItems + "\n";
        if (weaponItems > -1)
            results += "WEAPON ITEMS: " + weaponItems + "\n";
        if (empFreeSlots > -1)
            results += "EMPLOYEES FREE SLOTS: " + empFreeSlots + "\n";
        if (empOwned > -1)
            results += "EMPLOYEES OWNED: " + empOwned + "\n";
        if (analystLevel > -1)
            results += "ANALYST LEVEL: " + analystLevel + "\n";
        if (clerkLevel > -1)
            results += "CLERCK LEVEL: " + clerkLevel + "\n";
        if (luckyGuyLevel > -1)
            results += "LUCKY GUY LEVEL: " + luckyGuyLevel + "\n";
        if (profilerLevel > -1)
            results += "PROFILER LEVEL: " + profilerLevel + "\n";
        if (advertiserLevel > -1)
            results += "ADVERTISER LEVEL: " + advertiserLevel + "\n";
        if (bouncerLevel > -1)
            results += "BOUNCER LEVEL: " + bouncerLevel + "\n";
        if (expertLevel > -1)
            results += "EXPERT LEVEL: " + expertLevel + "\n";
        if (restorerLevel > -1)
            results += "RESTORER LEVEL: " + restorerLevel + "\n";
        if (brainwasherLevel > -1)
            results += "BRAINWASHER LEVEL: " + brainwasherLevel + "\n";
        if (forgerLevel > -1)
            results += "FORGER LEVEL: " + forgerLevel + "\n";
        if (brainwasherCharges > -1)
            results += "BRAINWASHER CHARGES: " + brainwasherCharges + "\n";
        if (expertCharges > -1)
            results += "EXPERT CHARGES: " + expertCharges + "\n";
        results += "\n";

        results += "--- RESULTS ---\n";
        // Ids appear in descending order of occurrence.
        foreach (var encounterOccurrency in sortedEncounterOccurrencies)
        {
            var id = encounterOccurrency.Key;
            var occurrence = encounterOccurrency.Value;
            results += "Id " + id + " occurred " + occurrence + " times (" +
                       TestUtils.GetPercentage(occurrence, numberOfIterations) + ")\n";
        }

        Debug.Log(results);
    }
}
