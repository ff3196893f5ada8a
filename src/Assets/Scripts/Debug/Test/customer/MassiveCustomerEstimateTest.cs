/*
 * Measures how seller customers' price estimates spread for one fixed test item at every fame
 * level. Start builds a single common item priced at FINAL_PRICE. For each FameLevel,
 * GenerateCustomer creates numberOfIterations sellers, attaches that item, has an estimate
 * assigned on normal difficulty and tallies each distinct estimate. LogResults prints the average
 * estimate and each value's frequency, sorted by estimate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveCustomerEstimateTest : MonoBehaviour
{
    public bool go;
    
    public int numberOfIterations = 1000;
    
    /// <summary>
    /// The test item's final price; the average estimate is also reported as a percentage of it.
    /// </summary>
    public int FINAL_PRICE = 10000;

    // Start is called before the first frame update
    void Start()
    {
        if (!go) { return; }

        int startTime = Environment.TickCount;
        
        // A single item instance is shared by every generated customer at every level.
        InventoryItem inventoryItem = TestUtils.GetTestInventoryItem(FINAL_PRICE, Rarity.COMMON);

        foreach (FameLevel level in Enum.GetValues(typeof(FameLevel)))
        {
            GenerateCustomer(numberOfIterations, level, inventoryItem);
        }
        
        Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
    }

    private static void GenerateCustomer(int numberOfIterations, FameLevel level, InventoryItem inventoryItem)
    {
        int currentIteration = 0;
        
        Dictionary<long, int> estimatesOccurrencies = new Dictionary<long, int>();

        long sumOfAllEstimatedPrices = 0;
        
        while (currentIteration < numberOfIterations)
        {
            Customer customer = CustomerGeneratorService.GenerateNewCustomer(level, null, 0, false, CustomerType.SELLER);
            
            customer.InventoryItem = inventoryItem;
            
            // Runs after the test item is attached; the EstimatedPrice it leaves on the customer
            // is read and tallied next.
            CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customer, DifficultyLevel.NORMAL, 0);

            long estimatedPrice = customer.EstimatedPrice;

            // Tallies by exact estimate value, so each distinct price gets its own line in the
            // log.
            if (estimatesOccurrencies.ContainsKey(estimatedPrice))
            {
                estimatesOccurrencies[estimatedPrice] = estimatesOccurrencies[estimatedPrice] + 1;
            }
            else
            {
                estimatesOccurrencies[estimatedPrice] = 1;
            }

            sumOfAllEstimatedPrices += estimatedPrice;

            currentIteration += 1;
        }
        
        LogResults(numberOfIterations, estimatesOccurrencies, sumOfAllEstimatedPrices, level, inventoryItem.Item.FinalPrice);
    }

    private static void LogResults(int numberOfIterations, Dictionary<long, int> estimatesOccurrencies, long sumOfAllEstimatedPrices, FameLevel level, long finalPrice)
    {
        // Orders entries by ascending estimate; the query is enumerated in the loop below.
        var sortedDictionary = estimatesOccurrencies.OrderBy(entry => entry.Key);
        
        string log = "Generated " + numberOfIterations + " customer estimates for level " + level + " (" + (int)level + ") and item price " + finalPrice + "!\n";
        
        // The percentage denominator is finalPrice times iterations, the sum if every estimate
        // matched the real price; e.g. 1000 estimates averaging 9500 on a 10000 item show 95%.
        log += "Average estimate is " + TestUtils.GetAverageString(sumOfAllEstimatedPrices, numberOfIterations, true) + " (" + TestUtils.GetPercentageString(sumOfAllEstimatedPrices, finalPrice * numberOfIterations) + ")!\n\n";
        
        foreach (KeyValuePair<long, int> keyValuePair in sortedDictionary)
        {
            log += "CustomerEstimate " + keyValuePair.Key + " occurred " + keyValuePair.Value + " times (" + TestUtils.GetPercentageString(keyValuePair.Value, numberOfIterations) + ")\n";
        }
        
        Debug.Log(log);
    }
}
