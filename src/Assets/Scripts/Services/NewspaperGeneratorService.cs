/*
 * Builds the random content of a newspaper edition: job-ad employees, a daily tip, a set of
 * distinct articles, and the day and item count of each auction type. The class keeps no state
 * besides its constants, and each method stands alone, drawing from Unity's shared random
 * generator. Employee and article picking both draw without replacement, removing each chosen
 * entry from a working list so nothing repeats within one call. Auction scheduling places an
 * auction on a random day inside a fixed range of week days, counted from the start of the next
 * week.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NewspaperGeneratorService
{
    private const int TOTAL_NUMBER_OF_DAILY_TIPS = 25;
    private const int LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID = -1; // this daily tip has no ID in the DB, it's a special one

    private const int TOTAL_NUMBER_OF_ARTICLES = 70;

    private const float TWO_ACTIVE_NPC_AD_WEIGHT = 80f;
    private const float THREE_ACTIVE_NPC_AD_WEIGHT = 20f;
    private const float TWO_PASSIVE_NPC_AD_WEIGHT = 80f;
    private const float THREE_PASSIVE_NPC_AD_WEIGHT = 20f;

    private const int DAYS_WITHOUT_AUCTION_BUY = -1;
    private const int AUCTION_BUY_MIN_ITEMS_NUMBER = 2;
    private const int AUCTION_BUY_MAX_ITEMS_NUMBER = 4;
    private const int AUCTION_BUY_MIN_WEEK_DAY = 2;
    private const int AUCTION_BUY_MAX_WEEK_DAY = 5;
    
    private const int DAYS_WITHOUT_AUCTION_STORAGE = -1;
    private const int AUCTION_STORAGE_MIN_ITEMS_NUMBER = 3;
    private const int AUCTION_STORAGE_MAX_ITEMS_NUMBER = 4;
    private const int AUCTION_STORAGE_MIN_WEEK_DAY = 7;
    private const int AUCTION_STORAGE_MAX_WEEK_DAY = 7;
    
    private const int DAYS_WITHOUT_AUCTION_SELL = 7;
    private const int AUCTION_SELL_MIN_WEEK_DAY = 1;
    private const int AUCTION_SELL_MAX_WEEK_DAY = 1;

    /// <summary>
    /// Returns the active employees first, then the passive ones. Within each group every type is
    /// different, because each chosen type is removed from that group's type list before the next
    /// draw. Group sizes come from GetRandomNumberOfEmployeeForNewspaperArticles, and fameLevel is
    /// passed through unchanged to EmployeeGeneratorService.
    /// </summary>
    public static List<Employee> GetEmployeesForNewspaperArticles(FameLevel fameLevel)
    {
        var employees = new List<Employee>();
        var numberOfActiveEmployees = GetRandomNumberOfEmployeeForNewspaperArticles(isActive: true);
        var numberOfPassiveEmployees = GetRandomNumberOfEmployeeForNewspaperArticles(isActive: false);
        
        var employeeTypeListActive = EmployeeTypeMethods.GetEmployeeTypeList(active:true);
        var employeeTypeListPassive = EmployeeTypeMethods.GetEmployeeTypeList(active:false);

        for (int i = 1; i <= numberOfActiveEmployees; i++)
        {
            // The index is drawn over the list's current length, which shrinks by one each pass,
            // so a type cannot be chosen twice in this loop.
            var randomElementIndex = Utils.GetRandomIndexForList(employeeTypeListActive.Count);
            employees.Add(EmployeeGeneratorService.GenerateNewEmployee(active: true, fameLevel, employeeTypeListActive.ElementAt(randomElementIndex)));
            employeeTypeListActive.RemoveAt(randomElementIndex);
        }

        for (int i = 1; i <= numberOfPassiveEmployees; i++)
        {
            var randomElementIndex = Utils.GetRandomIndexForList(employeeTypeListPassive.Count);
            employees.Add(EmployeeGeneratorService.GenerateNewEmployee(active: false, fameLevel, employeeTypeListPassive.ElementAt(randomElementIndex)));
            employeeTypeListPassive.RemoveAt(randomElementIndex);
        }

        return employees;
    }

    /// <summary>
    /// Adds 2 to the choice RandomChoiceFollowingDistribution makes from the two weights 80 and 20.
    /// If that choice is the index of the picked weight, the result is 2 with weight 80 and 3 with
    /// weight 20.
    /// </summary>
    private static int GetRandomNumberOfEmployeeForNewspaperArticles(bool isActive)
    {
        List<float> weightedDistribution;
        
        weightedDistribution = new List<float> {TWO_ACTIVE_NPC_AD_WEIGHT, THREE_ACTIVE_NPC_AD_WEIGHT};
        return 2 + RandomFromDistribution.RandomChoiceFollowingDistribution(weightedDistribution);
    }

    public static ArticleDailyTip GenerateRandomArticleDailyTip()
    {
        // The tip ID comes from Utils.GetRandomIndexForTable over the 25 tips counted in
        // TOTAL_NUMBER_OF_DAILY_TIPS.
        var randomID = Utils.GetRandomIndexForTable(TOTAL_NUMBER_OF_DAILY_TIPS);
        return new ArticleDailyTip(randomID);
    }
    
    public static ArticleDailyTip GetLoseGameGracePeriodDailyTip()
    {
        // Uses the fixed ID -1 rather than a random one, so callers always get this warning tip.
        return new ArticleDailyTip(LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID);
    }
    
    /// <summary>
    /// Returns numberOfArticles distinct articles with IDs from 1 to 70. A zero or negative request
    /// logs an error and returns an empty list.
    /// </summary>
    public static List<Article> GenerateRandomArticleList(int numberOfArticles)
    {
        List<Article> randomArticles = new List<Article>();
        if (numberOfArticles <= 0)
        {
            Debug.LogError("Asking for " + numberOfArticles + " Random articles...");
            return randomArticles;
        }

        // Candidate IDs start at 1, not 0, and run to TOTAL_NUMBER_OF_ARTICLES inclusive.
        List<int> remainingIDs = new List<int>();
        for (int i = 1; i <= TOTAL_NUMBER_OF_ARTICLES; i++)
        {
            remainingIDs.Add(i);
        }

        // Each pass moves one random ID from remainingIDs into the result, so IDs never repeat and
        // at most 70 articles can be drawn.
        while (randomArticles.Count != numberOfArticles)
        {
            var randomIDsIndex = Utils.GetRandomIndexForList(remainingIDs.Count);
            randomArticles.Add(new Article(remainingIDs.ElementAt(randomIDsIndex)));
            remainingIDs.RemoveAt(randomIDsIndex);
        }

        return randomArticles;
    }
    
    /// <summary>
    /// Returns the absolute day of the next auction of the given type by adding the chosen week day
    /// to the day before the next week start. For example, if Utils.GetNextFirstDayOfWeek returned
    /// 8 and BUY drew week day 3, the result is 8 - 1 + 3 = 10. BUY falls on week days 2 to 5,
    /// STORAGE only on day 7 and SELL only on day 1.
    /// </summary>
    public static int GenerateNextAuctionDay(int currentDay, AuctionType auctionType)
    {
        int daySinceWeekStart = 0;
        int daysToPick = 0;

        // Days up to this threshold take the start-of-game branch. For BUY and STORAGE it is -1,
        // so any currentDay of 0 or more skips that branch; for SELL it is 7, so days up to 7 take
        // it.
        int daysThatCanPass = -1;

        switch (auctionType)
        {
            case AuctionType.BUY:
                daySinceWeekStart = AUCTION_BUY_MIN_WEEK_DAY;
                daysToPick = AUCTION_BUY_MAX_WEEK_DAY;
                daysThatCanPass = DAYS_WITHOUT_AUCTION_BUY;
                break;
            case AuctionType.STORAGE:
                daySinceWeekStart = AUCTION_STORAGE_MIN_WEEK_DAY;
                daysToPick = AUCTION_STORAGE_MAX_WEEK_DAY;
                daysThatCanPass = DAYS_WITHOUT_AUCTION_STORAGE;
                break;
            case AuctionType.SELL:
                daySinceWeekStart = AUCTION_SELL_MIN_WEEK_DAY;
                daysThatCanPass = DAYS_WITHOUT_AUCTION_SELL;
                daysToPick = AUCTION_SELL_MAX_WEEK_DAY;
                break;
            // An unknown type leaves the week-day range at 0 to 0 and the threshold at -1. For
            // currentDay of 0 or more the result is then the day before the next week start.
            default:
                Debug.LogError("GenerateNextAuctionDay " + auctionType + " does not know how to initialize");
                break;
        }

        // Unity's integer Random.Range excludes its upper bound, hence the + 1 that makes the
        // maximum week day reachable.
        var randomDaySinceWeekStart = Random.Range(daySinceWeekStart, daysToPick + 1);
        int res;
        if (currentDay <= daysThatCanPass) //first time generation in the game
        {
            // In the start-of-game branch the week is computed from the threshold instead of
            // currentDay, so every early day yields the same target week.
            res = Utils.GetNextFirstDayOfWeek(daysThatCanPass) - 1 + randomDaySinceWeekStart;
            Debug.Log("GenerateNextAuctionDay " + auctionType + " - FIRST TIME: " + res);
        }
        else
        {
            res = Utils.GetNextFirstDayOfWeek(currentDay) - 1 + randomDaySinceWeekStart;
            Debug.Log("GenerateNextAuctionDay " + auctionType + ": " + res);
        }

        return res;
    }

    /// <summary>
    /// Bundles the type with an item count from GenerateItemsNumberForAuction.
    /// </summary>
    public static AuctionEvent GenerateAuctionEvent(AuctionType auctionType)
    {
        return new AuctionEvent
        {
            AuctionType = auctionType,
            ItemsNumber = GenerateItemsNumberForAuction(auctionType)
        };
    }

    /// <summary>
    /// BUY auctions get 2 to 4 items and STORAGE 3 to 4, both inclusive through the + 1 on Unity's
    /// exclusive upper bound. SELL returns -1, and an unknown type logs an error and returns 0.
    /// </summary>
    public static int GenerateItemsNumberForAuction(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                return Random.Range(AUCTION_BUY_MIN_ITEMS_NUMBER, AUCTION_BUY_MAX_ITEMS_NUMBER + 1);
            case AuctionType.STORAGE:
                return Random.Range(AUCTION_STORAGE_MIN_ITEMS_NUMBER, AUCTION_STORAGE_MAX_ITEMS_NUMBER + 1);
            case AuctionType.SELL:
                return -1;
            default:
                Debug.LogError("GenerateItemsNumberForAuction " + auctionType + " does not know how to calculate");
                return 0;
        }
    }
}
