/*
 * A serializable condition row stored through SQLite4Unity3d and linked to an encounter by
 * EncounterId; its string value is read according to its Condition key.
 */
using System;
using SQLite4Unity3d;
using UnityEngine;

[Serializable]
public class EncounterCondition
{
	[SerializeField]
	private int id;
	[SerializeField]
	private int encounterId;
	[SerializeField]
	private Condition key;
	[SerializeField]
	private string value;
	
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
	
	public Condition Key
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
			// this.value is needed because the setter's implicit value parameter hides the field.
			this.value = value;
		}
	}
	
	public override string ToString()
	{
		return string.Format("[EncounterCondition: Id={0}, EncounterId={1}, Key={2}, Value={3}]", id, encounterId, key, value);
	}
}
