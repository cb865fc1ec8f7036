/*
 * Copies the shared master volume to the global listener every frame.
 */
using UnityEngine;

public class AudioVolume : MonoBehaviour {

	void Update () {
		AudioListener.volume = GlobalSettings.MasterVolume;
	}

}
