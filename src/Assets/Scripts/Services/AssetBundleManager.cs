/*
 * Loads the game's sprites from Resources, building each path from a folder constant plus names,
 * ids and enum values. It also picks random ids for a customer's look within the counts kept here.
 * The random-id methods are static, while the sprite getters need the instance, which Awake keeps
 * across scene loads. Every getter ends in LoadSprite, so a path with no sprite gives the caller
 * null.
 */
using UnityEngine;

public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    // Customer appearance: the ids go from 1 to these totals
    private const int TOTAL_NUMBER_OF_CUSTOMER_BODY = 3;
    private const int TOTAL_NUMBER_OF_CUSTOMER_FACE = 40;
    private const int TOTAL_NUMBER_OF_CUSTOMER_HAIR = 40;

    // Dresses of each body (index: bodyId - 1)
    public static readonly int[] TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE = { 12, 10, 8 };
    /// <summary>
    /// Index 0 to 2 stands for body 1 to 3. For example, the second female body has 12 dresses.
    /// </summary>
    public static readonly int[] TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE = { 14, 12, 10 };

    // Lowest price of each money tier after the first
    private static readonly long[] MONEY_TIER_MINIMUM_PRICES = { 100, 1000, 10000, 100000 };

    /// <summary>
    /// These paths are relative to a Resources folder, as Resources.Load expects.
    /// </summary>
    private const string ITEMS_PATH = "Sprites/Items/";
    private const string SHOPS_PATH = "Sprites/Shops/";
    private const string CONDITION_LAYERS_PATH = "Sprites/ConditionLayers/";
    private const string MONEY_TIERS_PATH = "Sprites/MoneyTiers/";
    private const string AVATARS_PATH = "Sprites/Avatars/";
    private const string EMPLOYEES_PATH = "Sprites/Employees/";
    private const string CUSTOMERS_PATH = "Sprites/Customers/";
    private const string END_GAME_PATH = "Sprites/EndGame/";
    private const string SHOP_TABLE_PATH = "Sprites/ShopTable/";

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    #region customer appearance

    public static int GetRandomCustomerBodyId(Gender gender)
    {
        // The int Random.Range excludes its maximum, so the +1 gives ids 1 to 3 inclusive.
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_BODY + 1);
    }

    public static int GetRandomCustomerDressId(Gender gender, int bodyId)
    {
        int[] dressPerBody = (gender == Gender.F) ? TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE : TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE;
        // bodyId must be 1 to 3, or the array index is out of range. For example, female body 2
        // reads 12 and returns a dress id from 1 to 12.
        return Random.Range(1, dressPerBody[bodyId - 1] + 1);
    }

    public static int GetRandomCustomerFaceId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_FACE + 1);
    }

    public static int GetRandomCustomerHairId(Gender gender)
    {
        return Random.Range(1, TOTAL_NUMBER_OF_CUSTOMER_HAIR + 1);
    }

    public Sprite GetHeadSprite(Gender gender)
    {
        // The gender enum's name goes into the path, so Gender.F loads Sprites/Customers/head_F.
        return LoadSprite(CUSTOMERS_PATH + "head_" + gender);
    }

    public Sprite GetHairSprite(Gender gender, int hairId)
    {
        return LoadSprite(CUSTOMERS_PATH + "hair_" + gender + "_" + hairId);
    }

    public Sprite GetFaceSprite(Gender gender, int faceId)
    {
        return LoadSprite(CUSTOMERS_PATH + "face_" + gender + "_" + faceId);
    }

    public Sprite GetBodySprite(Gender gender, int bodyId)
    {
        return LoadSprite(CUSTOMERS_PATH + "body_" + gender + "_" + bodyId);
    }

    public Sprite GetDressSprite(Gender gender, int bodyId, int dressId)
    {
        // For example, gender F, body 2 and dress 5 load dress_F_2_5.
        return LoadSprite(CUSTOMERS_PATH + "dress_" + gender + "_" + bodyId + "_" + dressId);
    }

    #endregion

    #region items and shops

    public Sprite GetItemSprite(string spriteName)
    {
        return LoadSprite(ITEMS_PATH + spriteName);
    }

    public Sprite GetConditionLayerSprite(string layerSpriteName)
    {
        return LoadSprite(CONDITION_LAYERS_PATH + layerSpriteName);
    }

    /// <summary>
    /// The money shown on the table for a price: one tier more for each minimum price reached.
    /// </summary>
    public Sprite GetMoneyTierSprite(long price)
    {
        // Every minimum is checked without stopping. A price of 5000 reaches 100 and 1000 but not
        // 10000, giving tier 3. Prices under 100, including negative ones, stay at tier 1, and
        // 100000 or more gives tier 5.
        int tier = 1;
        foreach (long minimumPrice in MONEY_TIER_MINIMUM_PRICES)
        {
            if (price >= minimumPrice)
            {
                tier++;
            }
        }
        return LoadSprite(MONEY_TIERS_PATH + "moneyTier_" + tier);
    }

    public Sprite GetShopSprite(string spriteName)
    {
        return LoadSprite(SHOPS_PATH + spriteName);
    }

    #endregion

    #region avatars and employees

    public Sprite GetAvatarFullImage(int avatarId)
    {
        return LoadSprite(AVATARS_PATH + "avatarFull_" + avatarId);
    }

    public Sprite GetAvatarPortraitImage(int avatarId)
    {
        return LoadSprite(AVATARS_PATH + "avatarPortrait_" + avatarId);
    }

    public Sprite GetEmployeeFullImage(EmployeeType employeeType, int level)
    {
        // The type name is lower-cased, so a level 2 ANALYST loads employeeFull_analyst_2.
        return LoadSprite(EMPLOYEES_PATH + "employeeFull_" + employeeType.ToString().ToLower() + "_" + level);
    }

    public Sprite GetEmployeePortraitImage(EmployeeType employeeType, int level)
    {
        return LoadSprite(EMPLOYEES_PATH + "employeePortrait_" + employeeType.ToString().ToLower() + "_" + level);
    }

    public Sprite GetEndGameBackgroundImage(EndGameType endGameType)
    {
        // For example, WIN_CASH loads endGame_win_cash.
        return LoadSprite(END_GAME_PATH + "endGame_" + endGameType.ToString().ToLower());
    }

    #endregion

    #region shop table of the district

    /// <summary>
    /// Each getter passes its sprite's base name, and the district picks the variant.
    /// </summary>
    public Sprite GetTableSprite(District district) => LoadDistrictSprite("table", district);
    public Sprite GetMatSprite(District district) => LoadDistrictSprite("mat", district);
    public Sprite GetTabletHandlerSprite(District district) => LoadDistrictSprite("tabletHandler", district);
    public Sprite GetArrowConnectorSprite(District district) => LoadDistrictSprite("arrowConnector", district);
    public Sprite GetDisplaySprite(District district) => LoadDistrictSprite("display", district);
    public Sprite GetVButtonSprite(District district) => LoadDistrictSprite("vButton", district);
    public Sprite GetVButtonPushSprite(District district) => LoadDistrictSprite("vButtonPush", district);
    public Sprite GetXButtonSprite(District district) => LoadDistrictSprite("xButton", district);
    public Sprite GetXButtonPushSprite(District district) => LoadDistrictSprite("xButtonPush", district);
    public Sprite GetArrowUpSprite(District district) => LoadDistrictSprite("arrowUp", district);
    public Sprite GetArrowUpPushSprite(District district) => LoadDistrictSprite("arrowUpPush", district);
    public Sprite GetArrowDownSprite(District district) => LoadDistrictSprite("arrowDown", district);
    public Sprite GetArrowDownPushSprite(District district) => LoadDistrictSprite("arrowDownPush", district);
    public Sprite GetHaggleBoardSprite(District district) => LoadDistrictSprite("haggleBoard", district);
    public Sprite GetHaggleBoardSpriteAddon(District district) => LoadDistrictSprite("haggleBoardAddon", district);

    private Sprite LoadDistrictSprite(string spriteName, District district)
    {
        // For example, table with LUXURY_TOWER loads Sprites/ShopTable/table_luxury_tower.
        return LoadSprite(SHOP_TABLE_PATH + spriteName + "_" + district.ToString().ToLower());
    }

    #endregion

    // Loaded once, then the same sprite every time
    private Sprite LoadSprite(string path)
    {
        // Resources.Load returns null when the path holds no Sprite, and callers receive that null
        // unchanged.
        return Resources.Load<Sprite>(path);
    }
}
