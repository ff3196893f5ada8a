/// <summary>
/// The kinds of auction the game distinguishes.
/// </summary>
[System.Serializable]
public enum AuctionType {
    BUY,
    STORAGE,
    SELL
}
