/*
 * Shows an avatar's starting skill points, 0 to 3, as lit toggles, logging an error for
 * out-of-range values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStartingSkillDisplay : MonoBehaviour
{
    [SerializeField] private Toggle toggleSkillPoint1;
    [SerializeField] private Toggle toggleSkillPoint2;
    [SerializeField] private Toggle toggleSkillPoint3;

    private const int MINIMUM_SKILL_POINTS = 0;
    private const int MAXIMUM_SKILL_POINTS = 3;

    /// <summary>
    /// Accetta le skill points dell'avatar. Numero da 0 a 3
    /// </summary>
    public void Initialize(int skillPoints)
    {
        // An out-of-range value logs an error and returns, leaving the toggles in whatever state
        // they already had.
        if (skillPoints < MINIMUM_SKILL_POINTS || skillPoints > MAXIMUM_SKILL_POINTS)
        {
            Debug.LogError("Skill points dell'avatar al di fuori del range di accettazione! Controllare il DB");
            return;
        }

        // For example, 2 lights the first two toggles and leaves the third off; 0 leaves all three
        // off.
        toggleSkillPoint1.isOn = skillPoints >= 1;
        toggleSkillPoint2.isOn = skillPoints >= 2;
        toggleSkillPoint3.isOn = skillPoints == 3;
    }
}
