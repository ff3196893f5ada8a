/*
 * Holds a player's shop state: the base shop that sets slot counts and base weekly cost, the
 * inventory items, the hired employees, and the Expert and Brainwasher charges. Employee and
 * inventory queries meet through item tasks, which carry an employee id. Removing an employee
 * strips that employee's tasks, and an item with a task is left out of the encounter queries.
 * Adding or removing an active employee rebuilds the charges from the employees' per-day values,
 * and the Use methods count them down. ConsumeAndResolveTasks advances every task, resolves the
 * finished ones by type, and removes returned pawned items once the loop is over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Shop
{
    #region PRIVATE FIELDS

    /// <summary>
    /// Serialized live list. The Inventory getter hands out this same reference, so edits made
    /// through it skip OnChangeInventory.
    /// </summary>
    [SerializeField] private List<InventoryItem> inventory = new List<InventoryItem>();
    [SerializeField] private List<Employee> employees = new List<Employee>();
    [SerializeField] private BaseShop baseShop;
    /// <summary>
    /// Remaining Expert uses. UseExpertCharge counts this down, and ResetChargesPerDay rebuilds it
    /// from the Expert employees.
    /// </summary>
    [SerializeField] private int expertCharges;
    [SerializeField] private int brainwasherCharges;

    #endregion // PRIVATE FIELDS

    #region CONSTRUCTOR

    public Shop(BaseShop baseShop)
    {
        this.baseShop = baseShop;
    }

    #endregion // CONSTRUCTOR

    #region CALLBACKS

    public delegate void ChangeInventoryCallback();

    /// <summary>
    /// Raised after AddInventoryItem and after each RemoveItem call, including removals made by the
    /// random-removal and pawn-return paths.
    /// </summary>
    public event ChangeInventoryCallback OnChangeInventory;

    #endregion // CALLBACKS

    #region PUBLIC GETTER

    public BaseShop BaseShop
    {
        get { return baseShop; }
    }

    public List<InventoryItem> Inventory
    {
        get { return inventory; }
    }

    public List<Employee> Employees
    {
        get { return employees; }
    }

    public int ExpertCharges
    {
        get { return expertCharges; }
    }

    public int BrainwashCharges
    {
        get { return brainwasherCharges; }
    }

    #endregion // PUBLIC GETTER

    #region
    public bool HasBrainwasherCharges
    {
        get { return brainwasherCharges > 0; }
    }

    public bool HasExpertCharges
    {
        get { return expertCharges > 0; }
    }
    #endregion

    #region WEEKLY COSTS

    /// <summary>
    /// The modifier is a fraction of the base cost added on top. For example, a cost of 200 with
    /// 0.15 gives 200 + RoundToInt(30) = 230, and with -0.5 it gives 100. A modifier of exactly
    /// zero skips the rounding step.
    /// </summary>
    public int GetBaseShopWeeklyCost(float activeEncounterEffectBaseShopCostsModifier)
    {
        int weeklyCost = baseShop.WeeklyCost;
        if (!activeEncounterEffectBaseShopCostsModifier.Equals(0.0f))
        {
            weeklyCost += Mathf.RoundToInt(weeklyCost * activeEncounterEffectBaseShopCostsModifier);
        }

        return weeklyCost;
    }

    public int GetEmployeeWeeklyCost()
    {
        int totalEmployeeWeeklyCost = 0;
        foreach (Employee employee in employees)
        {
            totalEmployeeWeeklyCost += employee.WeeklyCost;
        }

        return totalEmployeeWeeklyCost;
    }

    public int GetTotalWeeklyCost(float activeEncounterEffectShopCostsModifier)
    {
        return GetBaseShopWeeklyCost(activeEncounterEffectShopCostsModifier) + GetEmployeeWeeklyCost();
    }

    #endregion // WEEKLY COSTS

    #region BASE SHOP

    /// <summary>
    /// Swaps only the base shop. Employees and inventory stay as they are, so the slot counts below
    /// can end up smaller than the filled counts.
    /// </summary>
    public void ChangeShop(BaseShop baseShop)
    {
        this.baseShop = baseShop;
    }

    #endregion // BASE SHOP

    #region EMPLOYEES

    public int NumberOfFilledEmployeeSlots
    {
        get { return employees.Count; }
    }

    public int NumberOfTotalEmployeeSlots
    {
        get { return baseShop.EmployeeSlots; }
    }

    /// <summary>
    /// Goes negative when more employees are held than the current base shop allows, for example
    /// after ChangeShop to a smaller shop. HasFreeEmployeeSlot then reports false.
    /// </summary>
    public int NumberOfFreeEmployeeSlots
    {
        get { return NumberOfTotalEmployeeSlots - NumberOfFilledEmployeeSlots; }
    }

    public bool HasFreeEmployeeSlot
    {
        get { return NumberOfFreeEmployeeSlots > 0; }
    }

    public bool HasEmployee
    {
        get { return NumberOfFilledEmployeeSlots > 0; }
    }

    /// <summary>
    /// Only the first employee whose type boosts this skill counts. A second employee boosting the
    /// same skill adds nothing, and the result is 0 when none matches.
    /// </summary>
    public int GetPlayerSkillBonus(PlayerSkill playerSkill)
    {
        Employee employee = employees.FirstOrDefault(x => x.Type.GetPlayerSkillBoost() == playerSkill);

        if (employee == null)
        {
            return 0;
        }

        return employee.PlayerSkillBoostValue;
    }

    /// <summary>
    /// Charges are rebuilt from scratch when an active type joins. Any charges spent before this
    /// call are restored to the full daily sum.
    /// </summary>
    public void AddEmployee(Employee employee)
    {
        if (NumberOfFreeEmployeeSlots <= 0)
        {
            Debug.LogError("Adding an employee without a free employee slot!");
        }

        employees.Add(employee);

        if (employee.Type.IsActive())
        {
            ResetChargesPerDay();
        }
    }

    /// <summary>
    /// The description and the active flag are read before the removal, because afterwards the
    /// employee can no longer be looked up. Tasks on items that point to this id are cleared so
    /// that no item stays tied to a missing employee.
    /// </summary>
    public String RemoveEmployee(String employeeId)
    {
        Employee employee = GetEmployee(employeeId);
        String employeeDescription = employee.GetDescription(true);

        bool wasActive = employee.Type.IsActive();

        employees.RemoveAll(x => x.Id == employeeId);

        foreach (InventoryItem inventoryItem in inventory)
        {
            if (inventoryItem.HasTask && inventoryItem.Task.EmployeeId == employeeId)
            {
                inventoryItem.RemoveTask();
            }
        }

        if (wasActive)
        {
            ResetChargesPerDay();
        }

        return employeeDescription;
    }

    /// <summary>
    /// Spends one charge per iteration and stops at the first shortage. For example, with 2 charges
    /// and a request of 3, two are spent, the third logs an error, and the count ends at 0.
    /// </summary>
    public void UseBrainwasherCharge(int numberOfCharges = 1)
    {
        for (int i = 0; i < numberOfCharges; i++)
        {
            if (!HasBrainwasherCharges)
            {
                Debug.LogError("Using too many Brainwasher charges, now " + brainwasherCharges);
                return;
            }

            brainwasherCharges--;
        }
    }
    
    public void UseExpertCharge(int numberOfCharges = 1)
    {
        for (int i = 0; i < numberOfCharges; i++)
        {
            if (!HasExpertCharges)
            {
                Debug.LogError("Using too many Expert charges, now " + expertCharges);
                return;
            }

            expertCharges--;
        }
    }

    /// <summary>
    /// Recomputes both counts as the sum of ChargesPerDay over the Brainwasher and Expert
    /// employees, discarding whatever remained before. For example, two Brainwashers with 2 and 3
    /// per day give 5.
    /// </summary>
    public void ResetChargesPerDay()
    {
        brainwasherCharges = 0;
        foreach (Employee employee in GetEmployeeListByType(EmployeeType.BRAINWASHER))
        {
            brainwasherCharges += employee.ChargesPerDay;
        }

        expertCharges = 0;
        foreach (Employee employee in GetEmployeeListByType(EmployeeType.EXPERT))
        {
            expertCharges += employee.ChargesPerDay;
        }
    }

    public bool HasEmployeeOfType(EmployeeType employeeType)
    {
        return GetEmployeeListByType(employeeType).Count > 0;
    }

    public List<Employee> GetEmployeeListByType(EmployeeType employeeType)
    {
        List<Employee> employeeList = new List<Employee>();

        foreach (Employee employee in employees)
        {
            if (employee.Type == employeeType)
            {
                employeeList.Add(employee);
            }
        }

        return employeeList;
    }

    public Employee GetEmployee(String employeeId)
    {
        return employees.FirstOrDefault(x => x.Id == employeeId);
    }

    public InventoryItemTask GetTaskByEmployee(String employeeId)
    {
        InventoryItem inventoryItem = GetInventoryItemTaskedByEmployee(employeeId);

        if (inventoryItem != null)
        {
            return inventoryItem.Task;
        }

        return null;
    }

    /// <summary>
    /// An item counts as tasked by the employee only when its Task is non-null and the ids match.
    /// The first such item in inventory order is returned, or null if there is none.
    /// </summary>
    public InventoryItem GetInventoryItemTaskedByEmployee(String employeeId)
    {
        return inventory.FirstOrDefault(x => x.Task != null && x.Task.EmployeeId == employeeId);
    }

    public bool EmployeeHasTask(String employeeId)
    {
        return GetTaskByEmployee(employeeId) != null;
    }

    public bool EmployeeHasTask(Employee employee)
    {
        return EmployeeHasTask(employee.Id);
    }

    /// <summary>
    /// With no employees at all, every type passes. Otherwise the type's current count must stay
    /// below the active or passive maximum from GlobalConstants, depending on IsActive.
    /// </summary>
    public bool EmployeeTypeIsNotCapped(EmployeeType employeeType)
    {
        if (!HasEmployee)
        {
            return true;
        }

        int existing = GetEmployeeListByType(employeeType).Count;

        int max = employeeType.IsActive() ? GlobalConstants.MAXIMUM_ACTIVE_EMPLOYEES : GlobalConstants.MAXIMUM_PASSIVE_EMPLOYEES;

        return existing < max;
    }

    /// <summary>
    /// Hiring needs both a free slot and the type still being under its cap.
    /// </summary>
    public bool EmployeeTypeCanBeHired(EmployeeType employeeType)
    {
        bool isPremiumEmployee = employeeType.IsPremiumOnly();
        return HasFreeEmployeeSlot && EmployeeTypeIsNotCapped(employeeType);
    }

    /// <summary>
    /// The strict less-than keeps the earlier employee on a tie. With levels 2, 3 and 3, the first
    /// level-3 employee in list order is returned.
    /// </summary>
    public Employee GetHighestLevelAvailableEmployeeOfType(EmployeeType employeeType)
    {
        List<Employee> availableEmployeeList = GetTaskableEmployeeList(employeeType);

        if (availableEmployeeList == null || availableEmployeeList.Count == 0)
        {
            return null;
        }

        Employee highestLevelEmployee = null;
        foreach (Employee employee in availableEmployeeList)
        {
            if (highestLevelEmployee == null || highestLevelEmployee.Level < employee.Level)
            {
                highestLevelEmployee = employee;
            }
        }

        return highestLevelEmployee;
    }

    /// <summary>
    /// Passive types never take tasks, so they get an empty list. Active types are filtered down to
    /// employees with no item currently tasked to them.
    /// </summary>
    public List<Employee> GetTaskableEmployeeList(EmployeeType type)
    {
        List<Employee> employees = new List<Employee>();

        if (!type.IsActive())
        {
            return employees;
        }

        foreach (Employee employee in GetEmployeeListByType(type))
        {
            if (!EmployeeHasTask(employee))
            {
                employees.Add(employee);
            }
        }

        return employees;
    }

    /// <summary>
    /// Only the level of the first Advertiser in the employee list feeds the bonus, and the result
    /// is 0 when there is none. GetImpatientModifierByBouncer below follows the same rule for
    /// Bouncers.
    /// </summary>
    public float GetCustomerBonusByAdvertiser()
    {
        List<Employee> employeeList = GetEmployeeListByType(EmployeeType.ADVERTISER);

        if (employeeList == null || employeeList.Count == 0)
        {
            return 0.0f;
        }

        return EmployeeTypeMethods.GetAdvertiserCustomerBonus(employeeList.First().Level);
    }

    public float GetImpatientModifierByBouncer()
    {
        List<Employee> employeeList = GetEmployeeListByType(EmployeeType.BOUNCER);

        if (employeeList == null || employeeList.Count == 0)
        {
            return 0.0f;
        }

        return EmployeeTypeMethods.GetBouncerImpatientModifier(employeeList.First().Level);
    }

    #endregion // EMPLOYEES

    #region INVENTORY ITEMS

    public int NumberOfFilledInventorySlots
    {
        get { return inventory.Count; }
    }

    public int NumberOfTotalInventorySlots
    {
        get { return baseShop.InventorySlots; }
    }

    public int NumberOfFreeInventorySlots
    {
        get { return NumberOfTotalInventorySlots - NumberOfFilledInventorySlots; }
    }

    public bool IsInventoryFull
    {
        get { return NumberOfFreeInventorySlots <= 0; }
    }

    public bool IsInventoryEmpty
    {
        get { return NumberOfFilledInventorySlots <= 0; }
    }

    public void AddInventoryItem(InventoryItem inventoryItem)
    {
        inventory.Add(inventoryItem);

        OnChangeInventory?.Invoke();
    }

    public InventoryItem GetInventoryItem(String inventoryItemId)
    {
        return inventory.FirstOrDefault(x => x.Id == inventoryItemId);
    }

    public bool HasInventoryItem(String inventoryItemId)
    {
        return GetInventoryItem(inventoryItemId) != null;
    }

    /// <summary>
    /// Built on GetItemsForEncounter, so an item with a task is never counted as repairable.
    /// GetDamageableItems works the same way.
    /// </summary>
    public List<InventoryItem> GetRepairableItems()
    {
        List<InventoryItem> repairableItemList = new List<InventoryItem>();
        foreach (InventoryItem inventoryItem in GetItemsForEncounter())
        {
            if (inventoryItem.CanBeRepaired)
            {
                repairableItemList.Add(inventoryItem);
            }
        }

        return repairableItemList;
    }
    public int NumberOfRepairableItems
    {
        get => GetRepairableItems().Count;
    }

    public List<InventoryItem> GetDamageableItems()
    {
        List<InventoryItem> damageableItemList = new List<InventoryItem>();
        foreach (InventoryItem inventoryItem in GetItemsForEncounter())
        {
            if (inventoryItem.CanBeDamaged)
            {
                damageableItemList.Add(inventoryItem);
            }
        }

        return damageableItemList;
    }   
    public int NumberOfDamageableItems
    {
        get => GetDamageableItems().Count;
    }

    /// <summary>
    /// Locked items are always excluded. Setting includeFakes to false also drops items identified
    /// as fake. Unlike the encounter queries, items with a task are not filtered out here.
    /// </summary>
    public List<InventoryItem> GetSellableItems(bool includeFakes = true)
    {
        List<InventoryItem> sellableItemList = new List<InventoryItem>();
        foreach (InventoryItem inventoryItem in inventory)
        {
            if (!inventoryItem.Locked && (includeFakes || !inventoryItem.IdentifiedAsFake))
            {
                sellableItemList.Add(inventoryItem);
            }
        }

        return sellableItemList;
    }

    /// <summary>
    /// Logs an error and returns null when no item qualifies. Otherwise each sellable item is a
    /// candidate for the random index.
    /// </summary>
    public InventoryItem GetRandomSellableItem(bool includeFakes = true)
    {
        List<InventoryItem> sellableItemList = GetSellableItems(includeFakes);

        if (sellableItemList.Count == 0)
        {
            Debug.LogError("GetRandomSellableItem returning no item with includeFakes " + includeFakes);
            return null;
        }

        return sellableItemList.ElementAt(Utils.GetRandomIndexForList(sellableItemList.Count));
    }

    /// <summary>
    /// Divides by the total slot count, not by the filled count, and includes fakes. For example, 6
    /// sellable items in a 10-slot shop give 0.6.
    /// </summary>
    public float GetRatioOfSellableItems()
    {
        float numberOfSellableItems = GetSellableItems().Count;
        float shopInventorySlots = baseShop.InventorySlots;

        return numberOfSellableItems / shopInventorySlots;
    }

    public bool HasSellableItems()
    {
        return GetSellableItems().Count != 0;
    }

    /// <summary>
    /// Only items without a task are considered. Each nullable filter applies only when given, so
    /// calling with no arguments returns every untasked item.
    /// </summary>
    public List<InventoryItem> GetItemsForEncounter(Rarity? rarity = null, ItemCategory? category = null,
        bool? fake = null)
    {
        List<InventoryItem> inventoryItemList = new List<InventoryItem>();

        foreach (InventoryItem inventoryItem in inventory)
        {
            if (!inventoryItem.HasTask)
            {
                if (rarity != null && inventoryItem.Item.FinalRarity != rarity)
                {
                    continue;
                }

                if (category != null && inventoryItem.Item.BaseItem.Category != category)
                {
                    continue;
                }

                if (fake != null && inventoryItem.IdentifiedAsFake != fake)
                {
                    continue;
                }

                inventoryItemList.Add(inventoryItem);
            }
        }

        return inventoryItemList;
    }

    /// <summary>
    /// The candidate list is re-queried on every pass because the previous removal changed the
    /// inventory. The loop stops early once nothing matches. For example, num 3 with 2 matching
    /// items removes both and returns "A, B", raising the change event once per item.
    /// </summary>
    public String RemoveRandomItemForEncounter(int num, Rarity? rarity = null, ItemCategory? category = null,
        bool? fake = null)
    {
        List<string> removedItemDescriptions = new List<string>();
        for (int i = 0; i < num; i++)
        {
            List<InventoryItem> inventoryList = GetItemsForEncounter(rarity, category, fake);
            if (inventoryList.Count == 0)
            {
                break;
            }

            int randomIndex = Utils.GetRandomIndexForList(inventoryList.Count);
            removedItemDescriptions.Add(RemoveItem(inventoryList.ElementAt(randomIndex).Id));
        }

        return String.Join(", ", removedItemDescriptions);
    }

    /// <summary>
    /// Returns the removed item's base name for use in messages. The name is read before RemoveAll
    /// runs, since the item cannot be found afterwards.
    /// </summary>
    public String RemoveItem(String inventoryItemIdToBeRemoved)
    {               
        String removedItemDescription = GetInventoryItem(inventoryItemIdToBeRemoved).Item.BaseItem.Name;

        this.inventory.RemoveAll(x => x.Id == inventoryItemIdToBeRemoved);
        OnChangeInventory?.Invoke();
        return removedItemDescription;
    }

    /// <summary>
    /// Advances every tasked item and resolves those whose task is now completed. The employee
    /// level defaults to 0 when the task has no employee id.
    /// </summary>
    public List<InventoryItemTask> ConsumeAndResolveTasks(GameStats gameStats, int competence)
    {
        List<InventoryItemTask> completedInventoryItemTaskList = new List<InventoryItemTask>();
        List<InventoryItem> pawnedItemsToBeRemoved = new List<InventoryItem>();

        foreach (InventoryItem inventoryItem in inventory)
        {
            if (inventoryItem.HasTask)
            {
                inventoryItem.ConsumeTask();

                if (inventoryItem.Task.Completed)
                {
                    int employeeLevel = 0;
                    if (!String.IsNullOrEmpty(inventoryItem.Task.EmployeeId))
                    {
                        employeeLevel = GetEmployee(inventoryItem.Task.EmployeeId).Level;
                    }

                    long taskReward = ResolveTask(inventoryItem, employeeLevel, competence, pawnedItemsToBeRemoved);
                    gameStats.IncrementCompletedTask(inventoryItem.Task.Type);
                    // A copy of the finished task carrying the reward is taken here, because
                    // RemoveTask below clears the item's task.
                    InventoryItemTask inventoryItemTask = new InventoryItemTask(
                        inventoryItem.Task.InventoryItemId,
                        inventoryItem.Task.EmployeeId,
                        inventoryItem.Task.Type,
                        0,
                        taskReward);
                    completedInventoryItemTaskList.Add(inventoryItemTask);
                    inventoryItem.RemoveTask();
                }
            }
        }

        // Pawned items are removed only after the loop, because removing them from inventory while
        // the foreach enumerates it would throw InvalidOperationException.
        foreach (InventoryItem pawnedItem in pawnedItemsToBeRemoved)
        {
            RemoveItem(pawnedItem.Id);
        }

        return completedInventoryItemTaskList;
    }

    /// <summary>
    /// Only FORGE and PAWN_RETURN produce a nonzero reward; every other type returns 0. An unknown
    /// task type throws a UnityException.
    /// </summary>
    public long ResolveTask(InventoryItem inventoryItem, int employeeLevel, int competence, List<InventoryItem> pawnedItemsToBeRemoved)
    {
        if (!inventoryItem.Task.Completed)
        {
            Debug.LogError("Trying to resolve Task on inventoryItem "+inventoryItem.Id+" that still has life > 0!");
            return 0;
        }

        long taskReward = 0;

        switch (inventoryItem.Task.Type)
        {
            case InventoryItemTaskType.ESTIMATE:
                inventoryItem.ExpertEstimate();
                break;
            
            // Treasure is generated first, so the expert estimate then runs on the item with its
            // treasure applied.
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                inventoryItem.GenerateTreasure(employeeLevel);
                inventoryItem.ExpertEstimate();
                break;

            case InventoryItemTaskType.RESTORE:
                inventoryItem.RestoreItem(competence);
                break;

            case InventoryItemTaskType.FORGE:
                taskReward = inventoryItem.ForgeItem(employeeLevel, competence);
                break;

            // The player gets the loan back plus interest. For example, a task cost of 1000 plus
            // an interest of 100 credits 1100. The item is only queued here, and the caller
            // removes it after its loop.
            case InventoryItemTaskType.PAWN_RETURN:
                long loan = inventoryItem.Task.Cost;
                long interestCost = InventoryItemTaskTypeMethods.CalculateLoanInterestForPawn(loan);
                long totalReturn = loan + interestCost;
                GameManager.Instance.Game.EarnFromItem(totalReturn);
                taskReward = totalReturn;
                pawnedItemsToBeRemoved.Add(inventoryItem);
                break;
            
            case InventoryItemTaskType.PAWN_ESCAPE:
                GameManager.Instance.Game.PawnEscape(inventoryItem);
                break;

            default:
                throw new UnityException("No way of resolving task for taskType "+inventoryItem.Task.Type);
        }

        return taskReward;
    }

    #endregion // INVENTORY ITEMS

    #region AUXILIARY METHODS

    public override string ToString()
    {
        return string.Format("[PlayerShop: BaseShop={0}, Inventory={1}, Employees={2}], ExpertCharges={3}, BrainwasherCharges={4}]", baseShop.ToString(), Utils.ListToString(inventory), Utils.ListToString(employees), expertCharges, brainwasherCharges);
    }

    #endregion // AUXILIARY METHODS
}
