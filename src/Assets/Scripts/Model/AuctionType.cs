/*
 * Extension methods on AuctionType give, for each listed type, the fame level needed to enter it
 * and the minimum item rarity; any other type logs an error and throws UnityException.
 */
using UnityEngine;

public static class AuctionTypeMethods
{
    public static FameLevel GetFameLevelNeededByAuctionType(this AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.STORAGE:
                return FameLevel.NOVICE;
            case AuctionType.BUY:
                return FameLevel.NOVICE;
            case AuctionType.SELL:
                return FameLevel.BEGINNER;
            default:
                Debug.LogError("GetFameLevelNeededByAuctionType: AuctionType " + auctionType.ToString() + " non previsto");
                // Logging comes first so the bad value is recorded; callers must catch the
                // exception or pass only listed types.
                throw new UnityException();
        }
    }

    public static bool IsFameLevelEnoughForAuction(this AuctionType auctionType, FameLevel fameLevel)
    {
        // Compares the enums by their integer values, so this relies on FameLevel values rising
        // with fame: SELL needs BEGINNER, and a level passes only if its int is at least
        // BEGINNER's.
        return ((int)fameLevel) >= ((int)GetFameLevelNeededByAuctionType(auctionType));
    }

    public static Rarity GetMinimumItemRarity(this AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.STORAGE:
                return Rarity.RARE;
            case AuctionType.BUY:
                return Rarity.RARE;
            case AuctionType.SELL:
                return Rarity.RARE;
            default:
                Debug.LogError("GetMinimumItemRarity: AuctionType " + auctionType.ToString() + " non previsto");
                throw new UnityException();
        }
    }
}
