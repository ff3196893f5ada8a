/*
 * Parses a gender string case-insensitively, so 'm' becomes Gender.M. Null, empty or unknown input
 * is logged and falls back to Gender.M.
 */
using System;
using UnityEngine;

public static class GenderMethods {

	public static Gender ParseGender (string genderString) {
		try {
			if (!string.IsNullOrEmpty(genderString)) {
				return (Gender) Enum.Parse(typeof(Gender), genderString.ToUpper());
			}	
		}
		catch (Exception ex) {
			Debug.LogError("Cannot parse Gender " + ex.Message);
		}
		Debug.LogError("Cannot parse Gender " + genderString);
		return Gender.M;
	}
    
}
