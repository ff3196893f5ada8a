/*
 * Prepares a local SQLite database file and serves game data read from it. In the editor with
 * generation requested, it rebuilds the persistent database from a template plus CSV data, then
 * copies the result into streaming assets. Otherwise it compares an MD5 hash of the persistent
 * copy with the bundled streaming-assets copy and overwrites the persistent one when it is missing
 * or the hashes differ. After connecting, shops, names, avatars and encounter trees are read once
 * into lists that getters hand out as new lists, while item, context and personality lookups query
 * the connection on each call, so the constructor must have connected before any lookup is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using SQLite4Unity3d;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DataService
{
    private const string TEMPLATE_DB_FILENAME = "template.db";
    private const string DB_FILENAME = "dealersLife2.db";
    /// <summary>
    /// Id that GetStartingShop looks up; FindNextBaseShop likewise steps to the shop whose id is
    /// one higher.
    /// </summary>
    private const int STARTING_SHOP_ID = 1;

    /// <summary>
    /// Opened by ConnectToDb on the persistent path and used by every query and by CloseConnection.
    /// </summary>
    private SQLiteConnection _connection;
    private List<BaseShop> allBaseShopList;
    /// <summary>
    /// First names are split by gender while surnames form one shared pool, so FindRandomGenerality
    /// can pair a gendered first name with any surname.
    /// </summary>
    private List<string> allGeneralityMaleNamesList;
    private List<string> allGeneralityFemaleNamesList;
    private List<string> allGeneralitySurnamesList;
    private List<Avatar> allAvatarList;
    private List<Encounter> allEncounterList;

    private static string GetTemplateDbPath()
    {
        return SaveService.GetDbFilesPath(TEMPLATE_DB_FILENAME);
    }

    private static string GetStreamingAssetsDbPath()
    {
        return SaveService.GetStreamingAssetsPath(DB_FILENAME);
    }

    private static string GetPersistentDbPath()
    {
        return SaveService.GetPersistentPath(DB_FILENAME);
    }

    private static bool PersistentDbExists()
    {
        return SaveService.PersistentFileExists(DB_FILENAME);
    }

    /// <summary>
    /// generateDatabase only takes effect inside the editor; in a player build the release branch
    /// runs whatever is passed.
    /// </summary>
    public DataService(bool generateDatabase)
    {
        if (Application.isEditor && generateDatabase)
        {
            Debug.Log("Database generation started...");

            //just in case, if exists delete it from persistent path
            if (PersistentDbExists())
            {
                File.Delete(GetPersistentDbPath());

                // Re-checks existence after the delete so the log says whether it took effect.
                if (!PersistentDbExists())
                {
                    Debug.Log("Database deleted.");
                }
                else
                {
                    Debug.LogError("Something went wrong while deleting the database...");
                }
            }

            //copy the template db with the populated tables common to be used then
            File.Copy(GetTemplateDbPath(), GetPersistentDbPath(), true);

            Debug.Log("Template database copied!");

            // Opened on the fresh template copy so the CSV loader writes its rows into that file.
            ConnectToDb();

            try
            {
                CSVLoader.LoadAllCSVOnDatabase(_connection);

                Debug.Log("All CSV loaded on database!");
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                // On a CSV failure the constructor stops here, so the tables are not loaded into
                // memory and the streaming-assets copy is not replaced.
                return;
            }

            //load in memory common tables
            LoadTablesInMemory();

            //copy generated DB into streaming assets to be included on GIT (only in editor in order to lower the build size)
            File.Copy(GetPersistentDbPath(), GetStreamingAssetsDbPath(), true);
            Debug.Log($"Generated database copied to {GetStreamingAssetsDbPath()} to include it on GIT!");

            Debug.Log("Database generation completed!");
        }
        else
        {
            //in case of release 

            string config_existingInternalDb_hash = null;
            // needsUpdate becomes true when there is no persistent file or its hash differs from
            // the bundled file's hash; when both hashes match, the existing persistent file is
            // left as it is and used.
            bool needsUpdate = false;
            if (PersistentDbExists())
            {
                Debug.Log($"Existing db at path {GetPersistentDbPath()}");
                //hash check
                config_existingInternalDb_hash = LoadExistingDbHash();
            }
            else
            {
                needsUpdate = true;
                Debug.Log($"No existing db, must be updated!");
            }

            // On Android the streaming-assets file sits inside the package and cannot be opened
            // with File APIs, so its bytes are fetched through WWW instead.
            if (Utils.IsAndroidPlatform())
            {
                using (WWW loadingSA = new WWW(GetStreamingAssetsDbPath()))
                {
                    // Busy-waits on the calling thread, so the constructor blocks until the
                    // bundled bytes are fully read.
                    while (!loadingSA.isDone)
                    {
                    }

                    if (loadingSA.error != null)
                    {
                        Debug.LogError("Error while reading internal db: " + loadingSA.error);
                        return;
                    }

                    if (!string.IsNullOrEmpty(config_existingInternalDb_hash))
                    {
                        string internalDb_hash = null;
                        using (var md5 = MD5.Create())
                        {
                            // BitConverter yields pairs like "AB-CD"; dropping the dashes and
                            // lowercasing gives 32 lowercase hex characters, the same format
                            // LoadExistingDbHash produces, so the string comparison is like for
                            // like.
                            internalDb_hash = BitConverter.ToString(md5.ComputeHash(loadingSA.bytes)).Replace("-", "").ToLower();
                            Debug.Log($"Internal db hash {internalDb_hash}");
                        }


                        if (!config_existingInternalDb_hash.Equals(internalDb_hash))
                            needsUpdate = true;
                    }

                    if (needsUpdate)
                    {
                        // A false result stops the constructor before connecting, so no tables are
                        // loaded.
                        bool res = SaveService.WritePersistentDataFile(DB_FILENAME, loadingSA.bytes);
                        if (!res)
                        {
                            Debug.LogError("Internal database was not copied");
                            return;
                        }

                        if (PersistentDbExists())
                            Debug.Log($"Internal db copied to {GetPersistentDbPath()}");
                    }
                }
            }
            else
            {
                // Off Android the bundled file is read straight from disk and hashed as a stream.
                if (!string.IsNullOrEmpty(config_existingInternalDb_hash))
                {
                    string internalDb_hash = null;
                    using (FileStream fileStream = File.OpenRead(GetStreamingAssetsDbPath()))
                    {
                        using (var md5 = MD5.Create())
                        {
                            internalDb_hash = BitConverter.ToString(md5.ComputeHash(fileStream)).Replace("-", "").ToLower();
                            Debug.Log($"Internal db hash {internalDb_hash}");
                        }

                        if (!config_existingInternalDb_hash.Equals(internalDb_hash))
                            needsUpdate = true;
                    }
                }

                if (needsUpdate)
                {
                    // Overwrite is enabled so the outdated or absent persistent copy is replaced
                    // by the bundled one.
                    File.Copy(GetStreamingAssetsDbPath(), GetPersistentDbPath(), true);

                    if (PersistentDbExists())
                        Debug.Log($"Internal db copied to {GetPersistentDbPath()}");
                }
            }

            // Both release branches end by connecting to the persistent path, never to the
            // streaming-assets copy.
            ConnectToDb();

            LoadTablesInMemory();
        }
    }

    private void ConnectToDb()
    {
        try
        {
            // ReadWrite with Create opens the file or creates an empty one if it is absent; an
            // exception is only logged, leaving _connection as it was.
            _connection = new SQLiteConnection(GetPersistentDbPath(), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);

            Debug.Log($"Database connected, Final PATH: {GetPersistentDbPath()}");
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// The only place the cached lists are filled; afterwards the shop, avatar, name and encounter
    /// getters never touch the database.
    /// </summary>
    private void LoadTablesInMemory()
    {
        //BaseShop in memory and related
        LoadAllBaseShop();

        //Generality in memory
        LoadAllGenerality();

        //Avatar in memory
        LoadAllAvatarOrderByViewingOrder();

        //Encounter in memory and related
        LoadAllEncounter();

        Debug.Log("BaseShop, Generality, Avatar and Encounter loaded in memory.");
    }

    /// <summary>
    /// Returns null when there is no persistent file, which makes the constructor skip the hash
    /// comparison.
    /// </summary>
    private string LoadExistingDbHash()
    {
        if (!PersistentDbExists())
        {
            Debug.LogWarning("No local database for computing hash");
            return null;
        }

        string db_hash = null;
        using (var md5 = MD5.Create())
        {
            using (FileStream fs = File.OpenRead(GetPersistentDbPath()))
            {
                db_hash = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
                Debug.Log($"Local db hash {db_hash}");
            }
        }

        return db_hash;
    }

    /// <summary>
    /// Requires that ConnectToDb succeeded, since _connection is used without a check.
    /// </summary>
    public void CloseConnection()
    {
        _connection.Close();
    }

    private void LoadAllAvatarOrderByViewingOrder()
    {
        // Sorted once at load, so every GetAllAvatar result comes back in ViewingOrder.
        allAvatarList = _connection.Table<Avatar>().OrderBy(x => x.ViewingOrder).ToList();
    }

    public List<Avatar> GetAllAvatar()
    {
        // Each call returns a new list, so callers can reorder or remove entries without changing
        // the cache, though the Avatar objects themselves are shared.
        return allAvatarList.ToList();
    }

    private void LoadAllGenerality()
    {
        // Every row adds its name to exactly one gender list, with any gender other than M going
        // to the female list, and adds its surname to the shared surname list.
        var result = _connection.Table<Generality>().ToList();
        allGeneralityMaleNamesList = new List<string>();
        allGeneralityFemaleNamesList = new List<string>();
        allGeneralitySurnamesList = new List<string>();
        foreach (var generality in result)
        {
            if (generality.Gender == Gender.M)
            {
                allGeneralityMaleNamesList.Add(generality.Name);
            }
            else
            {
                allGeneralityFemaleNamesList.Add(generality.Name);
            }

            allGeneralitySurnamesList.Add(generality.Surname);
        }
    }

    /// <summary>
    /// Builds a new Generality that is not stored; with no fixedGender a coin toss picks M or F,
    /// and name and surname are drawn independently, so the pair need not match any single row.
    /// </summary>
    public Generality FindRandomGenerality(Gender? fixedGender = null)
    {
        Generality result = new Generality();

        if (fixedGender != null)
        {
            result.Gender = fixedGender.Value;
        }
        else
        {
            result.Gender = Utils.CoinToss() ? Gender.M : Gender.F;
        }

        var name = FindRandomGeneralityNameBySex(result.Gender);
        result.Name = name;

        var surname = FindRandomGeneralitySurname();
        result.Surname = surname;

        return result;
    }

    private string FindRandomGeneralityNameBySex(Gender sex)
    {
        if (sex == Gender.M)
        {
            // Copies the list and takes the element at a random index drawn from its count.
            return allGeneralityMaleNamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralityMaleNamesList.Count));
        }

        return allGeneralityFemaleNamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralityFemaleNamesList.Count));
    }

    private string FindRandomGeneralitySurname()
    {
        return allGeneralitySurnamesList.ToList().ElementAt(Utils.GetRandomIndexForList(allGeneralitySurnamesList.Count));
    }

    public List<BaseItem> FindAllBaseItem()
    {
        var result = _connection.Table<BaseItem>().ToList();

        return result;
    }

    public BaseItem FindBaseItem(int id)
    {
        // First() throws rather than returning null when no row has this id.
        var result = _connection.Table<BaseItem>().Where(x => x.Id == id).First();

        return result;
    }

    /// <summary>
    /// Logs an error and returns null when no item has the rarity; otherwise picks one at random
    /// from the remaining items.
    /// </summary>
    public BaseItem FindRandomBaseItemOfRarity(Rarity rarity)
    {
        var result = FindAllBaseItemByRarity(rarity);
        if (result == null || result.Count == 0)
        {
            Debug.LogError($"FindAllBaseItemByRarity found 0 rows for rarity {rarity.ToString()}");
            return null;
        }

        var holidayItemIdsToBeRemoved = GetHolidayItemsToBeRemoved();
        if (holidayItemIdsToBeRemoved.Count > 0)
        {
            result.RemoveAll(x => holidayItemIdsToBeRemoved.Contains(x.Id));
        }

       return result.ElementAt(Utils.GetRandomIndexForList(result.Count));
    }

    private List<int> GetHolidayItemsToBeRemoved()
    {
        return new List<int>();
    }

    public List<BaseItem> FindAllBaseItemByRarity(Rarity rarity)
    {
        var result = _connection.Table<BaseItem>().Where(x => x.Rarity.Equals(rarity)).ToList();

        return result;
    }

    public List<ItemContext> GetAllItemContext() {
        var result = _connection.Table<ItemContext>().ToList();

        return result;
    }

    public List<ItemPersonality> GetAllItemPersonality() {
        var result = _connection.Table<ItemPersonality>().ToList();

        return result;
    }

    public ItemContext FindItemContext(int id) {
        var result = _connection.Table<ItemContext>().Where(x => x.Id == id).First();

        return result;
    }

    public ItemPersonality FindItemPersonality(int id) {
        var result = _connection.Table<ItemPersonality>().Where(x => x.Id == id).First();

        return result;
    }

    public List<ItemContext> FindAllItemContextByRarity(Rarity rarity)
    {
        var result = _connection.Table<ItemContext>().Where(x => x.Rarity.Equals(rarity)).ToList();

        return result;
    }

    public List<ItemContext> FindAllItemContextByRarityForYearRange(Rarity rarity, int yearMin, int yearMax)
    {
        // Keeps contexts whose year range overlaps the requested one: with 1965 to 1990 requested,
        // a 1950 to 1970 context passes (1950 <= 1990 and 1970 >= 1965) while 1900 to 1940 fails
        // because 1940 < 1965.
        var result = _connection.Table<ItemContext>().Where(x => x.Rarity.Equals(rarity)
            && x.YearMin <= yearMax
            && x.YearMax >= yearMin
        ).ToList();

        return result;
    }

    /// <summary>
    /// Returns null without logging when no context of this rarity overlaps the years.
    /// </summary>
    public ItemContext FindRandomContextOfRarity(Rarity rarity, int yearMin, int yearMax)
    {
        var result = FindAllItemContextByRarityForYearRange(rarity, yearMin, yearMax);
        if (result == null || result.Count == 0)
        {
            return null;
        }

        return result.ElementAt(Utils.GetRandomIndexForList(result.Count));
    }

    public List<ItemPersonality> FindAllItemPersonalityByRarity(Rarity rarity)
    {
        var result = _connection.Table<ItemPersonality>().Where(x => x.Rarity.Equals(rarity)).ToList();

        return result;
    }

    public List<ItemPersonality> FindAllItemPersonalityByRarityForYearMin(Rarity rarity, int yearMin)
    {
        // Only a lower bound applies: with yearMin 1960 a personality ending in 1980 is kept and
        // one ending in 1950 is dropped, whatever its YearMin.
        var result = _connection.Table<ItemPersonality>().Where(x => x.Rarity.Equals(rarity)
            && x.YearMax >= yearMin
        ).ToList();

        return result;
    }

    public ItemPersonality FindRandomPersonalityOfRarity(Rarity rarity, int yearMin)
    {
        var result = FindAllItemPersonalityByRarityForYearMin(rarity, yearMin);
        if (result == null || result.Count == 0)
        {
            return null;
        }

        return result.ElementAt(Utils.GetRandomIndexForList(result.Count));
    }

    private void LoadAllBaseShop()
    {
        allBaseShopList = _connection.Table<BaseShop>().ToList();
    }

    public List<BaseShop> GetAllBaseShop()
    {
        return allBaseShopList.ToList();
    }

    public BaseShop GetStartingShop()
    {
        return FindBaseShop(STARTING_SHOP_ID);
    }

    public BaseShop FindBaseShop(int id)
    {
        // Searches a fresh copy of the cache and returns null when no shop has this id.
        return GetAllBaseShop().Find(x => x.Id == id);
    }

    public BaseShop FindNextBaseShop(BaseShop baseShop)
    {
        // Returns null when no shop has the next id, as for the highest-numbered shop.
        return GetAllBaseShop().Find(x => x.Id == baseShop.Id + 1);
    }

    private void LoadAllEncounter()
    {
        // Builds each encounter's full tree in id order: conditions, dialogues sorted by id, each
        // dialogue's choices sorted by id, and each choice's effects, issuing one query per
        // encounter, dialogue and choice.
        allEncounterList = _connection.Table<Encounter>().OrderBy(x => x.Id).ToList();

        foreach (var encounter in allEncounterList)
        {
            encounter.ConditionList.AddRange(_connection.Table<EncounterCondition>().Where(x => x.EncounterId == encounter.Id).ToList());

            var dialogueList = _connection.Table<EncounterDialogue>().Where(x => x.EncounterId == encounter.Id)
                .OrderBy(x => x.Id).ToList();
            foreach (var dialogue in dialogueList)
            {
                var choiceList = _connection.Table<EncounterChoice>().Where(x => x.EncounterDialogueId == dialogue.Id).OrderBy(x => x.Id).ToList();
                foreach (var choice in choiceList)
                {
                    var effectList = _connection.Table<EncounterEffect>().Where(x => x.EncounterChoiceId == choice.Id).OrderBy(x => x.Id).ToList();
                    choice.EffectList.AddRange(effectList);
                    // A choice is attached to its dialogue only after its effects have been added.
                    dialogue.ChoiceList.Add(choice);
                }

                encounter.DialogueList.Add(dialogue);
            }
        }
    }

    public List<Encounter> GetAllEncounter()
    {
        // The list is new, but the Encounter objects are shared, so a change to one is seen by
        // every caller.
        return allEncounterList.ToList();
    }

    public List<Encounter> GetAllPriorityEncounter()
    {
        // Together with GetAllStandardEncounter this splits all encounters on HasPriority, so each
        // appears in exactly one of the two results.
        return GetAllEncounter().FindAll(x => x.HasPriority);
    }

    public List<Encounter> GetAllStandardEncounter()
    {
        return GetAllEncounter().FindAll(x => !x.HasPriority);
    }

    public Encounter FindEncounter(int id)
    {
        // Returns null when no encounter has this id.
        return GetAllEncounter().Find(x => x.Id == id);
    }
}
