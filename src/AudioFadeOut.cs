/*
 * Coroutine that lowers an AudioSource's volume linearly to zero over FadeTime seconds, one step
 * per frame, then stops it and restores the starting volume.
 */
using UnityEngine;
using System.Collections;
 
public static class AudioFadeOut 
{
    public static IEnumerator FadeOut (AudioSource audioSource, float FadeTime) {
        float startVolume = audioSource.volume;
 
        while (audioSource.volume > 0) {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
 
            yield return null;
        }
 
        audioSource.Stop ();
        audioSource.volume = startVolume;
    }
}
