/*
 * Plays a story as a chain of panels, each with its own Fade. FadeBlack fades the current panel
 * out and then either fades the next panel in, or on the last panel sets LevelToLoad.level and
 * loads scene 2. The camera's fader is turned on at the start of each step and, between panels,
 * turned off again only after the next panel has appeared. The other methods let the scene show a
 * particle after a delay, fade to another scene, and start or fade out audio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class StoryManager : MonoBehaviour {

    public GameObject[] stories;

    /// <summary>
    /// Increased only in the callback that runs once the next panel has fully faded in. A FadeBlack
    /// call made during a transition therefore still acts on the old panel.
    /// </summary>
    private int currentStory = 0;
    public int levelToLoad;

    public void FadeBlack()
    {
        Camera.main.GetComponent<Fade>().fader.SetActive(true);

        // For example, with three panels the third call (currentStory 2) takes this branch. The
        // level number is stored before the fade starts so it is already set when scene 2 loads.
        if (currentStory == stories.Length-1)
        {
            // Last segment of story - fade to load level. 
            LevelToLoad.level = levelToLoad;
            stories[currentStory].GetComponent<Fade>().fadeToNone(() =>
            {
                SceneManager.LoadScene(2);
            });
        }
        else
        {

            stories[currentStory].GetComponent<Fade>().fadeToNone(() =>
            {
                // The next panel appears through fadeToBlack, which raises its fader's alpha from
                // 0 to 1.
                stories[currentStory + 1].GetComponent<Fade>().fadeToBlack(() =>
                {
                    currentStory += 1;
                    Camera.main.GetComponent<Fade>().fader.SetActive(false);
                });
            });
        }
    }

    public void ShowParticle(GameObject particle)
    {
        StartCoroutine(Particle(particle));
    }

    public void HideParticle(GameObject particle)
    { 
        particle.SetActive(false);
    }

    IEnumerator Particle(GameObject particle)
    {
        // Waits one second of scaled game time, so the particle appears one second after
        // ShowParticle is called.
        yield return new WaitForSeconds(1f);
        particle.SetActive(true);
    }

    public void FadeToEnd()
    {
        Camera.main.GetComponent<Fade>().fadeToBlack(() =>
        {
            SceneManager.LoadScene(3);
        });
    }
    public void FadeToScene(int scene)
    {
        Camera.main.GetComponent<Fade>().fadeToBlack(() =>
        {
            SceneManager.LoadScene(scene);
        });
    }

    public void FadeSoundTo0(GameObject obj)
    {
        StartCoroutine(AudioFadeOut.FadeOut(obj.GetComponent<AudioSource>(), 0.5f));
    }
    public void FadeSoundTo1(GameObject obj)
    {
        obj.GetComponent<AudioSource>().Play();
    }


}
