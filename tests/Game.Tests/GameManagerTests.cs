/*
 * Checks GameManager across whole games: starting, playing days in order, saving, continuing,
 * ending and keeping lifetime statistics. The constructor makes src the working directory and a
 * temp folder the persistent data path for the database and saves. It destroys any GameManager and
 * DatabaseManager left over and seeds the random generator with 7. After that, and after
 * RelaunchGameManager, the tests read GameManager.Instance again and expect it to be a manager
 * that has just woken up. A day is StartNewDay, OpenShop, ShowEndDay and CompleteEndDay in that
 * order, as PlayDay runs them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// GameManager and LevelManager: a game started, stepped day by day, saved, continued and ended through
// GameManager, with the lifetime statistics it keeps beside the game.
[Collection("Engine")]
public class GameManagerTests : IDisposable
{
	private readonly string folder = Path.Combine(Path.GetTempPath(), "GameManagerTests-" + Guid.NewGuid().ToString("N"));
	private readonly string previousDirectory = Directory.GetCurrentDirectory();
	private readonly string previousPersistentPath = Application.persistentDataPath;

	private static string Src([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src"));

	private static Game Game => GameManager.Instance.Game;

	/// <summary>
	/// The slot 1 save, the file SaveService.LoadGame(1) reads.
	/// </summary>
	private string SavePath => Path.Combine(folder, "savegame1.dat");

	// src is the project root; the database (release path) and the saves go to a folder of this test; the managers
	// left by another test are dropped so that each one awakes here
	public GameManagerTests()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(Src());
		Application.persistentDataPath = folder;
		DropManagers();
		// A fixed seed keeps starting items, customers and encounters the same on every run.
		Random.InitState(7);
	}

	public void Dispose()
	{
		// Closed before the folder holding the persistent database is deleted.
		DatabaseManager.Instance.DataService.CloseConnection();
		DropManagers();
		Application.persistentDataPath = previousPersistentPath;
		Directory.SetCurrentDirectory(previousDirectory);
		Directory.Delete(folder, true);
	}

	private static void DropManagers()
	{
		// Cast to MonoBehaviour so both manager types can be destroyed in one loop.
		foreach (MonoBehaviour manager in Object.FindObjectsOfType<GameManager>().Cast<MonoBehaviour>().Concat(Object.FindObjectsOfType<DatabaseManager>()))
		{
			Object.Destroy(manager.gameObject);
		}
	}

	// A new manager, as when the game is launched again: it reads the lifetime statistics saved so far
	private static void RelaunchGameManager()
	{
		// Only destroys the manager; the next call to GameManager.Instance stands for the
		// relaunch.
		Object.Destroy(GameManager.Instance.gameObject);
	}

	/// <summary>
	/// The first avatar in the order GetAllAvatar returns.
	/// </summary>
	private static Avatar FirstAvatar => DatabaseManager.Instance.DataService.GetAllAvatar().First();

	private static void NewGame(string nickname = "Ada")
	{
		GameManager.Instance.StartNewGame(nickname, FirstAvatar, DifficultyLevel.NORMAL);
	}

	// One day as the canvases run it
	private static void PlayDay()
	{
		GameManager.Instance.StartNewDay();
		GameManager.Instance.OpenShop();
		GameManager.Instance.ShowEndDay();
		GameManager.Instance.CompleteEndDay();
	}

	#region NEW GAME

	[Fact]
	public void StartNewGame_GivesTheStartingShop_CashItemsAndThePlayerOfTheAvatar()
	{
		Avatar avatar = FirstAvatar;

		GameManager.Instance.StartNewGame("Ada", avatar, DifficultyLevel.NORMAL);

		Assert.Equal(DifficultyLevel.NORMAL.GetStartingMoney(), Game.Cash);
		Assert.Equal(DatabaseManager.Instance.DataService.GetStartingShop().Id, Game.Shop.BaseShop.Id);
		Assert.Equal(DifficultyLevel.NORMAL.GetStartingNumberOfItems(), Game.Shop.Inventory.Count);
		// Three of the starting items are uncommon on NORMAL.
		Assert.Equal(3, Game.Shop.Inventory.Count(x => x.Item.BaseItem.Rarity == Rarity.UNCOMMON));
		Assert.Equal("Ada", Game.Player.Nickname);
		Assert.Equal(avatar.Id, Game.Player.AvatarId);
		Assert.Equal(avatar.Reputation, Game.Player.Reputation);
		Assert.Equal(avatar.Charisma, Game.Player.GetSkillValue(PlayerSkill.CHARISMA));
		Assert.Equal(avatar.Competence, Game.Player.GetSkillValue(PlayerSkill.COMPETENCE));
		Assert.Equal(avatar.Insight, Game.Player.GetSkillValue(PlayerSkill.INSIGHT));
		Assert.Equal(avatar.Luck, Game.Player.GetSkillValue(PlayerSkill.LUCK));
		// Day 0 until the first StartNewDay.
		Assert.Equal(0, Game.Day);
		Assert.Equal(EndGameType.NONE, Game.GameEnding);
	}

	[Fact]
	public void StartNewGame_AsIDKFA_GivesTheCheatCashShopAndSkills()
	{
		Avatar avatar = FirstAvatar;

		// This nickname switches the start to the cheat values checked below.
		NewGame("idkfa");

		Assert.Equal(500000000, Game.Cash);
		Assert.Equal(7, Game.Shop.BaseShop.Id);
		// Reputation goes up by 100 but never above the maximum.
		Assert.Equal(Math.Min(ReputationLevelMethods.MAXIMUM_REPUTATION_POINTS, avatar.Reputation + 100), Game.Player.Reputation);
		foreach (PlayerSkill skill in new[] { PlayerSkill.CHARISMA, PlayerSkill.COMPETENCE, PlayerSkill.INSIGHT, PlayerSkill.LUCK })
		{
			Assert.True(Game.Player.GetSkillValue(skill) >= 7);
		}
	}

	#endregion

	#region DAYS

	[Fact]
	public void AWeekOfDays_FillsNewspaperAndQueue_AndPaysTheWeeklyCostsOnDaySeven()
	{
		NewGame();

		for (int day = 1; day <= 7; day++)
		{
			GameManager.Instance.StartNewDay();
			Assert.Equal(day, Game.Day);
			Assert.NotNull(Game.EmployeesForNewspaper);
			Assert.NotEmpty(Game.ArticlesForNewspaper);
			Assert.NotNull(Game.AuctionsForNewspaper);

			GameManager.Instance.OpenShop();
			Assert.NotEmpty(Game.Customers);
			if (day == 1)
			{
				// the first day has as many customers as the shop's slots (and maybe an encounter)
				Assert.InRange(Game.Customers.Count(x => x.Type != CustomerType.ENCOUNTER), Game.Shop.BaseShop.CustomerSlots, Game.Shop.BaseShop.CustomerSlots);
			}

			long cash = Game.Cash;
			GameManager.Instance.ShowEndDay();
			// Weekly costs are taken only on day 7, during ShowEndDay: with 1000 in cash and a
			// weekly cost of 300, 700 is left.
			Assert.Equal(day == 7 ? cash - Game.Shop.GetTotalWeeklyCost(0f) : cash, Game.Cash);

			GameManager.Instance.CompleteEndDay();
			Assert.Equal(EndGameType.NONE, Game.GameEnding);
		}
		// By then both the save and its backup exist.
		Assert.True(File.Exists(SavePath));
		Assert.True(File.Exists(Path.Combine(folder, "savegame1.bak")));
	}

	[Fact]
	public void EachFrame_AddsToTheTimePlayed()
	{
		NewGame();
		float timePlayed = Game.TimePlayed;

		// Two frames, 0.5 and 0.25 seconds, add 0.75, compared to three decimals.
		Engine.Tick(0.5f);
		Engine.Tick(0.25f);

		Assert.Equal(timePlayed + 0.75f, Game.TimePlayed, 3);
	}

	#endregion

	#region CONTINUE

	[Fact]
	public void ASavedGame_ContinuesWhereItWasSaved()
	{
		NewGame();
		PlayDay();
		// Day 1 is completed and day 2 started; the save read back must already hold day 2 and
		// this cash.
		GameManager.Instance.StartNewDay();
		long cash = Game.Cash;
		int items = Game.Shop.Inventory.Count;

		Game loaded = SaveService.LoadGame(1);
		GameManager.Instance.LoadGame(loaded);

		Assert.Same(loaded, Game);
		Assert.Equal(2, Game.Day);
		Assert.Equal(cash, Game.Cash);
		Assert.Equal(items, Game.Shop.Inventory.Count);
		Assert.Equal("Ada", Game.Player.Nickname);
		GameManager.Instance.OpenShop();
		Assert.NotEmpty(Game.Customers);
	}

	[Fact]
	public void ACorruptSave_IsReplacedByTheBackup()
	{
		NewGame();
		PlayDay();
		// The main save is overwritten with text that is not a save.
		File.WriteAllText(SavePath, "{ not a savegame");

		Assert.Null(SaveService.LoadGame(1));
		// The backup is copied over the save and loaded; the save then loads again.
		Game backup = SaveService.CopySavegameBackupAndLoad(1);

		Assert.NotNull(backup);
		Assert.Equal(1, backup.Day);
		Assert.Equal(Game.Cash, backup.Cash);
		Assert.NotNull(SaveService.LoadGame(1));
	}

	#endregion

	#region END OF GAME

	[Fact]
	public void CompleteEndDay_WithABillionInCash_WinsByCash()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		// 1,000,000,000 is earned before the day completes.
		Game.EarnFromShop(1000000000);

		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.WIN_CASH, Game.GameEnding);
		Assert.Equal(1, SaveService.LoadLifetimeStats().NumberOfGamesWon);
		Assert.Equal(EndGameType.WIN_CASH, SaveService.LoadGame(1).GameEnding);
	}

	[Fact]
	public void CompleteEndDay_AtGrandmaster_WinsByLevel()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		// The shop with the most fame points, then the lowest skill is raised one point at a time
		// until the fame level reaches GRANDMASTER.
		Game.Shop.ChangeShop(DatabaseManager.Instance.DataService.GetAllBaseShop().OrderBy(x => x.FamePoints).Last());
		while (Game.FameLevel < FameLevel.GRANDMASTER)
		{
			PlayerSkill skill = new[] { PlayerSkill.CHARISMA, PlayerSkill.COMPETENCE, PlayerSkill.INSIGHT, PlayerSkill.LUCK }
					.OrderBy(x => Game.Player.GetSkillValue(x)).First();
			Game.Player.IncrementSkillByOne(skill);
		}

		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.WIN_LEVEL, Game.GameEnding);
	}

	[Fact]
	public void CompleteEndDay_OnDay1680_WinsByDays()
	{
		NewGame();
		// The private day counter is set to 1679, so StartNewDay makes it 1680.
		typeof(Game).GetField("day", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, 1679);
		GameManager.Instance.StartNewDay();

		GameManager.Instance.CompleteEndDay();

		Assert.Equal(1680, Game.Day);
		Assert.Equal(EndGameType.WIN_DAYS, Game.GameEnding);
	}

	[Fact]
	public void CompleteEndDay_WithoutCash_GivesAGraceDay_ThenLoses()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		// Every unit of cash is spent, leaving zero.
		Game.PayForShop(Game.Cash);

		GameManager.Instance.CompleteEndDay();
		Assert.Equal(EndGameType.NONE, Game.GameEnding);
		// The first day without cash only opens a grace period.
		Assert.True(Game.LoseGameGracePeriod);

		GameManager.Instance.StartNewDay();
		// The grace day's newspaper holds a single tip, with id -1.
		Assert.Equal(-1, Assert.Single(Game.DailyTipsForNewspaper).Id);
		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.LOSE_CASH, Game.GameEnding);
		Assert.Equal(1, SaveService.LoadLifetimeStats().NumberOfGamesLost);
	}

	// Quit at the end of the day and Continue: the director opens the saved game there and the day is completed again
	[Fact]
	public void AGameContinuedAtItsEndOfDay_CompletesThatDayOnce()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		Game.PayForShop(Game.Cash);
		GameManager.Instance.ShowEndDay();
		GameManager.Instance.CompleteEndDay();
		RelaunchGameManager();
		GameManager.Instance.LoadGame(SaveService.LoadGame(1));
		// Completing the same day again after a relaunch must not count a second day without cash.
		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.NONE, Game.GameEnding);
		Assert.True(Game.LoseGameGracePeriod);

		// A full day still without cash, then the same repeat; only now is the game lost, and
		// counted once.
		PlayDay();
		RelaunchGameManager();
		GameManager.Instance.LoadGame(SaveService.LoadGame(1));
		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.LOSE_CASH, Game.GameEnding);
		Assert.Equal(1, SaveService.LoadLifetimeStats().NumberOfGamesLost);
	}

	[Fact]
	public void CompleteEndDay_WithCashBackOnTheGraceDay_GoesOn()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		Game.PayForShop(Game.Cash);
		GameManager.Instance.CompleteEndDay();

		GameManager.Instance.StartNewDay();
		// Cash earned back on the grace day ends the grace period.
		Game.EarnFromShop(100);
		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.NONE, Game.GameEnding);
		Assert.False(Game.LoseGameGracePeriod);
	}

	[Fact]
	public void CompleteEndDay_InInfiniteMode_NeverEndsTheGame()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		Game.EarnFromShop(1000000000);
		GameManager.Instance.CompleteEndDay();
		GameManager.Instance.StartInfiniteMode();
		// The win from the billion in cash is cleared by hand before infinite play goes on.
		Game.SetGameEnding(EndGameType.NONE);

		GameManager.Instance.StartNewDay();
		Game.PayForShop(Game.Cash);
		GameManager.Instance.CompleteEndDay();
		GameManager.Instance.StartNewDay();
		GameManager.Instance.CompleteEndDay();

		Assert.Equal(EndGameType.NONE, Game.GameEnding);
		// Infinite mode is kept in the save.
		Assert.True(SaveService.LoadGame(1).InfiniteMode);
	}

	#endregion

	#region LIFETIME STATS

	[Fact]
	public void LifetimeStats_FollowTheHeldGame_AndSurviveASave()
	{
		NewGame();
		GameManager.Instance.StartNewDay();
		InventoryItem bought = Game.Shop.Inventory.First();
		// A purchase at 1234, before a relaunch; the one at 99 after it must add to the same
		// statistics.
		Game.Buy(new InventoryItem(bought.Item), 1234);
		GameManager.Instance.OpenShop();

		RelaunchGameManager();
		GameManager.Instance.LoadGame(SaveService.LoadGame(1));
		Game.Buy(new InventoryItem(bought.Item), 99);
		GameManager.Instance.ShowEndDay();
		RelaunchGameManager();
		// A second game; the statistics must count it alongside the first.
		NewGame("Bea");
		GameManager.Instance.StartNewDay();

		LifetimeStats stats = SaveService.LoadLifetimeStats();
		Assert.Equal(2, stats.NumberOfGamesStarted);
		Assert.Contains(bought.Item.BaseItem.Id, stats.UnlockedBaseItemList);
		// Two purchases across the relaunch, the higher price being 1234.
		Assert.Contains("ITEMS_BOUGHT - 2\n", stats.ToString());
		Assert.Contains("ITEMS_BOUGHT_MAX_PRICE - 1234\n", stats.ToString());
	}

	#endregion
}
