using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeadScreen : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void LoadHomeScreen()
    {
        Camera.main.GetComponent<Fade>().fadeToBlack(() =>
        {
            SceneManager.LoadScene(1);
        });
        
    }
}
