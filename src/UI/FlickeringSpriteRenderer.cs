/*
 * Does the same back-and-forth pulse as the CanvasGroup version, but on the SpriteRenderer's color
 * alpha. Alpha is read each FixedUpdate. Reaching maxAlpha or minAlpha reverses the direction and
 * restarts the timer, and alpha is then lerped over timeForOneCycle seconds.
 */
using UnityEngine;

public class FlickeringSpriteRenderer : MonoBehaviour {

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

        // Only the alpha channel is read and changed; red, green and blue stay as they were.
        currentAlpha = this.gameObject.GetComponent<SpriteRenderer>().color.a;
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

        // The reversal step has zero elapsed time, so the flag stays set for one more step. This
        // keeps alpha, which is still sitting on the bound, from reversing the direction again
        // straight away.
        if (timeSinceStarted > 0)
            lerping = false;

        if (fadeTo)
        {
            // SpriteRenderer.color returns a copy of a struct, so alpha has to be changed on a
            // local Color and written back.
            Color c = this.gameObject.GetComponent<SpriteRenderer>().color;
            c.a = Mathf.Lerp(minAlpha, maxAlpha, percentageComplete);
            this.gameObject.GetComponent<SpriteRenderer>().color = c;
        }
        else if (!fadeTo)
        {
            Color c = this.gameObject.GetComponent<SpriteRenderer>().color;
            // For example, with max 1 and min 0.4, a quarter of the way through a falling cycle
            // alpha is 0.85.
            c.a = Mathf.Lerp(maxAlpha, minAlpha, percentageComplete);
            this.gameObject.GetComponent<SpriteRenderer>().color = c;
        }


    }
}
