/*
 * Extension and helper methods for InventoryItemTaskType: parsing from text, deciding whether a
 * pawned item will be reclaimed or abandoned, computing weekly loan interest, building the pawn
 * task, and computing task durations from employee level and item state.
 * GenerateInventoryItemTaskForPawn chains GenerateTypeOfPawnTask and stores the loan as the task's
 * cost, with no employee attached.
 */
using System;
using UnityEngine;

public static class InventoryItemTaskTypeMethods
{
    /// <summary>
    /// Matches the enum name case-insensitively by upper-casing the input first. Null, empty or
    /// unknown strings log an error and fall back to RESTORE. A parse failure logs twice: once with
    /// the exception message and once with the input.
    /// </summary>
    public static InventoryItemTaskType ParseItemTaskType(string inventoryItemTaskTypeString)
    {
        try
        {
            if (!string.IsNullOrEmpty(inventoryItemTaskTypeString))
            {
                return (InventoryItemTaskType)System.Enum.Parse(typeof(InventoryItemTaskType), inventoryItemTaskTypeString.ToUpper());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Cannot parse ItemTaskType " + e.Message);
        }
        Debug.LogError("Cannot parse InventoryItemTaskType " + inventoryItemTaskTypeString);
        return InventoryItemTaskType.RESTORE;
    }
    private const int PAWN_DURATION_IN_WEEKS = 1;
    private const float PAWN_LOAN_INTERESTS_PER_WEEK = 0.2f;
    private const float PAWN_RETURN_PROBABILITY_GOOD_LOAN = 0.4f;
    private const float PAWN_RETURN_PROBABILITY_BAD_LOAN = 0.6f;
    /// <summary>
    /// Compares the loan with the item's real price and with the customer's own estimate, ordered
    /// as larger and smaller. A loan at or above both always gives PAWN_ESCAPE. A loan between them
    /// gives PAWN_RETURN only if the 0.4 check passes; a loan below both uses the 0.6 check.
    /// Example: prices 1000 and 800 with a loan of 900 fall in the middle case.
    /// </summary>
    public static InventoryItemTaskType GenerateTypeOfPawnTask(long loanPaid, long itemFinalPrice, long customerEstimatedPrice)
    {
        long maxPrice, minPrice;
        if(itemFinalPrice >= customerEstimatedPrice)
        {
            maxPrice = itemFinalPrice;
            minPrice = customerEstimatedPrice;
        }
        else
        {
            maxPrice = customerEstimatedPrice;
            minPrice = itemFinalPrice;
        }

        if (loanPaid >= maxPrice)
        {
            return InventoryItemTaskType.PAWN_ESCAPE;
        }
        else if (loanPaid >= minPrice)
        {
            if (!Utils.ProbabilityCheck(PAWN_RETURN_PROBABILITY_GOOD_LOAN))
            {
                return InventoryItemTaskType.PAWN_ESCAPE;
            }
            else
            {
                return InventoryItemTaskType.PAWN_RETURN;
            }
        }
        else
        {
            if (!Utils.ProbabilityCheck(PAWN_RETURN_PROBABILITY_BAD_LOAN))
            {
                return InventoryItemTaskType.PAWN_ESCAPE;
            }
            else
            {
                return InventoryItemTaskType.PAWN_RETURN;
            }
        }
    }
    /// <summary>
    /// Interest is 20% of the loan per week, rounded to the nearest whole unit. Example: a loan of
    /// 1234 gives 246.8, which rounds to 247.
    /// </summary>
    public static long CalculateLoanInterestForPawn(long loan)
    {
        return Convert.ToInt64(Mathf.Round(loan * PAWN_LOAN_INTERESTS_PER_WEEK));
    }
    /// <summary>
    /// Logs and returns null when the inventory item or its Item is missing. The literal duration
    /// of 7 equals what GetTaskDuration returns for pawn types, but it is set directly here.
    /// </summary>
    public static InventoryItemTask GenerateInventoryItemTaskForPawn(InventoryItem inventoryItem, long loanPaid, long customerEstimatedPrice)
    {
        if (inventoryItem == null || inventoryItem.Item == null)
        {
            Debug.LogError("GenerateInventoryItemTaskForPawn can't work with null parameters!");
            return null;
        }

        var type = GenerateTypeOfPawnTask(loanPaid, inventoryItem.Item.FinalPrice, customerEstimatedPrice);

        var duration = 7;

        return new InventoryItemTask(inventoryItem.Id, null, type, duration, loanPaid);
    }
    /// <summary>
    /// Each task type has a base duration plus a level surcharge: 2 at level 1, 1 at level 2, none
    /// at other levels. Restore adds 1, 2 or 3 for GOOD, BAD or TERRIBLE condition. Estimates add 1
    /// for LEGENDARY or MYTHIC rarity. Example: a level 1 restorer on a BAD item takes 1+2+2=5.
    /// Unknown types log and return -1, which as a task life would already count as completed.
    /// </summary>
    public static int GetTaskDuration(this InventoryItemTaskType inventoryItemTaskType, int employeeLevel, Item item)
    {
        var taskDuration = 0;
        switch (inventoryItemTaskType)
        {
            case InventoryItemTaskType.RESTORE:
                taskDuration += 1;
                if (employeeLevel == 1)
                {
                    taskDuration += 2;
                }
                else if (employeeLevel == 2)
                {
                    taskDuration += 1;
                }

                if (item.ItemCondition == ItemCondition.GOOD)
                {
                    taskDuration += 1;
                }
                else if (item.ItemCondition == ItemCondition.BAD)
                {
                    taskDuration += 2;
                }
                else if (item.ItemCondition == ItemCondition.TERRIBLE)
                {
                    taskDuration += 3;
                }
                return taskDuration;
            case InventoryItemTaskType.ESTIMATE:
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                taskDuration += 1;
                if (employeeLevel == 1)
                {
                    taskDuration += 2;
                }
                else if (employeeLevel == 2)
                {
                    taskDuration += 1;
                }

                if (item.FinalRarity == Rarity.LEGENDARY || item.FinalRarity == Rarity.MYTHIC)
                {
                    taskDuration += 1;
                }
                return taskDuration;
            case InventoryItemTaskType.FORGE:
                taskDuration += 5;
                if (employeeLevel == 1)
                {
                    taskDuration += 2;
                }
                else if (employeeLevel == 2)
                {
                    taskDuration += 1;
                }
                return taskDuration;
            case InventoryItemTaskType.PAWN_RETURN:
            case InventoryItemTaskType.PAWN_ESCAPE:
                return PAWN_DURATION_IN_WEEKS * 7;
            default:
                Debug.LogError("GetTaskDuration unknown for InventoryItemTaskType "+inventoryItemTaskType);
                return -1;
        }
    }

}
