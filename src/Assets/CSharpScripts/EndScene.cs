/*
 * Plays the sprites array as a slideshow: about four seconds after the last change, it fades the
 * current sprite out with fadeToNone and, in that fade's callback, fades the next one in with
 * fadeToBlack, stopping at the last sprite.
 */
using UnityEngine;

public class EndScene : MonoBehaviour {

    public GameObject[] sprites;
    private float startTime;
    int current = 0;
    /// <summary>
    /// Set while a fade pair runs so Update starts no other; cleared only in the inner callback,
    /// which also restarts the four-second wait and advances current.
    /// </summary>
    bool fading = false;

    void Start() {
        startTime = Time.time;
    }

    void Update() {
        if (fading)
        {
            return;
        }
        if ((current + 1) == sprites.Length)
        {
            return;
        }

        if (Time.time > startTime + 4f)
        {
            fading = true;
            startTime = Time.time;
            sprites[current].GetComponent<Fade>().fadeToNone(() =>
            {
                sprites[(current + 1)].GetComponent<Fade>().fadeToBlack(() =>
                {
                    startTime = Time.time;
                    fading = false;
                    current++;
                });

            });

        }
    }
}
