/*
 * Rolls an ItemCondition from a cumulative probability table whose bands shift with fame level,
 * optionally clamped between a minimum and a maximum condition. Each condition's band is a base
 * share plus a per-fame-level modifier. The base shares add to 1.0 and the modifiers cancel out,
 * so the total stays 1.0 at every fame level. LogQualityRanges prints the running totals of the
 * same bands.
 */
using UnityEngine;

public static class ItemConditionGeneratorService
{
    #region STATIC_METHODS
    public static ItemCondition GenerateItemCondition(FameLevel fameLevel, ItemCondition? minimumItemCondition = null, ItemCondition? maximumItemCondition = null)
    {
        float randomValue;
        float probabilitySum;

        if(minimumItemCondition != null && maximumItemCondition != null)
        {
            // Equal bounds skip the roll entirely, while bounds in the wrong order log an error
            // and yield the maximum.
            if(minimumItemCondition == maximumItemCondition)
            {
                return (ItemCondition) minimumItemCondition;
            }
            if(minimumItemCondition > maximumItemCondition)
            {
                Debug.LogError("GenerateItemCondition, cannot generate condition: minimumCondition (" + minimumItemCondition + ") is higher than maximumCondition (" + maximumItemCondition + ")");
                return (ItemCondition) maximumItemCondition;
            }
        }

        randomValue = Random.value;
        probabilitySum = 0.0f;
        // Enum.GetValues returns values sorted by their underlying value, so the bands are walked
        // from the lowest condition upward; every value needs a case in both switches or this
        // throws.
        foreach (ItemCondition itemCondition in System.Enum.GetValues(typeof(ItemCondition)))
        {
            // Getting the condition probability range
            float conditionRange = GetProbabilityRange(itemCondition, fameLevel);            
            // The sum grows even for conditions below the minimum, so their share falls to the
            // first allowed condition. For example, with minimum GOOD at base shares, GOOD is
            // checked against 0.95, the sum of the first three bands.
            probabilitySum += conditionRange;

            // Check minimum condition
            if(minimumItemCondition == null || ((int)itemCondition >= (int)minimumItemCondition))
            {
                // Check maximum condition
                if(maximumItemCondition != null && itemCondition == maximumItemCondition){
                    // Reaching the maximum returns it without a check, so it also absorbs every
                    // band above it.
                    return (ItemCondition) maximumItemCondition;
                }

                if(Utils.ProbabilityCheck(randomValue, probabilitySum))
                {
                    return itemCondition;
                }
            }
        }        
        throw new UnityException("The random value " + randomValue + " has no ItemCondition equivalent");
    }
    
    private static float GetProbabilityRange(ItemCondition itemCondition, FameLevel fameLevel)
    {
        return GetBaseProbabilityRange(itemCondition) + GetProgressionModifier(itemCondition, fameLevel);
    }

    private static float GetBaseProbabilityRange(ItemCondition itemCondition)
    {
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE:
                return 0.30f;
            case ItemCondition.BAD:
                return 0.45f;
            case ItemCondition.GOOD:
                return 0.20f;
            case ItemCondition.VERY_GOOD:
                return 0.05f;
            default:
                throw new UnityException("ItemCondition " + itemCondition + " has no base probability range");
        }
    }

    private static float GetProgressionModifier(ItemCondition itemCondition, FameLevel fameLevel)
    {
        float conditionPercentageModifier = 0f;
        switch (itemCondition)
        {
            case ItemCondition.TERRIBLE:
                conditionPercentageModifier = -0.035f;
                break;
            case ItemCondition.BAD:
                conditionPercentageModifier = -0.045f;
                break;
            case ItemCondition.GOOD:
                conditionPercentageModifier = 0.045f;
                break;
            case ItemCondition.VERY_GOOD:
                conditionPercentageModifier = 0.035f;
                break;
            default:
                throw new UnityException("ItemCondition " + itemCondition + " has no progression modifier");
        }
        // The factor is the fame value minus 1, so fame value 1 uses the base shares unchanged.
        // Fame value 3 doubles each modifier, giving TERRIBLE 0.23, BAD 0.36, GOOD 0.29 and
        // VERY_GOOD 0.12.
        return conditionPercentageModifier * ((int)fameLevel - 1);
    }

    public static void LogQualityRanges(FameLevel fameLevel)
    {
        float terribleProbability = GetProbabilityRange(ItemCondition.TERRIBLE, fameLevel);
        // Each line adds the next band, so the logged values are cumulative thresholds and the
        // last one should reach 1.0.
        float badProbability = terribleProbability + GetProbabilityRange(ItemCondition.BAD, fameLevel);
        float goodProbability = badProbability + GetProbabilityRange(ItemCondition.GOOD, fameLevel);
        float veryGoodProbability = goodProbability + GetProbabilityRange(ItemCondition.VERY_GOOD, fameLevel); ;

        Debug.Log("Probability for level " + fameLevel +
                    ":\nterribleProbability = " + terribleProbability +
                    "\nbadProbability = " + badProbability +
                    "\ngoodProbability = " + goodProbability +
                    "\nveryGoodProbability = " + veryGoodProbability);
    }
    #endregion
}
