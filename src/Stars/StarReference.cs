/*
 * Moves this object onto the referenced star's position every frame, so it follows that star.
 */
using UnityEngine;

public class StarReference : MonoBehaviour {

    public GameObject star;
    
    void Update()
    {
        transform.position = star.transform.position;
    }
}
