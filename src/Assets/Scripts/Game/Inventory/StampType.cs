/// <summary>
/// Five stamp kinds for inventory items, numbered 0 to 4 in declaration order.
/// </summary>
public enum StampType {
    ESTIMATED,
    FAKE,
    PAWNED,
	STOLEN,
    ON_AUCTION
}
