using UnityEngine;

/*
 *  Holds the game in play across the scenes: starts, loads and saves it, steps its days and checks its ending
 * 
 */

public class GameManager : MonoSingleton<GameManager>
{
    // CONSTANTS

    private const int SAVEGAME_INDEX = 1;
    private const long WIN_CASH = 1000000000; // same values shown by EndGameCanvas
    private const int WIN_DAYS = 1680;

    // FIELDS

    private Game game; // game in play
    private LifetimeStats lifetimeStats; // statistics of every game played

    // PROPERTIES

    public Game Game => game;

    // METHODS: LIFECYCLE

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        lifetimeStats = SaveService.LoadLifetimeStats() ?? SaveService.CopyLifetimeStatsBackupAndLoad() ?? new LifetimeStats();
    }

    private void Update()
    {
        game?.IncrementTimePlayed(Time.deltaTime);
    }

    // METHODS: GAME

    /// <summary>
    /// Create a new game from the character creation choices
    /// </summary>
    public void StartNewGame(string nickname, Avatar avatar, DifficultyLevel difficulty)
    {
        Player player = new Player(nickname, avatar.Charisma, avatar.Competence, avatar.Insight, avatar.Luck, avatar.Reputation, avatar.Id);
        Shop shop = new Shop(DatabaseManager.Instance.DataService.GetStartingShop());
        Game newGame = new Game(player, shop, difficulty);

        foreach (Item item in ItemGeneratorService.GenerateStartingItems(difficulty))
        {
            newGame.Shop.AddInventoryItem(new InventoryItem(item));
        }

        lifetimeStats.GameStarted();
        LoadGame(newGame);
    }

    /// <summary>
    /// Hold the given game (new or loaded), its statistics counting in the lifetime ones
    /// </summary>
    public void LoadGame(Game loadedGame)
    {
        game = loadedGame;

        game.GameStats.OnIncreaseStats += lifetimeStats.Increase;
        game.GameStats.OnCheckAndIncrementMaximumValueStats += lifetimeStats.CheckAndIncrementMaximumValue;
        game.GameStats.OnItemPurchased += lifetimeStats.ItemPurchased;
        game.GameStats.OnItemSold += lifetimeStats.ItemSold;

        MusicManager.Instance.DistrictHasChanged(game.Shop.BaseShop.District);
    }

    public void StartNewDay()
    {
        game.StartNewDay();
        Save();
    }

    public void OpenShop()
    {
        game.OpenShop();
        Save();
    }

    public void ShowEndDay()
    {
        game.ShowEndDay();
        Save();
    }

    /// <summary>
    /// Close the day and check if the game is won or lost (once, never in infinite mode)
    /// </summary>
    public void CompleteEndDay()
    {
        game.CompleteEndDay();

        if (!game.InfiniteMode && game.GameEnding == EndGameType.NONE)
        {
            if (game.Cash >= WIN_CASH)
            {
                EndGame(EndGameType.WIN_CASH);
            }
            else if (game.FameLevel == FameLevel.GRANDMASTER)
            {
                EndGame(EndGameType.WIN_LEVEL);
            }
            else if (game.Day >= WIN_DAYS)
            {
                EndGame(EndGameType.WIN_DAYS);
            }
            else if (game.IsCashPositive)
            {
                game.EndLoseGameGracePeriod();
            }
            else if (game.LoseGameGracePeriod)
            {
                // no cash even after the grace day
                EndGame(EndGameType.LOSE_CASH);
            }
            else
            {
                // one more day to recover, announced by the newspaper
                game.StartLoseGameGracePeriod();
            }
        }

        // an ending is kept for Continue; a day that goes on is saved by the next StartNewDay
        if (game.GameEnding != EndGameType.NONE)
        {
            Save();
        }
    }

    public void StartInfiniteMode()
    {
        game.StartInfiniteMode();
    }

    private void EndGame(EndGameType endGameType)
    {
        game.SetGameEnding(endGameType);

        if (endGameType == EndGameType.LOSE_CASH)
        {
            lifetimeStats.GameLost();
        }
        else
        {
            lifetimeStats.GameWon();
        }
    }

    private void Save()
    {
        SaveService.SaveGame(game, SAVEGAME_INDEX, true);
        SaveService.SaveLifetimeStats(lifetimeStats, true);
    }
}
