/*
 * Shows the player's fame level name twice and places their fame points on a slider spanning the
 * current level's range.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerFameLevelDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI fameLevelName1;
    [SerializeField] private TextMeshProUGUI fameLevelName2;
    [SerializeField] private Slider fameLevelSlider;

    public void Initialize()
    {
        fameLevelName1.text = FameLevelMethods.GetName(GameManager.Instance.Game.FameLevel);
        fameLevelName2.text = fameLevelName1.text;

        int nextLevelFamePoints;
        // The highest level has no next level to read a bound from, so it uses a fixed maximum of
        // 55.
        if (GameManager.Instance.Game.FameLevel != FameLevel.GRANDMASTER)
        {
            // FameLevel + 1 is the next enum value; its minimum points become the slider maximum,
            // while the current level's minimum becomes the minimum.
            nextLevelFamePoints = FameLevelMethods.GetMinimumPointsForLevel(GameManager.Instance.Game.FameLevel + 1);
        }
        else
        {
            nextLevelFamePoints = 55;
        }

        fameLevelSlider.minValue = FameLevelMethods.GetMinimumPointsForLevel(GameManager.Instance.Game.FameLevel);
        fameLevelSlider.maxValue = nextLevelFamePoints;
        fameLevelSlider.value = GameManager.Instance.Game.FamePoints;
    }
}
