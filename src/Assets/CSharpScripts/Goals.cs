/*
 * Keeps ControlManager's shared currentGoal count of colliders inside this trigger, playing the
 * camera's third child's sound on entry and fourth child's on exit.
 */
using UnityEngine;

public class Goals : MonoBehaviour {


    void OnTriggerEnter2D(Collider2D other)
    {
        ControlManager.instance.currentGoal++;
        Camera.main.transform.GetChild(2).GetComponent<AudioSource>().Play();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        ControlManager.instance.currentGoal--;
        Camera.main.transform.GetChild(3).GetComponent<AudioSource>().Play();
    }
}
