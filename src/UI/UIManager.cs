/*
 * Controls the in-level panels and is reached through the static instance. Opening settings pauses
 * ControlManager and closing it unpauses. Restarting hides the panels, pauses, fades to black,
 * reloads GameManager's current level, then fades back in before unpausing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public GameObject settingsPanel;
    public GameObject helpPanel;
    public GameObject levelCompletePanel;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        settingsPanel.SetActive(false);
    }

    public void ShowSettingsPanel()
    {
        settingsPanel.SetActive(true);
        ControlManager.instance.isPaused = true;
    }
    public void HideSettingsPanel()
    {
        settingsPanel.SetActive(false);
        ControlManager.instance.isPaused = false;
    }

    public void Settings_BackToMainMenu()
    {
        Camera.main.GetComponent<Fade>().fadeToBlack(() =>
        {
            SceneManager.LoadScene(1);
        });
    }
     
    public void Settings_RestartLevel()
    {
        levelCompletePanel.SetActive(false);
        settingsPanel.SetActive(false);
        // Pausing is kept on through the whole restart; it is turned off only in the last fade's
        // callback.
        ControlManager.instance.isPaused = true;
        Camera.main.GetComponent<Fade>().fadeToBlack(() =>
        {
            Camera.main.GetComponent<Fade>().fadeToNone(() =>
            {
                // startTime is set to the moment the fade-in ends, not the moment the restart was
                // asked for.
                ControlManager.instance.isPaused = false;
                GameManager.instance.startTime = Time.time;
            });
            // Runs in the same frame that fadeToNone starts, while alpha is still 1, so the level
            // is rebuilt behind an opaque fader.
            GameManager.instance.LoadLevel(GameManager.instance.currentLevel);
        });
    }

    public void Settings_Help()
    {
        // Help replaces settings, and closing help brings settings back, so only one of the two is
        // shown at a time.
        settingsPanel.SetActive(false);
        helpPanel.SetActive(true);
    }

    public void Settings_CloseHelp()
    {
        settingsPanel.SetActive(true);
        helpPanel.SetActive(false);
    }

    

}
