/*
 * Stores a static master volume that UpdateVolume sets from this object's Scrollbar value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalSettings : MonoBehaviour {
	//Master Volume

	public static float MasterVolume = 1;

	public void UpdateVolume () {
		MasterVolume = GetComponent<Scrollbar> ().value;
	}

}
