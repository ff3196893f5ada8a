using UnityEngine;
using UnityEngine.SceneManagement;

/*
 *  Moves between the scenes of the game
 * 
 */

public class LevelManager : MonoSingleton<LevelManager>
{
    // scenes in build order
    public enum SceneNames
    {
        AA_MainMenu,
        AB_CharacterCreation,
        AC_MainGame
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// a new game begins from the character creation
    /// </summary>
    public void StartGame()
    {
        SceneManager.LoadScene(SceneNames.AB_CharacterCreation.ToString());
    }

    public void LoadMainGame()
    {
        SceneManager.LoadScene(SceneNames.AC_MainGame.ToString());
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene(SceneNames.AA_MainMenu.ToString());
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void QuitRequest()
    {
        Application.Quit();
    }
}
