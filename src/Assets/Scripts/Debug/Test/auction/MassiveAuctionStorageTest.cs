/*
 * Simulates many storage auctions for each fame level at or above the level that storage auctions
 * require, and logs bid-count and price statistics to the Unity console. Each iteration generates
 * an item count and seller customers for it, then sums their items' final prices and their
 * estimates. The Auction helpers turn those sums into a starting bid and a max bid, and GetNextBid
 * steps from one to past the other to get a sold price. Counters, min/max trackers and per-rarity
 * and per-price-range dictionaries are rebuilt for each fame level. Each level then gets a
 * labelled log and a bare-value log for spreadsheet pasting, and the total elapsed time is logged
 * last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveAuctionStorageTest : MonoBehaviour
{

    /// <summary>
    /// Inspector switch: when false, Start returns at once and no auction is simulated.
    /// </summary>
    public bool go;

    /// <summary>
    /// Auctions simulated per qualifying fame level; it is also the divisor for averages and
    /// per-iteration occurrence percentages.
    /// </summary>
    public int numberOfIterations = 1000;

    /// <summary>
    /// An auction whose sold price is at or below this percentage of its total final price lands in
    /// the low bucket, e.g. 90 with the default counts as low.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 90;

    /// <summary>
    /// At or above this percentage counts as high; anything strictly between the two thresholds
    /// counts as between, so with 90 and 110 a result of 100 is between.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 110;

    /// <summary>
    /// When false, one more bid step is taken after bidding passes the max bid, raising both the
    /// bid count and the sold price by one step.
    /// </summary>
    public bool CONSIDER_MAX_BID = true;

    /// <summary>
    /// Auctions whose bid count is at or below this are tallied as low-bid occurrences.
    /// </summary>
    public int LOW_NUMBER_OF_BID_THRESHOLD = 3;

    // Start is called before the first frame update
    void Start()
    {
        if (!go) { return; }

        // Millisecond tick count, used only for the total time logged at the end.
        int startTime = Environment.TickCount;

        // Levels are compared by enum value, so only levels at or above the storage requirement
        // are simulated; the others are skipped silently.
        foreach (FameLevel fameLevel in Enum.GetValues(typeof(FameLevel)))
        {
            if (fameLevel >= AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.STORAGE))
            {
                int currentIteration = 0;
                int totalItemsGenerated = 0;

                int sumOfAllLastBids = 0;

                // Starting at int.MaxValue guarantees the first auction sets the minimum; the
                // matching log string stays empty until then.
                int minimumNumberOfBids = int.MaxValue;
                string minimumNumberOfBidsLog = "";
                int maximumNumberOfBids = 0;
                string maximumNumberOfBidsLog = "";
                int numberOfOccurrenciesOfLowNumberOfBids = 0;

                // Seeding every Rarity with zero lets the loop increment through the indexer
                // without key checks, and makes rarities that never occur still appear in the
                // logs.
                Dictionary<Rarity, int> allItemsOccurrenciesForRarity = new Dictionary<Rarity, int>();
                Dictionary<Rarity, long> allItemsSumOfPriceForRarity = new Dictionary<Rarity, long>();

                foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
                {
                    allItemsOccurrenciesForRarity[rarity] = 0;
                    allItemsSumOfPriceForRarity[rarity] = 0;
                }

                // Same seeding for price ranges, so each range is printed even with a zero count.
                Dictionary<PriceRange, int> allItemsOccurrenciesForPriceRange = new Dictionary<PriceRange, int>();

                foreach (PriceRange priceRange in Enum.GetValues(typeof(PriceRange)))
                {
                    allItemsOccurrenciesForPriceRange[priceRange] = 0;
                }

                // If numberOfIterations is zero, this Int64.MaxValue start value is what gets
                // logged as the minimum price paid.
                long soldPriceMinimum = Int64.MaxValue;
                long soldPriceMaximum = 0;
                long soldPriceSum = 0;

                // The ratio soldPriceSum / finalPriceSum gives a price-weighted average
                // percentage, in which larger auctions count for more than small ones.
                long finalPriceSum = 0;
                long percentageSoldPriceSumPerFinalPriceSum = 0;

                // These two sums collect only auctions in the low bucket, so their ratio is the
                // weighted average percentage within that bucket.
                long percentageSoldPriceSumBelowThresholdSum = 0;
                long percentageFinalPriceSumBelowThresholdSum = 0;
                int numberOfOccurrencesPercentageSoldPriceSumBelowThreshold = 0;
                int numberOfOccurrencesPercentageSoldPriceSumAboveThreshold = 0;
                int numberOfOccurrencesPercentageSoldPriceSumBeetweenThresholds = 0;

                // Same min/max start values as the bid counts; a percentage replaces the tracked
                // value only when it is strictly lower or higher.
                int minimumPercentageOfSoldPricePerItem = Int32.MaxValue;
                string minimumPercentageOfSoldPricePerItemLog = "";
                int maximumPercentageOfSoldPricePerItem = 0;
                string maximumPercentageOfSoldPricePerItemLog = "";

                while (currentIteration < numberOfIterations)
                {
                    currentIteration += 1;

                    int numberOfItemsForAuction = NewspaperGeneratorService.GenerateItemsNumberForAuction(AuctionType.STORAGE);

                    totalItemsGenerated += numberOfItemsForAuction;

                    // Requests sellers for this storage auction at the current fame level on
                    // normal difficulty, with null and zeros for the remaining arguments.
                    List<Customer> auctionStorageCustomers = CustomerGeneratorService.GenerateAuctionSellerCustomers(numberOfItemsForAuction, AuctionType.STORAGE, fameLevel, DifficultyLevel.NORMAL, null, 0, 0);

                    long finalPrice = 0;
                    long estimatedFinalPrice = 0;

                    // finalPrice totals the items' actual final prices, while estimatedFinalPrice
                    // totals the customers' estimates; the max bid is taken from the estimate and
                    // the starting bid from the actual price.
                    foreach (Customer customer in auctionStorageCustomers)
                    {
                        finalPrice += customer.InventoryItem.Item.FinalPrice;
                        estimatedFinalPrice += customer.EstimatedPrice;
                    }

                    // Passes false and COMMON whatever rarities the generated items have.
                    long maxBid = Auction.GetMaxBid(estimatedFinalPrice, false, Rarity.COMMON);
                    long startingBid = Auction.GetStartingBid(finalPrice, false);

                    // Counts from 1 because the starting bid is itself a bid.
                    int numberOfBids = 1;

                    long tempBid = startingBid;

                    // Ends on the first bid above maxBid. If each step added 10, start 100 and max
                    // 120 would go 110, 120, 130, giving 4 bids and a sold price of 130. If the
                    // starting bid already exceeds maxBid, the count stays 1 and the sold price is
                    // the starting bid.
                    while (tempBid <= maxBid)
                    {
                        numberOfBids += 1;
                        tempBid = Auction.GetNextBid(tempBid);
                    }

                    if (!CONSIDER_MAX_BID)
                    {
                        numberOfBids += 1;
                        tempBid = Auction.GetNextBid(tempBid);
                    }

                    // The sold price is the last bid reached, which is above maxBid whenever the
                    // loop ran.
                    long finalSoldPrice = tempBid;

                    // Accumulates bid counts, not prices; it is averaged over iterations in the
                    // log.
                    sumOfAllLastBids += numberOfBids;

                    // Strict comparisons keep the first auction that reaches each new extreme, so
                    // later ties never overwrite its log line.
                    if (numberOfBids < minimumNumberOfBids)
                    {
                        minimumNumberOfBids = numberOfBids;
                        minimumNumberOfBidsLog = "lowestNumberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + finalSoldPrice + " - finalPrice " + finalPrice + "\n";
                    }
                    if (numberOfBids > maximumNumberOfBids)
                    {
                        maximumNumberOfBids = numberOfBids;
                        maximumNumberOfBidsLog = "highestNumberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + finalSoldPrice + " - finalPrice " + finalPrice + "\n";
                    }

                    if (numberOfBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    {
                        numberOfOccurrenciesOfLowNumberOfBids += 1;
                    }

                    // Each item's rarity gets one count plus a share of the sold price
                    // proportional to its final price, e.g. sold 1200, total 1000, item 250 gives
                    // 1200*250/1000 = 300. Multiplying before dividing keeps precision, and the
                    // long division truncates.
                    foreach (Customer customer in auctionStorageCustomers)
                    {
                        allItemsOccurrenciesForRarity[customer.InventoryItem.Item.FinalRarity] = allItemsOccurrenciesForRarity[customer.InventoryItem.Item.FinalRarity] + 1;
                        allItemsSumOfPriceForRarity[customer.InventoryItem.Item.FinalRarity] = allItemsSumOfPriceForRarity[customer.InventoryItem.Item.FinalRarity] + finalSoldPrice * customer.InventoryItem.Item.FinalPrice / finalPrice;
                    }

                    soldPriceSum += finalSoldPrice;
                    finalPriceSum += finalPrice;

                    // The price range is taken from the whole auction's sold price, so it is
                    // counted once per auction, not per item.
                    PriceRange priceRange = PriceRangeMethods.GetPriceRange(finalSoldPrice);

                    allItemsOccurrenciesForPriceRange[priceRange] = allItemsOccurrenciesForPriceRange[priceRange] + 1;

                    if (finalSoldPrice < soldPriceMinimum)
                    {
                        soldPriceMinimum = finalSoldPrice;
                    }
                    if (finalSoldPrice > soldPriceMaximum)
                    {
                        soldPriceMaximum = finalSoldPrice;
                    }

                    // The percentage is computed in float and rounded up, e.g. 1305 sold on 1200
                    // final is 108.75, which logs as 109.
                    int percentageOfSoldPricePerItem = Mathf.CeilToInt(finalSoldPrice * 100f / finalPrice);

                    if (percentageOfSoldPricePerItem < minimumPercentageOfSoldPricePerItem)
                    {
                        minimumPercentageOfSoldPricePerItem = percentageOfSoldPricePerItem;
                        minimumPercentageOfSoldPricePerItemLog = "minimumPercentagePerItem " + percentageOfSoldPricePerItem + " - numberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + finalSoldPrice + " - finalPrice " + finalPrice + "\n";
                    }
                    if (percentageOfSoldPricePerItem > maximumPercentageOfSoldPricePerItem)
                    {
                        maximumPercentageOfSoldPricePerItem = percentageOfSoldPricePerItem;
                        maximumPercentageOfSoldPricePerItemLog = "maximumPercentagePerItem " + percentageOfSoldPricePerItem + " - numberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + finalSoldPrice + " - finalPrice " + finalPrice + "\n";
                    }

                    // The else-if chain puts each auction in exactly one bucket, so the three
                    // bucket counts sum to the iteration count.
                    if (percentageOfSoldPricePerItem <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                    {
                        numberOfOccurrencesPercentageSoldPriceSumBelowThreshold += 1;
                        percentageSoldPriceSumBelowThresholdSum += finalSoldPrice;
                        percentageFinalPriceSumBelowThresholdSum += finalPrice;
                    }
                    else if (percentageOfSoldPricePerItem >= PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD)
                    {
                        numberOfOccurrencesPercentageSoldPriceSumAboveThreshold += 1;
                    }
                    else
                    {
                        numberOfOccurrencesPercentageSoldPriceSumBeetweenThresholds += 1;
                    }
                }

                string log = "Generated " + currentIteration + " storage auctions for progressionLevel " + fameLevel + " (" + (int)fameLevel + "), low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD + ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + " and considerMaxBid " + CONSIDER_MAX_BID + "!\n\n";

                // The bid-count average is over auctions; the later item count is the total across
                // all auctions.
                log += "averageNumberOfBids " + TestUtils.GetAverage(sumOfAllLastBids, currentIteration, false) + "\n";
                log += "generatedItemCount " + totalItemsGenerated + "\n";
                log += minimumNumberOfBidsLog;
                log += maximumNumberOfBidsLog;
                log += "lowNumberOfBidsOccurrencies " + numberOfOccurrenciesOfLowNumberOfBids + " - ( " + TestUtils.GetPercentageString(numberOfOccurrenciesOfLowNumberOfBids, currentIteration) + " )\n\n";

                log += "minimumPricePaid " + soldPriceMinimum + "\n";
                log += "maximumPricePaid " + soldPriceMaximum + "\n";
                log += "averagePricePaid " + TestUtils.GetAverage(soldPriceSum, currentIteration, true) + "\n";
                log += minimumPercentageOfSoldPricePerItemLog;
                log += maximumPercentageOfSoldPricePerItemLog;
                // This is a ratio of sums, unlike the min/max lines above, which come from single
                // auctions.
                log += "averagePercentagePricePerItem " + TestUtils.GetPercentageString(soldPriceSum, finalPriceSum) + "\n";
                log += "averagePercentagePricePerItemBelowThreshold " + TestUtils.GetPercentageString(percentageSoldPriceSumBelowThresholdSum, percentageFinalPriceSumBelowThresholdSum) + "\n";
                log += "percentagePricePerItemBelowLowThresholdOccurrencies " + numberOfOccurrencesPercentageSoldPriceSumBelowThreshold + " ( " + TestUtils.GetPercentageString(numberOfOccurrencesPercentageSoldPriceSumBelowThreshold, currentIteration) + " )\n";
                log += "percentagePricePerItemBetweenThresholdsOccurrencies " + numberOfOccurrencesPercentageSoldPriceSumBeetweenThresholds + " ( " + TestUtils.GetPercentageString(numberOfOccurrencesPercentageSoldPriceSumBeetweenThresholds, currentIteration) + " )\n";
                log += "percentagePricePerItemAboveHighThresholdOccurrencies " + numberOfOccurrencesPercentageSoldPriceSumAboveThreshold + " ( " + TestUtils.GetPercentageString(numberOfOccurrencesPercentageSoldPriceSumAboveThreshold, currentIteration) + " )\n\n";

                // Rarity counts are shown as a share of all generated items, and the average is of
                // the sold-price shares apportioned at the accumulation step.
                foreach (KeyValuePair<Rarity, int> keyValuePair in allItemsOccurrenciesForRarity)
                {
                    log += keyValuePair.Key.ToString() + "ItemCount " + keyValuePair.Value + " - ( " + TestUtils.GetPercentageString(keyValuePair.Value, totalItemsGenerated) + " ) - averagePrice " + TestUtils.GetAverageString(allItemsSumOfPriceForRarity[keyValuePair.Key], keyValuePair.Value, true) + "\n";
                }

                log += "\n";

                // Price-range shares use the iteration count as denominator because each auction
                // adds exactly one range count.
                foreach (KeyValuePair<PriceRange, int> keyValuePair in allItemsOccurrenciesForPriceRange)
                {
                    log += keyValuePair.Key.ToString() + "ItemCount " + keyValuePair.Value + " - ( " + TestUtils.GetPercentageString(keyValuePair.Value, currentIteration) + " )\n";
                }

                log += "\n";

                Debug.Log(log);

                // Repeats most of the same figures as bare values, one per line in a fixed order,
                // without labels and without the min/max example lines, for pasting into a
                // spreadsheet.
                string logForExcel = TestUtils.GetAverage(sumOfAllLastBids, currentIteration, false) + "\n";

                logForExcel += TestUtils.GetPercentageString(numberOfOccurrenciesOfLowNumberOfBids, currentIteration) + "\n";
                logForExcel += totalItemsGenerated + "\n";
                logForExcel += soldPriceMinimum + "\n";
                logForExcel += soldPriceMaximum + "\n";
                logForExcel += TestUtils.GetAverage(soldPriceSum, currentIteration, true) + "\n";
                logForExcel += TestUtils.GetPercentageString(soldPriceSum, finalPriceSum) + "\n";
                logForExcel += TestUtils.GetPercentageString(percentageSoldPriceSumBelowThresholdSum, percentageFinalPriceSumBelowThresholdSum) + "\n";
                logForExcel += TestUtils.GetPercentageString(numberOfOccurrencesPercentageSoldPriceSumBelowThreshold, currentIteration) + "\n";
                logForExcel += TestUtils.GetPercentageString(numberOfOccurrencesPercentageSoldPriceSumBeetweenThresholds, currentIteration) + "\n";
                logForExcel += TestUtils.GetPercentageString(numberOfOccurrencesPercentageSoldPriceSumAboveThreshold, currentIteration) + "\n";

                foreach (KeyValuePair<Rarity, int> keyValuePair in allItemsOccurrenciesForRarity)
                {
                    logForExcel += keyValuePair.Value + "\n";
                    logForExcel += TestUtils.GetPercentageString(keyValuePair.Value, totalItemsGenerated) + "\n";
                    logForExcel += TestUtils.GetAverageString(allItemsSumOfPriceForRarity[keyValuePair.Key], keyValuePair.Value, true) + "\n";
                }

                foreach (KeyValuePair<PriceRange, int> keyValuePair in allItemsOccurrenciesForPriceRange)
                {
                    logForExcel += keyValuePair.Value + "\n";
                    logForExcel += TestUtils.GetPercentageString(keyValuePair.Value, currentIteration) + "\n";
                }

                Debug.Log(logForExcel);
            }
        }

        // Elapsed time covers all fame levels together.
        Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
    }
}
