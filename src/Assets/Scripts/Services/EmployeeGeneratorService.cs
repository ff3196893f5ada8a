/*
 * Builds new Employee objects with a random generality, an employee type that is either forced or
 * drawn from the active or passive list, and a level. Two public entry points feed the private
 * GenerateNewEmployee. One derives the level from a fame level through weighted odds. The other
 * takes an explicit level. GenerateNewRandomHirableEmployee first narrows the types to those the
 * shop can hire, picks active or passive by coin toss, and then goes through the explicit-level
 * path.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public static class EmployeeGeneratorService
{
    /// <summary>
    /// Fame levels are compared by their integer value. Values up to 3 favour level 1 employees, up
    /// to 6 favour level 2, and up to 9 favour level 3; anything above makes GenerateEmployeeLevel
    /// throw.
    /// </summary>
    const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_FIRST_LEVEL_EMPLOYEES = 3;
    const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_SECOND_LEVEL_EMPLOYEES = 6;
    const int MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_THIRD_LEVEL_EMPLOYEES = 9;
    
    /// <summary>
    /// These are relative weights, not percentages: with 7, 2 and 1 the favoured level gets 7 of
    /// every 10 parts.
    /// </summary>
    const float HIGH_PROBABILITY_VALUE = 7.0f;
    const float MID_PROBABILITY_VALUE = 2.0f;
    const float LOW_PROBABILITY_VALUE = 1.0f;
    #region STATIC_METHODS

    public static Employee GenerateNewEmployee(bool active, FameLevel fameLevel, EmployeeType? forceEmployeeType = null)
    {
        // Passing level 0 makes the private overload take its level from fameLevel.
        return GenerateNewEmployee(active, fameLevel, 0, forceEmployeeType);
    }    
    
    public static Employee GenerateNewEmployeeOfLevel(bool active, int level, EmployeeType? forceEmployeeType = null)
    {
        // A null fame level sends the private overload to the explicit level; a level of 0 here
        // leaves the level unassigned and only logs an error.
        return GenerateNewEmployee(active, null, level, forceEmployeeType);
    }

    public static Employee GenerateNewRandomHirableEmployee(Shop shop, int level)
    {        
        // A missing free slot is only logged, and generation still goes on.
        if(shop.NumberOfFreeEmployeeSlots <= 0){
            Debug.LogError("Adding a random employee without a free employee slot!");
        }        
                
        bool isActive = Utils.CoinToss();
        List<EmployeeType> activeEmployeeTypes = new List<EmployeeType>();
        foreach(EmployeeType employeeType in EmployeeTypeMethods.GetEmployeeTypeList(active: true)){
            if(shop.EmployeeTypeCanBeHired(employeeType)){
                activeEmployeeTypes.Add(employeeType);
            }
        }

        List<EmployeeType> passiveEmployeeTypes = new List<EmployeeType>();
        foreach(EmployeeType employeeType in EmployeeTypeMethods.GetEmployeeTypeList(active: false)){
            if(shop.EmployeeTypeCanBeHired(employeeType)){
                passiveEmployeeTypes.Add(employeeType);
            }
        }

        if(activeEmployeeTypes.Count() == 0 && passiveEmployeeTypes.Count() == 0){
            Debug.LogError("Non ci sono posizioni employee disponibili per l'evento");
            return null;
        }
        // If the coin toss picked a side with no hirable types, the other side is used; the check
        // above ensures at least one side has entries.
        if(isActive && activeEmployeeTypes.Count() == 0){
            isActive = false;
        } else if (!isActive && passiveEmployeeTypes.Count() == 0){
            isActive = true;
        }
        
        EmployeeType selectedEmployeeType = isActive ? activeEmployeeTypes.ElementAt(Utils.GetRandomIndexForList(activeEmployeeTypes.Count())) : passiveEmployeeTypes.ElementAt(Utils.GetRandomIndexForList(passiveEmployeeTypes.Count()));
        
        // The chosen type is passed as forced, so GetRandomEmployeeType is not used on this path
        // and the shop filter holds.
        return GenerateNewEmployeeOfLevel(isActive, level, selectedEmployeeType);
    }
    #endregion

    #region PRIVATE_METHODS
    private static Employee GenerateNewEmployee(bool active, FameLevel? fameLevel = null, int level = 0, EmployeeType? forceEmployeeType = null)
    {
        Employee newEmployee = new Employee();

        // Generality
        newEmployee.Generality = DatabaseManager.Instance.DataService.FindRandomGenerality(Gender.M);

        // EmployeeType
        if(forceEmployeeType == null){
           newEmployee.Type = GetRandomEmployeeType(active);
        } else {
            newEmployee.Type = (EmployeeType)forceEmployeeType;
        }

        // Level
        if(fameLevel != null){
            // A fame level takes precedence over the level argument when both are given.
            newEmployee.Level = GenerateEmployeeLevel((FameLevel)fameLevel);
        } else if(level != 0) {
            newEmployee.Level = level;
        } else {
            // Level is not set on this branch, so the employee keeps whatever default the new
            // Employee holds.
            Debug.LogError("GenerateNewEmployee: Both FameLevel and Level are null, can't generate level");
        }        

        return newEmployee;
    }

    private static int GenerateEmployeeLevel(FameLevel fameLevel)
    {
        float[] levelProbabilities;
        if((int)fameLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_FIRST_LEVEL_EMPLOYEES){
            levelProbabilities = new float[] {HIGH_PROBABILITY_VALUE/*level 1*/, MID_PROBABILITY_VALUE/*level 2*/, LOW_PROBABILITY_VALUE/*level 3*/};
        } else if((int)fameLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_SECOND_LEVEL_EMPLOYEES) {
            levelProbabilities = new float[] {LOW_PROBABILITY_VALUE/*level 1*/, HIGH_PROBABILITY_VALUE/*level 2*/, MID_PROBABILITY_VALUE/*level 3*/};
        } else if((int)fameLevel <= MAXIMUM_PCLEVEL_FOR_HIGH_PROBABILITY_THIRD_LEVEL_EMPLOYEES) {
            levelProbabilities = new float[] {LOW_PROBABILITY_VALUE/*level 1*/, MID_PROBABILITY_VALUE/*level 2*/, HIGH_PROBABILITY_VALUE/*level 3*/};
        } else {
            throw new UnityException("FameLevel "+(int)fameLevel+" not handled in GenerateEmployeeLevel!");
        }
        // RandomChoiceFollowingDistribution returns an index into the weights, and the +1 turns
        // index 0 into level 1. For example, fame value 5 uses weights 1, 7, 2, which gives level
        // 2 about 70% of the time when the draw is proportional to the weights.
        return (RandomFromDistribution.RandomChoiceFollowingDistribution(levelProbabilities.ToList()) + 1);
    }

    private static EmployeeType GetRandomEmployeeType(bool active)
    {
        if(active){
            List<EmployeeType> activeEmployees = EmployeeTypeMethods.GetEmployeeTypeList(active: true);
            EmployeeType randomType = activeEmployees.ElementAt(Utils.GetRandomIndexForList(activeEmployees.Count));
            return randomType;
        } else {
            List<EmployeeType> passiveEmployees = EmployeeTypeMethods.GetEmployeeTypeList(active: false);
            EmployeeType randomType = passiveEmployees.ElementAt(Utils.GetRandomIndexForList(passiveEmployees.Count));
            return randomType;
        }
    }
    #endregion
}
