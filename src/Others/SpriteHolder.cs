/*
 * Shows sprites[number] on the UI Image if there is one, otherwise on the SpriteRenderer. An index
 * outside the array throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteHolder : MonoBehaviour {
        
    public Sprite[] sprites;

    public void ChangeSprite(int number)
    {
        if (GetComponent<Image>() == null)
        {
            GetComponent<SpriteRenderer>().sprite = sprites[number];
        } else
        {
            GetComponent<Image>().sprite = sprites[number];
        }
        
    }

}
