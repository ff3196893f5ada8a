/*
 * An effect row applied by an encounter choice and linked by EncounterChoiceId; its string value
 * is read according to its Effect key, and ConsumeLife counts down its life.
 */
using System;
using SQLite4Unity3d;
using UnityEngine;

[Serializable]
public class EncounterEffect
{
	[SerializeField]
	private int id;
	[SerializeField]
	private int encounterChoiceId;
	[SerializeField]
	private Effect key;
	[SerializeField]
	private string value;
	[SerializeField]
	private int life;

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
	
	public int EncounterChoiceId
	{
		get
		{
			return encounterChoiceId;
		}
		set
		{
			encounterChoiceId = value;
		}
	}
	
	public Effect Key
	{
		get
		{
			return key;
		}
		set
		{
			key = value;
		}
	}
	
	public string Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
		}
	}
	
	public int Life
	{
		get
		{
			return life;
		}
		set
		{
			life = value;
		}
	}

	/// <summary>
	/// Decrements life by one but never below 0, and a life of 0 or less stays unchanged.
	/// </summary>
	public void ConsumeLife()
	{
		if (life > 0)
			life--;
	}

	public override string ToString()
	{
		return string.Format("[EncounterEffect: Id={0}, EncounterChoiceId={1}, Key={2}, Value={3}, Life={4}]", id, encounterChoiceId, key.ToString(), value, life);
	}
}
