/*
 * Keeps one difficulty selected among three buttons: each press method stores its level, passes
 * true to its own button's SetButton and false to the other two, and other code reads the choice
 * through DifficultyLevel.
 */
using UnityEngine;

public class DifficultyButtons : MonoBehaviour
{
    [SerializeField]
    private GameDifficultyButton easyButton;

    [SerializeField]
    private GameDifficultyButton normalButton;

    [SerializeField]
    private GameDifficultyButton hardButton;

    /// <summary>
    /// Holds the enum's default value until Start calls NormalButtonPressed.
    /// </summary>
    private DifficultyLevel difficultyLevel;
    public DifficultyLevel DifficultyLevel { get { return difficultyLevel; } }

    // Start is called before the first frame update
    void Start()
    {
        // set default option to normal
        NormalButtonPressed();
    }

    public void EasyButtonPressed()
    {
        difficultyLevel = DifficultyLevel.EASY;
        // All three buttons are set on each press, so the previous selection is cleared without
        // remembering which one it was.
        easyButton.SetButton(true);
        normalButton.SetButton(false);
        hardButton.SetButton(false);
    }

    public void NormalButtonPressed()
    {
        difficultyLevel = DifficultyLevel.NORMAL;
        easyButton.SetButton(false);
        normalButton.SetButton(true);
        hardButton.SetButton(false);
    }

    public void HardButtonPressed()
    {
        difficultyLevel = DifficultyLevel.HARD;
        easyButton.SetButton(false);
        normalButton.SetButton(false);
        hardButton.SetButton(true);
    }
}
