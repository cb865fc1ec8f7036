/*
 * Drives the home screen: it stores the chosen level and fades to black with this object's Fade
 * before loading scene 2. LoadScene does the same fade for any build index, and the settings panel
 * is shown or hidden directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeScreen : MonoBehaviour {

    public void LoadLevel(int level)
    {
        // Stored before the fade so the static value is already set, and kept, when scene 2 loads.
        LevelToLoad.level = level;
       

        gameObject.GetComponent<Fade>().fadeToBlack(() =>
        {

            Load();
        }
        );
    }
    void Load()
    {
        SceneManager.LoadScene(2);
    }

    public void LoadScene(int scene)
    {
        gameObject.GetComponent<Fade>().fadeToBlack(() =>
        {
            SceneManager.LoadScene(scene);
        }
        );

    }


    public void ShowSettings(GameObject SettingsPanel)
    {
        SettingsPanel.SetActive(true);
    }
    public void HideSettings(GameObject SettingsPanel)
    {
        SettingsPanel.SetActive(false);
    }
}
