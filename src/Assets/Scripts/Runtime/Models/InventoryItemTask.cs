/*
 * Records one timed job on an inventory item: which item and employee it belongs to, its type, the
 * remaining life and its cost. Life starts at the duration given by the creator and drops by one
 * on each ConsumeLife call. The task counts as completed once life reaches zero or below.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItemTask
{

    [SerializeField] private string inventoryItemId;
    [SerializeField] private string employeeId;
    [SerializeField] private InventoryItemTaskType type;
    [SerializeField] private int life;
    [SerializeField] private long cost;
    public InventoryItemTask(string inventoryItemId, string employeeId, InventoryItemTaskType type, int life, long cost)
    {
        this.inventoryItemId = inventoryItemId;
        this.employeeId = employeeId;
        this.type = type;
        this.life = life;
        this.cost = cost;
    }

    public string InventoryItemId => inventoryItemId;
    public string EmployeeId => employeeId;
    public int Life => life;
    public bool Completed => life <= 0;
    public long Cost => cost;
    public InventoryItemTaskType Type => type;

    public void ConsumeLife()
    {
        life--;
    }

    public override string ToString()
    {
        return string.Format("[ItemTask: InventoryItemId={0}, EmployeeId={1}, Type={2}, Life={3}, Cost={4}", this.InventoryItemId, this.employeeId, this.type.ToString(), this.life, this.cost);
    }
}
