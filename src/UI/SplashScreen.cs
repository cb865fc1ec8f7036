/*
 * Starts this object's fade to black in Awake and records the time. Once splashTime seconds have
 * passed, the camera fades to black; then the camera's audio starts, the splash and the "Pure
 * White" object are hidden, and the camera fades back to clear.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

    public float splashTime;
    private float time;
    private bool invoked = false;
    void Awake()
    {
        time = Time.time;

        gameObject.GetComponent<Fade>().fadeToBlack(() =>
        {
        });
    }
    
	void Update () {
		if (time + splashTime < Time.time && !invoked)
        {
            // Update keeps running until this object is deactivated, so the flag makes the
            // sequence start only once.
            invoked = true;
            Camera.main.GetComponent<Fade>().fadeToBlack(() =>
            {
                Camera.main.GetComponent<AudioSource>().Play();
                // GameObject.Find only finds active objects. If "Pure White" is missing or
                // inactive, the call returns null and SetActive throws.
                GameObject.Find("Pure White").SetActive(false);
                gameObject.SetActive(false);
                Camera.main.GetComponent<Fade>().fadeToNone(()=>
                {
                    Camera.main.GetComponent<Fade>().fader.SetActive(false);
                }
                );
            }

            );
        }
	}
}
