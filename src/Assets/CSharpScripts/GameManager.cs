/*
 * Runs the level flow around the shared ControlManager. Start loads LevelToLoad.level, and
 * LoadLevel clears the previous level's stars and goals, builds new pairs from the LevelList
 * entry, and sets the goal total and texts. LevelComplete pauses play, shows the time since
 * startTime, and fades the panel in. LevelTap fades the camera out, hides the panel, fades back in
 * (unpausing and restarting the timer in that fade's callback), and calls NextLevel, which after
 * some levels loads other scenes instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the lambdas here and other scripts read it.
    /// </summary>
    public static GameManager instance;

    public int currentLevel;
    public GameObject textObject;
    public GameObject LevelCompletePanel;
    public GameObject TimeTakenText;
    public GameObject HelpText;
    /// <summary>
    /// Time the level timer began; reset by the camera Fade's callbacks and read by LevelComplete.
    /// </summary>
    [NonSerialized]
    public float startTime;

    void Awake ()
    {
        instance = this;
	}

    void Start () {
        LoadLevel(LevelToLoad.level);
        currentLevel = LevelToLoad.level;
        // Replaces the camera Fade's callback so the timer starts when that fade calls back, not
        // when the scene starts.
        Camera.main.GetComponent<Fade>().callback = (() => {instance.startTime = Time.time;});
	}

    public void LoadLevel(int number)
    {
        ResetLevel();
        // Levels are numbered from 1 but stored from index 0: level 3 reads levels[2].
        int i = number -1;
        for (int j = 0; j < LevelList.instance.levels[i].stars.Count; j++)
        {
            ControlManager.instance.CreateStarPair(LevelList.instance.levels[i].stars[j]);
        }

        for (int j = 0; j < LevelList.instance.levels[i].goals.Count; j++)
        {
            ControlManager.instance.CreateGoalPair(LevelList.instance.levels[i].goals[j]);
        }

        // Counts two goals per goal entry, so 3 entries give totalGoals 6.
        ControlManager.instance.totalGoals = (LevelList.instance.levels[i].goals.Count)*2;

        currentLevel = number;
        HelpText.GetComponent<Text>().text = LevelList.instance.levels[i].help;
        textObject.GetComponent<Text>().text = "Level " + currentLevel;
        gameObject.GetComponent<AudioSource>().Play();


    }

    public void NextLevel()
    {
        // Finishing levels 1, 3 and 6 loads scenes 9, 4 and 5 instead; these checks come before
        // the last-level check, so they win.
        if ((currentLevel + 1) == 2) {
            SceneManager.LoadScene(9);
            return;
        }

        if ((currentLevel + 1) == 4)
        {
            SceneManager.LoadScene(4);
            return;
        }

        if ((currentLevel + 1) == 7)
        {
            SceneManager.LoadScene(5);
            return;
        }

        // After the last level in the list, scene 6 loads.
        if (currentLevel == LevelList.instance.levels.Count)
        {
            SceneManager.LoadScene(6);
            return;
        }

        LoadLevel(currentLevel + 1);
    }

    /// <summary>
    /// Destroys the old containers before clearing the lists; clearing first would leave those
    /// objects in the scene with no reference to them.
    /// </summary>
    void ResetLevel() {
        ControlManager.instance.totalGoals = 1;
        ControlManager.instance.currentGoal = 0;

        foreach (GameObject obj in ControlManager.instance.starContainerList)
        {
            Destroy(obj);
        }
        foreach (GameObject obj in ControlManager.instance.goalContainerList)
        {
            Destroy(obj);
        }
        ControlManager.instance.ResetSelected();
        ControlManager.instance.starList.Clear();
        ControlManager.instance.goalList.Clear();
        ControlManager.instance.starContainerList.Clear();
        ControlManager.instance.goalContainerList.Clear();
  
    }

    public void LevelComplete()
    {
        ControlManager.instance.totalGoals = 1;
        ControlManager.instance.currentGoal = 0;

        ControlManager.instance.isPaused = true;
        Camera.main.GetComponent<AudioSource>().Play();
        // F1 keeps one decimal place: 12.345 seconds shows as 12.3.
        TimeTakenText.GetComponent<Text>().text = "Time Taken : " + (Time.time - startTime).ToString("F1") + " Seconds";
        // Alpha is zeroed before activation so the panel fades in from invisible.
        LevelCompletePanel.GetComponent<CanvasGroup>().alpha = 0f;
        LevelCompletePanel.SetActive(true);
        LevelCompletePanel.GetComponent<Fade>().fadeToBlack(() =>
        {

        });

    }
    public void LevelTap() {
        // Inside the callback the panel is hidden, the fade back starts, then NextLevel runs;
        // unpausing and the timer reset wait for the fade back's callback.
        Camera.main.GetComponent<Fade>().fadeToBlack(() =>
        {
            LevelCompletePanel.GetComponent<CanvasGroup> ().alpha = 0f;
            LevelCompletePanel.SetActive(false);

            Camera.main.GetComponent<Fade>().fadeToNone(() =>
            {
                ControlManager.instance.isPaused = false;
                instance.startTime = Time.time;
            });

            NextLevel();
        
        });
    }

    public void DisableButton (GameObject theButton){
        theButton.GetComponent<Button> ().enabled = false;
    }
}
