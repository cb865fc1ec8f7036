/*
 * Pulses a CanvasGroup's alpha back and forth between minAlpha and maxAlpha. Each FixedUpdate
 * reads the current alpha. At or past a bound it reverses direction and restarts the timer, then
 * lerps across the range over timeForOneCycle seconds.
 */
using UnityEngine;

public class Flickering : MonoBehaviour {

    public float maxAlpha;
    public float minAlpha;

    public bool fadeTo = false;
    public float timeForOneCycle;
    private float currentAlpha;

    //Timer for Lerping
    private float timeStartedLerping;
    private float timeSinceStarted;

    private bool lerping = false;

    void Start()
    {
        timeStartedLerping = Time.time;
    }

    void FixedUpdate()
    {
        
        currentAlpha = this.gameObject.GetComponent<CanvasGroup>().alpha;
        // Reaching the top starts a fade down, and reaching the bottom starts a fade up.
        if (currentAlpha >= maxAlpha && !lerping)
        {
            lerping = true;
            fadeTo = false;
            timeStartedLerping = Time.time;
        }

        if (currentAlpha <= minAlpha && !lerping)
        {
            lerping = true;
            fadeTo = true;
            timeStartedLerping = Time.time;
        }

        timeSinceStarted = Time.time - timeStartedLerping;
        float percentageComplete = timeSinceStarted / timeForOneCycle;

        // On the step that reverses, no time has passed, so lerping stays true. On the next step
        // alpha is still at the bound, and the flag stops it from reversing again before the clear
        // below.
        if (timeSinceStarted > 0)
            lerping = false;
   
        // For example, with min 0.2 and max 1, halfway through a rising cycle alpha is 0.6.
        if (fadeTo)
            this.gameObject.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(minAlpha, maxAlpha, percentageComplete);
        if (!fadeTo)
            this.gameObject.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(maxAlpha, minAlpha, percentageComplete);
        

    }


}
