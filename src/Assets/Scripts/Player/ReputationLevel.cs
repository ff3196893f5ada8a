/*
 * Defines the reputation scale of 1 to 100, fixed reputation changes for fake-item outcomes, and
 * the mapping from points to ReputationLevel bands, along with parsing and localized names. Player
 * clamps its reputation with the two public bounds, and its ReputationLevel property asks this
 * class for the band.
 */
using System;
using UnityEngine;

public static class ReputationLevelMethods
{
    public const int MAXIMUM_REPUTATION_POINTS = 100;

    public const int MINIMUM_REPUTATION_POINTS = 1;

    public const int REP_CHANGE_BUY_FAKE_RECOGNIZED = -10;

    public const int REP_CHANGE_BUY_FAKE_CALL_POLICE = 10;

    public const int REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED = -2;

    public const int REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED_BY_CUSTOMER = -5;

    public const int REP_CHANGE_SELL_FAKE_RECOGNIZED_BY_CUSTOMER = -10;

    /// <summary>
    /// Each minimum is the lowest score of its band, and the band below ends one point under it.
    /// </summary>
    private const int MINIMUM_RESPECTABLE_POINTS = 91;

    private const int MINIMUM_HONEST_POINTS = 61;

    private const int MINIMUM_SUSPECT_POINTS = 41;

    private const int MINIMUM_DISHONEST_POINTS = 11;

    private const int MINIMUM_CRIMINAL_POINTS = 1;

    /// <summary>
    /// Null, empty or unknown text logs an error and returns CRIMINAL.
    /// </summary>
    public static ReputationLevel ParseReputationLevel(string reputationLevelString)
    {
        try
        {
            if (!string.IsNullOrEmpty(reputationLevelString))
            {
                return (ReputationLevel)Enum.Parse(typeof(ReputationLevel), reputationLevelString.ToUpper());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse ReputationLevel " + e.Message); ;
        }
        Debug.LogError("Cannot parse ReputationLevel " + reputationLevelString);
        return ReputationLevel.CRIMINAL;
    }

    public static string GetEnumName()
    {
        return TextService.Capitalize(Localization.LocalizationManager.Instance.GetTextByKey("reputationLevel"));
    }

    public static string GetName(this ReputationLevel reputationLevel)
    {
        return Localization.LocalizationManager.Instance.GetTextByKey("reputationLevel" + TextService.Capitalize(reputationLevel.ToString().ToLower()));
    }

    /// <summary>
    /// Bands are checked from the top down: 91–100 RESPECTABLE, 61–90 HONEST, 41–60 SUSPECT, 11–40
    /// DISHONEST and 1–10 CRIMINAL. Values below 1 or above 100 throw instead of mapping to a band.
    /// Example: 60 fails the checks at 91 and 61 and meets 41, so it is SUSPECT.
    /// </summary>
    public static ReputationLevel GetReputationLevelFromReputationPoints(int reputationPoints)
    {
        if (reputationPoints < MINIMUM_REPUTATION_POINTS || reputationPoints > ReputationLevelMethods.MAXIMUM_REPUTATION_POINTS)
        {
            throw new UnityException("Reputation " + reputationPoints + " is out of bounds!");
        }
        if (reputationPoints >= MINIMUM_RESPECTABLE_POINTS)
        {
            return ReputationLevel.RESPECTABLE;
        }
        if (reputationPoints >= MINIMUM_HONEST_POINTS)
        {
            return ReputationLevel.HONEST;
        }
        if (reputationPoints >= MINIMUM_SUSPECT_POINTS)
        {
            return ReputationLevel.SUSPECT;
        }
        if (reputationPoints >= MINIMUM_DISHONEST_POINTS)
        {
            return ReputationLevel.DISHONEST;
        }
        if (reputationPoints >= MINIMUM_CRIMINAL_POINTS)
        {
            return ReputationLevel.CRIMINAL;
        }
        Debug.LogError("Unknown ReputationLevel for reputation: " + reputationPoints);
        return ReputationLevel.CRIMINAL;
    }

    /// <summary>
    /// Exact equality works as a bound check for values already clamped into the range, such as
    /// Player's reputation.
    /// </summary>
    public static bool AreReputationPointsAtMin(int reputationPoints)
    {
        return reputationPoints == MINIMUM_REPUTATION_POINTS;
    }

    public static bool AreReputationPointsAtMax(int reputationPoints)
    {
        return reputationPoints == MAXIMUM_REPUTATION_POINTS;
    }
}
