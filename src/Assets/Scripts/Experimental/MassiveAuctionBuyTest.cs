/*
 * Simulates buy auctions in bulk to gather pricing statistics per fame level, and runs only when
 * the go flag is set. For each FameLevel at or above the level BUY auctions require, it generates
 * numberOfIterations seller customers. For each seller it climbs the bid ladder from the starting
 * bid past the maximum bid and records the bid count, price paid, price as a percentage of final
 * price, rarity and price range. Each level is logged twice, first as a labelled report and then
 * as bare values for a spreadsheet. Competence starts at STARTING_COMPETENCE and rises by one per
 * simulated level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MassiveAuctionBuyTest : MonoBehaviour
{
    public bool go;


    /// <summary>
    /// These are Inspector-tunable settings. The upper-case fields are public, so each scene can
    /// change them.
    /// </summary>
    public int numberOfIterations = 1000;
    public int STARTING_COMPETENCE = 1;
    /// <summary>
    /// These are percent-of-final-price bounds. A value at or below the low bound counts as cheap,
    /// one at or above the high bound counts as expensive, and anything in between counts as mid.
    /// </summary>
    public int PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD = 90;
    public int PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD = 110;
    /// <summary>
    /// When this is false, one more bid is added after the ladder ends, so the price paid lands one
    /// step higher.
    /// </summary>
    public bool CONSIDER_MAX_BID = true;
    /// <summary>
    /// Auctions with this many bids or fewer are counted as low-bid occurrences.
    /// </summary>
    public int LOW_NUMBER_OF_BID_THRESHOLD = 3;

    private void Start()
    {
        if (!go)
        {
            return;
        }

        int competence = STARTING_COMPETENCE;
        int startingTime = Environment.TickCount;
        // Enum.GetValues returns values in ascending order, so levels run from lowest to highest.
        // That order is what makes competence rise with the level.
        foreach (FameLevel fl in Enum.GetValues(typeof(FameLevel)))
        {
            if (fl >= AuctionTypeMethods.GetFameLevelNeededByAuctionType(AuctionType.BUY))
            {
                int numberOfIterationsDone = 0;
                int estimatedPriceNotNullCustomer = 0;
                int totalNumberOfBids = 0;
                // Minimum trackers start at MaxValue and maximum trackers at 0, so the first
                // auction replaces both. With zero iterations they keep these values and the info
                // strings stay empty.
                int lowestNumberOfBids = int.MaxValue;
                string lowestNumberOfBidsInfo = "";
                int highestNumberOfBids = 0;
                string highestNumberOfBidsInfo = "";
                int lowNumberOfBidsOccurrencies = 0;

                // Every Rarity key is seeded with 0, as are the PriceRange keys below. The
                // increments then never miss a key, and values that never occur still print a zero
                // row.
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

                long totalMinimumPricePaid = long.MaxValue;
                long totalMaximumPricePaid = 0;
                long totalPricePaidSum = 0;
                long totalFinalPriceSumForPricePaid = 0;
                long totalPricePaidBelowLowPercentageThresholdSum = 0;
                long totalFinalPriceBelowLowPercentageThresholdSum = 0;
                int paidBelowLowThresholdCount = 0;
                int paidAboveHighThresholdCount = 0;
                int paidBetweenThresholdsCount = 0;
                int minimumPercentagePricePerItem = int.MaxValue;
                string minimumPercentagePricePerItemInfo = "";
                int maximumPercentagePricePerItem = 0;
                string maximumPercentagePricePerItemInfo = "";

                while (numberOfIterationsDone < numberOfIterations)
                {
                    numberOfIterationsDone++;

                    // Generates one seller per iteration at NORMAL difficulty with the current
                    // competence, and uses only element [0] of the returned list.
                    Customer sellerCustomer = CustomerGeneratorService.GenerateAuctionSellerCustomers(1, AuctionType.BUY, fl, DifficultyLevel.NORMAL, null, competence, 0)[0];

                    Item item = sellerCustomer.InventoryItem.Item;
                    // Only whether this estimate is zero or non-zero is used, to count sellers
                    // whose item has an estimate.
                    long priceCalculatedWithCompetenceAndMood = sellerCustomer.InventoryItem.EstimatedPrice;
                    long maxBid = Auction.GetMaxBid(sellerCustomer.EstimatedPrice, false, item.FinalRarity);
                    long startingBid = Auction.GetStartingBid(sellerCustomer.InventoryItem.Item.FinalPrice, false);

                    // The starting bid counts as bid 1, and each step taken while the price is
                    // still at or below maxBid adds one bid through GetNextBid. The loop stops at
                    // the first bid above maxBid, which becomes the price paid. For example, if
                    // GetNextBid added 10, a start of 100 with maxBid 120 goes to 110, 120 and
                    // then 130, giving 4 bids at a price of 130. A starting bid already above
                    // maxBid gives 1 bid at the starting price.
                    int numberOfBids = 1;
                    long maxPriceToBePaid = startingBid;

                    while (maxPriceToBePaid <= maxBid)
                    {
                        numberOfBids++;
                        maxPriceToBePaid = Auction.GetNextBid(maxPriceToBePaid);
                    }

                    if (!CONSIDER_MAX_BID)
                    {
                        numberOfBids++;
                        maxPriceToBePaid = Auction.GetNextBid(maxPriceToBePaid);
                    }

                    long realPriceToBePaid = maxPriceToBePaid;

                    if (priceCalculatedWithCompetenceAndMood != 0)
                    {
                        estimatedPriceNotNullCustomer++;
                    }
                    totalNumberOfBids += numberOfBids;
                    if (numberOfBids < lowestNumberOfBids)
                    {
                        lowestNumberOfBids = numberOfBids;
                        lowestNumberOfBidsInfo = "lowestNumberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + realPriceToBePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }
                    if (numberOfBids > highestNumberOfBids)
                    {
                        highestNumberOfBids = numberOfBids;
                        highestNumberOfBidsInfo = "highestNumberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + realPriceToBePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }

                    if (numberOfBids <= LOW_NUMBER_OF_BID_THRESHOLD)
                    {
                        lowNumberOfBidsOccurrencies++;
                    }

                    // The per-rarity count and price sum give each rarity's share of auctions and
                    // its average price in the report.
                    rarityOccurrenciesDictionaryCount[item.FinalRarity] = rarityOccurrenciesDictionaryCount[item.FinalRarity] + 1;
                    raritySumDictionaryCount[item.FinalRarity] = raritySumDictionaryCount[item.FinalRarity] + realPriceToBePaid;

                    totalPricePaidSum += realPriceToBePaid;
                    totalFinalPriceSumForPricePaid += item.FinalPrice;

                    // The price range is taken from the price paid, not from the item's final
                    // price.
                    PriceRange pr = PriceRangeMethods.GetPriceRange(realPriceToBePaid);
                    priceRangeOccurrenciesDictionaryCount[pr] = priceRangeOccurrenciesDictionaryCount[pr] + 1;

                    if (realPriceToBePaid < totalMinimumPricePaid)
                    {
                        totalMinimumPricePaid = realPriceToBePaid;
                    }
                    if (realPriceToBePaid > totalMaximumPricePaid)
                    {
                        totalMaximumPricePaid = realPriceToBePaid;
                    }

                    // Gives the price paid as a percentage of final price, rounded up: paying 130
                    // for a final price of 120 gives 108.33, which becomes 109.
                    int percentagePricePerItem = Mathf.CeilToInt(realPriceToBePaid * 100f / item.FinalPrice);

                    if (percentagePricePerItem < minimumPercentagePricePerItem)
                    {
                        minimumPercentagePricePerItem = percentagePricePerItem;
                        minimumPercentagePricePerItemInfo = "minimumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + realPriceToBePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }
                    if (percentagePricePerItem > maximumPercentagePricePerItem)
                    {
                        maximumPercentagePricePerItem = percentagePricePerItem;
                        maximumPercentagePricePerItemInfo = "maximumPercentagePerItem " + percentagePricePerItem + " - numberOfBids " + numberOfBids + " - startingBid " + startingBid + " - maxBid " + maxBid + " - pricePaid " + realPriceToBePaid + " - finalPrice " + item.FinalPrice + "\n";
                    }

                    // The three buckets are exclusive. With the defaults of 90 and 110, a value of
                    // 90 is low, 109 falls between, and 110 is high. Only the low bucket also sums
                    // prices, which feeds its own average percentage.
                    if (percentagePricePerItem <= PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD)
                    {
                        paidBelowLowThresholdCount++;
                        totalPricePaidBelowLowPercentageThresholdSum += realPriceToBePaid;
                        totalFinalPriceBelowLowPercentageThresholdSum += item.FinalPrice;
                    }
                    else if (percentagePricePerItem >= PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD)
                    {
                        paidAboveHighThresholdCount++;
                    }
                    else
                    {
                        paidBetweenThresholdsCount++;
                    }
                }

                // Builds the labelled report for this level. TestUtils formats the percentages and
                // averages.
                string resultStringForLog = "Generated " + numberOfIterationsDone + " auctions for progressionLevel " + fl.ToString() + " (" + (int)fl + "), competence " + competence + ", low threshold " + PERCENTAGE_PRICE_PER_ITEM_LOW_THRESHOLD + ", high threshold " + PERCENTAGE_PRICE_PER_ITEM_HIGH_THRESHOLD + " and considerMaxBid " + CONSIDER_MAX_BID.ToString()  + "!\n\n";

                resultStringForLog += "numberOfEstimatedItem " + estimatedPriceNotNullCustomer + " - ( " + TestUtils.GetPercentageString(estimatedPriceNotNullCustomer, numberOfIterationsDone) + " )\n";

                resultStringForLog += "averageNumberOfBids " + TestUtils.GetAverage(totalNumberOfBids, numberOfIterationsDone, false) + "\n";

                resultStringForLog += lowestNumberOfBidsInfo;
                resultStringForLog += highestNumberOfBidsInfo;
                resultStringForLog += "lowNumberOfBidsOccurrencies " + lowNumberOfBidsOccurrencies + " - ( " + TestUtils.GetPercentageString(lowNumberOfBidsOccurrencies, numberOfIterationsDone) + " )\n\n";

                resultStringForLog += "minimumPricePaid " + totalMinimumPricePaid + "\n";
                resultStringForLog += "maximumPricePaid " + totalMaximumPricePaid + "\n";
                resultStringForLog += "averagePricePaid " + TestUtils.GetAverage(totalPricePaidSum, numberOfIterationsDone, true) + "\n";

                resultStringForLog += minimumPercentagePricePerItemInfo;
                resultStringForLog += maximumPercentagePricePerItemInfo;

                // This is a ratio of summed prices, so each auction is weighted by its final price
                // instead of counting equally.
                resultStringForLog += "averagePercentagePricePerItem " + TestUtils.GetPercentageString(totalPricePaidSum, totalFinalPriceSumForPricePaid) + "\n";
                resultStringForLog += "averagePercentagePricePerItemBelowThreshold " + TestUtils.GetPercentageString(totalPricePaidBelowLowPercentageThresholdSum, totalFinalPriceBelowLowPercentageThresholdSum) + "\n";
                resultStringForLog += "percentagePricePerItemBelowLowThresholdOccurrencies " + paidBelowLowThresholdCount + " ( " + TestUtils.GetPercentageString(paidBelowLowThresholdCount, numberOfIterationsDone) + " )\n";
                resultStringForLog += "percentagePricePerItemBetweenThresholdsOccurrencies " + paidBetweenThresholdsCount + " ( " + TestUtils.GetPercentageString(paidBetweenThresholdsCount, numberOfIterationsDone) + " )\n";
                resultStringForLog += "percentagePricePerItemAboveHighThresholdOccurrencies " + paidAboveHighThresholdCount + " ( " + TestUtils.GetPercentageString(paidAboveHighThresholdCount, numberOfIterationsDone) + " )\n\n";

                foreach (var kvp in rarityOccurrenciesDictionaryCount)
                {
                    resultStringForLog += kvp.Key.ToString() + "ItemCount " + kvp.Value + " - ( " + TestUtils.GetPercentageString(kvp.Value, numberOfIterationsDone) + " ) - averagePrice " + TestUtils.GetAverageString(raritySumDictionaryCount[kvp.Key], kvp.Value, true) + "\n";
                }

                resultStringForLog += "\n";

                foreach (var kvp in priceRangeOccurrenciesDictionaryCount)
                {
                    resultStringForLog += kvp.Key.ToString() + "ItemCount " + kvp.Value + " - ( " + TestUtils.GetPercentageString(kvp.Value, numberOfIterationsDone) + " )\n";
                }

                resultStringForLog += "\n";

                Debug.Log(resultStringForLog);

                // Holds the same figures as the log in the same order, without labels and one
                // value per line. The min/max info lines and the threshold settings are left out.
                string resultStringForSpreadsheet;
                resultStringForSpreadsheet = TestUtils.GetPercentageString(estimatedPriceNotNullCustomer, numberOfIterationsDone) + "\n";

                resultStringForSpreadsheet += TestUtils.GetAverage(totalNumberOfBids, numberOfIterationsDone, false) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(lowNumberOfBidsOccurrencies, numberOfIterationsDone) + "\n";

                resultStringForSpreadsheet += totalMinimumPricePaid + "\n";
                resultStringForSpreadsheet += totalMaximumPricePaid + "\n";
                resultStringForSpreadsheet += TestUtils.GetAverage(totalPricePaidSum, numberOfIterationsDone, true) + "\n";

                resultStringForSpreadsheet += TestUtils.GetPercentageString(totalPricePaidSum, totalFinalPriceSumForPricePaid) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(totalPricePaidBelowLowPercentageThresholdSum, totalFinalPriceBelowLowPercentageThresholdSum) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidBelowLowThresholdCount, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidBetweenThresholdsCount, numberOfIterationsDone) + "\n";
                resultStringForSpreadsheet += TestUtils.GetPercentageString(paidAboveHighThresholdCount, numberOfIterationsDone) + "\n";

                foreach (var kvp in rarityOccurrenciesDictionaryCount)
                {
                    resultStringForSpreadsheet += kvp.Value + "\n";
                    resultStringForSpreadsheet += TestUtils.GetPercentageString(kvp.Value, numberOfIterationsDone) + "\n";
                    resultStringForSpreadsheet += TestUtils.GetAverageString(raritySumDictionaryCount[kvp.Key], kvp.Value, true) + "\n";
                }
                foreach (var kvp in priceRangeOccurrenciesDictionaryCount)
                {
                    resultStringForSpreadsheet += kvp.Value + "\n";
                    resultStringForSpreadsheet += TestUtils.GetPercentageString(kvp.Value, numberOfIterationsDone) + "\n";
                }

                Debug.Log(resultStringForSpreadsheet);

                // Competence rises only for levels that were actually simulated, so the first
                // eligible level uses STARTING_COMPETENCE.
                competence++;
            }
        }

        // Logs the elapsed time across all levels in milliseconds.
        Debug.Log("Total time in ms: " + (Environment.TickCount - startingTime));
    }
}
