/*
 * Shows the reputation level name derived from the given points twice and places the points on a
 * slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerReputationDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI reputationLevelName1;
    [SerializeField] private TextMeshProUGUI reputationLevelName2;
    [SerializeField] private Slider reputationLevelSlider;

    public void Initialize(int reputationPoints)
    {
        ReputationLevel reputationLevel = ReputationLevelMethods.GetReputationLevelFromReputationPoints(reputationPoints);

        reputationLevelName1.text = ReputationLevelMethods.GetName(reputationLevel);
        reputationLevelName2.text = reputationLevelName1.text;

        // Unlike the fame slider, the range is the fixed overall reputation range, not the bounds
        // of the current level.
        reputationLevelSlider.minValue = ReputationLevelMethods.MINIMUM_REPUTATION_POINTS;
        reputationLevelSlider.maxValue = ReputationLevelMethods.MAXIMUM_REPUTATION_POINTS;
        reputationLevelSlider.value = reputationPoints;
    }
}
