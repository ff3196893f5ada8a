/*
 * Reads and writes the game's persistent files under Application.persistentDataPath: numbered
 * savegames, one lifetime stats file, their backups, plain-text exports and screenshots. On save,
 * data is turned into JSON through ToJson, transformed by a per-character XOR in EncryptDecrypt
 * and written with WritePersistentTextFile. Loading reads the file, applies the same XOR and
 * parses it with JsonUtility. A backup is a file copy of the main file made after a successful
 * save, and the restore methods copy it back over the main file. Most methods catch exceptions,
 * log them and return a fallback value, while cloud import, plain-text export and delete rethrow
 * them as UnityException.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class SaveService
{
    private const string SAVEGAME_FILENAME = "savegame";

    /// <summary>
    /// Example: index 2 gives savegame2.dat, or savegame2.bak for the backup.
    /// </summary>
    private static string GetSaveGameFilename(int index, bool isBackup = false)
    {
        return SAVEGAME_FILENAME + index + (isBackup ? BACKUP_EXTENSION : SAVE_EXTENSION);
    }

    /// <summary>
    /// Plain-text exports use .txt, e.g. savegame2.txt, and are written without the XOR step.
    /// </summary>
    private static string GetSaveGamePlainTextFilename(int index)
    {
        return SAVEGAME_FILENAME + index + PLAIN_TEXT_EXTENSION;
    }
    
    private const string SAVE_EXTENSION = ".dat";
    private const string BACKUP_EXTENSION = ".bak";
    private const string PLAIN_TEXT_EXTENSION = ".txt";

    private const string LIFETIMESTATS_FILENAME = "lifetimeStats";
    /// <summary>
    /// The stats file has no index: a single lifetimeStats.dat and lifetimeStats.bak serve all
    /// slots.
    /// </summary>
    private static string GetLifetimeStatsFilename(bool isBackup = false)
    {
        return LIFETIMESTATS_FILENAME + (isBackup ? BACKUP_EXTENSION : SAVE_EXTENSION);
    }
    private static string GetLifetimeStatsPlainTextFilename()
    {
        return LIFETIMESTATS_FILENAME + PLAIN_TEXT_EXTENSION;
    }

    private const string SCREENSHOT_FILENAME = "screenshot.png";

    public static string GetPersistentPath(string relativePath)
    {
        return Path.Combine(Application.persistentDataPath, relativePath);
    }

    public static string GetStreamingAssetsPath(string relativePath)
    {
        return Path.Combine(Application.streamingAssetsPath, relativePath);
    }

    /// <summary>
    /// This is a relative path, so paths from GetDbFilesPath resolve against the process working
    /// directory rather than persistentDataPath.
    /// </summary>
    private const string DB_FILES_PATH = "Assets/Editor Default Resources/db";

    public static string GetDbFilesPath(string relativePath)
    {
        return Path.Combine(DB_FILES_PATH, relativePath);
    }

    /// <summary>
    /// Serializes, XORs and writes slot index. The backup is refreshed only after the main write
    /// succeeds, so a failed save leaves the previous backup untouched. Returns true after a
    /// successful main write even if the backup copy then fails, since UpdateBackupSaveGame only
    /// logs its errors.
    /// </summary>
    public static bool SaveGame(Game game, int index, bool updateBackup)
    {
        try
        {
            // EncryptDecrypt returns null for an empty string, which WritePersistentTextFile then
            // rejects, so empty JSON yields false.
            string serializedData = EncryptDecrypt(game.ToJson());
            var success = WritePersistentTextFile(GetSaveGameFilename(index), serializedData);
            if (success)
            {
                Debug.Log("Game saved: " + GetPersistentPath(GetSaveGameFilename(index)));
                if (updateBackup)
                {
                    UpdateBackupSaveGame(index);
                }
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    
        Debug.LogError("Game NOT saved!");
        return false;
    }

    private static void UpdateBackupSaveGame(int index)
    {
        try
        {
            // If no backup exists, a one-character placeholder is written first. File.Copy with
            // overwrite set to true then replaces it with the main file.
            if (!BackupSavegameExists(index))
            {
                WritePersistentTextFile(GetSaveGameFilename(index, isBackup: true), "-");
                Debug.Log("Empty backup game created...");
            }

            File.Copy(GetPersistentPath(GetSaveGameFilename(index)), GetPersistentPath(GetSaveGameFilename(index, isBackup: true)), true);
            Debug.Log("Backup game saved: " + GetPersistentPath(GetSaveGameFilename(index, isBackup: true)));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        
    }

    /// <summary>
    /// Same flow as SaveGame, applied to the single lifetime stats file.
    /// </summary>
    public static bool SaveLifetimeStats(LifetimeStats lifetimeStats, bool updateBackup)
    {
        try
        {
            string serializedData = EncryptDecrypt(lifetimeStats.ToJson());
            var success = WritePersistentTextFile(GetLifetimeStatsFilename(), serializedData);
            if (success)
            {
                Debug.Log("LifetimeStats saved: " + GetPersistentPath(GetLifetimeStatsFilename()));
                if (updateBackup)
                {
                    UpdateBackupLifetimeStats();
                }
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    
        Debug.LogError("LifetimeStats NOT saved!");
        return false;
    }

    private static void UpdateBackupLifetimeStats()
    {
        try
        {
            if (!BackupLifetimeStatsExists())
            {
                WritePersistentTextFile(GetLifetimeStatsFilename(isBackup: true), "-");
                Debug.Log("Empty backup LifetimeStats created...");
            }

            File.Copy(GetPersistentPath(GetLifetimeStatsFilename()), GetPersistentPath(GetLifetimeStatsFilename(isBackup: true)), true);
            Debug.Log("Backup gameStats saved: " + GetPersistentPath(GetLifetimeStatsFilename(isBackup: true)));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        
    }

    /// <summary>
    /// The bytes are decoded with Encoding.Default and treated as plain JSON, not as
    /// XOR-transformed file content.
    /// </summary>
    public static Game SaveFromCloud(byte[] cloudData, int index)
    {
        if (cloudData == null || cloudData.Length == 0)
        {
            Debug.LogError("Bytes empty, SaveFromCloud should have not been called!");
            return null;
        }
        
        string json = Encoding.Default.GetString(cloudData);
        return SaveFromCloud(json, index);
    }

    /// <summary>
    /// Parses the JSON and writes it to slot index without touching the backup. The parsed game is
    /// returned even when that local save fails, while a parse failure is rethrown as
    /// UnityException.
    /// </summary>
    public static Game SaveFromCloud(string serializedJson, int index)
    {
        if (string.IsNullOrEmpty(serializedJson))
        {
            Debug.LogError("JSON empty, SaveFromCloud should have not been called!");
            return null;
        }

        try
        {
            var game = JsonUtility.FromJson<Game>(serializedJson);
            Debug.Log("Game saved by loading from cloud!");
            if (!SaveGame(game, index, false))
            {
                Debug.LogError("Game NOT saved locally from cloud!");
            }
            return game;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            throw new UnityException("Save from cloud error: " + e.Message);
        }
    }

    /// <summary>
    /// Returns null when the file is missing, unreadable, empty after the XOR step, or not valid
    /// JSON for Game.
    /// </summary>
    public static Game LoadGame(int index)
    {
        if (!SavegameExists(index))
        {
            Debug.LogError("Savegame" + index + " not present, Load should have not been called!");
            return null;
        }

        try
        {
            // ReadPersistentTextFile reverses the XOR by default, because applying the same XOR
            // twice restores the original characters.
            string serializedData = ReadPersistentTextFile(GetSaveGameFilename(index));
            if (string.IsNullOrEmpty(serializedData))
            {
                Debug.LogError("LoadGame serializedData is null!");
                return null;
            }

            Game game = JsonUtility.FromJson<Game>(serializedData);
            Debug.Log("Game loaded! " + GetPersistentPath(GetSaveGameFilename(index)));
            return game;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    /// <summary>
    /// Restores slot index by overwriting the main file with its backup, then loads it through
    /// LoadGame. The previous main file is gone even if the backup then fails to load.
    /// </summary>
    public static Game CopySavegameBackupAndLoad(int index)
    {
        try
        {
            if (!BackupSavegameExists(index))
            {
                Debug.LogError("Trying to copy backup and load game but backup" + index + " is empty");
                return null;
            }

            File.Copy(GetPersistentPath(GetSaveGameFilename(index, isBackup: true)), GetPersistentPath(GetSaveGameFilename(index)), true);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }

        return LoadGame(index);
    }

    /// <summary>
    /// Unlike LoadGame, a missing file or a parse exception yields a fresh LifetimeStats. Callers
    /// get null only when the read comes back null or empty.
    /// </summary>
    public static LifetimeStats LoadLifetimeStats()
    {
        if (!LifetimeStatsExists())
        {
            Debug.LogWarning("LifetimeStats not present, creating a new one...");
            return new LifetimeStats();
        }

        try
        {
            string serializedData = ReadPersistentTextFile(GetLifetimeStatsFilename());
            if (string.IsNullOrEmpty(serializedData))
            {
                Debug.LogError("LoadGameStats serializedData is null!");
                return null;
            }
            
            LifetimeStats lifetimeStats = JsonUtility.FromJson<LifetimeStats>(serializedData);

            Debug.Log("LifetimeStats loaded! " + GetPersistentPath(GetLifetimeStatsFilename()));
            return lifetimeStats;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return new LifetimeStats();
        }
    }

    /// <summary>
    /// Same restore flow as CopySavegameBackupAndLoad, for the stats file; a missing backup or a
    /// failed copy returns null.
    /// </summary>
    public static LifetimeStats CopyLifetimeStatsBackupAndLoad()
    {
        try
        {
            if (!BackupLifetimeStatsExists())
            {
                Debug.LogError("Trying to copy backup and load LifetimeStats but backup is empty");
                return null;
            }

            File.Copy(GetPersistentPath(GetLifetimeStatsFilename(isBackup: true)), GetPersistentPath(GetLifetimeStatsFilename()), true);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }

        return LoadLifetimeStats();
    }

    /// <summary>
    /// Returns null on any read error instead of throwing. With encrypted set to false, the text is
    /// returned as stored.
    /// </summary>
    private static string ReadPersistentTextFile(string filename, bool encrypted = true)
    {
        try
        {
            if (encrypted)
            {
                return EncryptDecrypt(File.ReadAllText(GetPersistentPath(filename)));
            }
            else
            {
                return File.ReadAllText(GetPersistentPath(filename));
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    /// <summary>
    /// Exports slot index and the lifetime stats as readable JSON in .txt files beside the
    /// originals. The stats export is skipped when no stats file exists, and a failed slot export
    /// does not stop the stats step.
    /// </summary>
    public static void ConvertSavegameInPlainText(int index)
    {
        try
        {
            if (!SavegameExists(index))
            {
                Debug.LogWarning("Savegame not present, ConvertSavegameInPlainText should have not been called!");
                return;
            }

            string serializedData = ReadPersistentTextFile(GetSaveGameFilename(index));
            bool success = WritePersistentTextFile(GetSaveGamePlainTextFilename(index), serializedData);
            if (success)
            {
                Debug.LogWarning("Game converted in plain text: " + GetPersistentPath(GetSaveGamePlainTextFilename(index)));
            }
            
            if (!LifetimeStatsExists())
            {
                Debug.LogWarning("LifetimeStats not present, can't be converted in plain text!");
                return;
            }
            serializedData = ReadPersistentTextFile(GetLifetimeStatsFilename());
            success = WritePersistentTextFile(GetLifetimeStatsPlainTextFilename(), serializedData);
            if (success)
            {
                Debug.LogWarning("LifetimeStats converted in plain text: " + GetPersistentPath(GetLifetimeStatsPlainTextFilename()));
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            throw new UnityException("LifetimeStats converted in plain text error: " + e.Message);
        }
    }

    /// <summary>
    /// Checks the persistent directory first, so a missing directory gives false.
    /// </summary>
    public static bool PersistentFileExists(string relativePath)
    {
        return Directory.Exists(GetPersistentPath("")) && File.Exists(GetPersistentPath(relativePath));
    }

    /// <summary>
    /// This check and the three below differ only in the file name, and each turns an exception
    /// into false.
    /// </summary>
    public static bool SavegameExists(int index)
    {
        try
        {
            return PersistentFileExists(GetSaveGameFilename(index));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }
    
    private static bool LifetimeStatsExists()
    {
        try
        {
            return PersistentFileExists(GetLifetimeStatsFilename());
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    private static bool BackupSavegameExists(int index)
    {
        try
        {
            return PersistentFileExists(GetSaveGameFilename(index, isBackup: true));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }
    
    private static bool BackupLifetimeStatsExists()
    {
        try
        {
            return PersistentFileExists(GetLifetimeStatsFilename(isBackup: true));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Deletes only the main .dat file; the slot's .bak backup is kept.
    /// </summary>
    public static void DeleteSavegame(int index)
    {
        if (!SavegameExists(index))
        {
            Debug.LogError("Savegame" + index + " not present, Delete should have not been called!");
            return;
        }

        try
        {
            File.Delete(GetPersistentPath(GetSaveGameFilename(index)));
            Debug.Log("Savegame" + GetPersistentPath(GetSaveGameFilename(index)  + " deleted!"));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            throw new UnityException("Error while deleting savegame" + index + ": " + e.Message);
        }
    }

    /// <summary>
    /// XORs each UTF-16 character with the same constant, so the transform is its own inverse and
    /// one method serves both save and load. The output has the same length as the input, and null
    /// or empty input returns null.
    /// </summary>
    private static string EncryptDecrypt(string textToEncrypt)
    {
        if (string.IsNullOrEmpty(textToEncrypt))
        {
            return null;
        }

        var keyBytes = 123;
        var inSb = new StringBuilder(textToEncrypt);
        var outSb = new StringBuilder(textToEncrypt.Length);
        for (var i = 0; i < textToEncrypt.Length; i++)
        {
            var b = inSb[i];
            var c = (char) (b ^ keyBytes);
            outSb.Append(c);
        }
        
        return outSb.ToString();
    }

    /// <summary>
    /// Creates any missing directory, writes the text as given and returns true. Null or empty text
    /// is refused with false.
    /// </summary>
    public static bool WritePersistentTextFile(string relativePath, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("SaveTextFile trying to save an empty file, skipping save!");
            return false;
        }

        string filePath = GetPersistentPath(relativePath);
        try
        {
            // ensure directory exist
            string dirName = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(dirName))
            {
                Debug.Log("creating directory: " + dirName);
                Directory.CreateDirectory(dirName);
            }
            // save file
            File.WriteAllText(filePath, text);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("couldn't save data to: " + filePath);
            Debug.LogException(e);
            // On a failed write any file at the path is removed, so SavegameExists does not find a
            // half-written save; this also removes whatever was stored there before.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        Debug.LogError("couldn't save text file to persistent data path");
        return false;
    }

    /// <summary>
    /// Byte counterpart of WritePersistentTextFile, with the same empty-input check, directory
    /// creation and cleanup on failure.
    /// </summary>
    public static bool WritePersistentDataFile(string relativePath, byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            Debug.LogError("SaveData trying to save an empty file, skipping save!");
            return false;
        }

        string filePath = GetPersistentPath(relativePath);
        try
        {
            // ensure directory exist
            string dirName = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(dirName))
            {
                Debug.Log("creating directory: " + dirName);
                Directory.CreateDirectory(dirName);
            }
            // save file
            File.WriteAllBytes(filePath, data);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("couldn't save data to: " + filePath);
            Debug.LogException(e);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        Debug.LogError("Couldn't save data to persistent data path");
        return false;
    }

    /// <summary>
    /// Writes the texture as PNG to timestamp_screenshot.png. GetScreenshotPath builds the same
    /// name, so both calls must get the same timestamp string.
    /// </summary>
    public static bool SaveScreenshot(Texture2D screenshot, string timestamp)
    {
        return WritePersistentDataFile(timestamp + "_" + SCREENSHOT_FILENAME, screenshot.EncodeToPNG());
    }

    public static string GetScreenshotPath(string timestamp)
    {
        return GetPersistentPath(timestamp + "_" + SCREENSHOT_FILENAME);
    }
}
