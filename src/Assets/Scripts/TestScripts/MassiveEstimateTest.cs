/*
 * Repeatedly estimates the price of one test item and logs how often each estimated price came up.
 * The item is built from the Inspector price and rarity by TestUtils.GetTestInventoryItem. Start
 * is gated by go, EstimateItem runs the estimates and tallies them, and LogResults prints the
 * tally by descending frequency.
 */
using System.Collections.Generic;
using System.Linq;
using Databases;
using UnityEngine;

public class MassiveEstimateTest : MonoBehaviour
{
    public bool go;

    public int numberOfIterations = 1000; // how many estimates to generate
    public int FINAL_PRICE = 10000;
    public Rarity RARITY;
    public bool IS_AUCTION;
    public int COMPETENCE = 12;
    public bool IS_EXPERT;

    private void Start()
    {
        if (!go) return;
        var startTime = System.Environment.TickCount; // measure start time 

        var inventoryItem = TestUtils.GetTestInventoryItem(FINAL_PRICE, RARITY);
        EstimateItem(numberOfIterations, inventoryItem, COMPETENCE, IS_AUCTION, IS_EXPERT);

        Debug.Log("Total time in ms: " + (System.Environment.TickCount - startTime)); // measure finish time
    }

    /// <summary>
    /// Reuses the same InventoryItem for every iteration and reads EstimatedPrice after each call.
    /// With isExpert set, ExpertEstimate is used and competence and isAuction have no effect. Each
    /// distinct estimated price gets its own count.
    /// </summary>
    private static void EstimateItem(int numberOfIterations, InventoryItem inventoryItem, int competence,
        bool isAuction, bool isExpert)
    {
        var i = 0;

        var estimatesOccurrencies = new Dictionary<long, int>();

        while (i < numberOfIterations)
        {
            if (isExpert)
                inventoryItem.ExpertEstimate();
            else
                inventoryItem.Estimate(competence, isAuction);

            var estimatedPrice = inventoryItem.EstimatedPrice;
            if (estimatesOccurrencies.ContainsKey(estimatedPrice))
                estimatesOccurrencies[estimatedPrice] += 1;
            else
                estimatesOccurrencies[estimatedPrice] = 1;

            i++;
        }

        // Price and rarity are read back from the item rather than from the Inspector fields.
        LogResults(numberOfIterations, estimatesOccurrencies, inventoryItem.Item.FinalPrice,
            inventoryItem.Item.FinalRarity, competence, isAuction, isExpert);
    }

    private static void LogResults(int numberOfIterations, Dictionary<long, int> estimatesOccurrencies,
        long finalPrice, Rarity rarity, int competence, bool isAuction, bool isExpert)
    {
        // The most frequent estimates come first; percentages use numberOfIterations as the total.
        var sortedEstimateOccurrencies = from entry in estimatesOccurrencies
            orderby entry.Value descending
            select entry;

        var results = "Generated " + numberOfIterations + " estimates for item price " + finalPrice + " with rarity " + rarity + "!\n" +
                      (isExpert ? "IsExpert = " +isExpert + ", ignoring Competence and IsAuction" 
                          : "Competence = "+competence+" + IsAuction = "+isAuction+", ignoring IsExpert")
                        + "\n\n";
        foreach (var estimateOccurrency in sortedEstimateOccurrencies)
        {
            var estimate = estimateOccurrency.Key;
            var occurrence = estimateOccurrency.Value;
            results += "Estimate " + estimate + " occurred " + occurrence + " times (" +
                       TestUtils.GetPercentageString(occurrence, numberOfIterations) + ")\n";
        }

        Debug.Log(results);
    }
}
