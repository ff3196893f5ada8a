/*
 * Creates Item instances, either randomly from a fame level and rarity bounds or from fixed
 * database ids. The random path in GenerateItem runs in a set order: roll or take the condition,
 * draw a base item of a generated rarity, maybe add a context and personality, pick a production
 * year inside the years all those parts allow, and finally decide whether the item is fake. The
 * year-slot and special-feature-count draws use the same scheme as item conditions: a running sum
 * of per-option bands, each a base share plus a fame-level modifier. Starting items skip special
 * features and the fake roll, and take their year from the upper half of the range.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ItemGeneratorService
{
    #region CONST_FIELDS
    /// <summary>
    /// These are fixed database ids and a price for the item built by
    /// GeneratePremiumRewardStartingItem.
    /// </summary>
    private const int PREMIUM_REWARD_ITEM_ID = 323;
    private const int PREMIUM_REWARD_PERSONALITY_ID = 116;
    private const int PREMIUM_REWARD_PRICE = 2000;
    /// <summary>
    /// The production year range is cut into this many equal slots, with slot 1 holding the
    /// earliest years and slot 4 the latest.
    /// </summary>
    public const int NUMBER_OF_YEAR_SLOTS = 4;    
    /// <summary>
    /// This many starting items come first as UNCOMMON, and the rest are COMMON.
    /// </summary>
    private const int NUMBER_OF_STARTING_UNCOMMON_ITEMS = 3;
    #endregion

    #region STATIC_FIELDS
    public const int DEFAULT_FORCED_PRICE_VALUE = -1;
    #endregion

    #region STATIC_METHODS    
    public static List<Item> GenerateStartingItems(DifficultyLevel difficulty)
    {
        int numberOfItems = DifficultyLevelMethods.GetStartingNumberOfItems(difficulty);
        List<Item> newItems = new List<Item>();
        for(int i = 1; i <= numberOfItems; i++)
        {
            // For example, with 5 starting items, items 1 to 3 are requested as UNCOMMON and items
            // 4 and 5 as COMMON, with minimum and maximum rarity set to the same value.
            if (i <= NUMBER_OF_STARTING_UNCOMMON_ITEMS)
            {
                // isStartingItem true keeps these plain: no context or personality, Fake left
                // unset here, and a year from the upper half of the allowed range.
                newItems.Add(GenerateItem(FameLevel.NOVICE, 0.0f, true, Rarity.UNCOMMON, Rarity.UNCOMMON));
            }
            else
            {
                newItems.Add(GenerateItem(FameLevel.NOVICE, 0.0f, true, Rarity.COMMON, Rarity.COMMON));
            }
        }
        return newItems;
    }

    public static Item GeneratePremiumRewardStartingItem()
    {
        // contextId 0 means no context, and the year is the current calendar year.
        return GenerateFixedItem(PREMIUM_REWARD_ITEM_ID, ItemCondition.VERY_GOOD, dating: System.DateTime.Now.Year, contextId: 0, personalityId: PREMIUM_REWARD_PERSONALITY_ID, forcedPrice: PREMIUM_REWARD_PRICE);
    }

    public static Item GenerateNewItem(FameLevel fameLevel, float activeEncounterEffectFakeModifier)
    {
        return GenerateItem(fameLevel, activeEncounterEffectFakeModifier);
    }

    public static Item GenerateNewFakeItem(FameLevel fameLevel)
    {
        // A forced fake value skips the fake roll, which is the only place the encounter modifier
        // is used.
        return GenerateItem(fameLevel, activeEncounterEffectFakeModifier: 0.0f, isStartingItem: false, fake: true);
    }
    
    public static Item GenerateItemOfMinRarity(FameLevel fameLevel, float activeEncounterEffectFakeModifier, Rarity minRarity, ItemCondition? condition = null, bool? fake = null)
    {
        return GenerateItem(fameLevel, activeEncounterEffectFakeModifier, false, minimumRarity: minRarity, condition: condition, fake: fake);
    }

    public static Item GenerateItemOfMaxRarity(FameLevel fameLevel, float activeEncounterEffectFakeModifier, Rarity maxRarity, ItemCondition? condition = null, bool? fake = null)
    {
        return GenerateItem(fameLevel, activeEncounterEffectFakeModifier, false, maximumRarity: maxRarity, condition: condition, fake: fake);
    }

    public static Item GenerateItemOfMinAndMaxRarity(FameLevel fameLevel, float activeEncounterEffectFakeModifier, Rarity minRarity, Rarity maxRarity, ItemCondition? condition = null, bool? fake = null)
    {
        return GenerateItem(fameLevel, activeEncounterEffectFakeModifier, false, minimumRarity: minRarity, maximumRarity: maxRarity, condition: condition, fake: fake);
    }

    
    private static Item GenerateItem(FameLevel fameLevel, float activeEncounterEffectFakeModifier, bool isStartingItem = false, Rarity? minimumRarity = null, Rarity? maximumRarity = null, ItemCondition? condition = null, bool? fake = null)
    {
        Item newItem = new Item();
        // The condition roll here passes no bounds, so any condition can appear.
        newItem.ItemCondition = (condition != null) ? (ItemCondition)condition : ItemConditionGeneratorService.GenerateItemCondition(fameLevel);

        //BaseItem
        BaseItem baseItem = GenerateBaseItem(fameLevel, minimumRarity: minimumRarity, maximumRarity: maximumRarity);
        // Special features are assigned before the year because AssignYears narrows the year range
        // with the context and personality.
        newItem.BaseItem = baseItem;

        //Context and Personality
        AssignSpecialFeature(newItem, isStartingItem, fameLevel);        

        //Dating
        AssignYears(newItem, isStartingItem, fameLevel);

        //The rarity of the context and of the personality could make the final rarity higher than the rarity of the maximum rarity of the item.
        if(newItem.FinalRarity > maximumRarity)
        {
            //this part of the item has to be regenerated
            newItem.Context = null;
            // This is reached only when a maximum rarity was given, since a lifted comparison with
            // a null Rarity? is false. Clearing both features and redrawing the year brings the
            // range back to the base item's years.
            newItem.Personality = null;           
            AssignYears(newItem, isStartingItem, fameLevel);
        }

        if(!isStartingItem){
            // Non-starting items take the forced value or a roll based on the final rarity.
            newItem.Fake = (fake != null) ? (bool)fake : CheckGeneratedFake(newItem.FinalRarity, activeEncounterEffectFakeModifier);
        }

        return newItem;
    }

    public static Item GenerateFixedItem(int id, ItemCondition? condition = null, int contextId = 0, int personalityId = 0, int dating = 0, bool fake = false, int forcedPrice = 0)
    {
        Item newItem = new Item();
        // The condition defaults to GOOD when none is given.
        newItem.ItemCondition = (condition != null) ? (ItemCondition)condition : ItemCondition.GOOD;

        //BaseItem
        BaseItem baseItem = GetFixedBaseItem(id);
        newItem.BaseItem = baseItem;

        //Context        
        if(contextId != 0)
        {
            // An id with no database row is logged, and the item stays without a context.
            ItemContext itemContext = GetFixedContext(contextId);
            if(itemContext!= null)
            {
                newItem.Context = itemContext;
            }
        }
        
        //Personality
        if(personalityId != 0)
        {
            ItemPersonality itemPersonality = GetFixedPersonality(personalityId);
            if (itemPersonality != null)
            {
                newItem.Personality = itemPersonality;
            }
        }

        //Dating
        if(dating != 0){
            // A dating of 0 falls back to the current year, and the year is not checked against
            // the base item's range here.
            newItem.ProductionYear = dating;
        } else {
            newItem.ProductionYear = System.DateTime.Now.Year;
        }

        newItem.Fake = fake;

        // Forced price
        if(forcedPrice != 0){
            // Only a nonzero forcedPrice sets ForcedPrice.
            newItem.ForcedPrice = forcedPrice;
        }
        
        return newItem;
    }
    #endregion

    #region PRIVATE_METHODS
    private static BaseItem GenerateBaseItem(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        // Rarity is drawn within the bounds, then any base item of that rarity is taken; when none
        // exists the error is logged and null is returned.
        Rarity itemRarity = RarityGeneratorService.GenerateItemRarity(fameLevel, minimumRarity: minimumRarity, maximumRarity: maximumRarity);
        BaseItem newBaseItem = DatabaseManager.Instance.DataService.FindRandomBaseItemOfRarity(itemRarity);
        if (newBaseItem == null)
        {
            Debug.LogError("Generated baseItem is null, rarity: " + itemRarity);
        }
        return newBaseItem;
    }

    private static BaseItem GetFixedBaseItem(int id)
    {
        BaseItem newBaseItem = DatabaseManager.Instance.DataService.FindBaseItem(id);
        if (newBaseItem == null)
        {
            Debug.LogError("Selected baseItem is null, id: " + id);
        }
        return newBaseItem;
    }

    private static ItemContext GenerateContext(int yearMin, int yearMax, Rarity rarity)
    {        
        // The year window is passed to the database lookup; AddSpecialFeature narrows it to the
        // single production year.
        ItemContext newContext = DatabaseManager.Instance.DataService.FindRandomContextOfRarity(rarity, yearMin, yearMax);        
        if (newContext == null)
        {
            Debug.LogError("Generated context is null, rarity: " + rarity + ", yearMin: "+ yearMin + ", yearMax: "+yearMax);
        }
        return newContext;
    }

    private static ItemContext GetFixedContext(int id)
    {        
        ItemContext newContext = DatabaseManager.Instance.DataService.FindItemContext(id);
        if (newContext == null)
        {
            Debug.LogError("Selected context is null, id: " + id);
        }
        return newContext;
    }

    private static ItemPersonality GeneratePersonality(int yearMin, Rarity rarity)
    {        
        // Only a lower year bound is applied to personalities.
        ItemPersonality newPersonality = DatabaseManager.Instance.DataService.FindRandomPersonalityOfRarity(rarity, yearMin);
        if (newPersonality == null)
        {
            Debug.LogError("Generated personality is null, rarity: " + rarity + ", yearMin: " + yearMin);
        }
        return newPersonality;
    }

    private static ItemPersonality GetFixedPersonality(int id)
    {
        ItemPersonality newPersonality = DatabaseManager.Instance.DataService.FindItemPersonality(id);
        if (newPersonality == null)
        {
            Debug.LogError("Selected personality is null, id: " + id);
        }
        return newPersonality;
    }
    
    private static void AssignYears(Item newItem, bool isStartingItem, FameLevel fameLevel)
    {
        // Extract range of years
        int yearMin = newItem.BaseItem.YearMin;
        // The usable range is the overlap: the later of the base and context minimums and the
        // earlier of the base and context maximums, while a personality only caps the maximum. For
        // example, base 1900..1980, context 1920..2000 and a personality ending in 1970 give
        // 1920..1970.
        if (newItem.HasContext && newItem.Context.YearMin > yearMin)
        {
            yearMin = newItem.Context.YearMin;
        }

        int yearMax = newItem.BaseItem.YearMax;
        if (newItem.HasContext && newItem.Context.YearMax < yearMax)
        {
            yearMax = newItem.Context.YearMax;
        }
        if (newItem.HasPersonality && newItem.Personality.YearMax < yearMax)
        {
            yearMax = newItem.Personality.YearMax;
        }

        // An empty overlap throws instead of picking a year.
        if(yearMin > yearMax)
        {
            Debug.LogError("Invalid date range - YearMin: " + yearMin + ", YearMax: " + yearMax);
            throw new UnityException("Dating extraction: invalid year range");
        }

        // Choose year index
        int yearMinTemp = yearMin;
        if (isStartingItem)
        {
            // Starting items draw only from the upper half: 1920..1970 gives 1945..1970. (yearMax
            // + yearMin) / 2 is integer division before FloorToInt.
            yearMinTemp = Mathf.FloorToInt((yearMax + yearMin) / 2);
        }
        
        int randomYear = GetRandomYear(yearMinTemp, yearMax, fameLevel);
        newItem.ProductionYear = randomYear;
    }

    private static int GetRandomYearSlot(FameLevel fameLevel)
    {
        // The slot returned is the first one whose running sum passes ProbabilityCheck against the
        // single random value.
        float randomValue = Random.value;
        float probabilitySum = 0f;
        for (int yearSlot = 1; yearSlot <= NUMBER_OF_YEAR_SLOTS; yearSlot++)
        {
            float slotRange = GetYearSlotProbabilityRange(yearSlot, fameLevel);
            probabilitySum += slotRange;
            if (Utils.ProbabilityCheck(randomValue, probabilitySum))
            {
                return yearSlot;
            }
        }
        throw new UnityException("The random value " + randomValue + " has no yearSlot equivalent");
    }

    private static float GetYearSlotProbabilityRange(int yearSlot, FameLevel fameLevel)
    {
        // Base shares 0, 0, 0.10 and 0.90 with modifiers 0.03, 0.045, 0.035 and -0.11 keep the
        // total at 1.0. At fame value 3 the bands are 0.06, 0.09, 0.17 and 0.68, so higher fame
        // moves the odds toward older years.
        return GetYearSlotBaseProbabilityRange(yearSlot) + GetYearSlotProgressionModifier(yearSlot, fameLevel);
    }

    private static float GetYearSlotBaseProbabilityRange(int yearSlot)
    {
        switch (yearSlot)
        {
            case 1:
                return 0.0f;
            case 2:
                return 0.0f;
            case 3:
                return 0.10f;
            case 4:
                return 0.90f;
            default:
                throw new UnityException("YearSlot " + yearSlot + " has no base probability range");
        }
    }

    private static float GetYearSlotProgressionModifier(int yearSlot, FameLevel fameLevel)
    {
        float yearPercentageModifier = 0f;
        switch (yearSlot)
        {
            case 1:
                yearPercentageModifier = 0.03f;
                break;
            case 2:
                yearPercentageModifier = 0.045f;
                break;
            case 3:
                yearPercentageModifier = 0.035f;
                break;
            case 4:
                yearPercentageModifier = -0.11f;
                break;
            default:
                throw new UnityException("YearSlot " + yearSlot + " has no progression modifier");
        }
        return yearPercentageModifier * ((int)fameLevel - 1);
    }

    private static int GetRandomYear(int yearMin, int yearMax, FameLevel fameLevel)
    {
        float randomValue = Random.value;
        int yearSlot = GetRandomYearSlot(fameLevel);
        // Ranges shorter than four years map slot n to yearMin + n - 1, capped at yearMax. For
        // example, 1990..1991 with slot 4 gives 1993, which is capped to 1991.
        if (yearMax - yearMin + 1 < NUMBER_OF_YEAR_SLOTS)
        {
            int randomYear = yearMin + (yearSlot - 1);
            if(randomYear > yearMax){
                randomYear = yearMax;
            }            
            return randomYear;
        }
        // Otherwise each slot spans a quarter of the range, possibly fractional. For 1900..1909
        // the width is 2.5, slot 2 covers floor(1902.5)=1902 to floor(1904.0)=1904, and slot 4
        // always ends at yearMax.
        float yearSlotWidth = (yearMax - yearMin + 1) / (float)NUMBER_OF_YEAR_SLOTS;
        int tempYearMin = Mathf.FloorToInt(yearMin + (yearSlotWidth * (yearSlot - 1)));
        int tempYearMax = 0;
        if (yearSlot == NUMBER_OF_YEAR_SLOTS)
        {
            tempYearMax = yearMax;
        } else {
            tempYearMax = Mathf.FloorToInt(yearMin + (yearSlotWidth * yearSlot) - 1.0f);
        }

        // These clamps keep the floored slot bounds inside the overall range.
        if(tempYearMin > yearMax)
        {
            Debug.Log("tempYearMin is more than yearMax, year algorithm is going to approximate...");
            tempYearMin = yearMin;
        }

        if(tempYearMax > yearMax)
        {
            Debug.Log("tempYearMax " + tempYearMax + " is more than yearMax " + yearMax + ", slot "+ yearSlot + " and width " + yearSlotWidth + " : algorithm is going to approximate...");
            tempYearMax = yearMax;
        }

        // Random.Range with ints excludes the upper bound, hence the +1 to make tempYearMax
        // reachable.
        return Random.Range(tempYearMin, tempYearMax + 1);
    }
    
    private static int GetRandomNumberOfSpecialFeature(FameLevel fameLevel)
    {
        const int ZERO_SPECIAL_FEATURE = 0;
        const int ONE_SPECIAL_FEATURE = 1;
        const int TWO_SPECIAL_FEATURE = 2;

        float randomValue = Random.value;
        float probabilitySum = 0;
        // The same cumulative walk is used over 0, 1 and 2 special features.
        for (int numberOfSpecialFeature = ZERO_SPECIAL_FEATURE; numberOfSpecialFeature <= TWO_SPECIAL_FEATURE; numberOfSpecialFeature++)
        {
            float numberOfSpecialFeatureRange = GetNumberOfSpecialFeatureProbabilityRange(numberOfSpecialFeature, fameLevel);
            probabilitySum += numberOfSpecialFeatureRange;
            if (Utils.ProbabilityCheck(randomValue, probabilitySum))
            {
                return numberOfSpecialFeature;
            }
        }
        throw new UnityException("The random value " + randomValue + " has no specialFeatureNumber equivalent");
    }

    private static float GetNumberOfSpecialFeatureProbabilityRange(int numberOfSpecialFeature, FameLevel fameLevel)
    {
        // Base shares 0.96, 0.04 and 0 with modifiers -0.07, 0.05 and 0.02 keep the total at 1.0.
        // At fame value 3 the bands are 0.82, 0.14 and 0.04, so two features only become possible
        // above fame value 1.
        return GetNumberOfSpecialFeatureBaseProbabilityRange(numberOfSpecialFeature) + GetNumberOfSpecialFeatureProgressionModifier(numberOfSpecialFeature, fameLevel);
    }

    private static float GetNumberOfSpecialFeatureBaseProbabilityRange(int numberOfSpecialFeature)
    {
        switch (numberOfSpecialFeature)
        {
            case 0:
                return 0.96f;
            case 1:
                return 0.04f;
            case 2:
                return 0.0f;
            default:
                throw new UnityException("NumberOfSpecialFeature " + numberOfSpecialFeature + " has no base probability range");
        }       
    }

    private static float GetNumberOfSpecialFeatureProgressionModifier(int numberOfSpecialFeature, FameLevel fameLevel)
    {
        float specialFeatureNumberPercentageModifier = 0f;
        switch (numberOfSpecialFeature)
        {
            case 0:
                specialFeatureNumberPercentageModifier = -0.07f;
                break;
            case 1:
                specialFeatureNumberPercentageModifier = 0.05f;
                break;
            case 2:
                specialFeatureNumberPercentageModifier = 0.02f;
                break;
            default:
                throw new UnityException("NumberOfSpecialFeature " + numberOfSpecialFeature + " has no progression modifier");
        }
        return specialFeatureNumberPercentageModifier * ((int)fameLevel - 1);
    }

    public static void LogSpecialFeatureRanges(FameLevel fameLevel)
    {
        // Unlike LogQualityRanges, these are individual bands, not running totals.
        float zeroProbability = GetNumberOfSpecialFeatureProbabilityRange(0, fameLevel);
        float oneProbability = GetNumberOfSpecialFeatureProbabilityRange(1, fameLevel);
        float twoProbability = GetNumberOfSpecialFeatureProbabilityRange(2, fameLevel);

        Debug.Log("Probability to have special feature for level " + fameLevel +
                    ":\nzeroProbability = " + zeroProbability +
                    "\noneProbability = " + oneProbability +
                    "\ntwoProbability = " + twoProbability);
    }

    private static void AssignSpecialFeature(Item newItem, bool isStartingItem, FameLevel fameLevel)
    {
        // Starting items never get a context or personality.
        if (isStartingItem)
        {
            return;
        }

        int randomNumberOfSpecialFeature = GetRandomNumberOfSpecialFeature(fameLevel);

        bool generateContext = false;
        bool generatePersonality = false;
        if(randomNumberOfSpecialFeature == 0)
        {
            return;
        } 
        else if(randomNumberOfSpecialFeature == 1)
        {
            // With one feature, a coin toss decides between a context and a personality.
            if(Utils.CoinToss())
            {
                generateContext = true;
            } 
            else
            {
                generatePersonality = true;
            }
        } 
        else if(randomNumberOfSpecialFeature == 2)
        {

            generateContext = true;
            generatePersonality = true;
        } 
        else
        {
            throw new UnityException("Generated NumberOfSpecialFeature " + randomNumberOfSpecialFeature + " is wrong");
        }

        if (generateContext)
        {
            // Context and personality each roll their own rarity, and a null lookup just leaves
            // that feature off.
            Rarity rarity = RarityGeneratorService.GenerateSpecialFeatureRarity(fameLevel);
            ItemContext context = GenerateContext(newItem.BaseItem.YearMin, newItem.BaseItem.YearMax, rarity);
            if (context != null)
            {
                newItem.Context = context;
            }
        }

        if (generatePersonality)
        {
            ItemPersonality personality = null;
            Rarity rarity = RarityGeneratorService.GenerateSpecialFeatureRarity(fameLevel);
            if (newItem.HasContext)
            {
                // The personality's lower year bound is the later of the base item and context
                // minimums.
                personality = GeneratePersonality(Mathf.Max(newItem.BaseItem.YearMin, newItem.Context.YearMin), rarity);
            } else
            {
                personality = GeneratePersonality(newItem.BaseItem.YearMin, rarity);
            }            
            if (personality != null)
            {
                newItem.Personality = personality;
            }
        }
    }

    public static void AddSpecialFeature(Item item, int employeeLevel)
    {
        // Only items with neither a context nor a personality are changed; anything else is logged
        // and returned untouched.
        if(item == null || item.HasContext || item.HasPersonality){
            Debug.LogError("Skipping addSpecialFeature because item is null or already has a feature!");
            return;
        }
        bool generateContext = false;
        if(Utils.CoinToss()){
            generateContext = true;
        }

        // These are weights for indices 0 to 2, and the +1 below makes index 0 the Rarity with
        // value 1. Level 1 gives 4:3:1, about 50%, 37.5% and 12.5%, while level 3 favours the
        // highest of the three.
        List<float> randomizedProbability = new List<float>();
        if(employeeLevel == 1){            
            randomizedProbability.Add(4f);
            randomizedProbability.Add(3f);
            randomizedProbability.Add(1f);
        } else if (employeeLevel == 2){            
            randomizedProbability.Add(2f);
            randomizedProbability.Add(4f);
            randomizedProbability.Add(2f);
        } else if (employeeLevel == 3){   
            randomizedProbability.Add(1f);
            randomizedProbability.Add(3f);
            randomizedProbability.Add(4f);
        } else {
           throw new UnityException("AddSpecialFeature - Unknown employeeLevel "+employeeLevel); 
        }

        Rarity rarity = (Rarity)(RandomFromDistribution.RandomChoiceFollowingDistribution(randomizedProbability) + 1);

        if(generateContext){
            // Both lookups use the already assigned ProductionYear, so the added feature must fit
            // that exact year and the year is not redrawn.
            ItemContext context = GenerateContext(item.ProductionYear, item.ProductionYear, rarity);
            if(context != null){
                item.Context = context;
            }
        } else {
            ItemPersonality personality = GeneratePersonality(item.ProductionYear, rarity);
            if (personality != null)
            {
                item.Personality = personality;
            }
        }

    }

    private static bool CheckGeneratedFake(Rarity rarity, float activeEncounterEffectFakeModifier)
    {
        // A nonzero encounter modifier is added to the rarity's fake chance, so a negative
        // modifier lowers it.
        float probability = RarityMethods.GetFakeProbabilityRange(rarity);
        if(activeEncounterEffectFakeModifier != 0.0f){
            probability += activeEncounterEffectFakeModifier;
        }
                    
        return Utils.ProbabilityCheck(probability);
    }

    public static Item GenerateNewAuctionItem(FameLevel fameLevel, AuctionType auctionType)
    {
        // Auction items are never fake and use no encounter modifier; the auction type only sets
        // the lowest rarity.
        return GenerateItemOfMinRarity(fameLevel, 0.0f, AuctionTypeMethods.GetMinimumItemRarity(auctionType), null, false);        
    }
    #endregion
}
