/*
 * Simulates many shop days, logging queue lengths and how often random customer looks repeat.
 * Start builds an inventory of placeholder items from the Inspector's per-rarity counts and logs
 * the luck and advertiser modifiers. Each day it asks CustomerGeneratorService for a queue length
 * from that inventory, luck points, advertiser modifier and encounter modifier. For each customer
 * in the queue it draws a gender, body and dress and tallies the combination in a sorted
 * dictionary. Repeats are logged with their day, and the average queue length and full tally are
 * logged at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveCustomerQueueTest : MonoBehaviour
{
    public bool go;
    
    public int numberOfIterations = 1000;
    
    /// <summary>
    /// Passed unchanged to the queue-length generator on every day.
    /// </summary>
    public int maxQueueSize = 4;
    
    public int luckPoints;
    
    public int advertiserLevel;
        
    /// <summary>
    /// Passed unchanged to the queue-length generator on every day.
    /// </summary>
    public float activeEncounterEffectQueueModifier;
    
    /// <summary>
    /// Each count adds that many zero-priced items of the matching rarity; no common items are ever
    /// added.
    /// </summary>
    public int numberOfRareItemsInInventory = 1;
    
    public int numberOfEpicItemsInInventory;
    
    public int numberOfLegendaryItemsInInventory;
    
    public int numberOfMythicItemsInInventory;

    // Start is called before the first frame update
    void Start()
    {
        if (!go) { return; }

        int startTime = Environment.TickCount;

        int totalNumberOfIterations = 0;

        long sumOfAllQueueSizes = 0;

        List<InventoryItem> inventory = new List<InventoryItem>();

        for (int i = 0; i < numberOfRareItemsInInventory; i++)
        {
            InventoryItem inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.RARE);
            
            inventory.Add(inventoryItem);
        }
        
        for (int i = 0; i < numberOfEpicItemsInInventory; i++)
        {
            InventoryItem inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.EPIC);
            
            inventory.Add(inventoryItem);
        }
        
        for (int i = 0; i < numberOfLegendaryItemsInInventory; i++)
        {
            InventoryItem inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.LEGENDARY);
            
            inventory.Add(inventoryItem);
        }
        
        for (int i = 0; i < numberOfMythicItemsInInventory; i++)
        {
            InventoryItem inventoryItem = TestUtils.GetTestInventoryItem(0, Rarity.MYTHIC);
            
            inventory.Add(inventoryItem);
        }
        
        // Logged for reference only; the queue generator receives the raw luck points, not this
        // modifier.
        Debug.Log("Luck modifier = " + PlayerSkillMethods.GetCustomerBonusByLuck(luckPoints));
        
        // Computed once and reused for every simulated day.
        float advertiserModifier = EmployeeTypeMethods.GetAdvertiserCustomerBonus(advertiserLevel);
        
        Debug.Log("Advertiser modifier = " + advertiserModifier);
        
        // A SortedDictionary keeps the final dump ordered by key string.
        SortedDictionary<string, int> allDressOccurrencies = new SortedDictionary<string, int>();

        var allQueueSizes = "Queue length: ";
        var allDress = "Dress repeated in days: ";
        
        // Days are numbered from 1 so the repeat log shows 1-based day numbers.
        for (int i = 1; i <= numberOfIterations; i++)  
        {
            int queueSize = CustomerGeneratorService.GenerateCustomersQueueLength(maxQueueSize, inventory, luckPoints, advertiserModifier, activeEncounterEffectQueueModifier);

            sumOfAllQueueSizes += queueSize;

            totalNumberOfIterations += 1;
                
            allQueueSizes = allQueueSizes + queueSize + ",";

            for (int j = 0; j < queueSize; j++)
            {
                Gender gender = Utils.CoinToss() ? Gender.M : Gender.F;

                int bodyId = AssetBundleManager.GetRandomCustomerBodyId(gender);
                // The dress is drawn for the chosen gender and body, so the combination key below
                // needs all three values.
                int dressId = AssetBundleManager.GetRandomCustomerDressId(gender, bodyId);

                // Builds keys such as "M_3_7": gender, body id and dress id joined by underscores.
                string generatedDress = gender.ToString() + "_" + bodyId + "_" + dressId;
                
                // A first occurrence is stored silently; each repeat is appended with its day and
                // new count, e.g. "(5-M_3_7-x2)".
                if (allDressOccurrencies.ContainsKey(generatedDress))
                {
                    allDressOccurrencies[generatedDress]++;
                    allDress += "(" + i + "-" + generatedDress + "-x" + allDressOccurrencies[generatedDress] + "), ";
                }
                else
                {
                    allDressOccurrencies[generatedDress] = 1;
                }
            }
        }
        
        // totalNumberOfIterations always equals numberOfIterations here, so the average is
        // customers per simulated day.
        Debug.Log("Generated " + numberOfIterations + " days with average " + TestUtils.GetAverageString(sumOfAllQueueSizes, totalNumberOfIterations, false) + " customers per day!");
        Debug.Log(allQueueSizes);
        Debug.Log(allDress);
        Debug.Log("All dress occurrencies: " + Utils.DictionaryToString(allDressOccurrencies));
        
        Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
    }
}
