/*
 * Runs the localization and text-formatting tests against the real strings file and game data
 * under the src folder. Each test reads the English defaults first, then switches
 * OptionsService.LocalizationId or CurrencyId and asserts exact output strings, including the
 * colour tags wrapped around signed differences. xUnit builds a new instance for every test, so
 * the constructor points the working directory at src and the persistent data path at a fresh
 * temporary folder, and Dispose restores both. Both settings are process-wide, which is why the
 * class sits in the Engine collection, whose tests xUnit does not run in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Localization;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The text layer: LocalizationManager with its strings file in English and Italian, the language and
// currency it keeps in the options, and TextService's rules as the game's own objects use them.
[Collection("Engine")]
public class TextTests : IDisposable
{
	/// <summary>
	/// Language names as the manager reports them in Localization and as they are stored in
	/// OptionsService.LocalizationId.
	/// </summary>
	private const string ENGLISH = "English";
	private const string ITALIAN = "Italiano";
	/// <summary>
	/// Prefix of what GetTextByKey returns for a key with no entry, as in "[ERROR KEY nope]"; it
	/// has no closing bracket, so it matches whatever key follows.
	/// </summary>
	private const string ERROR_KEY = "[ERROR KEY";
	/// <summary>
	/// Colour tags around a difference: green when the change helps the player, red when it hurts.
	/// </summary>
	private const string GREEN = "<color=#28A046FF>";
	private const string RED = "<color=#CD2D2DFF>";

	/// <summary>
	/// The GUID keeps each instance's folder distinct, so an options file written by one test is
	/// never read by another.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "TextTests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Captured in field initializers, which run before the constructor changes these values, so
	/// Dispose can put them back.
	/// </summary>
	private readonly string previousDirectory = Directory.GetCurrentDirectory();
	private readonly string previousPersistentPath = Application.persistentDataPath;

	/// <summary>
	/// CallerFilePath gives this source file's path at compile time; from tests/Game.Tests, going
	/// up two levels and into src reaches the project root.
	/// </summary>
	private static string Src([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src"));

	/// <summary>
	/// Read on every use rather than cached, since the constructor destroys whatever manager
	/// objects already exist.
	/// </summary>
	private static LocalizationManager Manager => LocalizationManager.Instance;

	// src is the project root (the strings file is in its StreamingAssets); the options go to a folder of this test;
	// a manager left by another test is dropped so that each test reads the file itself
	public TextTests()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(Src());
		Application.persistentDataPath = folder;
		foreach (LocalizationManager manager in Object.FindObjectsOfType<LocalizationManager>())
		{
			Object.Destroy(manager.gameObject);
		}
	}

	public void Dispose()
	{
		Application.persistentDataPath = previousPersistentPath;
		Directory.SetCurrentDirectory(previousDirectory);
		// The delete is recursive because the options files, and the "other" subfolder one test
		// creates, live inside the folder.
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Base item 1 is the one whose text is "Teddy bear" / "Orsacchiotto"; the fixed ForcedPrice
	/// keeps any amount shown for it predictable.
	/// </summary>
	private static Item NewItem(ItemCondition condition)
	{
		BaseItem baseItem = new BaseItem { Id = 1, Price = 1000, Rarity = Rarity.COMMON, YearMin = 1900, YearMax = 1999, Category = ItemCategory.LEISURE };
		return new Item { BaseItem = baseItem, ItemCondition = condition, ProductionYear = 1999, ForcedPrice = 1000 };
	}

	#region LOCALIZATION

	[Fact]
	public void GetTextByKey_AnswersInTheChosenLanguage_AndNamesAMissingKey()
	{
		Assert.Equal("Epic", Rarity.EPIC.GetName());
		// The missing key is built from the item id, so id 9999 shows up as itemName9999 inside
		// the error text.
		Assert.Equal("[ERROR KEY itemName9999]", new BaseItem { Id = 9999 }.Name);

		// Setting the option alone is enough to switch the language; no call on the manager is
		// needed.
		OptionsService.LocalizationId = ITALIAN;

		Assert.Equal("Epico", Rarity.EPIC.GetName());
		Assert.Equal("Orsacchiotto", new BaseItem { Id = 1 }.Name);
		Assert.Equal("[ERROR KEY nope]", Manager.GetTextByKey("nope"));
	}

	[Fact]
	public void SetNextAndPrevLocalization_CycleTheLanguages_AndKeepTheChoiceInTheOptions()
	{
		// A fresh options file stores an empty id, which the manager reports as English.
		Assert.Equal("", OptionsService.LocalizationId);
		Assert.Equal(ENGLISH, Manager.Localization);

		Manager.SetNextLocalization();
		Assert.Equal(ITALIAN, OptionsService.LocalizationId);
		Assert.Equal(ITALIAN, Manager.Localization);

		// Next from Italian lands back on English, so the cycle has two languages, and Prev from
		// English wraps around to Italian.
		Manager.SetNextLocalization();
		Assert.Equal(ENGLISH, Manager.Localization);

		Manager.SetPrevLocalization();
		Assert.Equal(ITALIAN, Manager.Localization);
		Assert.Equal("venduto", Manager.GetTextByKey("sold"));

		// Another options file (another player) has its own language; back to this one, the choice is read back
		string otherFolder = Path.Combine(folder, "other");
		// This folder was never created and has no options, so the manager answers English; this
		// shows the language is read from the current persistentDataPath rather than kept in
		// memory.
		Application.persistentDataPath = otherFolder;
		Assert.Equal(ENGLISH, Manager.Localization);
		Application.persistentDataPath = folder;
		Assert.Equal(ITALIAN, Manager.Localization);
	}

	[Fact]
	public void GetLocalizedStringForCurrency_UsesTheChosenCurrency_AndTheGroupingOfTheLanguage()
	{
		// English groups thousands with commas and puts the minus sign before the currency symbol;
		// zero still shows the symbol.
		Assert.Equal("$1,234,567", Manager.GetLocalizedStringForCurrency(1234567));
		Assert.Equal("-$1,500", Manager.GetLocalizedStringForCurrency(-1500));
		Assert.Equal("$0", Manager.GetLocalizedStringForCurrency(0));

		// The currency is stored as an index into CURRENCY_LIST; IndexOf looks up the euro's
		// position instead of hard-coding it.
		OptionsService.CurrencyId = Array.IndexOf(TextService.CURRENCY_LIST, "€");
		OptionsService.LocalizationId = ITALIAN;

		Assert.Equal("€", TextService.GetCurrencyCharacter());
		// Italian groups thousands with dots, and numbers below 1000 get no separator.
		Assert.Equal("€1.234.567", Manager.GetLocalizedStringForCurrency(1234567));
		Assert.Equal("999", Manager.GetLocalizedStringForNumber(999));
		Assert.Equal("-12.000", Manager.GetLocalizedStringForNumber(-12000));
	}

	// The options' currency selector walks TextService.CURRENCY_LIST both ways; the amounts follow the choice
	[Fact]
	public void ChangeCurrencyButton_CyclesTheCurrenciesBothWays_AndTheAmountsFollow()
	{
		foreach (SoundManager old in Object.FindObjectsOfType<SoundManager>())
		{
			Object.Destroy(old.gameObject);
		}
		// A fresh SoundManager with its AudioSource is built, and SendMessage runs its Start at
		// once, before the options window is used.
		GameObject soundManager = new GameObject("SoundManager");
		soundManager.AddComponent<AudioSource>();
		soundManager.AddComponent<SoundManager>();
		soundManager.SendMessage("Start");
		GameObject currencySelector = new GameObject("CurrencySelector");
		TextMeshProUGUI label = currencySelector.AddComponent<TextMeshProUGUI>();
		OptionsWindow options = new GameObject("OptionsWindow").AddComponent<OptionsWindow>();
		// The selector field is private, so reflection assigns it; the label whose text the window
		// writes is the TextMeshProUGUI on that object.
		typeof(OptionsWindow).GetField("currencySelector", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(options, currencySelector);

		// From the default index 0, going back wraps to the last currency.
		options.ChangeCurrencyButton(false);
		Assert.Equal(TextService.CURRENCY_LIST.Length - 1, OptionsService.CurrencyId);
		Assert.Equal(TextService.CURRENCY_LIST.Last(), label.text);

		// Two steps forward from the last index go to 0 and then 1, so the euro sits at index 1;
		// with English still chosen, the grouping stays commas.
		options.ChangeCurrencyButton(true);
		options.ChangeCurrencyButton(true);
		Assert.Equal("€", label.text);
		Assert.Equal("€1,500", Manager.GetLocalizedStringForCurrency(1500));
		Object.Destroy(soundManager);
	}

	[Fact]
	public void EveryKeyBuiltFromAnEnumOrANumber_HasATextInBothLanguages()
	{
		// The loop leaves Italian chosen, which is why the titles asserted after it are Italian.
		foreach (string language in new[] { ENGLISH, ITALIAN })
		{
			OptionsService.LocalizationId = language;
			var texts = new List<string>();
			// Articles have ids 1 to 70; daily tips have ids 1 to 25 plus -1, whose title is
			// "Attenzione".
			texts.AddRange(Enumerable.Range(1, 70).SelectMany(id => new[] { new Article(id).Title, new Article(id).Description }));
			texts.AddRange(Enumerable.Range(1, 25).Append(-1).SelectMany(id => new[] { new ArticleDailyTip(id).Title, new ArticleDailyTip(id).Description }));
			texts.AddRange(Values<Rarity>().Select(x => x.GetName()));
			texts.AddRange(Values<FameLevel>().Select(x => x.GetName()));
			texts.AddRange(Values<ReputationLevel>().Select(x => x.GetName()));
			texts.AddRange(Values<PlayerSkill>().SelectMany(x => new[] { x.GetName(), x.GetDescription() }));
			texts.AddRange(Values<EmployeeType>().SelectMany(x => new[] { x.GetName(), x.GetDescription() }));
			texts.AddRange(Values<ItemCategory>().Select(x => x.GetName()));
			texts.AddRange(Values<ItemCondition>().Select(x => x.GetName()));
			texts.AddRange(Values<EncounterCharacter>().Select(x => x.GetName()));
			texts.AddRange(Values<GameStatType>().Select(x => x.GetName()));
			texts.AddRange(Values<AvailableReleaseType>().Select(x => x.GetMessage()));
			texts.AddRange(Values<District>().Select(x => x.GetDescription()));
			texts.AddRange(Values<CustomerSkill>().SelectMany(x => new[] { x.GetName(), x.GetDescription() }));
			texts.AddRange(Values<CustomerType>().Select(x => x.GetNameForBaloonLabel(EncounterCharacter.MICKEY)));
			texts.AddRange(Values<CustomerType>().Select(TextService.GetEndTradeWindowTitle));
			texts.AddRange(Values<InventoryItemTaskType>().Select(TextService.CompletedTaskTitle));
			texts.AddRange(Values<StampType>().Select(TextService.GetStampInfoDescription));
			// The arguments fill each text's placeholders; a result that still contains "{" means
			// a placeholder was left unfilled.
			texts.AddRange(Values<AuctionType>().SelectMany(x => new[] { TextService.GetAuctionAdTitle(x), TextService.GetAuctionDescription(x, 3, Rarity.RARE) }));
			// NONE is left out, as it is not a real ending to describe.
			texts.AddRange(Values<EndGameType>().Where(x => x != EndGameType.NONE).Select(x => TextService.GetEndGameDescription(x, 10)));

			Assert.DoesNotContain(texts, text => text.Contains(ERROR_KEY) || text.Contains("{"));
		}
		Assert.Equal("Consiglio n. 3", new ArticleDailyTip(3).Title);
		Assert.Equal("Attenzione", new ArticleDailyTip(-1).Title);
	}

	// The ids of the game-data rows (items, contexts, personalities, shops, encounter dialogues and choices, flavour texts)
	[Fact]
	public void EveryDataRowOfTheDatabaseFiles_HasATextInBothLanguages()
	{
		string db = Path.Combine("Assets", "Editor Default Resources", "db");
		// Paths are relative to src, the directory set in the constructor; the header row and
		// blank lines are dropped before each line is split into fields.
		List<string[]> Rows(string file) => CSVLoader.GetCSVFileLines(Path.Combine(db, file)).Skip(1)
			.Where(line => line.Trim().Length > 0).Select(CSVLoader.GetLineValues).ToList();
		var keys = new List<string>();
		keys.AddRange(Rows("BaseItem.csv").Select(x => "itemName" + x[0]));
		keys.AddRange(Rows("ItemContext.csv").Select(x => "itemContext" + x[0]));
		keys.AddRange(Rows("ItemPersonality.csv").Select(x => "itemPersonality" + x[0]));
		keys.AddRange(Rows("BaseShop.csv").Select(x => "shopName" + x[0]));
		// Column 2 holds an explicit text key; when it is empty, the key is built from the row id
		// in column 0.
		keys.AddRange(Rows("EncounterDialogue.csv").Select(x => x[2].Length > 0 ? x[2] : "encounterDialogue" + x[0]));
		keys.AddRange(Rows("EncounterChoice.csv").Select(x => x[2].Length > 0 ? x[2] : "encounterChoice" + x[0]));
		// Only flavour-text effects carry a text key, and it is in column 3.
		keys.AddRange(Rows("EncounterEffect.csv").Where(x => x[2] == Effect.FLAVOR_TEXT.ToString()).Select(x => x[3]));
		// Guards against an empty key list, which would let the DoesNotContain check below pass
		// without testing anything.
		Assert.Contains("encounterChoice1", keys);

		foreach (string language in new[] { ENGLISH, ITALIAN })
		{
			OptionsService.LocalizationId = language;
			Assert.DoesNotContain(keys, key => Manager.GetTextByKey(key).StartsWith(ERROR_KEY));
		}
	}

	/// <summary>
	/// Enumerates every declared value of the enum, so a newly added value is checked
	/// automatically.
	/// </summary>
	private static IEnumerable<T> Values<T>() where T : Enum => Enum.GetValues(typeof(T)).Cast<T>();

	#endregion // LOCALIZATION

	#region FORMATTING

	// A better shop compared with the current one: gains in green, the higher weekly cost in red, no change plain
	[Fact]
	public void GetFullDescription_OfAShopComparedWithAnother_ColoursEachDifferenceByWhetherItHelps()
	{
		BaseShop current = new BaseShop { FamePoints = 2, InventorySlots = 12, EmployeeSlots = 2, CustomerSlots = 5, District = District.SUBURB, WeeklyCost = 200 };
		BaseShop next = new BaseShop { FamePoints = 4, InventorySlots = 10, EmployeeSlots = 2, CustomerSlots = 6, District = District.INDUSTRIAL, WeeklyCost = 400 };

		string[] lines = next.GetFullDescription(current).Split('\n');

		Assert.Equal(District.INDUSTRIAL.GetDescription(), lines[0]);
		Assert.Equal("Fame points: 4 (" + GREEN + "+2</color>)", lines[2]);
		Assert.Equal("Inventory slots: 10 (" + RED + "-2</color>)", lines[3]);
		Assert.Equal("Employee slots: 2 (0)", lines[4]);
		Assert.Equal("Weekly cost:", lines[7]);
		// A higher weekly cost is red even though the number went up, because paying more hurts
		// the player.
		Assert.Equal("$400 (" + RED + "+$200</color>)", lines[8]);
		// Without a shop to compare against, no bracketed difference is added.
		Assert.Equal("Fame points: 4", next.GetFullDescription().Split('\n')[2]);
	}

	[Fact]
	public void ColoredValue_PutsTheSign_AndTurnsGreenWhenTheChangeIsGoodForThePlayer()
	{
		// The long overload with true formats the amount as money and always shows the sign.
		Assert.Equal(GREEN + "+$1,500</color>", 1500L.ColoredValue(true));
		Assert.Equal(RED + "-$1,500</color>", (-1500L).ColoredValue(true));
		// With these flags false, the number has no currency symbol and a drop of 3 counts as
		// good, so it is green.
		Assert.Equal(GREEN + "-3</color>", (-3).ColoredValue(false, false, false));
		// The last line of the fake-item sale window shows the reputation lost, in red.
		Assert.Equal("<b>Reputation</b>: " + RED + "-15</color>", TextService.GetAuctionSellFakeItemWindowDescription(-15).Split('\n').Last());
	}

	// The localized texts carry {placeholders}: the item's description fills its name, year, context and personality
	[Fact]
	public void ItemDescription_FillsThePlaceholdersOfItsTexts()
	{
		Item item = NewItem(ItemCondition.GOOD);
		item.Context = new ItemContext { Id = 1 };
		item.Personality = new ItemPersonality { Id = 1 };

		// Context 1 fills in the attic and personality 1 fills in the teacher; the year comes from
		// ProductionYear.
		Assert.Equal("Teddy bear, made in 1999. It was found in an attic. It once belonged to a teacher.", item.Description);

		OptionsService.LocalizationId = ITALIAN;
		Assert.Equal("Orsacchiotto, prodotto nel 1999. Questo oggetto è stato trovato in una soffitta. Un tempo apparteneva a un insegnante.", item.Description);
	}

	#endregion // FORMATTING

	#region DESCRIPTIONS

	// The restorer's task runs its days in the shop; its report names the employee, the item and its new condition
	[Fact]
	public void CompletedTaskDescription_OfAFinishedRestoreTask_ReportsTheRestoredItem()
	{
		Shop shop = new Shop(new BaseShop { Id = 1, InventorySlots = 5, EmployeeSlots = 2, CustomerSlots = 5, District = District.SUBURB });
		Employee restorer = new Employee { Type = EmployeeType.RESTORER, Level = 1, Generality = new Generality { Name = "Ada", Surname = "Byron" } };
		shop.AddEmployee(restorer);
		InventoryItem inventoryItem = new InventoryItem(NewItem(ItemCondition.BAD));
		shop.AddInventoryItem(inventoryItem);
		inventoryItem.AddTask(inventoryItem.CreateEmployeeTask(restorer));

		List<InventoryItemTask> completed = new List<InventoryItemTask>();
		// Each pass is one day; the loop stops at the first completed task or after 10 days, and
		// Assert.Single then fails if none or several finished.
		for (int day = 0; day < 10 && completed.Count == 0; day++)
		{
			completed = shop.ConsumeAndResolveTasks(new GameStats(), 5);
		}
		InventoryItemTask task = Assert.Single(completed);

		Assert.Equal("Restoration completed", TextService.CompletedTaskTitle(task.Type));
		// The condition is read after the restoration, so the text must name the new condition,
		// whatever it turned out to be.
		Assert.Equal("The restorer restored Teddy bear: its condition is now " + inventoryItem.Item.ItemCondition.GetName() + ".",
			TextService.CompletedTaskDescription(task, shop.GetEmployee(task.EmployeeId), shop.GetInventoryItem(task.InventoryItemId)));
	}

	// A returned pawn has no employee and has left the inventory: its report shows the money paid back
	[Fact]
	public void CompletedTaskDescription_OfAReturnedPawn_ShowsTheMoneyWithoutEmployeeOrItem()
	{
		// A pawn return has no employee and its item has already left the inventory, so both are
		// passed as null; 1100 is the amount shown as $1,100.
		InventoryItemTask task = new InventoryItemTask("item", null, InventoryItemTaskType.PAWN_RETURN, 0, 1100);

		Assert.Equal("The customer came back for the pawned item and paid you $1,100.", TextService.CompletedTaskDescription(task, null, null));
	}

	[Fact]
	public void GetAuctionAdDescription_AddsTheFameLevelNeeded_OnlyWhenThePlayerLacksIt()
	{
		AuctionEvent auctionEvent = new AuctionEvent { AuctionType = AuctionType.SELL, ItemsNumber = 1 };
		FameLevel needed = auctionEvent.AuctionType.GetFameLevelNeededByAuctionType();
		Rarity rarity = auctionEvent.AuctionType.GetMinimumItemRarity();

		// MASTER is enough for a SELL auction and NOVICE is not; the required level shows as
		// "Beginner".
		string enough = TextService.GetAuctionAdDescription(auctionEvent, auctionEvent.AuctionType.IsFameLevelEnoughForAuction(FameLevel.MASTER), needed, rarity);
		string notEnough = TextService.GetAuctionAdDescription(auctionEvent, auctionEvent.AuctionType.IsFameLevelEnoughForAuction(FameLevel.NOVICE), needed, rarity);

		Assert.Equal(TextService.GetAuctionDescription(AuctionType.SELL, 1, rarity), enough);
		// When the level is lacking, the requirement is appended in red after a blank line.
		Assert.Equal(enough + "\n\n" + RED + "Fame level needed: Beginner</color>", notEnough);
		Assert.Contains(TextService.ColoredText(rarity.GetTextColor(), "Rare"), enough);
	}

	[Fact]
	public void QuickEstimateSuccessDescription_ShowsTheChangeOfEstimate_AndWarnsOfAFake()
	{
		// An estimate of 800 against 1000 shows -$200 in red, and 1200 shows +$200 in green; the
		// fake flag adds a red warning at the end.
		string lower = TextService.QuickEstimateSuccessDescription(800, 1000, false);
		string fake = TextService.QuickEstimateSuccessDescription(1200, 1000, true);

		Assert.Equal("The expert takes a quick look: the item is worth about $800 (" + RED + "-$200</color>).", lower);
		Assert.StartsWith("The expert takes a quick look: the item is worth about $1,200 (" + GREEN + "+$200</color>).", fake);
		Assert.EndsWith(RED + "It's a fake!</color>", fake);
	}

	[Fact]
	public void DaysLeft_SaysDayForOne_AndDaysOtherwise()
	{
		Assert.Equal("1 day left", TextService.DaysLeft(1));
		Assert.Equal("3 days left", TextService.DaysLeft(3));
	}

	#endregion // DESCRIPTIONS
}
