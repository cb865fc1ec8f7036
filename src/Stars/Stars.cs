/*
 * Holds a star's id, partner id, size and inverted flag, and recolors the attached SpriteRenderer
 * whenever the flag is set through the inverted property.
 */
using UnityEngine;

public class Stars : MonoBehaviour {

    #region Variables

    public int id;
    public int partnerId;
    public float size;
    public bool _inverted;

    public bool inverted
    {
        get
        {
            return _inverted;
        }
        // Each set recolors the sprite, red when inverted and otherwise the RGB 131, 188, 255
        // tint.
        set
        {
            _inverted = value;

            if (_inverted)
            {
                GetComponent<SpriteRenderer>().color = Color.red;
            } else
            {
                GetComponent<SpriteRenderer>().color =new Color(131 / 255f, 188 / 255f, 1f);
            }
        }
    }
    #endregion

    public Stars(int Id, int PartnerId, float Size, bool Inverted)
    {
        id = Id;
        partnerId = PartnerId;
        size = Size;
        // Writes the backing field rather than the property, so no sprite color changes here.
        _inverted = Inverted;
    }

    void Start()
    {
       
    }

    void Update () {
		
	}
}
