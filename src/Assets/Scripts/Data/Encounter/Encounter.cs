/*
 * A serializable encounter record stored through SQLite4Unity3d with Id as its primary key. Its
 * conditions and dialogues are marked Ignore, so they are not table columns and must be put into
 * the live lists the getters return.
 */
using System.Collections.Generic;
using System;
using SQLite4Unity3d;
using UnityEngine;
using System.Linq;

[Serializable]
public class Encounter
{
	[SerializeField]
	private int id;
	[SerializeField]
	private EncounterType type;
	[SerializeField]
	private Rarity rarity;
	[SerializeField]
	private EncounterCharacter character;
	[SerializeField]
	private List<EncounterCondition> conditionList = new List<EncounterCondition>();
	[SerializeField]
	private List<EncounterDialogue> dialogueList = new List<EncounterDialogue>();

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
	
	public EncounterType Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}
	
	public Rarity Rarity
	{
		get
		{
			return rarity;
		}
		set
		{
			rarity = value;
		}
	}
	
	public EncounterCharacter Character
	{
		get
		{
			return character;
		}
		set
		{
			character = value;
		}
	}
	
	[Ignore]
	public List<EncounterCondition> ConditionList
	{
		get
		{
			return conditionList;
		}
	}
	
	[Ignore]
	public List<EncounterDialogue> DialogueList
	{
		get
		{
			return dialogueList;
		}
	}
	
	[Ignore]
	public EncounterDialogue FirstDialogue
	{
		get
		{
			// The first list entry is the starting dialogue, and this throws if dialogueList is
			// empty.
			return dialogueList.ElementAt(0);
		}
	}

	public EncounterDialogue GetDialogue(int id)
	{
		// Returns null when no dialogue has this id.
		return dialogueList.Find(x => x.Id == id);
	}
	
	[Ignore]
	public bool HasPriority
	{
		get
		{
			return rarity == Rarity.MYTHIC;
		}
	}
	
	public override string ToString()
	{
		return string.Format("[Encounter: Id={0}, Type={1}, Rarity={2}, Character={3}, ConditionList={4}, DialogueList={5}]", id, type.ToString(), rarity.ToString(), character.ToString(), Utils.ListToString(conditionList), Utils.ListToString(dialogueList));
	}
}
