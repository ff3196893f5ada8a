/*
 * Tests the shop game's model without a scene: trades with generated customers, estimated prices,
 * encounter conditions checked against a game, employee hiring, charges and skill bonuses, the
 * starting cash and items of each difficulty, and a JSON save and load. Each test builds its
 * objects through the static factories below, which fill only the fields the tested code reads,
 * and seeds UnityEngine.Random wherever an outcome depends on draws. The constructor points the
 * working directory at the project's src folder and the persistent data path at a new temporary
 * folder, and Dispose puts both back and deletes that folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Customer and Employee, the enums they use and their *Methods, through Trade, CustomerGeneratorService,
// ConditionMethods, Shop and Game.
[Collection("Engine")]
public class ModelTests : IDisposable
{
	/// <summary>
	/// The Guid makes the folder unique to this test instance, so options written by one test are
	/// never read by another.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "ModelTests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Both values are process-wide and are captured before the constructor changes them so that
	/// Dispose can restore them; the "Engine" collection makes xUnit run these tests one at a time,
	/// which keeps two tests from changing them at once.
	/// </summary>
	private readonly string previousDirectory = Directory.GetCurrentDirectory();
	private readonly string previousPersistentPath = Application.persistentDataPath;

	/// <summary>
	/// CallerFilePath is filled at build time with the path of this source file, so going two
	/// folders up from tests/Game.Tests and into src finds the project however the test binaries
	/// are launched.
	/// </summary>
	private static string Src([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src"));

	// src is the project root (the texts are in its StreamingAssets); the options go to a folder of this test
	public ModelTests()
	{
		// The folder has to exist before the game writes anything under the persistent data path.
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(Src());
		Application.persistentDataPath = folder;
	}

	public void Dispose()
	{
		Application.persistentDataPath = previousPersistentPath;
		Directory.SetCurrentDirectory(previousDirectory);
		// The recursive delete also removes any files the test wrote into the folder.
		Directory.Delete(folder, true);
	}

	private static Item NewItem(Rarity rarity, ItemCategory category, ItemCondition condition, bool fake = false)
	{
		// The price of 1000 and a year range that contains the production year give every item the
		// same known base for the price checks.
		BaseItem baseItem = new BaseItem { Id = 1, Price = 1000, Rarity = rarity, YearMin = 1900, YearMax = 1999, Category = category };
		return new Item { BaseItem = baseItem, ItemCondition = condition, Fake = fake, ProductionYear = 1999, ForcedPrice = 1000 };
	}

	private static Employee NewEmployee(EmployeeType type, int level)
	{
		// Every employee is named Ada Byron, which the firing test looks for in the returned
		// description.
		return new Employee { Type = type, Level = level, Generality = new Generality { Name = "Ada", Surname = "Byron" } };
	}

	private static Shop NewShop(int inventorySlots, int employeeSlots)
	{
		// Only the inventory and employee slot counts vary, because the free-slot conditions and
		// the hiring limits are computed from them.
		return new Shop(new BaseShop { Id = 1, InventorySlots = inventorySlots, EmployeeSlots = employeeSlots, CustomerSlots = 5, District = District.SUBURB, WeeklyCost = 100 });
	}

	private static Customer NewCustomer(CustomerType type, bool impatient = false, int competence = 0, bool fake = false)
	{
		Customer customer = new Customer { Type = type, Impatient = impatient, Competence = competence };
		// The item is set before the price because the estimated price is derived from the
		// customer's item.
		customer.InventoryItem = new InventoryItem(NewItem(Rarity.COMMON, ItemCategory.HOME, ItemCondition.GOOD, fake));
		CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customer, DifficultyLevel.NORMAL, 0f);
		return customer;
	}

	#region TRADE

	[Theory]
	[InlineData(CustomerType.SELLER)]
	[InlineData(CustomerType.BUYER)]
	[InlineData(CustomerType.PAWNER)]
	public void Trade_OfferAtTheCustomersPrice_IsADeal(CustomerType type)
	{
		Customer customer = NewCustomer(type);
		Trade trade = new Trade(customer, 0);

		// Offering exactly the customer's own price must close the deal on the first offer,
		// whatever the customer type.
		trade.CounterOffer(customer.EstimatedPrice);

		Assert.True(trade.Deal);
		Assert.False(trade.NoDeal);
		Assert.Equal(customer.EstimatedPrice, trade.CustomerOffer);
	}

	[Theory]
	[InlineData(CustomerType.SELLER, 0.1)]
	[InlineData(CustomerType.BUYER, 10.0)]
	[InlineData(CustomerType.PAWNER, 0.1)]
	public void Trade_InsultingOffersToAnImpatientCustomer_EndWithNoDealByTheThirdOffer(CustomerType type, double offerRatio)
	{
		// Thirty seeds check that the outcome does not depend on a single lucky sequence of draws.
		for (int seed = 0; seed < 30; seed++)
		{
			Random.InitState(seed);
			Customer customer = NewCustomer(type, impatient: true);
			Trade trade = new Trade(customer, 0);
			// The ratio makes each direction an insult: a seller or pawner is offered a tenth of
			// the price, and a buyer is asked ten times the price, e.g. 90 or 9000 against 900.
			long insultingOffer = (long)(customer.EstimatedPrice * offerRatio);

			// The loop stops early if the customer leaves before the third offer, and the
			// assertions below require that by then he has left.
			for (int i = 0; i < 3 && !trade.NoDeal; i++)
			{
				trade.CounterOffer(insultingOffer);
				Assert.False(trade.Deal);
			}

			Assert.True(trade.NoDeal);
			Assert.True(trade.LastCall);
			Assert.True(trade.WtfAreUKiddingMe);
			int offerCount = trade.OfferCount;
			trade.CounterOffer(customer.EstimatedPrice); // the customer has left: the trade is not updatable
			Assert.False(trade.Deal);
			// An unchanged offer count shows that the offer made after the customer left was
			// ignored.
			Assert.Equal(offerCount, trade.OfferCount);
		}
	}

	[Fact]
	public void Trade_PatientSeller_NeverMakesALastCallOnTheFirstOffer_AndHisLastCallIsFinal()
	{
		// Counts the seeds that reached a last call.
		int lastCalls = 0;
		for (int seed = 0; seed < 100; seed++)
		{
			Random.InitState(seed);
			Customer customer = NewCustomer(CustomerType.SELLER);
			Trade trade = new Trade(customer, 0);
			// between the threshold price (80% with no charisma) and the asked price
			long fairOffer = customer.EstimatedPrice * 9 / 10;

			// Stops on any of the three outcomes; the assertion caps the haggling at four offers.
			while (!trade.Deal && !trade.NoDeal && !trade.LastCall)
			{
				trade.CounterOffer(fairOffer);
				Assert.True(trade.OfferCount <= 4);
			}

			if (trade.LastCall)
			{
				lastCalls++;
				// A last call never comes with the first offer, and from a patient seller it is
				// never the outraged kind.
				Assert.True(trade.OfferCount >= 2);
				Assert.False(trade.WtfAreUKiddingMe);
				long customerOffer = trade.CustomerOffer;
				bool deal = trade.Deal;
				// A better offer made after the last call must leave the player's offer, the
				// customer's offer and the deal outcome as they were.
				trade.CounterOffer(customer.EstimatedPrice);
				Assert.Equal(fairOffer, trade.PlayerOffer);
				Assert.Equal(customerOffer, trade.CustomerOffer);
				Assert.Equal(deal, trade.Deal);
			}
		}
		// Without this check, a run where no seed reached a last call would pass with the branch
		// above never executed.
		Assert.True(lastCalls > 0);
	}

	[Theory]
	[InlineData(3, 0, true)]    // a competent buyer always spots the fake
	[InlineData(-3, 10, false)] // an incompetent buyer charmed by the player never does
	public void Trade_BuyerOfAFake_SpotsItByCompetenceAgainstCharisma(int buyerCompetence, int playerCharisma, bool spotted)
	{
		for (int seed = 0; seed < 20; seed++)
		{
			Random.InitState(seed);
			Customer customer = NewCustomer(CustomerType.BUYER, competence: buyerCompetence, fake: true);
			Trade trade = new Trade(customer, playerCharisma);

			trade.CounterOffer(customer.EstimatedPrice);

			// Spotting the fake sets IdentifiedAsFake and ends the trade with NoDeal; an unspotted
			// fake sold at the asked price is a deal.
			Assert.Equal(spotted, trade.IdentifiedAsFake);
			Assert.Equal(spotted, trade.NoDeal);
			Assert.Equal(!spotted, trade.Deal);
		}
	}

	[Fact]
	public void Trade_WithAnEncounterCustomer_Throws()
	{
		Customer customer = CustomerGeneratorService.GenerateNewEncounterCustomer(new Encounter());

		// The test expects Trade's constructor to reject a customer generated for an encounter by
		// throwing a UnityException.
		Assert.Throws<UnityException>(() => new Trade(customer, 0));
	}

	// Competence 3 draws within 98%..102% of the price, then greed (+-10% a point), collector (+10%) and the difficulty
	// (-10% for sellers and pawners, +10% for buyers) apply, a pawner asks 60% of the price, and the result is rounded up.
	[Theory]
	[InlineData(CustomerType.SELLER, 0, false, 890, 920)]
	[InlineData(CustomerType.SELLER, 3, false, 1160, 1200)]
	[InlineData(CustomerType.SELLER, 0, true, 980, 1020)]
	[InlineData(CustomerType.BUYER, 0, false, 1080, 1140)]
	[InlineData(CustomerType.BUYER, 3, false, 750, 800)]
	[InlineData(CustomerType.PAWNER, 0, false, 530, 560)]
	public void CalculateEstimatedPrice_FollowsTypeGreedAndCollector(CustomerType type, int greed, bool collector, long min, long max)
	{
		// One seed is set for all 200 draws, so the range check is repeatable; every draw must
		// fall within the bounds of its row.
		Random.InitState(7);
		for (int i = 0; i < 200; i++)
		{
			long price = CustomerGeneratorService.CalculateEstimatedPrice(type, DifficultyLevel.NORMAL, 1000, greed, 3, collector, 0f);
			Assert.InRange(price, min, max);
		}
	}

	#endregion

	#region CONDITIONS

	// A shop with 3 items (one busy with a task), 3 employees and charges; a player of fame APPRENTICE, RESPECTABLE, rich.
	private static Game NewFullGame()
	{
		// Ten inventory slots and four employee slots, minus three items and three hires, leave
		// the 7 and 1 free slots that the condition rows expect.
		Shop shop = NewShop(10, 4);
		Game game = new Game(new Player("Tester", 2, 3, 1, 1, 95, 1), shop, DifficultyLevel.EASY);
		InventoryItem rare = new InventoryItem(NewItem(Rarity.RARE, ItemCategory.CULTURE, ItemCondition.VERY_GOOD));
		// Marked as already identified, so the fake conditions see a known fake.
		InventoryItem fake = new InventoryItem(NewItem(Rarity.COMMON, ItemCategory.WEAPON, ItemCondition.TERRIBLE, true)) { IdentifiedAsFake = true };
		InventoryItem busy = new InventoryItem(NewItem(Rarity.COMMON, ItemCategory.HOME, ItemCondition.GOOD));
		shop.AddInventoryItem(rare);
		shop.AddInventoryItem(fake);
		shop.AddInventoryItem(busy);
		// The restorer is never hired; only its Id goes into the task on the busy item, which
		// drops that item from the ITEM count and keeps the employee count at three.
		Employee restorer = NewEmployee(EmployeeType.RESTORER, 1);
		game.HireEmployee(NewEmployee(EmployeeType.CLERK, 2));
		game.HireEmployee(NewEmployee(EmployeeType.EXPERT, 1));
		game.HireEmployee(NewEmployee(EmployeeType.BRAINWASHER, 1));
		busy.AddTask(new InventoryItemTask(busy.Id, restorer.Id, InventoryItemTaskType.RESTORE, 2, 0));
		return game;
	}

	// No items, no slots, no employees, skills at 0: a NOVICE CRIMINAL with the HARD starting cash.
	private static Game NewEmptyGame()
	{
		// No inventory slots, no employee slots and no items: every count-based condition fails
		// here.
		return new Game(new Player("Tester", 0, 0, 0, 0, 1, 1), NewShop(0, 0), DifficultyLevel.HARD);
	}

	[Theory]
	[InlineData("", "", true, true)]
	[InlineData("CASH", "5000", true, false)]
	[InlineData("LEVEL_CASH", "800", true, true)]    // 4800 for an APPRENTICE, 800 for a NOVICE
	[InlineData("LEVEL_CASH", "1000", false, true)]  // 6000 for an APPRENTICE
	[InlineData("ITEM", "2", true, false)]
	[InlineData("ITEM", "3", false, false)]          // the item with a task does not count
	[InlineData("ITEM_FREE_SLOTS", "7", true, false)]
	[InlineData("item_rarity_1", "RARE", true, false)]
	[InlineData("ITEM_RARITY_2", "COMMON", false, false)]
	[InlineData("ITEM_CATEGORY_1", "CULTURE", true, false)]
	[InlineData("ITEM_CATEGORY_1", "HOME", false, false)]
	[InlineData("ITEM_FAKE", "1", true, false)]
	[InlineData("ITEM_NO_FAKES", "", false, true)]
	[InlineData("ITEM_REPAIRABLE", "1", true, false)]
	[InlineData("ITEM_REPAIRABLE", "2", false, false)]
	[InlineData("ITEM_DAMAGEABLE", "1", true, false)]
	[InlineData("EMPLOYEE", "3", true, false)]
	[InlineData("EMPLOYEE_FREE_SLOTS", "1", true, false)]
	[InlineData("CLERK", "2", true, false)]
	[InlineData("EXPERT", "2", false, false)]
	[InlineData("CHARISMA", "4", true, false)]       // 2 + 2 from the clerk
	[InlineData("COMPETENCE", "3", true, false)]
	[InlineData("FAME_LEVEL_MIN", "APPRENTICE", true, false)]
	[InlineData("FAME_LEVEL_MAX", "NOVICE", false, true)]
	[InlineData("REPUTATION_LEVEL_MIN", "HONEST", true, false)]
	[InlineData("REPUTATION_LEVEL_MAX", "CRIMINAL", false, true)]
	[InlineData("CHARGE_BRAINWASHER", "1", true, false)]
	[InlineData("CHARGE_EXPERT", "2", false, false)]
	public void Condition_IsValid_AgainstTheGame(string conditionName, string value, bool validInFullGame, bool validInEmptyGame)
	{
		// The lower-case "item_rarity_1" row shows that names are parsed regardless of case; the
		// empty name parses to a condition that is valid in both games.
		Condition condition = ConditionMethods.ParseCondition(conditionName);

		// Each check gets a newly built game, so neither call can affect the other.
		Assert.Equal(validInFullGame, ConditionMethods.IsValid(condition, value, NewFullGame()));
		Assert.Equal(validInEmptyGame, ConditionMethods.IsValid(condition, value, NewEmptyGame()));
	}

	#endregion

	#region SHOP EMPLOYEES

	[Fact]
	public void Shop_EmployeeSlotsAndCaps_LimitHiring()
	{
		Shop shop = NewShop(10, 5);
		shop.AddEmployee(NewEmployee(EmployeeType.CLERK, 2));
		shop.AddEmployee(NewEmployee(EmployeeType.EXPERT, 1));
		shop.AddEmployee(NewEmployee(EmployeeType.EXPERT, 1));

		Assert.False(shop.EmployeeTypeCanBeHired(EmployeeType.CLERK)); // one per passive type
		Assert.True(shop.EmployeeTypeCanBeHired(EmployeeType.ANALYST));
		Assert.True(shop.EmployeeTypeCanBeHired(EmployeeType.EXPERT));
		// The expected cost is 2000 for the level-2 clerk plus 600 for each level-1 expert.
		Assert.Equal(2000 + 600 + 600, shop.GetEmployeeWeeklyCost());

		shop.AddEmployee(NewEmployee(EmployeeType.EXPERT, 3));
		Assert.False(shop.EmployeeTypeCanBeHired(EmployeeType.EXPERT)); // three per active type
		Assert.True(shop.EmployeeTypeCanBeHired(EmployeeType.RESTORER));

		shop.AddEmployee(NewEmployee(EmployeeType.RESTORER, 1));
		// The fifth hire fills all five slots, so even the ANALYST that could be hired before is
		// now refused.
		Assert.False(shop.HasFreeEmployeeSlot);
		Assert.False(shop.EmployeeTypeCanBeHired(EmployeeType.ANALYST));
	}

	[Fact]
	public void Shop_Charges_FollowActiveEmployeesLevels()
	{
		Shop shop = NewShop(10, 5);
		Employee expert = NewEmployee(EmployeeType.EXPERT, 2);
		shop.AddEmployee(expert);
		shop.AddEmployee(NewEmployee(EmployeeType.EXPERT, 1));
		shop.AddEmployee(NewEmployee(EmployeeType.BRAINWASHER, 3));
		shop.AddEmployee(NewEmployee(EmployeeType.RESTORER, 3));
		// Charges are the sum of the levels of the employees of that type: experts 2 + 1 = 3, and
		// the level-3 brainwasher gives 3; the restorer adds to neither.
		Assert.Equal(3, shop.ExpertCharges);
		Assert.Equal(3, shop.BrainwashCharges);

		// Using 5 charges with only 3 left brings the count down to 0, not below it.
		shop.UseExpertCharge(5);
		Assert.Equal(0, shop.ExpertCharges);
		Assert.False(shop.HasExpertCharges);

		shop.RemoveEmployee(expert.Id);
		// Charges follow the employees still hired: without the level-2 expert the remaining
		// level-1 expert gives 1, even though the charges had been spent down to 0.
		Assert.Equal(1, shop.ExpertCharges);
	}

	[Fact]
	public void Shop_PassiveEmployee_BoostsTheActualPlayerSkill()
	{
		Game game = new Game(new Player("Tester", 2, 2, 2, 2, 50, 1), NewShop(10, 5), DifficultyLevel.NORMAL);
		game.HireEmployee(NewEmployee(EmployeeType.CLERK, 3));
		game.HireEmployee(NewEmployee(EmployeeType.PROFILER, 1));
		game.HireEmployee(NewEmployee(EmployeeType.ADVERTISER, 3));

		// Every base skill is 2: the level-3 clerk adds 3 charisma (5) and the level-1 profiler
		// adds 1 insight (3), while the level-3 advertiser leaves luck at 2.
		Assert.Equal(5, game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));
		Assert.Equal(3, game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
		Assert.Equal(2, game.GetActualPlayerSkillValue(PlayerSkill.LUCK));
	}

	[Fact]
	public void Game_FireEmployee_PaysAWeekAndRemovesOnlyHisTask()
	{
		Game game = new Game(new Player("Tester", 0, 0, 0, 0, 50, 1), NewShop(10, 5), DifficultyLevel.NORMAL);
		Employee fired = NewEmployee(EmployeeType.RESTORER, 2);
		Employee kept = NewEmployee(EmployeeType.RESTORER, 1);
		game.HireEmployee(fired);
		game.HireEmployee(kept);
		InventoryItem first = new InventoryItem(NewItem(Rarity.COMMON, ItemCategory.HOME, ItemCondition.BAD));
		InventoryItem second = new InventoryItem(NewItem(Rarity.COMMON, ItemCategory.HOME, ItemCondition.BAD));
		game.Shop.AddInventoryItem(first);
		game.Shop.AddInventoryItem(second);
		game.AddTask(game.CreateTask(first.Id, EmployeeType.RESTORER));
		game.AddTask(game.CreateTask(second.Id, EmployeeType.RESTORER));
		// CreateTask gives the first task to the highest-level free restorer, here the level-2
		// one, and the second task to the level-1 one.
		Assert.Equal(fired.Id, first.Task.EmployeeId); // the highest level available gets the first task
		long cash = game.Cash;

		string description = game.FireEmployee(fired);

		Assert.Contains("Ada Byron", description);
		// The fired level-2 restorer costs 3000 of cash, one week's pay as the test name says, and
		// only his task is removed.
		Assert.Equal(cash - 3000, game.Cash);
		Assert.False(first.HasTask);
		Assert.True(second.HasTask);
		Assert.Null(game.Shop.GetEmployee(fired.Id));
	}

	#endregion

	#region DIFFICULTY AND SAVE

	// The starting items come from the shipped database (copied to the persistent folder of this test)
	[Theory]
	[InlineData(DifficultyLevel.EASY, 5000, 5)]
	[InlineData(DifficultyLevel.NORMAL, 3000, 4)]
	[InlineData(DifficultyLevel.HARD, 2000, 3)]
	public void Difficulty_GivesItsStartingMoney_AndItsStartingItems_TheFirstThreeUncommon(DifficultyLevel difficulty, long cash, int numberOfItems)
	{
		Game game = new Game(new Player("Tester", 0, 0, 0, 0, 50, 1), NewShop(10, 2), difficulty);
		// The starting cash depends on the difficulty alone.
		Assert.Equal(cash, game.Cash);

		// Destroying DatabaseManager objects left by earlier tests means the instance used below
		// is not one of theirs.
		foreach (DatabaseManager previous in Object.FindObjectsOfType<DatabaseManager>())
		{
			Object.Destroy(previous.gameObject);
		}
		DatabaseManager databaseManager = DatabaseManager.Instance;
		try
		{
			List<Item> items = ItemGeneratorService.GenerateStartingItems(difficulty);

			Assert.Equal(numberOfItems, items.Count);
			// With EASY's five items, three are uncommon and two common; with HARD's three, all
			// are uncommon.
			Assert.All(items.Take(3), x => Assert.Equal(Rarity.UNCOMMON, x.BaseItem.Rarity));
			Assert.All(items.Skip(3), x => Assert.Equal(Rarity.COMMON, x.BaseItem.Rarity));
		}
		finally
		{
			// In the finally block, the connection is closed and the object destroyed even when an
			// assertion fails, so no later test finds them still open.
			databaseManager.DataService.CloseConnection();
			Object.Destroy(databaseManager.gameObject);
		}
	}

	[Fact]
	public void Game_SavedAndLoaded_KeepsEmployeesAndTheirTasks()
	{
		Game game = NewFullGame();
		Employee expert = game.Shop.GetEmployeeListByType(EmployeeType.EXPERT).Single();
		InventoryItem item = game.Shop.Inventory.First();
		// Ties the expert's Id to an item's task, which the loaded copy has to resolve back to the
		// same item.
		item.AddTask(new InventoryItemTask(item.Id, expert.Id, InventoryItemTaskType.ESTIMATE, 1, 0));

		// Only the copy read back from JSON is checked, so each assertion below covers something
		// that survives the round trip.
		Game loaded = JsonUtility.FromJson<Game>(game.ToJson());

		Assert.Equal(3, loaded.Shop.Employees.Count);
		Assert.Equal(item.Id, loaded.Shop.GetInventoryItemTaskedByEmployee(expert.Id).Id);
		// The level-2 clerk's charisma bonus of 2 and the level-1 expert's charge must still be
		// there after loading.
		Assert.Equal(2, loaded.Shop.GetPlayerSkillBonus(PlayerSkill.CHARISMA));
		Assert.True(ConditionMethods.IsValid(Condition.CHARGE_EXPERT, "1", loaded));
	}

	#endregion
}
