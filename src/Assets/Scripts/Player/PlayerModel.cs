/*
 * Holds a player's nickname, avatar, four skill values and reputation. Skill increments are
 * limited by PlayerSkillMethods' maximum and priced by its table. Reputation changes are clamped
 * and reported through OnChangeReputation. ReputationLevel and PlayerFamePoints are recomputed
 * from the stored fields on every read.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Player
{

	/// <summary>
	/// Subscribers receive the change actually applied after clamping, not the amount requested.
	/// </summary>
	public event ChangeReputationCallback OnChangeReputation;

	public delegate void ChangeReputationCallback(int difference);

	[SerializeField]
	private string nickname;
	[SerializeField]
	private int charisma;
	[SerializeField]
	private int competence;
	[SerializeField]
	private int insight;
	[SerializeField]
	private int luck;
	[SerializeField]
	private int reputation;
	[SerializeField]
	private int avatarId;

	/// <summary>
	/// Values are stored as given, without clamping, so ReputationLevel throws if the reputation
	/// passed in is outside 1 to 100.
	/// </summary>
	public Player(string nickname, int charisma, int competence, int insight, int luck, int reputation, int avatarId)
	{
		this.nickname = nickname;
		this.charisma = charisma;
		this.competence = competence;
		this.insight = insight;
		this.luck = luck;
		this.reputation = reputation;
		this.avatarId = avatarId;
	}

	public string Nickname => nickname;

	public int Reputation => reputation;

	public ReputationLevel ReputationLevel => ReputationLevelMethods.GetReputationLevelFromReputationPoints(reputation);

	/// <summary>
	/// The sum of the four skills, which reaches 36 when every skill is at the maximum of 9.
	/// </summary>
	public int PlayerFamePoints => competence + charisma + insight + luck;

	public int AvatarId => avatarId;

	public int GetSkillValue(PlayerSkill playerSkill)
	{
		switch (playerSkill)
		{
			case PlayerSkill.COMPETENCE:
				return competence;
			case PlayerSkill.CHARISMA:
				return charisma;
			case PlayerSkill.INSIGHT:
				return insight;
			case PlayerSkill.LUCK:
				return luck;
			default:
				Debug.LogError("Unknown value for unknown PlayerSkill " + playerSkill);
				return -1;
		}
	}

	public bool IsSkillIncrementable(PlayerSkill playerSkill)
	{
		if (GetSkillValue(playerSkill) < PlayerSkillMethods.SKILL_MAXIMUM_POINTS)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Throws when the skill is already at SKILL_MAXIMUM_POINTS (9), so callers should check
	/// IsSkillIncrementable or the price first.
	/// </summary>
	public void IncrementSkillByOne(PlayerSkill playerSkill)
	{
		if (!IsSkillIncrementable(playerSkill))
		{
			throw new UnityException("Can not increment playerSkill " + playerSkill);
		}
		switch (playerSkill)
		{
			case PlayerSkill.COMPETENCE:
				competence++;
				break;
			case PlayerSkill.CHARISMA:
				charisma++;
				break;
			case PlayerSkill.INSIGHT:
				insight++;
				break;
			case PlayerSkill.LUCK:
				luck++;
				break;
			default:
				Debug.LogError("Unknown PlayerSkill to increment: " + playerSkill);
				break;
		}
	}

	/// <summary>
	/// Returns -1 for a maxed skill instead of looking up a price. Otherwise the price depends only
	/// on the current value; for example, a skill at 4 costs 50000 to raise.
	/// </summary>
	public int GetSkillIncrementPrice(PlayerSkill playerSkill)
	{
		if (!IsSkillIncrementable(playerSkill))
		{
			return -1;
		}
		return PlayerSkillMethods.GetIncrementPrice(GetSkillValue(playerSkill));
	}

	public void ChangeReputation(int value)
	{
		int previousReputation = reputation;
		// Example: reputation 95 with value +10 clamps to 100 and the event receives 5. At 100, a
		// further gain still fires the event, with 0.
		reputation = Mathf.Clamp(reputation + value, ReputationLevelMethods.MINIMUM_REPUTATION_POINTS, ReputationLevelMethods.MAXIMUM_REPUTATION_POINTS);
		OnChangeReputation?.Invoke(reputation - previousReputation);
	}

	public override string ToString()
	{
		return $"[PC: Nick={nickname}, Competence={competence}, Charisma={charisma}, Insight={insight}, Luck={luck}, Reputation={reputation}, PlayerFamePoints={PlayerFamePoints}]";
	}


}
