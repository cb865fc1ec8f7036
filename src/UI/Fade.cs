/*
 * Moves a fader's CanvasGroup alpha in a straight line over timeForOneCycle seconds: toward 1 with
 * fadeToBlack, toward 0 with fadeToNone. It calls the stored callback once the target is reached.
 * With playOnAwake, Awake starts a fade from fully opaque to clear. With fadeSound, the attached
 * AudioSource's volume follows the opposite of the alpha, scaled to the volume it had in Awake.
 */
using System;
using UnityEngine;

public class Fade : MonoBehaviour {
    public GameObject fader;

    //Variables that can be played with:
    public float timeForOneCycle;
    
    //Rest of the variables that we can play with aswell:
    private bool fadeActive = false; 
    private float fadeTowards;
    private int levelToLoad;

    //Timer for Lerping
    private float timeStartedLerping;
    private float timeSinceStarted;
    private float percentageComplete;

    public bool playOnAwake = true;

    public bool fadeSound = false;
    private float originalVolume;

    /// <summary>
    /// Holds one callback only. Starting a new fade before the previous one finishes replaces it,
    /// so the earlier callback never runs.
    /// </summary>
    public Action callback;

    void Awake()
    {
        if (playOnAwake)
        {
            fader.SetActive(true);
            fader.GetComponent<CanvasGroup>().alpha = 1;
            fadeTowards = 0f;

            fadeActive = true;
            timeStartedLerping = Time.time;
        }

        if (fadeSound)
        {
            originalVolume = gameObject.GetComponent<AudioSource>().volume;
        }
    }

    void Update()
    {
        if (!fadeActive) return;

        timeSinceStarted = Time.time - timeStartedLerping;
        // For example, with timeForOneCycle 2 and 1 second elapsed, the value is 0.5 and alpha is
        // 0.5. Mathf.Lerp clamps to 0..1, so alpha lands exactly on the target, which the checks
        // below require.
        percentageComplete = timeSinceStarted / timeForOneCycle;

        if (fadeTowards == 1)
            fader.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0, 1, percentageComplete);
        if (fadeTowards == 0)
            fader.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0, percentageComplete);


        if (fader.GetComponent<CanvasGroup>().alpha >= 1f && fadeTowards == 1)
        {
            fadeActive = false;
            if (callback != null) callback();
        }
        if (fader.GetComponent<CanvasGroup>().alpha <= 0 && fadeTowards == 0)
        {
            fadeActive = false;
            // Only a fade to clear hides the fader. After fadeToBlack the fader stays active and
            // opaque.
            fader.SetActive(false);
            if (callback != null) callback();
        }
        
        if (fadeSound)
        {
            // For example, at alpha 0.25 the volume is 75% of the volume read in Awake. fadeSound
            // must already be true in Awake, or originalVolume stays 0.
            gameObject.GetComponent<AudioSource>().volume = (1 - fader.GetComponent<CanvasGroup>().alpha) * originalVolume;
        }
    }

    public void fadeToBlack(Action Callback)
    {
        callback = Callback;
        
        // The timer restarts and alpha is recomputed from 0 or 1, not from its current value, so
        // interrupting a fade makes the fader jump to the start point.
        timeStartedLerping = Time.time;
        fadeTowards = 1;
        fadeActive = true;
        fader.SetActive(true);
    }

    public void fadeToNone(Action Callback)
    {
        callback = Callback;

        timeStartedLerping = Time.time;
        fadeTowards = 0;
        fadeActive = true;
        fader.SetActive(true);
    }

}
