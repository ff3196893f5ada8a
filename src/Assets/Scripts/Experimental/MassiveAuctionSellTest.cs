/*
 * Simulates sell auctions in bulk when the go flag is set. For each fame level it logs how the
 * price a buyer would pay compares with the item's final price. For each FameLevel at or above the
 * level SELL auctions require, it generates numberOfIterations items and pairs each with a
 * generated buyer. It then climbs the bid ladder from the starting bid past the maximum bid and
 * sorts the resulting price into six percentage bands. Results are logged as a labelled report and
 * then as a bare one-value-per-line block for a spreadsheet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveAuctionSellTest : MonoBehaviour
{
    public bool go;

    public int numberOfIterations = 1000;

    /// <summary>
    /// These five ascending edges split percent-of-final-price into six bands, and each edge
    /// belongs to the band below it. The edges must stay in ascending order for the else-if chain
    /// to sort prices correctly.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_EXTRA_LOW_THRESHOLD = 90;
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 110;
    public int PERCENTAGE_PRICE_PER_ITEM_MID_THRESHOLD = 130;
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 150;
    public int PERCENTAGE_PRICE_PER_ITEM_EXTRA_HIGH_THRESHOLD = 170;

    /// <summary>
    /// Sales with this many bids or fewer are counted as low-bid occurrences.
    /// </summary>
    public int LOW_NUMBER_OF_BID_THRESHOLD = 5;

    private void Start()
    {
        if (!go)
        {
            return;
        }

        int startingTime = Environment.TickCount;
        foreach (FameLevel fl in Enum.GetValues(typeof(FameLevel)))
        {
            if (fl >= AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.SELL))
            {
                string resultStringForSpreadsheet = "";

                int numberOfIterationsDone = 0;
                int totalNumberOfBids = 0;
                int lowNumberOfBidsOccurrencies = 0;

                Dictionary<Rarity, int> rarityOccurrenciesDictionaryCount = new Dictionary<Rarity, int>();
                Dictionary<Rarity, long> raritySumDictionaryCount = new Dictionary<Rarity, long>();
                foreach (Rarity r in Enum.GetValues(typeof(Rarity)))
                {
                    rarityOccurrenciesDictionaryCount[r] = 0;
                    raritySumDictionaryCount[r] = 0;
                }

                Dictionary<PriceRange, int> priceRangeOccurrenciesDictionaryCount = new Dictionary<PriceRange, int>();
                foreach (PriceRange pr in Enum.GetValues(typeof(PriceRange)))
                {
                    priceRangeOccurrenciesDictionaryCount[pr] = 0;
                }

                long totalPricePaidSum = 0;
                long totalFinalPriceSumForPricePaid = 0;

                int paidExtraLowPercentageRange = 0;
                int paidShotLowPercentageRange = 0;
                int paidShotLowMidPercentageRange = 0;
                int paidShotMidHighPercentageRange = 0;
                int paidShotHighPercentageRange = 0;
                int paidShotExtraHighPercentageRange = 0;

                while (numberOfIterationsDone < numberOfIterations)
                {
                    numberOfIterationsDone++;

                    // A null item aborts the whole run with a UnityException instead of skipping
                    // the iteration.
                    Item item = ItemGeneratorService.GenerateNewAuctionItem(fl, AuctionType.SELL);
                    if (item == null)
                    {
                        throw new UnityException("Porcoddue test con un item null!");
                    }

                    // The item is wrapped in a new InventoryItem so that a buyer can be generated
                    // for it at NORMAL difficulty.
                    InventoryItem inventoryItem = new InventoryItem(item);
                    Customer buyerCustomer = CustomerGeneratorService.GenerateAuctionBuyerCustomer(inventoryItem, fl, DifficultyLevel.NORMAL, null, 0);

                    // Both calls pass true, where the buy test passes false. The max bid comes
                    // from the buyer's estimate and the starting bid from the item's final price.
                    long maxBid = Auction.GetMaxBid(buyerCustomer.EstimatedPrice, true, inventoryItem.Item.FinalRarity);
                    long startingBid = Auction.GetStartingBid(buyerCustomer.InventoryItem.Item.FinalPrice, true);

                    // Uses the same ladder as the buy test: bids are counted while the price is at
                    // or below maxBid. startingBid is overwritten on each step and ends as the
                    // first bid above maxBid, which is the price if nobody bids further. A
                    // starting bid already above maxBid yields 1 bid.
                    int numberOfBids = 1;
                    while (startingBid <= maxBid)
                    {
                        numberOfBids++;
                        startingBid = Auction.GetNextBid(startingBid);
                    }

                    long maxPriceToBePaidIfNoNextBid = startingBid;

                    totalNumberOfBids += numberOfBids;
                    if (numberOfBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    {
                        lowNumberOfBidsOccurrencies++;
                    }

                    totalPricePaidSum += maxPriceToBePaidIfNoNextBid;
                    totalFinalPriceSumForPricePaid += inventoryItem.Item.FinalPrice;

                    // The float from TestUtils.GetPercentage for price over final price is checked
                    // against the edges in order, and the first match wins. For example, 125 fails
                    // 90 and 110 and lands in the low-mid band, while anything above 170 goes to
                    // extra-high.
                    float percentagePrice = TestUtils.GetPercentage(maxPriceToBePaidIfNoNextBid, inventoryItem.Item.FinalPrice);
                    if (percentagePrice <= PERCENTAGE_PRICE_PER_ITEM_EXTRA_LOW_THRESHOLD)
                    {
                        paidExtraLowPercentageRange++;
                    }
                    else if (percentagePrice <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                    {
                        paidShotLowPercentageRange++;
                    }
                    else if (percentagePrice <= PERCENTAGE_PRICE_PER_ITEM_MID_THRESHOLD)
                    {
                        paidShotLowMidPercentageRange++;
                    }
                    else if (percentagePrice <= PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD)
                    {
                        paidShotMidHighPercentageRange++;
                    }
                    else if (percentagePrice <= PERCENTAGE_PRICE_PER_ITEM_EXTRA_HIGH_THRESHOLD)
                    {
                        paidShotHighPercentageRange++;
                    }
                    else
                    {
                        paidShotExtraHighPercentageRange++;
                    }
                }

                // The header names only the low and high thresholds, although all five edges set
                // the bands.
                string resultStringForLog = "Generated " + numberOfIterationsDone + " items and sell auctions for progressionLevel " + fl.ToString() + " (" + (int)fl + "), low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD + ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + "!\n\n";

                resultStringForLog += "averageNumberOfBids " + TestUtils.GetAverage(totalNumberOfBids, numberOfIterationsDone, false) + "\n";
                resultStringForLog += "lowNumberOfBidsOccurrencies " + lowNumberOfBidsOccurrencies + " - ( " + TestUtils.GetPercentageString(lowNumberOfBidsOccurrencies, numberOfIterationsDone) + " )\n\n";

                resultStringForLog += "averagePriceEarned " + TestUtils.GetAverage(totalPricePaidSum, numberOfIterationsDone, true) + "\n";

                resultStringForLog += "averageFinalPrice " + TestUtils.GetAverage(totalFinalPriceSumForPricePaid, numberOfIterationsDone, true) + "\n";
                // This is a ratio of summed prices, so each sale is weighted by its final price.
                resultStringForLog += "averagePercentagePriceEarned " + TestUtils.GetPercentageString(totalPricePaidSum, totalFinalPriceSumForPricePaid) + "\n";
                resultStringForLog += "numberOfSalesExtraLowRange " + paidExtraLowPercentageRange + " ( " + TestUtils.GetPercentageString(paidExtraLowPercentageRange, numberOfIterationsDone) + " )\n";
                resultStringForLog += "numberOfSalesLowRange " + paidShotLowPercentageRange + " ( " + TestUtils.GetPercentageString(paidShotLowPercentageRange, numberOfIterationsDone) + " )\n";
                resultStringForLog += "numberOfSalesLowMidRange " + paidShotLowMidPercentageRange + " ( " + TestUtils.GetPercentageString(paidShotLowMidPercentageRange, numberOfIterationsDone) + " )\n";
                resultStringForLog += "numberOfSalesMidHighRange " + paidShotMidHighPercentageRange + " ( " + TestUtils.GetPercentageString(paidShotMidHighPercentageRange, numberOfIterationsDone) + " )\n";
                resultStringForLog += "numberOfSalesHighRange " + paidShotHighPercentageRange + " ( " + TestUtils.GetPercentageString(paidShotHighPercentageRange, numberOfIterationsDone) + " )\n";
                resultStringForLog += "numberOfSalesExtraHighRange " + paidShotExtraHighPercentageRange + " ( " + TestUtils.GetPercentageString(paidShotExtraHighPercentageRange, numberOfIterationsDone) + " )\n\n";

                Debug.Log(resultStringForLog);

                // Writes bare values in the same order as the log. The band and low-bid figures
                // appear only as percentages, without their counts.
                resultStringForSpreadsheet += TestUtils.GetAverage(totalNumberOfBids, numberOfIterationsDone, false) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(lowNumberOfBidsOccurrencies, numberOfIterationsDone) + "\n";

                resultStringForSpreadsheet += TestUtils.GetAverage(totalPricePaidSum, numberOfIterationsDone, true) + "\n";

                resultStringForSpreadsheet += TestUtils.GetAverage(totalFinalPriceSumForPricePaid, numberOfIterationsDone, true) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(totalPricePaidSum, totalFinalPriceSumForPricePaid) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidExtraLowPercentageRange, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidShotLowPercentageRange, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidShotLowMidPercentageRange, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidShotMidHighPercentageRange, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidShotHighPercentageRange, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidShotExtraHighPercentageRange, numberOfIterationsDone) + "\n";

                Debug.Log(resultStringForSpreadsheet);
            }
        }

        // Logs the elapsed time across all levels in milliseconds.
        Debug.Log("Total time in ms: " + (Environment.TickCount - startingTime));
    }
}
