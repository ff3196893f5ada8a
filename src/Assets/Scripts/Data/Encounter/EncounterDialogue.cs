/*
 * One step of an encounter's conversation, linked by EncounterId and stored through
 * SQLite4Unity3d. Its choices are Ignored as columns and held in a list the caller fills.
 */
using System.Collections.Generic;
using System;
using SQLite4Unity3d;
using UnityEngine;

[Serializable]
public class EncounterDialogue
{
	[SerializeField]
	private int id;
	[SerializeField]
	private int encounterId;
	[SerializeField]
	private string localizationKey;
	[SerializeField]
	private List<EncounterChoice> choiceList = new List<EncounterChoice>();
	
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
	
	public int EncounterId
	{
		get
		{
			return encounterId;
		}
		set
		{
			encounterId = value;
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
	
	[Ignore]
	public List<EncounterChoice> ChoiceList
	{
		get
		{
			return choiceList;
		}
	}
	
	[Ignore]
	public string Description
	{
		get
		{
			// With no explicit key the text falls back to "encounterDialogue" plus the id, so id 5
			// reads the key "encounterDialogue5".
			if (string.IsNullOrEmpty(localizationKey))
			{
				return Localization.LocalizationManager.Instance.GetTextByKey("encounterDialogue" + id);
			}
			
			return Localization.LocalizationManager.Instance.GetTextByKey(localizationKey);
		}
	}
	
	public override string ToString()
	{
		return string.Format("[EncounterDialogue: Id={0}, EncounterId={1}, LocalizationKey={2}, ChoiceList={3}]", id, encounterId, localizationKey, Utils.ListToString(choiceList));
	}
}
