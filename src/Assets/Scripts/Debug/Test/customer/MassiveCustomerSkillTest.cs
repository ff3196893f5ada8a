/*
 * Samples buyer customers at every fame level in the starting shop, optionally staffed with a
 * bouncer, and logs how their Greed values and Impatient flags are distributed. Start calls
 * GenerateCustomer once per FameLevel. Each call builds a fresh shop and adds the bouncer if one
 * is configured. It then generates numberOfIterations buyers and tallies them. LogResults prints
 * each greed value's count and percentage in ascending order, then the impatient and patient
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MassiveCustomerSkillTest : MonoBehaviour
{
    public bool go;
    
    public int numberOfIterations = 1000;
    
    /// <summary>
    /// Zero means no bouncer; any other value adds a BOUNCER employee at that level to each level's
    /// shop.
    /// </summary>
    public int bouncerLevel;

    // Start is called before the first frame update
    void Start()
    {
        if (!go) { return; }
     
        int startTime = Environment.TickCount;
        
        foreach (FameLevel level in Enum.GetValues(typeof(FameLevel)))
        {
            GenerateCustomer(numberOfIterations, level);
        }
        
        Debug.Log("Total time in ms: " + (Environment.TickCount - startTime));
    }

    private void GenerateCustomer(int numberOfIterations, FameLevel level)
    {
        int currentIteration = 0;
        
        Dictionary<int, int> npcSkillOccurrencies = new Dictionary<int, int>();
        
        int impatientCount = 0;
        int patientCount = 0;

        // A new shop for every fame level keeps the bouncer from being added more than once.
        Shop shop = new Shop(DatabaseManager.Instance.DataService.GetStartingShop());

        if (bouncerLevel != 0)
        {
            Employee employee = new Employee();
            employee.Type = EmployeeType.BOUNCER;
            employee.Level = bouncerLevel;
            shop.AddEmployee(employee);
        }
        
        while (currentIteration < numberOfIterations)
        {
            Customer customer = CustomerGeneratorService.GenerateNewCustomer(level, shop, 0, false, CustomerType.BUYER);

            // Only Greed is tallied, despite the variable name.
            int npcSkill = customer.Greed;

            if (npcSkillOccurrencies.ContainsKey(npcSkill))
            {
                npcSkillOccurrencies[npcSkill] = npcSkillOccurrencies[npcSkill] + 1;
            }
            else
            {
                npcSkillOccurrencies[npcSkill] = 1;
            }

            // Every customer counts as either impatient or patient, so the two totals always add
            // up to the iteration count.
            if (customer.Impatient)
            {
                impatientCount++;
            }
            else
            {
                patientCount++;
            }

            currentIteration += 1;
        }
        
        LogResults(numberOfIterations, level, npcSkillOccurrencies, impatientCount, patientCount);
    }

    private void LogResults(int numberOfIterations, FameLevel fameLevel, Dictionary<int, int> npcSkillOccurrencies, int impatientCount, int patientCount)
    {
        // Sorted by ascending greed value for readable output.
        var sortedDictionary = npcSkillOccurrencies.OrderBy(entry => entry.Key);

        string log = "Generated " + numberOfIterations + " Customers for level " + fameLevel + " and bouncer level " + bouncerLevel + "!\n\n";
        
        foreach (KeyValuePair<int, int> keyValuePair in sortedDictionary)
        {
            // The lookup returns the same count as keyValuePair.Value.
            log += "Customer Greed " + keyValuePair.Key + " occurred " + npcSkillOccurrencies[keyValuePair.Key] + " times (" + TestUtils.GetPercentageString(keyValuePair.Value, numberOfIterations) + ")\n";
        }
        
        log += "Customer Impatient true occurred " + impatientCount + " times (" + TestUtils.GetPercentageString(impatientCount, numberOfIterations) + ")\n";
        log += "Customer Impatient false occurred " + patientCount + " times (" + TestUtils.GetPercentageString(patientCount, numberOfIterations) + ")\n";
        
        Debug.Log(log);
    }
}
