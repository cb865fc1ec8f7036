/*
 * A static level number that lasts across scene loads and defaults to 1.
 */
using UnityEngine;

public class LevelToLoad : MonoBehaviour {

    public static int level = 1;

}
