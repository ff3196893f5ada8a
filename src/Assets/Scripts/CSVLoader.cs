/*
 * Loads the game's static tables from CSV files into an SQLite database. LoadAllCSVOnDatabase
 * calls one Initialize method per table in a fixed order. Each of these methods reads a file
 * through GetCSVFileLines, which uses ReadFileToString, and skips the header line. It then splits
 * every remaining line with GetLineValues, maps the values to a model object and bulk-inserts the
 * whole list with InsertAll. The class keeps no state between calls; all of its fields are
 * constants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SQLite4Unity3d;

public static class CSVLoader
{
    /// <summary>
    /// Bare file names. Each Initialize method passes one to SaveService.GetDbFilesPath to get the
    /// full path it reads from.
    /// </summary>
    private const string BASE_ITEM_CSV = "BaseItem.csv";
    private const string GENERALITY_CSV = "Generality.csv";
    private const string ITEM_CONTEXT_CSV = "ItemContext.csv";
    private const string ITEM_PERSONALITY_CSV = "ItemPersonality.csv";
    private const string BASE_SHOP_CSV = "BaseShop.csv";
    private const string AVATAR_CSV = "Avatar.csv";
    private const string ENCOUNTER_CSV = "Encounter.csv";
    private const string ENCOUNTER_CONDITION_CSV = "EncounterCondition.csv";
    private const string ENCOUNTER_DIALOGUE_CSV = "EncounterDialogue.csv";
    private const string ENCOUNTER_CHOICE_CSV = "EncounterChoice.csv";
    private const string ENCOUNTER_EFFECT_CSV = "EncounterEffect.csv";

    private const char CSV_VALUE_DELIMITER = ',';
    private const char CSV_LINE_DELIMITER = '\n';
    /// <summary>
    /// A value that starts with this quote is joined with the comma-split pieces after it until a
    /// piece ends with the quote. Inside a value, a doubled quote stands for one literal quote.
    /// </summary>
    private const char VALUE_GROUPING_CHAR = '"';
    /// <summary>
    /// Stored as YearMax by the item, context and personality loaders when the year-max column is
    /// blank. No other year value is derived from it here.
    /// </summary>
    public const int MAX_YEAR_USE_CURRENT_YEAR = 3000;

    /// <summary>
    /// Loads every table on the given connection in the order below. Nothing here clears existing
    /// rows first, so each call inserts the CSV rows again. If a file is missing or unreadable, its
    /// table gets zero rows and the remaining tables still load.
    /// </summary>
    public static void LoadAllCSVOnDatabase(SQLiteConnection _connection)
    {
        // Static data
        InitializeGenerality(_connection);
        InitializeBaseItem(_connection);
        InitializeItemContext(_connection);
        InitializeItemPersonality(_connection);
        InitializeBaseShop(_connection);
        InitializeAvatar(_connection);
        InitializeEncounter(_connection);

        // Encounter details
        InitializeEncounterCondition(_connection);
        // The detail tables load after Encounter. Their rows carry EncounterId,
        // EncounterDialogueId and EncounterChoiceId values that point at rows loaded earlier in
        // this sequence.
        InitializeEncounterDialogue(_connection);
        InitializeEncounterChoice(_connection);
        InitializeEncounterEffect(_connection);
    }

    private static void InitializeGenerality(SQLiteConnection _connection)
    {
        Debug.Log("Generality initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(GENERALITY_CSV));
        // 1 => _id & 2 => _name & 3 => _surname & 4 => _gender
        var data = new List<Generality>();
        // Starting at 1 skips the header line. A missing or unreadable file yields the array [""],
        // so the loop never runs and InsertAll receives an empty list.
        for (int i = 1; i < lines.Length; i++)
        {
            // Value indexes are zero-based, so column N in the mapping comment above is
            // values[N-1]. For example, _gender (4) is values[3].
            string[] values = GetLineValues(lines[i]);
            Generality generality = new Generality();
            generality.Id = int.Parse(values[0]);
            generality.Name = values[1];
            generality.Surname = values[2];
            generality.Gender = GenderMethods.ParseGender(values[3]);
            data.Add(generality);
        }

        // InsertAll returns the number of rows inserted, and that count is what the log line
        // reports.
        int n = _connection.InsertAll(data);
        Debug.Log("Generality initialization finished, " + n + " added!");
    }

    private static void InitializeBaseItem(SQLiteConnection _connection)
    {
        Debug.Log("BaseItem initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(BASE_ITEM_CSV));
        // 1 => _id & 2 => NO USE! _name & 3 => _price & 4 => _rarity & 5 => _yearMin & 6 => _yearMax & 7 => _isLarge & 8 => _category & 9 => _spriteName
        var data = new List<BaseItem>();
        for (int i = 1; i < lines.Length; i++)
        {
            // values[1], the name column, is never read; only the numeric and enum columns after
            // it are stored.
            string[] values = GetLineValues(lines[i]);
            BaseItem item = new BaseItem();
            item.Id = int.Parse(values[0]);
            // Id 1 => Item name = localization key
            item.Price = int.Parse(values[2]);
            item.Rarity = RarityMethods.ParseRarity(values[3]);
            item.YearMin = int.Parse(values[4]);
            string yearMaxValue = values[5];
            // A blank year-max cell means no upper year. For example, a line
            // `7,x,100,Common,1950,,false,...` stores YearMax = 3000 instead of failing in
            // int.Parse.
            if (String.IsNullOrEmpty(yearMaxValue))
            {
                item.YearMax = MAX_YEAR_USE_CURRENT_YEAR;
            }
            else
            {
                item.YearMax = int.Parse(yearMaxValue);
            }
            // bool.Parse accepts "true" or "false" in any letter case and throws FormatException
            // on any other text, including an empty cell.
            item.IsLarge = bool.Parse(values[6]);
            item.Category = ItemCategoryMethods.ParseItemCategory(values[7]);
            item.SpriteName = values[8];
            data.Add(item);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("BaseItem initialization finished, " + n + " added!");
    }

    private static void InitializeItemContext(SQLiteConnection _connection)
    {
        Debug.Log("ItemContext initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ITEM_CONTEXT_CSV));
        // 1 => _id & 2 => NO USE! _name & 3 => _percentageModifier & 4 => _rarity & 5 => _yearMin & 6 => _yearMax
        var data = new List<ItemContext>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            ItemContext itemContext = new ItemContext();
            // Same layout rule as BaseItem: the name in values[1] is skipped and a blank year-max
            // becomes MAX_YEAR_USE_CURRENT_YEAR.
            itemContext.Id = int.Parse(values[0]);
            // Id 1 => ItemContext name = localization key
            itemContext.PercentageModifier = int.Parse(values[2]);
            itemContext.Rarity = RarityMethods.ParseRarity(values[3]);
            itemContext.YearMin = int.Parse(values[4]);
            string yearMaxValue = values[5];
            if (String.IsNullOrEmpty(yearMaxValue))
            {
                itemContext.YearMax = MAX_YEAR_USE_CURRENT_YEAR;
            }
            else
            {
                itemContext.YearMax = int.Parse(yearMaxValue);
            }
            data.Add(itemContext);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("ItemContext initialization finished, " + n + " added!");
    }

    private static void InitializeItemPersonality(SQLiteConnection _connection)
    {
        Debug.Log("ItemPersonality initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ITEM_PERSONALITY_CSV));
        // 1 => _id & 2 => _name & 3 => _percentageModifier & 4 => _rarity & 5 => _yearMin & 6 => _yearMax
        var data = new List<ItemPersonality>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            ItemPersonality itemPersonality = new ItemPersonality();
            // Although the mapping comment lists _name without "NO USE!", values[1] is not read
            // here either.
            itemPersonality.Id = int.Parse(values[0]);
            // Id 1 => ItemPersonality name = localization key
            itemPersonality.PercentageModifier = int.Parse(values[2]);
            itemPersonality.Rarity = RarityMethods.ParseRarity(values[3]);
            itemPersonality.YearMin = int.Parse(values[4]);
            string yearMaxValue = values[5];
            if (String.IsNullOrEmpty(yearMaxValue))
            {
                itemPersonality.YearMax = MAX_YEAR_USE_CURRENT_YEAR;
            }
            else
            {
                itemPersonality.YearMax = int.Parse(yearMaxValue);
            }
            data.Add(itemPersonality);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("ItemPersonality initialization finished, " + n + " added!");
    }

    private static void InitializeBaseShop(SQLiteConnection _connection)
    {
        Debug.Log("BaseShop initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(BASE_SHOP_CSV));
        // 1 => _id & 2 => NO USE! _name & 3 => _famePoints & 4 => _inventorySlots & 5 => _employeeSlots & 6 => _customerSlots & 7 => _district & 8 => _rentCost & 9 => _weeklyCost & 10 => _spriteName
        var data = new List<BaseShop>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            BaseShop baseShop = new BaseShop();
            // Ten columns are expected. Any line that yields fewer than ten values throws
            // IndexOutOfRangeException at values[9].
            baseShop.Id = int.Parse(values[0]);
            baseShop.FamePoints = int.Parse(values[2]);
            baseShop.InventorySlots = int.Parse(values[3]);
            baseShop.EmployeeSlots = int.Parse(values[4]);
            baseShop.CustomerSlots = int.Parse(values[5]);
            baseShop.District = DistrictMethods.ParseDistrict(values[6]);
            baseShop.RentCost = int.Parse(values[7]);
            baseShop.WeeklyCost = int.Parse(values[8]);
            baseShop.SpriteName = values[9];
            data.Add(baseShop);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("BaseShop initialization finished, " + n + " added!");
    }

    private static void InitializeAvatar(SQLiteConnection _connection)
    {
        Debug.Log("Avatar initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(AVATAR_CSV));
        // 1 => _id & 2 => _charisma & 3 => _competence & 4 => _insight & 5 => _luck & 6 => _reputation & 7 => _viewingOrder
        var data = new List<Avatar>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            Avatar avatar = new Avatar();
            avatar.Id = int.Parse(values[0]);
            // Avatar has no name column, so values[1] holds charisma rather than being skipped.
            avatar.Charisma = int.Parse(values[1]);
            avatar.Competence = int.Parse(values[2]);
            avatar.Insight = int.Parse(values[3]);
            avatar.Luck = int.Parse(values[4]);
            avatar.Reputation = int.Parse(values[5]);
            avatar.ViewingOrder = int.Parse(values[6]);
            data.Add(avatar);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("Avatar initialization finished, " + n + " added!");
    }

    private static void InitializeEncounter(SQLiteConnection _connection)
    {
        Debug.Log("Encounter initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_CSV));
        // 1 => _id & 2 => _type & 3 => _rarity & 4 => _character
        var data = new List<Encounter>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            Encounter encounter = new Encounter();
            // Only the id is numeric here; type, rarity and character each go through their own
            // parse method.
            encounter.Id = int.Parse(values[0]);
            encounter.Type = EncounterTypeMethods.ParseEncounterType(values[1]);
            encounter.Rarity = RarityMethods.ParseRarity(values[2]);
            encounter.Character = EncounterCharacterMethods.ParseEncounterCharacter(values[3]);
            data.Add(encounter);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("Encounter initialization finished, " + n + " added!");
    }

    private static void InitializeEncounterCondition(SQLiteConnection _connection)
    {
        Debug.Log("EncounterCondition initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_CONDITION_CSV));
        // 1 => _id & 2 => _encounterId & 3 => _key & 4 => _value
        var data = new List<EncounterCondition>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            EncounterCondition encounter = new EncounterCondition();
            encounter.Id = int.Parse(values[0]);
            encounter.EncounterId = int.Parse(values[1]);
            // Only the key is parsed into a condition value. Value stays a raw string, so its
            // meaning depends on the key.
            encounter.Key = ConditionMethods.ParseCondition(values[2]);
            encounter.Value = values[3];
            data.Add(encounter);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("EncounterCondition initialization finished, " + n + " added!");
    }

    private static void InitializeEncounterDialogue(SQLiteConnection _connection)
    {
        Debug.Log("EncounterDialogue initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_DIALOGUE_CSV));
        // 1 => _id & 2 => _encounterId & 3 => _localizationKey
        var data = new List<EncounterDialogue>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            EncounterDialogue encounter = new EncounterDialogue();
            encounter.Id = int.Parse(values[0]);
            encounter.EncounterId = int.Parse(values[1]);
            // This line stores only a localization key; the dialogue text itself is not read from
            // this file.
            encounter.LocalizationKey = values[2];
            data.Add(encounter);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("EncounterDialogue initialization finished, " + n + " added!");
    }

    private static void InitializeEncounterChoice(SQLiteConnection _connection)
    {
        Debug.Log("EncounterChoice initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_CHOICE_CSV));
        // 1 => _id & 2 => _encounterDialogueId & 3 => _localizationKey & 4 => _conditionKey & 5 => _conditionValue & 6 => _nextEncounterDialogueId
        var data = new List<EncounterChoice>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            EncounterChoice encounter = new EncounterChoice();
            encounter.Id = int.Parse(values[0]);
            encounter.EncounterDialogueId = int.Parse(values[1]);
            encounter.LocalizationKey = values[2];
            encounter.ConditionKey = ConditionMethods.ParseCondition(values[3]);
            encounter.ConditionValue = values[4];
            // A blank next-dialogue cell is stored as -1 rather than being parsed. For example,
            // `12,4,key,None,,` gives NextEncounterDialogueId = -1, while `...,,9` gives 9.
            encounter.NextEncounterDialogueId = !string.IsNullOrEmpty(values[5]) ? int.Parse(values[5]) : -1;
            data.Add(encounter);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("EncounterChoice initialization finished, " + n + " added!");
    }

    private static void InitializeEncounterEffect(SQLiteConnection _connection)
    {
        Debug.Log("EncounterEffect initialization started...");

        string[] lines = GetCSVFileLines(SaveService.GetDbFilesPath(ENCOUNTER_EFFECT_CSV));
        // 1 => _id & 2 => _encounterChoiceId & 3 => _key & 4 => _value & 5 => _life
        var data = new List<EncounterEffect>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = GetLineValues(lines[i]);
            EncounterEffect effect = new EncounterEffect();
            effect.Id = int.Parse(values[0]);
            effect.EncounterChoiceId = int.Parse(values[1]);
            effect.Key = EffectMethods.ParseEffect(values[2]);
            effect.Value = values[3];
            // A blank life cell is stored as 0. Any non-blank text must parse as an int, or
            // int.Parse throws.
            effect.Life = !string.IsNullOrEmpty(values[4]) ? int.Parse(values[4]) : 0;
            data.Add(effect);
        }

        int n = _connection.InsertAll(data);
        Debug.Log("EncounterEffect initialization finished, " + n + " added!");
    }

    /// <summary>
    /// Returns the whole file as one string. On failure it logs the error and returns "", so
    /// callers see an empty file instead of an exception.
    /// </summary>
    public static string ReadFileToString(string filePath)
    {
        // On Android the path is fetched through WWW rather than the File API.
        if (Utils.IsAndroidPlatform())
        {
            using (WWW www = new WWW(filePath))
            {
                // Busy-waits until the request finishes, so the method stays synchronous and
                // blocks the calling thread for the whole read.
                while (!www.isDone) { }
                if (www.error != null)
                {
                    Debug.LogError("Error while reading file " + filePath + " (Android): " + www.error);
                    return "";
                }
                return www.text;
            }
        }
        else
        {
            // The existence check turns a missing file into an empty result. Other I/O errors from
            // ReadAllText still throw.
            if (!File.Exists(filePath))
            {
                Debug.LogError("File " + filePath + " does not exists!");
                return "";
            }
            return File.ReadAllText(filePath);
        }
    }

    public static string[] GetCSVFileLines(string filePath)
    {
        string content = ReadFileToString(filePath);
        // TrimEnd drops trailing newlines and spaces, so a file ending in "\n" does not produce a
        // final empty line that would fail int.Parse. Windows line endings leave a trailing '\r'
        // on each line, and GetLineValues removes it with Trim. A quoted value cannot span lines,
        // because splitting on '\n' happens before any quote handling.
        string[] lines = content.TrimEnd().Split(CSV_LINE_DELIMITER);
        return lines;
    }

    /// <summary>
    /// Scales 2 CSV special and unique issues:
    ///     1. If line values are empty between delimiters
    ///     2. If values has the delimiter inside the string, example: "one,two"
    /// </summary>
    /// <param name="line">Single string with delimited values.</param>
    /// <returns>String array with all values.</returns>
    public static string[] GetLineValues(string line)
    {
        // Trim removes surrounding whitespace and any leftover '\r'. The split is purely on
        // commas, and quoted pieces are re-joined below. A blank line becomes a single empty
        // value.
        var rawValues = line.Trim().Split(CSV_VALUE_DELIMITER);
        var values = new List<string>();
        // Holds a quoted value that has been split across several comma pieces. Each unfinished
        // piece is appended with the comma it lost.
        string noGroupBuffer = "";
        bool groupInProgress = false;

        for (int i = 0; i < rawValues.Length; i++)
        {
            // A piece that is exactly two quotes is an empty quoted field and becomes "".
            // Otherwise every doubled quote collapses to one. For example, `"a ""b"""` becomes `"a
            // "b""`, and the outer quotes are then stripped, giving `a "b"`.
            var value = rawValues[i] == VALUE_GROUPING_CHAR.ToString() + VALUE_GROUPING_CHAR.ToString() ? "" : rawValues[i].Replace(VALUE_GROUPING_CHAR.ToString() + VALUE_GROUPING_CHAR.ToString(), VALUE_GROUPING_CHAR.ToString());

            if (value.StartsWith(VALUE_GROUPING_CHAR.ToString()))
            {
                // Starts with grouping char, should group!
                value = value.Remove(0, 1);

                // Same group char finisher
                if (value.EndsWith(VALUE_GROUPING_CHAR.ToString()))
                {
                    // Strips the closing quote of a value that opens and closes within one piece,
                    // for example `"x"` becoming `x`.
                    value = value.Remove(value.Length - 1, 1);
                    // Group starts and ends inside the same csv value
                    groupInProgress = false;
                    // Starting a complete quoted value discards any open group. That unfinished
                    // group's text never reaches the result.
                    noGroupBuffer = ""; // If group buffer used to finish a previous string group
                    values.Add(value);
                }
                else
                {
                    // String value group started but has not ended
                    groupInProgress = true;
                    // An opening quote without a closing one starts a group. For example, `"one`
                    // stores `one,` and waits for the closing piece.
                    noGroupBuffer += value + CSV_VALUE_DELIMITER;
                }
            }
            else
            {
                // Does not starts with char should not group, but some group is already in progress
                if (!groupInProgress)
                {
                    // The common case is an unquoted piece with no group open, which is added as
                    // it is, including empty strings from `,,`.
                    values.Add(value);
                }
                else
                {
                    // Should group, but has a group in progress
                    if (value.EndsWith(VALUE_GROUPING_CHAR.ToString()))
                    {
                        // String value group started, but is the last part!
                        value = value.Remove(value.Length - 1, 1);
                        // The closing piece ends the group. For example, the buffer `one,` plus
                        // `two"` gives one value, `one,two`, so `1,"one,two",3` yields
                        // ["1","one,two","3"].
                        groupInProgress = false;
                        noGroupBuffer += value;
                        values.Add(noGroupBuffer);
                        // Clean temp buffer
                        noGroupBuffer = "";
                    }
                    else
                    {
                        // String value is a middle part group!
                        noGroupBuffer += value + CSV_VALUE_DELIMITER;
                    }
                }
            }
        }
        // If the line ends while a group is still open, the buffered text is not added, so the
        // array holds fewer values than the columns.
        return values.ToArray();
    }

}
