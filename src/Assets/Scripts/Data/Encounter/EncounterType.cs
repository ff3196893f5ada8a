/*
 * Parses EncounterType from upper-cased text; null, empty or unknown text logs an error and yields
 * NEUTRAL.
 */
using System;
using UnityEngine;

public static class EncounterTypeMethods
{
	public static EncounterType ParseEncounterType(string encounterTypeString)
	{
		try
		{
			if (!string.IsNullOrEmpty(encounterTypeString))
			{
				return (EncounterType) Enum.Parse(typeof(EncounterType), encounterTypeString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse EncounterType " + e.Message);
		}
		
		Debug.LogError("Cannot parse EncounterType " + encounterTypeString);
		return EncounterType.NEUTRAL;
	}
}
