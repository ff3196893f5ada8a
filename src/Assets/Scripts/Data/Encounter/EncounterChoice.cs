/*
 * One selectable answer in an encounter dialogue, stored through SQLite4Unity3d, with its effects
 * Ignored as columns and kept in a list. A choice is gated by a condition key and value, points to
 * its own dialogue and to the next one, and builds its on-screen text from localization keys.
 */
using System.Collections.Generic;
using System;
using SQLite4Unity3d;
using UnityEngine;

[Serializable]
public class EncounterChoice
{
	[SerializeField]
	private int id;
	[SerializeField]
	private int encounterDialogueId;
	[SerializeField]
	private string localizationKey;
	[SerializeField]
	private Condition conditionKey;
	[SerializeField]
	private string conditionValue;
	[SerializeField]
	private List<EncounterEffect> effectList = new List<EncounterEffect>();
	[SerializeField]
	private int nextEncounterDialogueId;
	
	[PrimaryKey]
	public int Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}
	
	public int EncounterDialogueId
	{
		get
		{
			return encounterDialogueId;
		}
		set
		{
			encounterDialogueId = value;
		}
	}
	
	public string LocalizationKey
	{
		get
		{
			return localizationKey;
		}
		set
		{
			localizationKey = value;
		}
	}
	
	public Condition ConditionKey
	{
		get
		{
			return conditionKey;
		}
		set
		{
			conditionKey = value;
		}
	}
	
	public string ConditionValue
	{
		get
		{
			return conditionValue;
		}
		set
		{
			conditionValue = value;
		}
	}
	
	[Ignore]
	public List<EncounterEffect> EffectList
	{
		get
		{
			return effectList;
		}
	}
	
	public int NextEncounterDialogueId
	{
		get
		{
			return nextEncounterDialogueId;
		}
		set
		{
			nextEncounterDialogueId = value;
		}
	}
	
	[Ignore]
	public bool IsFinal
	{
		get
		{
			// A next id of -1 marks a choice that ends the encounter instead of leading to another
			// dialogue.
			return nextEncounterDialogueId == -1;
		}
	}
	
	/// <summary>
	/// The condition description always appears. The choice's own label shows only when
	/// ConditionMethods.IsValid passes, and otherwise an unknown-value placeholder takes its place.
	/// </summary>
	public string GetDescription(Game game)
	{
		string conditionValueLabel;
		
		if (ConditionMethods.IsValid(conditionKey, conditionValue, game))
		{
			conditionValueLabel = GetLabel();
		}
		else
		{
			conditionValueLabel = TextService.UnkownValue();
		}
		
		return TextService.GetLabelAndValue(ConditionMethods.GetDescription(conditionKey, conditionValue, game), conditionValueLabel);
	}
	
	public string GetLabel()
	{
		// With no explicit key the label falls back to "encounterChoice" plus the id, so id 12
		// reads the key "encounterChoice12".
		if (string.IsNullOrEmpty(localizationKey))
		{
			return Localization.LocalizationManager.Instance.GetTextByKey("encounterChoice" + id);
		}
		
		return Localization.LocalizationManager.Instance.GetTextByKey(localizationKey);
	}

	public override string ToString()
	{
		return string.Format("[EncounterChoice: Id={0}, EncounterDialogueId={1}, LocalizationKey={2}, ConditionKey={3}, ConditionValue={4}, NextEncounterDialogueId={5}, EffectList={6}]", id, encounterDialogueId, localizationKey, conditionKey, conditionValue, nextEncounterDialogueId, Utils.ListToString(effectList));
	}
}
