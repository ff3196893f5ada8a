/*
 * Parses EncounterCharacter from upper-cased text, falling back to AVATAR with logged errors, and
 * maps each value to a sprite name and a localized display name.
 */
using System;
using UnityEngine;

public static class EncounterCharacterMethods
{
	public static EncounterCharacter ParseEncounterCharacter(string encounterCharacterString)
	{
		try
		{
			if (!string.IsNullOrEmpty(encounterCharacterString))
			{
				return (EncounterCharacter) Enum.Parse(typeof(EncounterCharacter), encounterCharacterString.ToUpper());
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot parse EncounterCharacter " + e.Message);
		}
		
		Debug.LogError("Cannot parse EncounterCharacter " + encounterCharacterString);
		return EncounterCharacter.AVATAR;
	}
	
	public static string GetSpriteName(this EncounterCharacter encounterCharacter)
	{
		// The sprite name is the enum name lowercased, so renaming a value requires renaming its
		// sprite.
		return encounterCharacter.ToString().ToLower();
	}
	
	public static string GetName(this EncounterCharacter encounterCharacter)
	{
		return Localization.LocalizationManager.Instance.GetTextByKey("encounterCharacter" + TextService.Capitalize(encounterCharacter.ToString().ToLower()));
	}
}
