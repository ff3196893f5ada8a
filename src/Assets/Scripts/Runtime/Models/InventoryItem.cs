/*
 * Wraps an Item the player owns together with the trade and appraisal state kept around it: price
 * paid and earned, the current and previous estimate, fake-detection flags, a lock and at most one
 * pending task. Employee work flows through here. CreateEmployeeTask builds an InventoryItemTask
 * for a restorer, expert or forger, AddTask attaches it and locks the item, ConsumeTask counts it
 * down on each call, and RemoveTask clears it and unlocks. Estimate, ExpertEstimate, RestoreItem
 * and ForgeItem change the item or its flags and then refresh estimatedPrice, first saving the old
 * value in previousEstimatedPrice.
 */
using System;
using Localization;
using SQLite4Unity3d;
using UnityEngine;

[System.Serializable]
public class InventoryItem
{
    /// <summary>
    /// Each new instance gets its own key from a fresh GUID in hyphenated "D" format. Tasks point
    /// back to the item through this value as their InventoryItemId.
    /// </summary>
    [SerializeField] private string id = Guid.NewGuid().ToString("D");
    [SerializeField] private Item item;
    [SerializeField] private long paid;
    [SerializeField] private long earned;
    [SerializeField] private long estimatedPrice;
    [SerializeField] private long previousEstimatedPrice;
    [SerializeField] private bool identifiedAsFake;
    [SerializeField] private bool estimatedByExpert;
    [SerializeField] private bool forgedByForger;
    [SerializeField] private bool locked;
    [SerializeField] private bool quickEstimateUsed;
    [SerializeField] private InventoryItemTask task;

    public InventoryItem(Item item)
    {
        this.item = item;
    }

    public string Id => id;
    public Item Item => item;
    public long Paid { get => paid; set => paid = value; }
    public long Earned { get => earned; set => earned = value; }
    public long EstimatedPrice => estimatedPrice;
    public long PreviousEstimatedPrice => previousEstimatedPrice;
    public bool IdentifiedAsFake { get => identifiedAsFake; set => identifiedAsFake = value; }
    public bool EstimatedByExpert => estimatedByExpert;
    public bool ForgedByForger => forgedByForger;
    public bool Locked { get => locked; set => locked = value; }
    public bool QuickEstimateUsed => quickEstimateUsed;
    /// <summary>
    /// HasTask is checked first, so a missing task is never dereferenced. Pawned means the attached
    /// task is one of the two pawn types.
    /// </summary>
    public bool IsPawned => HasTask && ((task.Type == InventoryItemTaskType.PAWN_RETURN) || (task.Type == InventoryItemTaskType.PAWN_ESCAPE));
    public InventoryItemTask Task => task;

    public string FullDescription => item.Description + "\n\n" + GetDetailsDescription(true);
    public string FullDetailsDescription => GetDetailsDescription(true);
    public string AuctionDetailsDescription => GetDetailsDescription(false);
    /// <summary>
    /// Builds the rarity line, then condition and category only when showMoreDetails is true, then
    /// the estimate line. Auction text passes false, so it shows only rarity and estimate. A paid
    /// line is appended only when paid is nonzero.
    /// </summary>
    private string GetDetailsDescription(bool showMoreDetails)
    {
        var output = item.RarityDescription + "\n" +
                        (showMoreDetails ? item.ConditionDescription + "\n" : "") +
                        (showMoreDetails ? item.CategoryDescription + "\n" : "") +
                        TextService.ItemEstimateDescription(estimatedPrice);
        if (paid != 0)
        {
            output += "\n" + TextService.ItemPaidDescription(paid);
        }
        return output;
    }

    public bool CanBeRepaired => item != null && item.ItemCondition != ItemCondition.VERY_GOOD;
    public bool CanBeDamaged => item != null && item.ItemCondition != ItemCondition.TERRIBLE;
    public bool CanBeEstimated => item != null && !estimatedByExpert;
    /// <summary>
    /// Forging needs an item not already known as fake and without context or personality.
    /// CanHaveHiddenTreasure below applies the same context and personality test but also excludes
    /// fakes, and it requires item to be set.
    /// </summary>
    public bool CanBeForged => !identifiedAsFake && item != null && !item.HasContext && !item.HasPersonality;
    public bool CanHaveHiddenTreasure => !item.Fake && !item.HasContext && !item.HasPersonality;
    /// <summary>
    /// Maps the employee type to a task type and cost. Restorers restore. Experts estimate, and
    /// they get the treasure variant only when the item may hide treasure and the level-based check
    /// passes. Forgers get cost 0 here, because ForgeItem charges the shop separately. Duration
    /// comes from the task type, the employee level and the item. Any other employee type logs an
    /// error and returns null, so callers must handle null.
    /// </summary>
    public InventoryItemTask CreateEmployeeTask(Employee employee)
    {
        InventoryItemTaskType type;
        var cost = 0;
        switch (employee.Type)
        {
            case EmployeeType.RESTORER:
                type = InventoryItemTaskType.RESTORE;
                cost = employee.Type.GetEmployeeTaskCost(item);
                break;
            case EmployeeType.EXPERT:
                if (CanHaveHiddenTreasure && employee.Type.CheckForTreasure(employee.Level))
                {
                    type = InventoryItemTaskType.ESTIMATE_WITH_TREASURE;
                }
                else
                {
                    type = InventoryItemTaskType.ESTIMATE;
                }
                cost = employee.Type.GetEmployeeTaskCost(item);
                break;
            case EmployeeType.FORGER:
                type = InventoryItemTaskType.FORGE;
                break;
            default:
                Debug.LogError("Can't createTask for employeeType "+employee.Type);
                return null;
        }

        return new InventoryItemTask(id, employee.Id, type, type.GetTaskDuration(employee.Level, item), cost);
    }

    /// <summary>
    /// Replaces any existing task without checking. Locks the item while the task runs; RemoveTask
    /// is the matching unlock.
    /// </summary>
    public void AddTask(InventoryItemTask inventoryItemTask)
    {
        this.task = inventoryItemTask;
        locked = true;
    }
    /// <summary>
    /// Unity's serializer can restore an empty non-null object in place of null, so a task with an
    /// empty InventoryItemId counts as no task.
    /// </summary>
    public bool HasTask => task != null && !string.IsNullOrEmpty(task.InventoryItemId);

    public void ConsumeTask()
    {
        if (HasTask)
        {
            task.ConsumeLife();
        }
    }
    public void RemoveTask()
    {
        this.task = null;
        locked = false;
    }

    /// <summary>
    /// Saves the current estimate as previous before replacing it, so callers can compare the two.
    /// Once an expert has estimated, the expert formula is used, and competence and isAuction are
    /// ignored.
    /// </summary>
    public void Estimate(int competence, bool isAuction)
    {
        previousEstimatedPrice = estimatedPrice;
        if(estimatedByExpert)
        {
            estimatedPrice = Utils.EstimatePriceForItemByExpert(item.FinalPrice);
        }
        else
        {
            estimatedPrice = Utils.EstimatePriceForItem(item.FinalPrice, item.FinalRarity, competence, isAuction);
        }
    }

    /// <summary>
    /// Marks the quick estimate as used even when it fails. A non-positive result returns false and
    /// leaves both estimates untouched. On success, a fake item not yet identified may be flagged
    /// by a separate check.
    /// </summary>
    public bool QuickEstimate()
    {
        quickEstimateUsed = true;
        var quickEstimatedPrice = Utils.EstimatePriceForItem(item.FinalPrice, item.FinalRarity, EmployeeTypeMethods.EXPERT_QUICK_ESTIMATE_COMPETENCE, false);
        if(quickEstimatedPrice <= 0)
        {
            return false;
        }

        previousEstimatedPrice = estimatedPrice;
        estimatedPrice = quickEstimatedPrice;

        if(item.Fake && !identifiedAsFake && EmployeeTypeMethods.ExpertQuickEstimateCheckFake())
        {
            identifiedAsFake = true;
        }
        return true;
    }

    /// <summary>
    /// Only fake items are tested. The result overwrites identifiedAsFake, so a failed check sets
    /// it back to false even after an earlier identification.
    /// </summary>
    public void CheckFake(int insight)
    {
        if(item.Fake)
        {
            identifiedAsFake = PlayerSkillMethods.CheckFake(insight);
        }
    }

    public void ChangeItemCondition(int value, int competence)
    {
        // Adds value to the condition's integer value and clamps the result to 0..3. It then
        // re-estimates, because FinalPrice depends on condition. RestoreItem passes 3, so any
        // condition lands on the top of the clamped range.
        item.ItemCondition = (ItemCondition)Mathf.Clamp((int)item.ItemCondition + value, 0, 3);
        Estimate(competence, false);
    }

    /// <summary>
    /// The flag is set before Estimate so that the expert formula is chosen; the competence of 0 is
    /// therefore unused. The expert also resolves fake status exactly, copying it from the item.
    /// </summary>
    public void ExpertEstimate()
    {
        estimatedByExpert = true;
        Estimate(0, false);
        identifiedAsFake = item.Fake;
    }

    public void RestoreItem(int competence)
    {
        ChangeItemCondition(3, competence);
    }

    public void GenerateTreasure(int employeeLevel)
    {
        ItemGeneratorService.AddSpecialFeature(item, employeeLevel);
    }

    /// <summary>
    /// The price is read before GenerateTreasure because the charge is based on the difference. The
    /// method turns the item genuine while keeping identifiedAsFake true, re-estimates, and charges
    /// the shop a share of the price increase. Example: if the price rose from 1000 to 1500 and the
    /// share were 0.5, the charge would be ceil(500*0.5)=250, which is added to paid and returned.
    /// </summary>
    public long ForgeItem(int employeeLevel, int competence)
    {
        var finalPriceBefore = item.FinalPrice;
        GenerateTreasure(employeeLevel);
        item.Fake = false;
        identifiedAsFake = true;
        forgedByForger = true;
        Estimate(competence, false);
        var changeValue = System.Convert.ToInt64(Mathf.Ceil((item.FinalPrice - finalPriceBefore) * EmployeeTypeMethods.FORGE_COST_PERCENTAGE));
        GameManager.Instance.Game.PayForShop(changeValue);
        paid += changeValue;
        return changeValue;
    }

    public override string ToString()
    {
        return string.Format("[InventoryItem: Id={0}, Item={1}, Paid={2}, Earned={3}, EstimatedPrice={4}, PreviousEstimatedPrice={5}, IdentifiedAsFake={6}, EstimatedByExpert={7}, ForgedByForger={8}, Locked={9}, QuickEstimateUsed={10}, Task={11}]", id, item.ToString(), paid, earned, estimatedPrice, previousEstimatedPrice, identifiedAsFake, estimatedByExpert, forgedByForger, locked, quickEstimateUsed, task != null ? task.ToString() : "");
    }
}
