/*
 * Holds references to the two goal objects of one pair.
 */
using UnityEngine;

public class GoalPair : MonoBehaviour {

    public GameObject goal1;
    public GameObject goal2;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
