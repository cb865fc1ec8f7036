/*
 * Applies the crossing rule between star pairs, each of which keeps an EdgeCollider2D segment
 * between its two stars that is refreshed every frame. When another pair's star enters that
 * segment, the code records whether the two segments intersect. It then compares sizes and
 * inversion states and either flips the other pair's inversion or restarts the level through
 * UIManager. When that star leaves, the intersection is tested again: if it is unchanged since
 * entry the level restarts, otherwise the record is dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossMechanic : MonoBehaviour {

    public GameObject star1;
    public GameObject star2;
    int star1Id;
    int star2Id;
    float starSize;
    bool starInverted;

    List<Intersections> intersectionList = new List<Intersections>();

    /// <summary>
    /// Ids and size are read once; CreateStarPair writes them right after Instantiate, before Start
    /// runs.
    /// </summary>
    void Start() {
        star1Id = star1.GetComponent<Stars>().id;
        star2Id = star2.GetComponent<Stars>().id;
        starSize = star1.GetComponent<Stars>().size;
    }
	
	void Update() {
        // Re-read every frame because other pairs' triggers can flip it.
        starInverted = star1.GetComponent<Stars>().inverted;

        Vector2[] points = new Vector2[2];
        points[0] = new Vector2(star1.transform.position.x , star1.transform.position.y);
        points[1] = new Vector2(star2.transform.position.x , star2.transform.position.y);
        // Rebuilt from the stars' positions so that dragging reshapes the trigger.
        GetComponent<EdgeCollider2D>().points = points;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag=="Stars") {

            int otherId = other.GetComponent<Stars>().id;
            float otherSize = other.GetComponent<Stars>().size;

            // The pair's own stars are skipped by id.
            if (otherId != star1Id && otherId != star2Id)
            {
                Vector2[] points = GetComponent<EdgeCollider2D>().points;
                Vector2[] secondPoints = new Vector2[2];
                secondPoints[0] = new Vector2(other.transform.parent.GetComponent<CrossMechanic>().star1.transform.position.x, other.transform.parent.GetComponent<CrossMechanic>().star1.transform.position.y);
                secondPoints[1] = new Vector2(other.transform.parent.GetComponent<CrossMechanic>().star2.transform.position.x, other.transform.parent.GetComponent<CrossMechanic>().star2.transform.position.y);

                bool intersects = MathHelper.LineSegmentIntersection(points[0], points[1], secondPoints[0], secondPoints[1]);

                // Keeps the entering star's id and its intersection state at entry for the
                // matching exit test.
                intersectionList.Add(new Intersections(otherId, intersects));

                // When both inversion states match, a smaller entering star flips its whole pair
                // and a larger one restarts the level. When they differ, the size comparison is
                // reversed. Equal sizes only log an error.
                if ((other.GetComponent<Stars>().inverted && starInverted) || (!other.GetComponent<Stars>().inverted && !starInverted))
                {
                    if (otherSize < starSize)
                    {
                        // Both stars of the other pair are set opposite to its star1's state,
                        // keeping the pair in step.
                        if (other.transform.parent.GetComponent<CrossMechanic>().star1.GetComponent<Stars>().inverted)
                        {
                            other.transform.parent.GetComponent<CrossMechanic>().star1.GetComponent<Stars>().inverted = false;
                            other.transform.parent.GetComponent<CrossMechanic>().star2.GetComponent<Stars>().inverted = false;
                        }
                        else {
                            other.transform.parent.GetComponent<CrossMechanic>().star1.GetComponent<Stars>().inverted = true;
                            other.transform.parent.GetComponent<CrossMechanic>().star2.GetComponent<Stars>().inverted = true;
                        }
                    }
                    else if (otherSize > starSize)
                    {
                        UIManager.instance.Settings_RestartLevel();
                    }
                    else if (starSize == otherSize) {
                        Debug.LogError("Size Cannot be the same, Level design error");
                    }
                }
                else {
                    if (otherSize > starSize)
                    {
                        if (other.transform.parent.GetComponent<CrossMechanic>().star1.GetComponent<Stars>().inverted)
                        {
                            other.transform.parent.GetComponent<CrossMechanic>().star1.GetComponent<Stars>().inverted = false;
                            other.transform.parent.GetComponent<CrossMechanic>().star2.GetComponent<Stars>().inverted = false;
                        }
                        else
                        {
                            other.transform.parent.GetComponent<CrossMechanic>().star1.GetComponent<Stars>().inverted = true;
                            other.transform.parent.GetComponent<CrossMechanic>().star2.GetComponent<Stars>().inverted = true;
                        }
                    }
                    else if (otherSize < starSize)
                    {
                        UIManager.instance.Settings_RestartLevel();
                    }
                    else if (starSize == otherSize)
                    {
                        Debug.LogError("Size Cannot be the same, Level design error");
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Only the first entry for the leaving star's id is handled. The break right after Remove
        // ends the loop before the enumerator advances, which List would reject after a change.
        foreach (Intersections t in intersectionList) {
            if (t.id == other.GetComponent<Stars>().id) {
                Vector2[] points = GetComponent<EdgeCollider2D>().points;
                Vector2[] secondPoints = new Vector2[2];
                secondPoints[0] = new Vector2(other.transform.parent.GetComponent<CrossMechanic>().star1.transform.position.x, other.transform.parent.GetComponent<CrossMechanic>().star1.transform.position.y);
                secondPoints[1] = new Vector2(other.transform.parent.GetComponent<CrossMechanic>().star2.transform.position.x, other.transform.parent.GetComponent<CrossMechanic>().star2.transform.position.y);
                bool intersects = MathHelper.LineSegmentIntersection(points[0], points[1], secondPoints[0], secondPoints[1]);

                if (t.intersect == intersects)
                {
                    UIManager.instance.Settings_RestartLevel();

                }
                else {
                    intersectionList.Remove(t);
                }
                break;
            }
        }
  
    }
}

/// <summary>
/// Record of one entering star's id and whether the segments intersected when it entered.
/// </summary>
public class Intersections {
    public int id;
    public bool intersect;
    public Intersections(int Id , bool Intersect) {
        id = Id;
        intersect = Intersect;
    }
}
