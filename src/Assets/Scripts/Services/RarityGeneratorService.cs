/*
 * Picks a random rarity by walking the Rarity values in order and comparing one uniform roll
 * against running sums of per-rarity probabilities. Each probability is a fixed base value plus a
 * modifier scaled by fame level. The six modifiers sum to zero, so the bands always total 1, and
 * higher fame moves weight from COMMON and UNCOMMON to the rarer values. Optional minimum and
 * maximum bounds narrow the result without changing the bands.
 */
using System;
using System.Linq;
using UnityEngine;

public static class RarityGeneratorService
{
    /// <summary>
    /// Same draw as GenerateItemRarity, but MYTHIC is mapped down to LEGENDARY, so this never
    /// returns MYTHIC.
    /// </summary>
    public static Rarity GenerateSpecialFeatureRarity(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        var itemRarity = GenerateItemRarity(fameLevel, minimumRarity, maximumRarity);
        return itemRarity == Rarity.MYTHIC ? Rarity.LEGENDARY : itemRarity;
    }

    public static Rarity GenerateItemRarity(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
    {
        // Bounds are cross-checked only when both are given. Equal bounds skip the roll, and
        // inverted bounds log an error and fall back to the maximum.
        if (minimumRarity != null && maximumRarity != null)
        {
            if (minimumRarity == maximumRarity)
            {
                return (Rarity) minimumRarity;
            }

            if (minimumRarity > maximumRarity)
            {
                Debug.LogError("GenerateItemRarity, cannot generate rarity: minimumRarity (" + minimumRarity + ") is higher than maximum rarity (" + maximumRarity + ")");
                return (Rarity) maximumRarity;
            }
        }
        var random = UnityEngine.Random.value;
        var probabilityRangeSum = 0f;

        // Enum.GetValues yields values in ascending numeric order, the same order that the
        // comparison with minimumRarity uses.
        foreach (Rarity rarity in Enum.GetValues(typeof(Rarity)))
        {
            var probabilityRange = GetProbabilityRange(rarity, fameLevel);
            // The sum grows before the minimum check, so the bands of skipped rarities still count
            // and a roll landing in them goes to the first allowed rarity. At base odds with
            // minimumRarity RARE, the running sum is 1.0 by RARE, so a roll of 0.5 returns RARE if
            // Utils.ProbabilityCheck passes for a roll below the sum.
            probabilityRangeSum += probabilityRange;
            if (minimumRarity != null && rarity < minimumRarity)
            {
                continue;
            }

            // Reaching the maximum returns it regardless of the roll, so all probability above
            // that band collapses onto the maximum.
            if (maximumRarity != null && rarity == maximumRarity)
            {
                return (Rarity) maximumRarity;
            }

            if (Utils.ProbabilityCheck(random, probabilityRangeSum))
            {
                return rarity;
            }
        }
        
        // Reached only if no running sum passes the check for this roll.
        throw new UnityException("The random value " + random + " has no rarity equivalent");
    }

    private static float GetProbabilityRange(Rarity rarity, FameLevel fameLevel)
    {
        return GetBaseProbabilityRange(rarity) + GetProgressionModifier(rarity, fameLevel);
    }
    
    /// <summary>
    /// The base bands total 1 (0.64 + 0.32 + 0.04), which leaves EPIC, LEGENDARY and MYTHIC
    /// impossible when the fame multiplier is 0.
    /// </summary>
    private static float GetBaseProbabilityRange(Rarity rarity)
    {
        switch (rarity)
        {
            case Rarity.COMMON:
                return 0.64f;
            case Rarity.UNCOMMON:
                return 0.32f;
            case Rarity.RARE:
                return 0.04f;
            // ignored don't throw Exception
            case Rarity.EPIC:
            case Rarity.LEGENDARY:
            case Rarity.MYTHIC:
                return 0f;
            default:
                throw new UnityException("Rarity " + rarity + " has no base probability range");
        }
    }

    private static float GetProgressionModifier(Rarity rarity, FameLevel fameLevel)
    {
        float increase = 0f;

        switch (rarity)
        {
            case Rarity.COMMON:
                increase = -0.08f;
                break;
            case Rarity.UNCOMMON:
                increase = -0.04f;
                break;
            case Rarity.RARE:
                increase = 0.073f;
                break;
            case Rarity.EPIC:
                increase = 0.035f;
                break;
            case Rarity.LEGENDARY:
                increase = 0.01f;
                break;
            case Rarity.MYTHIC:
                increase = 0.002f;
                break;
            default:
                throw new UnityException("Rarity " + rarity + " has no progression modifier");
        }

        // Example for a fame level whose int value is 3: the multiplier is 2, so COMMON gets 0.64
        // - 0.16 = 0.48 and RARE gets 0.04 + 0.146 = 0.186.
        return increase * ((int)fameLevel - 1); // 'virtual' fame level that goes from 0 to 4
    }

    /// <summary>
    /// Logs the cumulative thresholds in walk order; because the modifiers cancel, the last one
    /// comes out at 1 for any fame level, up to float rounding.
    /// </summary>
    public static void LogRarityRanges(FameLevel fameLevel)
    {
        var commonProbability = GetProbabilityRange(Rarity.COMMON, fameLevel);
        var uncommonProbability = commonProbability + GetProbabilityRange(Rarity.UNCOMMON, fameLevel);
        var rareProbability = uncommonProbability + GetProbabilityRange(Rarity.RARE, fameLevel);
        var epicProbability = rareProbability + GetProbabilityRange(Rarity.EPIC, fameLevel);
        var legendaryProbability = epicProbability + GetProbabilityRange(Rarity.LEGENDARY, fameLevel);
        var mythicProbability = legendaryProbability + GetProbabilityRange(Rarity.MYTHIC, fameLevel);
        Debug.Log("Probability for level " + fameLevel + ":\ncommonProbability = " + commonProbability + "\nuncommonProbability = " + uncommonProbability + 
                  "\nrareProbability = " + rareProbability + "\nepicProbability = " + epicProbability + "\nlegendaryProbability = " + legendaryProbability +
                  "\nmythicProbability = " + mythicProbability);
    }
}
