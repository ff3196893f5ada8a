/*
 * Turns text into an Effect by upper-casing it and parsing it by name. Null, empty or unmatched
 * text logs an error and returns NOTHING.
 */
using System;
using UnityEngine;

public static class EffectMethods
{
	public static Effect ParseEffect(string effectString)
	{
		try
		{
			if (!string.IsNullOrEmpty(effectString))
			{
				return (Effect) Enum.Parse(typeof(Effect), effectString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse Effect " + e.Message);
		}
		
		// Reached on null or empty input and after a failed parse, so a failed parse logs two
		// errors.
		Debug.LogError("Cannot parse Effect " + effectString);
		return Effect.NOTHING;
	}
}
