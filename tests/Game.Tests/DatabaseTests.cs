/*
 * Checks how DatabaseManager builds or loads the database and that the shipped data holds what the
 * game reads. Each test gets its own project folder with the CSV files and template copied from
 * src; it becomes the working directory, with persistent data under it. NewDatabaseManager
 * replaces any manager with a new inactive one, sets its private isGenerateDatabase flag, then
 * activates it so its wake-up code generates or loads. Application.isEditor picks the path:
 * generation tests set it to true and Dispose sets it back to false. Results are compared through
 * MD5 hashes of whole files and row counts read straight from SQLite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// DatabaseManager and the game data: the database generated from the CSV files by the editor path, the
// shipped one loaded back by the release path (with its hash check), and what the game needs from the data.
[Collection("Engine")]
public class DatabaseTests : IDisposable
{
	/// <summary>
	/// Each name is both a CSV file in the db folder and a table of the generated database.
	/// </summary>
	private static readonly string[] TABLES = { "Generality", "BaseItem", "ItemContext", "ItemPersonality", "BaseShop", "Avatar",
		"Encounter", "EncounterCondition", "EncounterDialogue", "EncounterChoice", "EncounterEffect" };

	private readonly string folder = Path.Combine(Path.GetTempPath(), "DatabaseTests-" + Guid.NewGuid().ToString("N"));
	private readonly string previousDirectory = Directory.GetCurrentDirectory();
	private readonly string previousPersistentPath = Application.persistentDataPath;
	private GameObject manager;

	private static string Src([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src"));

	/// <summary>
	/// The committed database in src, the reference every generated or copied file must match byte
	/// for byte.
	/// </summary>
	private static string ShippedDb => Path.Combine(Src(), "Assets", "StreamingAssets", "dealersLife2.db");

	private string DbFolder => Path.Combine(folder, "Assets", "Editor Default Resources", "db");

	private string StreamingDb => Path.Combine(folder, "Assets", "StreamingAssets", "dealersLife2.db");

	private string PersistentDb => Path.Combine(folder, "persistent", "dealersLife2.db");

	// A project folder of its own (the working directory, as Unity's project root): the CSV files and template of src
	public DatabaseTests()
	{
		Directory.CreateDirectory(DbFolder);
		foreach (string file in Directory.GetFiles(Path.Combine(Src(), "Assets", "Editor Default Resources", "db")))
		{
			File.Copy(file, Path.Combine(DbFolder, Path.GetFileName(file)));
		}
		Directory.CreateDirectory(Path.GetDirectoryName(StreamingDb));
		Directory.CreateDirectory(Path.GetDirectoryName(PersistentDb));
		Directory.SetCurrentDirectory(folder);
		// Persistent data is the persistent subfolder, where the release path copies the database.
		Application.persistentDataPath = Path.GetDirectoryName(PersistentDb);
	}

	public void Dispose()
	{
		// False when no manager was created or it was already destroyed, since a destroyed engine
		// object tests false.
		if (manager)
		{
			manager.GetComponent<DatabaseManager>().DataService.CloseConnection();
			Object.Destroy(manager);
		}
		// Reset every time, because generation tests leave it true and later tests expect a
		// release run.
		Application.isEditor = false;
		Application.persistentDataPath = previousPersistentPath;
		Directory.SetCurrentDirectory(previousDirectory);
		Directory.Delete(folder, true);
	}

	// As the boot scene holds it: the manager with its inspector flag set before it awakes
	private DataService NewDatabaseManager(bool isGenerateDatabase)
	{
		// The old manager is removed so that DatabaseManager.Instance becomes the one made here,
		// as asserted below.
		DatabaseManager previous = Object.FindObjectOfType<DatabaseManager>();
		if (previous)
		{
			Object.Destroy(previous.gameObject);
		}
		manager = new GameObject("DatabaseManager");
		manager.SetActive(false);
		DatabaseManager databaseManager = manager.AddComponent<DatabaseManager>();
		// A private field, set before activation so the wake-up code reads it.
		typeof(DatabaseManager).GetField("isGenerateDatabase", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(databaseManager, isGenerateDatabase);
		manager.SetActive(true);
		Assert.Same(databaseManager, DatabaseManager.Instance);
		return databaseManager.DataService;
	}

	// A release build: the shipped database in StreamingAssets
	private DataService Release()
	{
		// A release starts with the shipped file in StreamingAssets and the generate flag off.
		File.Copy(ShippedDb, StreamingDb);
		return NewDatabaseManager(false);
	}

	private static string Md5(string path)
	{
		using (MD5 md5 = MD5.Create())
		{
			// A hex digest of the whole file, so equal results mean identical bytes.
			return Convert.ToHexString(md5.ComputeHash(File.ReadAllBytes(path)));
		}
	}

	private static int CountRows(string dbPath, string table)
	{
		// Opened read-only, so counting rows never changes a file that is hashed afterwards.
		SQLite.SQLiteConnection connection = new SQLite.SQLiteConnection(dbPath, SQLite.SQLiteOpenFlags.ReadOnly);
		try
		{
			// Double quotes make the table name an SQL identifier.
			return connection.ExecuteScalar<int>("select count(*) from \"" + table + "\"");
		}
		finally
		{
			connection.Close();
		}
	}

	#region GENERATION AND LOADING

	// Saved as most editors do, each file ending with a newline
	[Fact]
	public void InTheEditor_TheCsvFilesGenerateTheShippedDatabase()
	{
		Application.isEditor = true;
		foreach (string table in TABLES)
		{
			// A trailing newline on every CSV file; generation must still produce the shipped
			// database exactly.
			File.AppendAllText(Path.Combine(DbFolder, table + ".csv"), "\n");
		}
		DataService dataService = NewDatabaseManager(true);

		foreach (string table in TABLES)
		{
			// Data rows are the lines after trimming the trailing whitespace, minus the header: a
			// header, 12 rows and a final newline give 12.
			int csvRows = File.ReadAllText(Path.Combine(DbFolder, table + ".csv")).TrimEnd().Split('\n').Length - 1;
			Assert.True(csvRows > 0, table);
			Assert.Equal(csvRows, CountRows(StreamingDb, table));
		}
		// The generated file must be byte-identical to the committed one.
		Assert.Equal(Md5(ShippedDb), Md5(StreamingDb));
		// While generating, an open-ended year range keeps its placeholder year
		Assert.Equal(CSVLoader.MAX_YEAR_USE_CURRENT_YEAR, dataService.FindBaseItem(1).YearMax);
		Assert.Equal(1, dataService.GetStartingShop().Id);
	}

	[Fact]
	public void InTheEditor_ACsvFileThatDoesNotParse_LeavesStreamingAssetsAlone()
	{
		Application.isEditor = true;
		// An extra line that fails to parse, added to the last table.
		File.AppendAllText(Path.Combine(DbFolder, "EncounterEffect.csv"), "\nfirst,,,,");

		NewDatabaseManager(true);

		// Nothing is written to StreamingAssets when parsing fails.
		Assert.False(File.Exists(StreamingDb));
	}

	[Fact]
	public void InARelease_TheShippedDatabaseIsCopiedAndLoaded()
	{
		DataService dataService = Release();

		Assert.Equal(Md5(ShippedDb), Md5(PersistentDb));
		Assert.Equal(1, dataService.GetStartingShop().Id);
		// Outside the generation an open-ended year range ends this year
		Assert.Equal(DateTime.Now.Year, dataService.FindBaseItem(1).YearMax);
		// Avatars come back in this order, not sorted by id, and FirstAvatar in other tests relies
		// on it.
		Assert.Equal(new[] { 2, 1, 3, 4 }, dataService.GetAllAvatar().Select(x => x.Id));
		Generality generality = dataService.FindRandomGenerality(Gender.F);
		Assert.Contains(generality.Name, new[] { "Anna", "Mary", "Giulia", "Emma" });
	}

	[Fact]
	public void InARelease_AStaleDatabaseFailsTheHashCheckAndIsReplaced_EvenWithTheGenerateFlag()
	{
		// A stale copy already in persistent data, whose hash differs from the shipped file.
		File.Copy(Path.Combine(DbFolder, "template.db"), PersistentDb);
		File.Copy(ShippedDb, StreamingDb);

		// isEditor is false here, so the release path runs although the flag asks for generation.
		DataService dataService = NewDatabaseManager(true);

		Assert.Equal(Md5(ShippedDb), Md5(PersistentDb));
		// StreamingAssets is only read, never rewritten.
		Assert.Equal(Md5(ShippedDb), Md5(StreamingDb));
		Assert.Equal(7, dataService.GetAllBaseShop().Count);
	}

	#endregion

	#region WHAT THE GAME NEEDS FROM THE DATA

	[Fact]
	public void TheEncounters_CoverEveryTypeRarityConditionAndEffect_AndTheirDialoguesHoldTogether()
	{
		List<Encounter> encounters = Release().GetAllEncounter();

		foreach (EncounterType type in Enum.GetValues(typeof(EncounterType)))
		{
			// Every encounter type must have a common, an uncommon and a rare encounter.
			foreach (Rarity rarity in new[] { Rarity.COMMON, Rarity.UNCOMMON, Rarity.RARE })
			{
				Assert.Contains(encounters, x => x.Type == type && x.Rarity == rarity);
			}
		}
		// Exactly one encounter has priority.
		Assert.Single(encounters, x => x.HasPriority);
		// A neutral common encounter without conditions: a standard encounter can always be found
		Assert.Contains(encounters, x => x.Type == EncounterType.NEUTRAL && x.Rarity == Rarity.COMMON && x.ConditionList.Count == 0);

		List<EncounterChoice> choices = encounters.SelectMany(x => x.DialogueList).SelectMany(x => x.ChoiceList).ToList();
		// Condition keys come from both encounter conditions and choices, and together they must
		// cover every Condition value.
		HashSet<Condition> conditions = new HashSet<Condition>(encounters.SelectMany(x => x.ConditionList).Select(x => x.Key).Concat(choices.Select(x => x.ConditionKey)));
		Assert.Equal(Enum.GetValues(typeof(Condition)).Cast<Condition>().OrderBy(x => x), conditions.OrderBy(x => x));
		// Every Effect value must appear on at least one choice.
		HashSet<Effect> effects = new HashSet<Effect>(choices.SelectMany(x => x.EffectList).Select(x => x.Key));
		Assert.Equal(Enum.GetValues(typeof(Effect)).Cast<Effect>().OrderBy(x => x), effects.OrderBy(x => x));

		foreach (Encounter encounter in encounters)
		{
			foreach (EncounterDialogue dialogue in encounter.DialogueList)
			{
				// Always a way on, whatever the game's state; each choice leads to a dialogue of its encounter or ends it with effects
				Assert.Contains(dialogue.ChoiceList, x => x.ConditionKey == Condition.NONE);
				// A final choice needs at least one effect; any other choice must name a dialogue
				// GetDialogue finds in the same encounter.
				Assert.All(dialogue.ChoiceList, x => Assert.True(x.IsFinal ? x.EffectList.Count > 0 : encounter.GetDialogue(x.NextEncounterDialogueId) != null));
			}
		}
	}

	[Fact]
	public void EveryBaseItem_FindsAContextAndAPersonalityOfEachSpecialFeatureRarity()
	{
		DataService dataService = Release();

		foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
		{
			Assert.NotEmpty(dataService.FindAllBaseItemByRarity(rarity));
			Assert.NotEmpty(dataService.FindAllItemContextByRarity(rarity));
			Assert.NotEmpty(dataService.FindAllItemPersonalityByRarity(rarity));
		}
		foreach (BaseItem baseItem in dataService.FindAllBaseItem())
		{
			// The year range is inclusive: 1900 to 1909 spans 10 years, and the span must be at
			// least NUMBER_OF_YEAR_SLOTS.
			Assert.True(baseItem.YearMax - baseItem.YearMin + 1 >= ItemGeneratorService.NUMBER_OF_YEAR_SLOTS);
			// The rarities RarityGeneratorService.GenerateSpecialFeatureRarity draws (MYTHIC becomes LEGENDARY)
			foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)).Cast<Rarity>().Where(x => x != Rarity.MYTHIC))
			{
				Assert.NotNull(dataService.FindRandomContextOfRarity(rarity, baseItem.YearMin, baseItem.YearMax));
				// Personalities are found from the first year only, contexts from the whole range.
				Assert.NotNull(dataService.FindRandomPersonalityOfRarity(rarity, baseItem.YearMin));
			}
		}
	}

	[Fact]
	public void TheShops_RiseFromTheStartingOneThroughTheFourDistricts()
	{
		DataService dataService = Release();

		BaseShop shop = dataService.GetStartingShop();
		List<BaseShop> shops = new List<BaseShop> { shop };
		// Walks the chain from the starting shop until FindNextBaseShop returns null.
		while ((shop = dataService.FindNextBaseShop(shop)) != null)
		{
			BaseShop previous = shops.Last();
			// Fame, inventory, customers, rent and weekly cost rise strictly; employee slots and
			// district, by enum order, may stay level.
			Assert.True(shop.FamePoints > previous.FamePoints && shop.InventorySlots > previous.InventorySlots && shop.CustomerSlots > previous.CustomerSlots);
			Assert.True(shop.EmployeeSlots >= previous.EmployeeSlots && shop.RentCost > previous.RentCost && shop.WeeklyCost > previous.WeeklyCost);
			Assert.True(shop.District >= previous.District);
			shops.Add(shop);
		}
		Assert.Equal(7, shops.Count);
		// Distinct keeps first-appearance order, so the districts must appear in enum order and
		// none may be skipped.
		Assert.Equal(Enum.GetValues(typeof(District)).Cast<District>(), shops.Select(x => x.District).Distinct());
	}

	#endregion
}
