using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraBorderCanvas : MonoBehaviour
{
    // Singleton

    private static CameraBorderCanvas instance;

    private void Awake()
    {
        // A duplicate from a reloaded scene destroys itself before subscribing, so only the
        // surviving instance handles sceneLoaded.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        instance = this;

        // Register to scene loading

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // When a new scene is loaded, find and set the new main camera to be
    // the world camera of the canvas
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The previous scene's camera is gone after a load, so the persistent canvas is re-pointed
        // on every load.
        GetComponent<Canvas>().worldCamera = FindObjectOfType<Camera>();
    }

    // Unregister from scene loading
    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    // ==========
    // Properties
    // ==========

    public static CameraBorderCanvas Instance => instance;
}
