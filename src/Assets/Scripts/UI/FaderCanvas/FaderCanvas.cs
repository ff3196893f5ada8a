/*
 * A persistent single-instance overlay that plays a "Fade" animator trigger, waits until readyToGo
 * becomes true, then broadcasts ExecuteAfterFade to the object passed to Fade. Callers such as the
 * credits and end-game canvases rely on that broadcast to finish closing. readyToGo is changed
 * only through ActivateReadyToGo and Deactivate.
 */
using System.Collections;
using UnityEngine;

public class FaderCanvas : MonoBehaviour
{
    // Singleton

    private static FaderCanvas instance;

    // Stack management

    private bool readyToGo;
    private GameObject caller;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        instance = this;
    }

    // ==========
    // Properties
    // ==========

    public static FaderCanvas Instance => instance;

    // ==============
    // Externa method
    // ==============

    public void ActivateReadyToGo()
    {
        readyToGo = true;
    }
    
    public void Deactivate()
    {
        readyToGo = false;
    }

    public void Fade(GameObject caller)
    {
        this.caller = caller;
        StartCoroutine(FadeAndExecute());
    }

    private IEnumerator FadeAndExecute()
    {
        GetComponent<Animator>().SetTrigger("Fade");
        // If readyToGo is still true from an earlier fade, this wait passes at once, so Deactivate
        // must run before the next fade.
        yield return new WaitUntil(() => readyToGo);
        caller.BroadcastMessage("ExecuteAfterFade");
    }

    private void OnDestroy()
    {
        StopCoroutine(FadeAndExecute());
    }

    private void OnDisable()
    {
        StopCoroutine(FadeAndExecute());
    }
}
