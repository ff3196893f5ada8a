/// <summary>
/// Kinds of inventory item task, numbered 0 to 5 in declaration order.
/// </summary>
[System.Serializable]
public enum InventoryItemTaskType {
    RESTORE,
    ESTIMATE,
    ESTIMATE_WITH_TREASURE,
    FORGE,
    PAWN_RETURN,
    PAWN_ESCAPE
}
