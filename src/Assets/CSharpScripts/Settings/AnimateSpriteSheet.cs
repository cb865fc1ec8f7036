/*
 * Cycles an Image through sprites, showing the next frame each time more than delay seconds pass
 * and wrapping after the last.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class AnimateSpriteSheet : MonoBehaviour
{
    public Sprite[] sprites;
    public float delay = 0f;
    private float startTime;
 
    int current = 0;
    void Start()
    {
        startTime = Time.time;
    }
    
    void Update()
    {
        if ((Time.time - startTime) > delay) { 
            // Setting current to -1 makes the next index 0: with 3 sprites, index 2 wraps to 0.
            if (current + 1 == sprites.Length)
                current = -1;
            GetComponent<Image>().sprite = sprites[current + 1];
            current++;
            startTime = Time.time;
        }
    }
}
