/*
 * Holds the full state of one run (day counter, cash, player, shop, customers, newspaper content,
 * encounter progress and statistics) and is the single place where that state changes. Each day,
 * StartNewDay advances the counter, resolves shop tasks, ages timed encounter effects and rebuilds
 * the newspaper. OpenShop fills the customer queue, and ShowEndDay and CompleteEndDay settle
 * weekly costs and per-day statistics. Every cash movement goes through the private Pay or Earn,
 * so the OnChangeCash event and the matching GameStats counter stay in step. Encounter choices and
 * standalone effects are applied by ResolveEncounterEffect, which returns a display line for each
 * effect.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Localization;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Debug = UnityEngine.Debug;


/*
 *  Game manager and main data structure
 * 
 */

[Serializable]
public class Game
{
    // SERIALIZED FIELDS

    [SerializeField]
    private GamePhase gamePhase; // gamePhase
    [SerializeField]
    private EndGameType gameEnding; // what is the game ending (victory, moneyLoss, reputationLoss)
    [SerializeField] 
    private DifficultyLevel difficulty; // starting difficulty level
    [SerializeField]
    private float timePlayed; // time elapsed since the start of the game (cumulative with previous playthroughs)
    [SerializeField] 
    private GameStats gameStats; // game statistics
    [SerializeField] 
    private Player player; // player info
    [SerializeField] 
    private Shop shop; // shop info
    [SerializeField] 
    private int day; // current day (0 corresponds to the original game screen, 1 is the first true day)
    [SerializeField] 
    private SafeLong cash; // cash available (changed every day and every action with money) 

    /// <summary>
    /// Stays null on a freshly constructed game until OpenShop assigns the first queue.
    /// </summary>
    [SerializeField] private List<Customer> customers; // customers
    /// <summary>
    /// Null after construction. StartNewDay replaces it with the tasks the shop resolved on that
    /// day.
    /// </summary>
    [SerializeField] private List<InventoryItemTask> completedTasks; // repair/sell tasks completed today
    /// <summary>
    /// These newspaper lists are not created by the constructor; StartNewDay rebuilds all of them
    /// together each day.
    /// </summary>
    [SerializeField] private List<Employee> employeesForNewspaper; // employees available to be hired
    [SerializeField] private List<Article> articlesForNewspaper; // news feed
    [SerializeField] private List<ArticleDailyTip> dailyTipsForNewspaper; // daily dialogues in the newspaper page
    [SerializeField] private List<AuctionEvent> auctionsForNewspaper; // auctions
    /// <summary>
    /// Each of these three days is rescheduled from the current day as soon as that auction type
    /// has been published.
    /// </summary>
    [SerializeField] private int nextAuctionBuyDay; // next auction where the player can buy
    [SerializeField] private int nextAuctionStorageDay; // storage auction
    [SerializeField] private int nextAuctionSellDay; // auction where the player can sell
    /// <summary>
    /// Advanced only when a standard encounter is actually generated, not on priority encounters.
    /// </summary>
    [SerializeField] private int nextEncounterDay; // next day with encounter
    /// <summary>
    /// Both lists are kept free of duplicates by ResolveEncounterEffectChoice's Contains checks.
    /// </summary>
    [SerializeField] private List<int> completedEncounters; // list of encounter Ids already completed
    [SerializeField] private List<int> completedEncounterChoices; // same for encounters Choices
    /// <summary>
    /// Holds copies made by AddActiveEncounterEffect. Their Life is decremented at each
    /// StartNewDay, and an effect is dropped once Life reaches zero or below.
    /// </summary>
    [SerializeField] private List<EncounterEffect> activeEncounterEffects; // active effects, with the number of day left
    [SerializeField]
    private bool infiniteMode;  // if true, the player will not be able to loose the game
    [SerializeField]
    private bool loseGameGracePeriod;  // if true, the player is given one extra days to recover from an apparent game over condition

    // DELEGATES

    public delegate void ChangeCashCallback(long difference);
    /// <summary>
    /// Fired by StartNewDay right after the day counter is incremented, before tasks, effects and
    /// the newspaper are refreshed.
    /// </summary>
    public delegate void ChangeDayCallback();

    public event ChangeCashCallback OnChangeCash;
    public event ChangeDayCallback OnChangeDay;

    // METHODS: CONSTRUCTOR

    // CONSTRUCTOR
    public Game(Player player, Shop shop, DifficultyLevel difficulty)
    {
        // build
        completedEncounters = new List<int>();
        // The three encounter collections and the stats are created here. The customer, task and
        // newspaper lists are filled later by OpenShop and StartNewDay.
        completedEncounterChoices = new List<int>();
        activeEncounterEffects = new List<EncounterEffect>();
        gameStats = new GameStats();

        this.player = player;
        this.shop = shop;
        this.difficulty = difficulty;
        // Day 0 is the pre-game state; the first StartNewDay call moves it to day 1.
        this.day = 0;
        // Starting cash depends only on the chosen difficulty.
        this.cash = new SafeLong(DifficultyLevelMethods.GetStartingMoney(this.difficulty));

        //add initial encounter
        nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(day);
        

        // All three auction schedules are seeded from day 0, so the first auction of each type can
        // appear once StartNewDay reaches the generated day.
        nextAuctionBuyDay = NewspaperGeneratorService.GenerateNextAuctionDay(day, AuctionType.BUY);
        nextAuctionStorageDay = NewspaperGeneratorService.GenerateNextAuctionDay(day, AuctionType.STORAGE);
        nextAuctionSellDay = NewspaperGeneratorService.GenerateNextAuctionDay(day, AuctionType.SELL);


        //easter eggs
        if (GlobalConstants.TEST_NICK_ONE.Equals(this.player.Nickname.ToUpper()))
        {
            // The nickname is upper-cased before comparison, so these branches match only when the
            // constants themselves are in upper case.
            cash = new SafeLong(500000000);
        }else if(GlobalConstants.TEST_NICK_TWO.Equals(this.player.Nickname.ToUpper()))
        {
            // This branch also swaps in base shop 7, adds 100 reputation and raises each of the
            // four skills to at least 7 by repeated free increments, without calling PayForSkill.
            this.cash = new SafeLong(500000000);
            this.shop.ChangeShop(DatabaseManager.Instance.DataService.FindBaseShop(7));
            this.player.ChangeReputation(100);
            while (this.player.GetSkillValue(PlayerSkill.CHARISMA) < 7) this.player.IncrementSkillByOne(PlayerSkill.CHARISMA);
            while (this.player.GetSkillValue(PlayerSkill.COMPETENCE) < 7) this.player.IncrementSkillByOne(PlayerSkill.COMPETENCE);
            while (this.player.GetSkillValue(PlayerSkill.INSIGHT) < 7) this.player.IncrementSkillByOne(PlayerSkill.INSIGHT);
            while (this.player.GetSkillValue(PlayerSkill.LUCK) < 7) this.player.IncrementSkillByOne(PlayerSkill.LUCK);
        }
    }

    // PROPERTIES (a good time saver for shortening notation)
    public GamePhase GamePhase
    {
        // Plain get/set with no side effects; whatever sets the phase is responsible for keeping
        // it consistent with the other state.
        get => gamePhase;
        set => gamePhase = value;
    }
    public EndGameType GameEnding => gameEnding;
    public DifficultyLevel Difficulty => difficulty;
    public float TimePlayed => timePlayed; //total time played, in seconds
    public GameStats GameStats => gameStats;
    public Player Player => player;
    public Shop Shop => shop;
    public int Day => day;
    /// <summary>
    /// Exposes the underlying long of the SafeLong field.
    /// </summary>
    public long Cash => cash.Value;
    /// <summary>
    /// Strictly greater than zero, so exactly zero cash counts as not positive.
    /// </summary>
    public bool IsCashPositive => cash.Value > 0;
    public List<Customer> Customers => customers;
    public List<InventoryItemTask> CompletedTasks => completedTasks;

    /// <summary>
    /// Combines the player's points with the current base shop's points, so changing shop or
    /// raising skills can move FameLevel; BuyShop and IncrementPlayerSkillByOne compare it before
    /// and after.
    /// </summary>
    public int FamePoints => Player.PlayerFamePoints + Shop.BaseShop.FamePoints;

    public FameLevel FameLevel => FameLevelMethods.GetFameLevelFromFamePoints(FamePoints);

    public List<Employee> EmployeesForNewspaper => employeesForNewspaper;

    public List<Article> ArticlesForNewspaper => articlesForNewspaper;

    public List<ArticleDailyTip> DailyTipsForNewspaper => dailyTipsForNewspaper;
    public List<AuctionEvent> AuctionsForNewspaper => auctionsForNewspaper;

    public List<int> CompletedEncounters => completedEncounters;

    public List<int> CompletedEncounterChoices => completedEncounterChoices;

    public List<EncounterEffect> ActiveEncounterEffects => activeEncounterEffects;

    public bool InfiniteMode => infiniteMode;

    public bool LoseGameGracePeriod => loseGameGracePeriod;

    /// <summary>
    /// adds the given amount to the total time played
    /// </summary>
    /// <param name="amountPlayed">time to add, in seconds</param>
    public void IncrementTimePlayed(float amountPlayed)
    {
        // Accumulates across sessions because the value is serialized with the game.
        this.timePlayed += amountPlayed;
    }
    /// <summary>
    /// Begin another day: refresh shop data accordingly to changes
    /// </summary>
    public void StartNewDay()
    {
        // The day is incremented first, so every step below, and the OnChangeDay listeners, see
        // the new day number.
        this.day++;
        OnChangeDay?.Invoke();

        // The per-day charges are reset before tasks resolve, so the new day starts with a full
        // allowance.
        this.shop.ResetChargesPerDay();

        // Tasks are resolved with the effective competence (player skill plus shop bonus). The
        // result replaces the previous day's completed list.
        this.completedTasks = shop.ConsumeAndResolveTasks(gameStats, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));

        // Ages timed effects before the newspaper is built. For example, an effect added yesterday
        // with Life 1 is gone by the time today's customers are generated.
        ConsumeActiveEncounterEffects();

        // The newspaper has a budget of 10 entries. Employees, auctions and the daily tip each use
        // one, and the remainder goes to random articles. For example, 3 employees, one auction
        // and one tip leave 10 - 3 - 1 - 1 = 5 articles.
        int maxArticles = 10;
        this.employeesForNewspaper = NewspaperGeneratorService.GetEmployeesForNewspaperArticles(FameLevel);
        maxArticles -= employeesForNewspaper.Count;
        this.auctionsForNewspaper = new List<AuctionEvent>();
        // A `>=` check rather than equality, so an auction whose day has passed is still published
        // on the next day processed.
        if (day >= nextAuctionBuyDay)
        {
            auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.BUY));
            // The next auction of this type is scheduled from today, so the intervals are measured
            // from publication.
            nextAuctionBuyDay = NewspaperGeneratorService.GenerateNextAuctionDay(day, AuctionType.BUY);
            maxArticles -= 1;
        }
        if (day >= nextAuctionStorageDay)
        {
            auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.STORAGE));
            nextAuctionStorageDay = NewspaperGeneratorService.GenerateNextAuctionDay(day, AuctionType.STORAGE);
            maxArticles -= 1;
        }
        if (day >= nextAuctionSellDay)
        {
            auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.SELL));
            nextAuctionSellDay = NewspaperGeneratorService.GenerateNextAuctionDay(day, AuctionType.SELL);
            maxArticles -= 1;
        }

        this.dailyTipsForNewspaper = new List<ArticleDailyTip>();
        // While the grace period is active, its tip always takes the tip slot. Otherwise a random
        // tip appears on about half the days.
        if (loseGameGracePeriod)
        {
            dailyTipsForNewspaper.Add(NewspaperGeneratorService.GetLoseGameGracePeriodDailyTip());
            maxArticles -= 1;
        }
        else if (Utils.CoinToss())
        {
            dailyTipsForNewspaper.Add(NewspaperGeneratorService.GenerateRandomArticleDailyTip());
            maxArticles -= 1;
        }

        // Receives whatever budget is left after employees, auctions and the tip.
        this.articlesForNewspaper = NewspaperGeneratorService.GenerateRandomArticleList(maxArticles);
    }

    /// <summary>
    /// Applies every effect of the chosen option and then records both the encounter id and the
    /// choice id. The returned text is shown to the player.
    /// </summary>
    public string ResolveEncounterChoice(EncounterChoice encounterChoice, int encounterId)
    {
        // A null choice logs an error and returns null without touching any state.
        if (encounterChoice == null)
        {
            Debug.LogError("Can't ResolveEncounterChoice, encounterChoice is null!");
            return null;
        }

        // The effects are applied before the ids are recorded, so the completed lists are only
        // updated after the resolution has run.
        string resolutionText = ResolveChoice(encounterChoice);

        // Contains checks keep both lists duplicate-free even if the same encounter or choice is
        // resolved again.
        if (!completedEncounters.Contains(encounterId))
        {
            completedEncounters.Add(encounterId);
        }

        if (!completedEncounterChoices.Contains(encounterChoice.Id))
        {
            completedEncounterChoices.Add(encounterChoice.Id);
        }


        return resolutionText;
    }

    /// <summary>
    /// Resolves the effects in list order and joins their texts one per line.
    /// </summary>
    private string ResolveChoice(EncounterChoice encounterChoice)
    {
        List<string> resolvedEffectsTexts = new List<string>();

        foreach (var encounterEffect in encounterChoice.EffectList)
        {
            string effectDescription = ResolveEncounterEffect(encounterEffect);
            // Effects that fail, or that have no text, return an empty string and are left out of
            // the output.
            if (!string.IsNullOrEmpty(effectDescription))
            {
                resolvedEffectsTexts.Add(effectDescription);
            }
        }

        // If no effect produced text, including when the effect list is empty, the generic
        // nothing-happens line is returned instead of an empty string.
        if (resolvedEffectsTexts.Count == 0)
        {
            return TextService.NothingHappens();
        }

        return string.Join("\n", resolvedEffectsTexts);

    }

    /// <summary>
    /// populate the new shop with customers, plus at most one encounter customer
    /// </summary>
    public void OpenShop()
    {
	    // The whole queue is rebuilt, so customers left from the previous opening are discarded.
	    var newCustomers = new List<Customer>();
        //on the first day, the number of customers equals the shop slots
        int customerNumber;
        // On day 1 the queue length equals the shop's customer slots. On later days it is
        // generated from the slots, the inventory, effective luck, the advertiser bonus and the
        // summed customer-queue encounter modifier.
        if (day == 1) customerNumber = shop.BaseShop.CustomerSlots;
        else customerNumber = CustomerGeneratorService.GenerateCustomersQueueLength(shop.BaseShop.CustomerSlots,
                              shop.Inventory, GetActualPlayerSkillValue(PlayerSkill.LUCK),
shop.GetCustomerBonusByAdvertiser(), GetActiveEncounterEffectCustomerQueueModifier());

        //generate Encounter: first check for high priority encounters from events (before adding normal customers) 
        Encounter encounter = EncounterGeneratorService.GeneratePriorityEncounter(this);

        //secondly, check if today is the next encounter day
        if (encounter == null && day >= nextEncounterDay)
        {
            // The chance of a positive encounter is derived from effective luck (base plus shop
            // bonus).
            bool positiveEncounter = Utils.ProbabilityCheck(PlayerSkillMethods.GetPositiveEncounterProbability(
                GetActualPlayerSkillValue(PlayerSkill.LUCK)));
            encounter =
                EncounterGeneratorService.GenerateStandardEncounter(this, positiveEncounter);

            // The next encounter day moves forward only when generation succeeds. If it returns
            // null, the check repeats on the next opening because the day is still at or past
            // nextEncounterDay.
            if (encounter != null)
            {
                //generate the next encounter day
                nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(day);
                Debug.Log("NextEncounterDay set to " + nextEncounterDay);
            }
        }

        if (encounter != null)
        {
            // The encounter customer is added before the regular ones, so it is first in the queue
            // and comes on top of customerNumber.
            newCustomers.Add(CustomerGeneratorService.GenerateNewEncounterCustomer(encounter));
        }

        for (int i = 0; i < customerNumber; i++)
        {
            // Regular customers are generated from the current fame level, the shop and effective
            // insight.
            Customer customer = CustomerGeneratorService.GenerateNewCustomer(this.FameLevel, shop, GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false);
            
            newCustomers.Add(customer);
        }

        this.customers = newCustomers;
        
        // The people count includes the encounter customer, if there is one.
        gameStats.IncrementPeople(newCustomers.Count);
    }

    /// <summary>
    /// End of day routine, check if it's possible to pay shop fees
    /// </summary>
    public void ShowEndDay()
    {
        //pay only if it's the right day
        if (Utils.IsLastDayOfWeek(day))
        {
	        // Weekly shop costs are charged only on the last day of the week. The shop-cost
	        // modifier passed here comes from GetActiveEncounterEffectShopCostsModifier.
	        PayForShop(this.shop.GetTotalWeeklyCost(GetActiveEncounterEffectShopCostsModifier()));
        }

    }

    public void CompleteEndDay()
    {
        // Closes the day's statistics using the current day number.
        this.gameStats.EndDayResetStats(day);
    }

    /// <summary>
    /// pay for stuff: item, shop and player skills
    /// </summary>
    /// <param name="amount">amount to subtract</param>
    public void PayForItem(long amount)
    {
        // Each PayFor method charges cash through Pay and then records the amount in the matching
        // GameStats category, so the cash event and the statistics always move together.
        Pay(amount);
        this.gameStats.PayForItem(amount);
    }
    
    public void PayForShop(long amount)
    {
        Pay(amount);
        this.gameStats.PayForShop(amount);
    }

    public void PayForSkill(long amount)
    {
        Pay(amount);
        this.gameStats.PayForSkill(amount);
    }
    

    public void PayForEncounters(long amount)
    {
        Pay(amount);
        this.gameStats.PayForEncounters(amount);
    }

    public void PayForBank(long amount)
    {
        Pay(amount);
        this.gameStats.PayForBank(amount);
    }

    /// <summary>
    /// No balance check is made here; callers decide whether a payment is allowed. Listeners
    /// receive the negated amount, so a payment of 200 is reported as -200.
    /// </summary>
    private void Pay(long amount)
    {
        // The amount is wrapped in a SafeLong before subtraction so it matches the type of the
        // cash field.
        this.cash -= new SafeLong(amount);
        OnChangeCash?.Invoke(-amount);
    }


    /// <summary>
    /// earn money: generic and for items
    /// </summary>
    /// <param name="amount">amount to add</param>
    public void EarnFromItem(long amount)
    {
        // The Earn wrappers mirror the PayFor wrappers: cash is changed and the event fired first,
        // then the GameStats category is updated.
        Earn(amount);
        this.gameStats.EarnFromItem(amount);
    }
    public void EarnFromShop(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromShop(amount);
    }
    
    public void EarnFromEncounters(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromEncounters(amount);
    }

    public void EarnFromBank(long amount)
    {
        Earn(amount);
        this.gameStats.EarnFromBank(amount);
    }

    private void Earn(long amount)
    {
        this.cash += new SafeLong(amount);
        // Listeners receive the positive amount that was added.
        OnChangeCash?.Invoke(amount);
    }
    
    
    /// <summary>
    /// add an item to the inventory
    /// </summary>
    /// <param name="inventoryItem">item bought</param>
    public void Buy(InventoryItem inventoryItem, long pricePaid)
    {
        // Paid is set before the purchase is recorded, so the statistics see the actual price
        // paid.
        PayForItem(pricePaid);
        inventoryItem.Paid = pricePaid;
        gameStats.PurchaseItem(inventoryItem);
        this.shop.AddInventoryItem(inventoryItem);
    }

    public void PawnStarted(InventoryItem inventoryItem, long loanPaid, long customerEstimatedPrice)
    {
        // The pawn task is attached to the item before it enters the inventory, together with the
        // loan and the customer's own estimate.
        InventoryItemTask task = InventoryItemTaskTypeMethods.GenerateInventoryItemTaskForPawn(inventoryItem, loanPaid, customerEstimatedPrice);
        inventoryItem.AddTask(task);
        // The loan is charged as an item payment and becomes the item's cost basis. No purchase
        // statistic is recorded here; PawnEscape records it.
        PayForItem(loanPaid);
        inventoryItem.Paid = loanPaid;
        
        this.shop.AddInventoryItem(inventoryItem);
    }

    public void PawnEscape(InventoryItem inventoryItem)
    {
        // Records a pawned item as a purchase; it changes neither cash nor inventory.
        gameStats.PurchaseItem(inventoryItem);
    }


    /// <summary>
    /// remove an item from the inventory
    /// </summary>
    /// <param name="inventoryItem">item to remove</param>
    public void Sell(InventoryItem inventoryItem, long priceEarned)
    {
        // Earned is set before SellItem, so the statistics see the sale price. The item is then
        // removed from the shop by id.
        EarnFromItem(priceEarned);
        inventoryItem.Earned = priceEarned;
        gameStats.SellItem(inventoryItem);
        this.shop.RemoveItem(inventoryItem.Id);
    }


    /// <summary>
    /// Upgrade the player shop
    /// </summary>
    /// <param name="baseShop">shop to buy</param>
    public bool BuyShop(BaseShop baseShop)
    {
        //calculate if the fame level upgrades before upgrading the shop!
        FameLevel fameLevelBeforeChange = FameLevel;
        
        //change music
        if (baseShop.District != this.shop.BaseShop.District)
        {
            // Music changes only when the new shop is in a different district.
            MusicManager.Instance.DistrictHasChanged(baseShop.District);
        }
        shop.ChangeShop(baseShop);
        // The new shop's rent is charged as a shop expense right after the switch.
        PayForShop(baseShop.RentCost);
        
        
        
        // Returns true only if the new shop's fame points pushed the combined total into a higher
        // level.
        return FameLevel > fameLevelBeforeChange;
    }

    /// <summary>
    /// Hire an employee
    /// </summary>
    /// <param name="employee"></param>
    public void HireEmployee(Employee employee)
    {
        // Adds the employee to the shop at no immediate cost; weekly costs are charged later
        // through the shop's weekly total.
        this.shop.AddEmployee(employee);
        this.gameStats.HireEmployee();
    }

    /// <summary>
    /// Fire an employee. Payment will be taken from the current account!
    /// </summary>
    /// <param name="employeeToBeFired">employee to fire</param>
    public string FireEmployee(Employee employeeToBeFired)
    {
        // Firing charges one week of the employee's cost as a shop expense. The method returns
        // whatever description RemoveEmployee gives back.
        PayForShop(employeeToBeFired.WeeklyCost);
        this.gameStats.FireEmployee();        
        return this.shop.RemoveEmployee(employeeToBeFired.Id);
    }

    /// <summary>
    /// Fires up to num randomly chosen employees and stops early once the shop has none left. The
    /// fired descriptions are joined with commas.
    /// </summary>
    public string FireRandomEmployee(int num)
    {
        var employeesArrayList = new List<string>();

        for (int i = 0; i < num; i++)
        {
            if (!shop.HasEmployee)
            {
                break;
            }

            // The random index is drawn over NumberOfFilledEmployeeSlots and applied to the
            // Employees sequence.
            employeesArrayList.Add(FireEmployee(this.shop.Employees.ElementAt(Utils.GetRandomIndexForList(shop.NumberOfFilledEmployeeSlots))));
        }

        return string.Join(", ", employeesArrayList);
    }

    /// <summary>
    /// create a task for an item and an employee (who MUST be present)
    /// </summary>
    /// <param name="inventoryItemId">id of the item</param>
    /// <param name="employeeType">type of the employee</param>
    /// <returns>the task ready to be added, without payment</returns>
    public InventoryItemTask CreateTask(string inventoryItemId, EmployeeType employeeType)
    {
        // Creating a task only builds it; nothing is paid or attached here, which is left to
        // AddTask.
        InventoryItem inventoryItem = shop.GetInventoryItem(inventoryItemId);
        
        // Throws a UnityException if no employee of the type is available, so callers must check
        // availability first.
        if (shop.GetHighestLevelAvailableEmployeeOfType(employeeType) == null)
        {
            throw new UnityException("Can't create task, no available employee of type " + employeeType);
        }
        
        // The task is always assigned to the highest-level available employee of the requested
        // type.
        return inventoryItem.CreateEmployeeTask(shop.GetHighestLevelAvailableEmployeeOfType(employeeType));
    }

    /// <summary>
    /// Add a new task and add the cost to the item cost
    /// </summary>
    /// <param name="task"></param>
    public void AddTask(InventoryItemTask task)
    {
        // The task cost is charged as a shop expense and added to the item's Paid, so repair costs
        // become part of the item's cost basis.
        PayForShop(task.Cost);
        
        InventoryItem inventoryItem = shop.GetInventoryItem(task.InventoryItemId);
        inventoryItem.Paid += task.Cost;
        // The item is looked up by the task's InventoryItemId, so the task must refer to an item
        // still in the inventory.
        inventoryItem.AddTask(task);
    }

    /// <summary>
    /// Upgrade a player skill
    /// </summary>
    /// <param name="playerSkill">Upgrade this skill of one point</param>
    /// <returns>true if the fame level increased</returns>
    public bool IncrementPlayerSkillByOne(PlayerSkill playerSkill)
    {
        //calculate if the fame level upgrades before upgrading the skills
        FameLevel fameLevelBeforeChange = FameLevel;
        
        // The price is read before the increment, so it is the price for the current level.
        PayForSkill(player.GetSkillIncrementPrice(playerSkill));
        player.IncrementSkillByOne(playerSkill);
        
        // True only if the skill point raised the combined fame points into a higher level.
        return FameLevel > fameLevelBeforeChange;
    }

    public void ConsumeBrainwashCharge(int numberOfCharges = 1)
    {
        // Both Consume methods use the shop's charges and record the same count in the statistics;
        // neither checks here that enough charges remain.
        shop.UseBrainwasherCharge(numberOfCharges);
        gameStats.IncrementBrainwasherBrainwash(numberOfCharges);
    }

    public void ConsumeExpertCharge(int numberOfCharges = 1)
    {
        shop.UseExpertCharge(numberOfCharges);
        gameStats.IncrementExpertQuickEstimate(numberOfCharges);
    }

    public void EndDeal(bool isClosedDeal)
    {
        if (isClosedDeal) gameStats.IncrementDeals();
        else gameStats.IncrementNoDeals();
    }

    /// <summary>
    /// request a quick check of the price, only possible if the Expert is available and there are remaining charges
    /// </summary>
    /// <param name="inventoryItem"></param>
    /// <returns>true if the estimate is successful, false otherwise</returns>
    public bool PerformExpertQuickEstimate(InventoryItem inventoryItem)
    {
        // A charge is used only when one is available. The estimate result comes from the item
        // itself.
        if (this.shop.HasExpertCharges)
        {
            ConsumeExpertCharge();

            return inventoryItem.QuickEstimate();
        }

        Debug.LogError("Carica expert non disponibile!");
        return false;
    }

    public int GetActualPlayerSkillValue(PlayerSkill skill)
    {
        // Every skill check in this class uses this sum. For example, base competence 4 with a
        // shop bonus of 2 gives 6.
        return player.GetSkillValue(skill) + shop.GetPlayerSkillBonus(skill);
    }

    /// <summary>
    /// Lets code outside encounters apply a single effect. Life defaults to 0, so a modifier effect
    /// added this way lasts only until the next StartNewDay.
    /// </summary>
    public string ResolveEffect(Effect effect, string value, int life = 0)
    {
        EncounterEffect encounterEffect = new EncounterEffect();
        encounterEffect.Key = effect;
        encounterEffect.Value = value;
        encounterEffect.Life = life;

        return ResolveEncounterEffect(encounterEffect);
    }

    private string ResolveEncounterEffect(EncounterEffect encounterEffect)
    {
        // Any exception, such as a Value that does not parse, is logged and turned into an empty
        // string, so ResolveChoice leaves that effect out. Changes made before the exception are
        // kept.
        try
        {
            switch (encounterEffect.Key)
            {
                case Effect.NOTHING:                    
                    return TextService.NothingHappens();
                case Effect.CASH:
                case Effect.LEVEL_CASH:
                    // Value is parsed as a long first for both cash effects. LEVEL_CASH then
                    // replaces it using the same text as an int, together with the current fame
                    // level.
                    long cashEffect = Int64.Parse(encounterEffect.Value); 

                    if (encounterEffect.Key == Effect.LEVEL_CASH) //special case, resolve and replace the amount
                    {
	                    cashEffect = Utils.GetLevelCash(Int32.Parse(encounterEffect.Value), FameLevel);
                    }
                    
                    // Positive amounts are earned. Zero or negative amounts are paid as their
                    // absolute value, so "-300" charges 300 to the encounter category.
                    if (cashEffect > 0)
                    {
                        EarnFromEncounters(cashEffect);
                    }
                    else
                    {
                        PayForEncounters(Math.Abs(cashEffect));
                    }
                    
                    // The label shows the signed amount that was applied.
                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Cash()), TextService.ColoredValue(cashEffect, true, false, true), false, true);
                case Effect.ITEM:
                    int itemEffect = Int32.Parse(encounterEffect.Value);
                    string itemNamesListString;

                    // A non-negative value adds that many generated items, one slot at a time. A
                    // negative value removes that many random items.
                    if (itemEffect >= 0)
                    {
                        var itemNamesList = new List<string>();
                        for (int i = 1; i <= itemEffect; i++)
                        {
                            // Once the inventory is full, the remaining iterations only log. With
                            // Value "3" and one free slot, a single item is added, while the label
                            // still shows the requested 3.
                            if (!shop.IsInventoryFull)
                            {
                                // New items use the current fame level and the summed fake-item
                                // modifier from active effects.
                                InventoryItem inventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewItem(FameLevel, GetActiveEncounterEffectFakeItemModifier()));
                                itemNamesList.Add(inventoryItem.Item.BaseItem.Name);
                                shop.AddInventoryItem(inventoryItem);
                            }
                            else
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM but no inventorySlot available!");                                
                            }
                        }

                        itemNamesListString = string.Join(", ", itemNamesList);
                    }
                    else
                    {
                        itemNamesListString = shop.RemoveRandomItemForEncounter(Math.Abs(itemEffect));
                    }
                    
                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(itemEffect) + " (" + itemNamesListString + ")", false, true);

                case Effect.ITEM_REPAIR:
                    int repairItemEffect = Int32.Parse(encounterEffect.Value);
                    var repairedItems = new List<string>();
                    // The candidate list is taken once. Each repaired item is removed from it, so
                    // no item is improved twice by the same effect.
                    List<InventoryItem> repairableItems = shop.GetRepairableItems();

                    for (int i = 1; i <= repairItemEffect; i++)
                    {
                        if (repairableItems.Count > 0)
                        {
                            int rndIndex = Utils.GetRandomIndexForList(repairableItems.Count);
                            InventoryItem item = shop.GetInventoryItem(repairableItems.ElementAt(rndIndex).Id);
                            //no appraisal
                            item.ChangeItemCondition(1, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                            repairedItems.Add(item.Item.BaseItem.Name);
                            repairableItems.RemoveAt(rndIndex);
                            
                        }
                        else
                        {
                            Debug.LogWarning("Trying to resolve Effect.ITEM_REPAIR but no more repairable item available!");                            
                        }
                        
                    }

                    string repairedItemNamesListString = string.Join(", ", repairedItems);
                    return TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("repaired")), TextService.ColoredValue(repairItemEffect) + " (" + repairedItemNamesListString + ")", false, true);

                case Effect.ITEM_DAMAGE:
                    int damageItemEffect = Int32.Parse(encounterEffect.Value);
                    var damagedItems = new List<string>();
                    // Same pattern as repair, with a list of damageable items and condition going
                    // down by one step.
                    List<InventoryItem> damageableItems = shop.GetDamageableItems();

                    for (int i = 1; i <= damageItemEffect; i++)
                    {
                        if (damageableItems.Count > 0)
                        {
                            int rndIndex = Utils.GetRandomIndexForList(damageableItems.Count);
                            InventoryItem item = shop.GetInventoryItem(damageableItems.ElementAt(rndIndex).Id);
                            //no appraisal
                            item.ChangeItemCondition(-1, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                            damagedItems.Add(item.Item.BaseItem.Name);
                            damageableItems.RemoveAt(rndIndex);
                        }
                        else
                        {
                            Debug.LogWarning("Trying to resolve Effect.ITEM_DAMAGE but no more damageable item available!");
                        }

                    }

                    string damagedItemNamesListString = string.Join(", ", damagedItems);
                    return TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("damaged")), TextService.ColoredValue(damageItemEffect, false, false, false) + " (" + damagedItemNamesListString + ")", false, true);

                case Effect.ITEM_RARITY_ADD_1:
                    Rarity rarity = RarityMethods.ParseRarity(encounterEffect.Value);

                    string itemName;
                    if (!shop.IsInventoryFull)
                    {
                        // Passing the same rarity as both minimum and maximum forces exactly that
                        // rarity.
                        InventoryItem inventoryItem = new InventoryItem(ItemGeneratorService.GenerateItemOfMinAndMaxRarity(FameLevel, GetActiveEncounterEffectFakeItemModifier(), rarity, rarity));
                        itemName = inventoryItem.Item.BaseItem.Name;
                        shop.AddInventoryItem(inventoryItem);
                    }
                    else
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_RARITY_ADD_1 but no inventorySlot available!");
                        // When the inventory is full, the name part of the label is empty.
                        itemName = "";
                    }

                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(1) + " (" + itemName + ")", false, true);

                case Effect.ITEM_RARITY_REMOVE_1:
                    Rarity rarity2 = RarityMethods.ParseRarity(encounterEffect.Value);

                    // Removes one random item limited to the parsed rarity. The returned names are
                    // used directly in the label.
                    string itemName2 = shop.RemoveRandomItemForEncounter(1, rarity2);
                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(-1) + " (" + itemName2 + ")", false, true);

                case Effect.ITEM_CATEGORY_REMOVE_1:
                    ItemCategory itemCategory = ItemCategoryMethods.ParseItemCategory(encounterEffect.Value);

                    // Same removal, filtered by category instead of rarity.
                    string itemName3 = shop.RemoveRandomItemForEncounter(1, null, itemCategory);
                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(-1) + " (" + itemName3 + ")", false, true);

                case Effect.ITEM_FAKE:
                    int itemFakeEffect = Int32.Parse(encounterEffect.Value);

                    string itemFakeNamesListString;

                    // A non-negative value adds generated fakes while slots remain. A negative
                    // value calls the removal with true as its last argument.
                    if (itemFakeEffect >= 0)
                    {
                        var fakesArrayList = new List<string>();

                        for (int i = 1; i <= itemFakeEffect; i++)
                        {
                            if (!shop.IsInventoryFull)
                            {
                                InventoryItem inventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewFakeItem(FameLevel));
                                fakesArrayList.Add(inventoryItem.Item.BaseItem.Name);
                                shop.AddInventoryItem(inventoryItem);
                            }
                            else
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM but no inventorySlot available!");
                            }
                        }

                        itemFakeNamesListString = string.Join(", ", fakesArrayList);
                    }
                    else
                    {
                        itemFakeNamesListString = shop.RemoveRandomItemForEncounter(Math.Abs(itemFakeEffect), null, null, true);
                    }

                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Item()), TextService.ColoredValue(itemFakeEffect) + " (" + itemFakeNamesListString + ")", false, true);

                case Effect.REPUTATION:
                    int reputationEffect = Int32.Parse(encounterEffect.Value);
                    // Reputation changes by the signed value.
                    player.ChangeReputation(reputationEffect);
                    return TextService.GetLabelAndValue(ReputationLevelMethods.GetEnumName(), TextService.ColoredValue(reputationEffect), false, true);

                case Effect.MOD_CUSTOMERS:
                    // Timed modifiers are only stored here; they take effect through the
                    // GetActiveEncounterEffect modifier getters until their Life runs out.
                    AddActiveEncounterEffect(encounterEffect);

                    return TextService.CustomerSlotModifier(Int32.Parse(encounterEffect.Value), encounterEffect.Life);

                case Effect.MOD_ITEM_PRICES:
                    AddActiveEncounterEffect(encounterEffect);

                    return TextService.ItemPriceModifier(Int32.Parse(encounterEffect.Value), encounterEffect.Life);

                case Effect.MOD_FAKES:
                    AddActiveEncounterEffect(encounterEffect);

                    return TextService.FakeModifier(Int32.Parse(encounterEffect.Value), encounterEffect.Life);

                case Effect.EMPLOYEE_HIRE:
                    int employeeHireEffect = Int32.Parse(encounterEffect.Value);

                    // The parsed value is passed to the generator, and the generated employee is
                    // hired through HireEmployee, so the hire statistic is recorded.
                    Employee employee = EmployeeGeneratorService.GenerateNewRandomHirableEmployee(shop, employeeHireEffect);
                    HireEmployee(employee);
                    string employeeDescription = employee.GetDescription(true);
                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Employee()), TextService.ColoredValue(1) + " (" + employeeDescription + ")", false, true);

                case Effect.EMPLOYEE_FIRE:
                    int employeeFireEffect = Int32.Parse(encounterEffect.Value);

                    // Fires up to the given number. The label shows the requested count as a
                    // negative, and the names show who actually left.
                    string employeeDescription2 = FireRandomEmployee(employeeFireEffect);

                    return TextService.GetLabelAndValue(TextService.Capitalize(TextService.Employee()), TextService.ColoredValue(-employeeFireEffect) + " (" + employeeDescription2 + ")", false, true);
                case Effect.CONSUME_CHARGE_BRAINWASHER:
                    int consumeBrainwasherChargeValue = Int32.Parse(encounterEffect.Value);

                    // The label reports the requested charge count as negative.
                    ConsumeBrainwashCharge(consumeBrainwasherChargeValue);
                    return TextService.ConsumeChargesLabel(EmployeeType.BRAINWASHER, -consumeBrainwasherChargeValue);
                case Effect.CONSUME_CHARGE_EXPERT:
                    int consumeExpertChargeValue = Int32.Parse(encounterEffect.Value);

                    ConsumeExpertCharge(consumeExpertChargeValue);
                    return TextService.ConsumeChargesLabel(EmployeeType.EXPERT, -consumeExpertChargeValue);
                case Effect.FLAVOR_TEXT:
                    // Value is treated as a localization key and returned as the effect's text.
                    return LocalizationManager.Instance.GetTextByKey(encounterEffect.Value);
                default:
                    // Unhandled keys log an error and return an empty string, so they are left out
                    // of the combined text.
                    Debug.LogError("EncounterEffect " + encounterEffect + " not managed by Game.ResolveEncounterEffect!");
                    return "";
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception while resolving EncounterEffect " + encounterEffect + ": " + e);
            return "";
        }

    }

    /// <summary>
    /// Stores a field-by-field copy, so ConsumeLife on the active entry does not alter the effect
    /// object held by the encounter choice.
    /// </summary>
    private void AddActiveEncounterEffect(EncounterEffect encounterEffect)
    {
        EncounterEffect newActiveEncounterEffect = new EncounterEffect();
        newActiveEncounterEffect.Id = encounterEffect.Id;
        newActiveEncounterEffect.EncounterChoiceId = encounterEffect.EncounterChoiceId;
        newActiveEncounterEffect.Key = encounterEffect.Key;
        newActiveEncounterEffect.Value = encounterEffect.Value;
        newActiveEncounterEffect.Life = encounterEffect.Life;

        activeEncounterEffects.Add(newActiveEncounterEffect);
    }

    private void ConsumeActiveEncounterEffects()
    {
        // Every effect loses one unit of Life per call. Entries at zero or below are then removed,
        // so an effect stored with Life 2 is active for two StartNewDay calls after it is added.
        foreach (var activeEncounterEffect in activeEncounterEffects)
        {
            activeEncounterEffect.ConsumeLife();
        }

        activeEncounterEffects.RemoveAll(x => x.Life <= 0);
    }

    /// <summary>
    /// Sums every active effect of the given key, reading Value as a whole-number percentage. For
    /// example, "20" and "-5" give 0.20 + (-0.05) = 0.15. With no matching effect the result is 0.
    /// </summary>
    private float GetActiveEncounterEffectModifier(Effect filteredEffect)
    {
        float retValue = 0;

        foreach (var activeEncounterEffect in activeEncounterEffects)
        {
            if (activeEncounterEffect.Key == filteredEffect)
            {
                // Dividing by the float 100f keeps fractional percentages; Value must parse as an
                // integer.
                retValue += (Int32.Parse(activeEncounterEffect.Value) / 100f);
            }
        }

        return retValue;
    }

    /// <summary>
    /// These getters filter the same summed modifier by effect key; they are read by customer
    /// generation, item generation and pricing.
    /// </summary>
    public float GetActiveEncounterEffectItemPriceModifier()
    {
        return GetActiveEncounterEffectModifier(Effect.MOD_ITEM_PRICES);
    }

    public float GetActiveEncounterEffectFakeItemModifier()
    {
        return GetActiveEncounterEffectModifier(Effect.MOD_FAKES);
    }

    public float GetActiveEncounterEffectCustomerQueueModifier()
    {
        return GetActiveEncounterEffectModifier(Effect.MOD_CUSTOMERS);
    }
    
    public float GetActiveEncounterEffectShopCostsModifier()
    {
        return 0f;
    }

    /// <summary>
    /// Only sets the flag; how it prevents losing is decided by whatever reads InfiniteMode.
    /// </summary>
    public void StartInfiniteMode()
    {
        this.infiniteMode = true;
    }

    /// <summary>
    /// While this flag is set, StartNewDay publishes the grace-period tip instead of a random one.
    /// </summary>
    public void StartLoseGameGracePeriod()
    {
        this.loseGameGracePeriod = true;
    }

    public void EndLoseGameGracePeriod()
    {
        this.loseGameGracePeriod = false;
    }

    /// <summary>
    /// Records the ending type; nothing else in this class reads it.
    /// </summary>
    public void SetGameEnding(EndGameType endGameType)
    {
        this.gameEnding = endGameType;
    }

    public override string ToString()
    {
        return $"[GAME: Pc={player}, Difficulty={difficulty}, Day={day}, Shop={shop}]";
    }

    /*
     * STORE JSON
     */
    public string ToJson()
    {
        try
        {
            // JsonUtility writes the serialized fields, both public and [SerializeField] private;
            // the events are not included.
            return JsonUtility.ToJson(this);
        }
        catch (Exception e)
        {
            // On failure the exception is logged and null is returned, so callers must handle a
            // null save string.
            Debug.LogException(e);
        }
        return null;
    }
}
