/*
 * Turns touch input into movement of linked star pairs, and builds the star and goal objects a
 * level uses. A first touch on a star's touch collider selects that star and its partner. Dragging
 * then moves both stars by the same world offset. A second finger rotates the partner around the
 * selected star before the same drag step runs. Each star is registered in starList with an id
 * equal to its index, which is how GetStarWithId finds a partner; Update also calls
 * GameManager.instance.LevelComplete whenever currentGoal has reached totalGoals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ControlManager : MonoBehaviour {

    /// <summary>
    /// Prefab cloned by each CreateStarPair call; it must carry a CrossMechanic whose stars have
    /// Stars components and a parent with a LineRenderer.
    /// </summary>
    public UnityEngine.Object starPairObject;
    public UnityEngine.Object goalPairObject;
    public GameObject selectedParticle;
    public bool isPaused = false;
    /// <summary>
    /// True from a touch that began on a star until that touch ends or is canceled; it gates both
    /// the drag and the two-finger rotation.
    /// </summary>
    public bool touchOnStar = false;
    public GameObject selectedStar;
    public GameObject partnerStar;
    public LineRenderer currentStarLineRenderer;

    public Vector2 lastPosition2 = Vector2.zero;
    /// <summary>
    /// Screen-space offset between where the first touch landed and the selected star's mapped
    /// position, kept for the whole drag.
    /// </summary>
    public Vector2 deltaPosition = Vector2.zero;
    /// <summary>
    /// Screen point the first touch would be at if the stars had followed it exactly; each drag
    /// step moves the stars by the touch's distance from here.
    /// </summary>
    public Vector2 originalPosition = Vector2.zero;

    public static ControlManager instance;
    [NonSerialized]
    public List<GameObject> starList = new List<GameObject>();
    [NonSerialized]
    public List<GameObject> goalList = new List<GameObject>();
    [NonSerialized]
    public List<GameObject> starContainerList = new List<GameObject>();
    [NonSerialized]
    public List<GameObject> goalContainerList = new List<GameObject>();
    [NonSerialized]
    public int totalGoals = 0;
    [NonSerialized]
    public int currentGoal = 0;

    void Awake ()
    {
        instance = this;
    }

    void Start () {

    }
	
	void Update () {

        // Checked before input on every frame, so LevelComplete is called again each frame for as
        // long as currentGoal stays at or above totalGoals.
        if (currentGoal>=totalGoals)
        {
            GameManager.instance.LevelComplete();
        }

        if (Input.touchCount >= 1 && !isPaused)
        {
            Touch firstTouch = Input.GetTouch(0);

            if (firstTouch.phase == TouchPhase.Began) {

                Vector2 pos = Camera.main.ScreenToWorldPoint(firstTouch.position);
                // A zero direction makes this a point test that reports the collider under the
                // touch, if any.
                RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
                if (hit && hit.transform.tag == "StarsTouch")
                {
                    touchOnStar = true;
                    selectedStar = hit.transform.GetComponent<StarReference>().star.transform.gameObject;
                    // The partner is looked up by id in starList, so a partnerId with no matching
                    // star leaves partnerStar null.
                    partnerStar = GetStarWithId(hit.transform.GetComponent<StarReference>().star.transform.GetComponent<Stars>().partnerId);
                    currentStarLineRenderer = selectedStar.transform.parent.GetComponent<LineRenderer>();
                    selectedParticle.transform.position = selectedStar.transform.position;

                    // Main camera child 0 plays the grab sound; child 1 plays the release sound.
                    Camera.main.transform.GetChild(0).GetComponent<AudioSource>().Play();

                    //Find snap distance
                    deltaPosition = firstTouch.position - new Vector2(hit.transform.GetComponent<StarReference>().star.transform.position.x / 17.8f * Screen.width, (hit.transform.GetComponent<StarReference>().star.transform.position.y / 10f) * Screen.height);

                    // World maps to screen as x / 17.8 * Screen.width and y / 10 * Screen.height,
                    // so this sum is just the touch position: a star at x 8.9 on a 1920-wide
                    // screen maps to 960, and a touch at 1000 stores delta 40 and original 1000.
                    originalPosition = new Vector2(hit.transform.GetComponent<StarReference>().star.transform.position.x / 17.8f * Screen.width, (hit.transform.GetComponent<StarReference>().star.transform.position.y / 10f) * Screen.height) + deltaPosition;
                }
              
            }
            else if (firstTouch.phase == TouchPhase.Moved && touchOnStar)
            {

                // The touch's motion since originalPosition is added to the partner's screen
                // position and clamped to the screen, so the step is cut short where it would push
                // the partner off screen. Example: partner at x 1900 on a 1920-wide screen, a
                // 50-pixel move right clamps to 1920 and gives a 20-pixel step. The selected star
                // is not clamped.
                Vector2 offsetorigin = new Vector2(partnerStar.transform.position.x / 17.8f * Screen.width, (partnerStar.transform.position.y / 10f) * Screen.height);
                float moveX = Mathf.Clamp((firstTouch.position - originalPosition + offsetorigin).x, 0, Screen.width);
                float moveY = Mathf.Clamp((firstTouch.position - originalPosition + offsetorigin).y, 0, Screen.height);
                Vector2 value = new Vector2(moveX - offsetorigin.x, moveY - offsetorigin.y);

                Vector2 fitResolution = new Vector2(value.x / Screen.width, value.y / Screen.height);
                // The screen step is mapped back to world units and added to both stars, so the
                // pair keeps its length and angle while dragging.
                Vector3 valueConverted = new Vector3(fitResolution.x * 17.8f, fitResolution.y * 10f, 0f);
                selectedStar.transform.position += valueConverted;
                partnerStar.transform.position += valueConverted;

                selectedParticle.transform.position = selectedStar.transform.position;

                // Afterwards originalPosition is rebuilt from where the selected star actually
                // went, so any part the clamp held back is carried into the next step.
                UpdateLine();

                //Reset
                originalPosition = new Vector2(selectedStar.transform.position.x / 17.8f * Screen.width, (selectedStar.transform.position.y / 10f) * Screen.height) + deltaPosition;
            }
            else if (firstTouch.phase == TouchPhase.Ended || firstTouch.phase == TouchPhase.Canceled) {

                // Only a drag that selected a star plays the release sound. In every case all
                // selection and drag state is cleared and the particle is parked at (-10, 0, 0).
                if (selectedStar != null) {
                    Camera.main.transform.GetChild(1).GetComponent<AudioSource>().Play();
                }

                selectedStar = null;
                partnerStar = null;
                currentStarLineRenderer = null;
                selectedParticle.transform.position = new Vector3(-10f, 0f, 0f);

                touchOnStar = false;
                deltaPosition = Vector2.zero;
                originalPosition = Vector2.zero;

            }
        }

        // Runs only with exactly two touches and while a star is held: it rotates the partner,
        // then repeats the drag step for the first finger.
        if (Input.touchCount == 2 && !isPaused)
        {
            Touch secondTouch = Input.GetTouch(1);

            if (secondTouch.phase == TouchPhase.Began && touchOnStar)
            {
                lastPosition2 = secondTouch.position;
            }
            else if (secondTouch.phase == TouchPhase.Moved && touchOnStar)
            {
                // difference runs from the selected star to the second finger's previous point in
                // world units; differenceLeft is that vector turned 90 degrees counter-clockwise.
                Vector2 difference = new Vector2(lastPosition2.x / Screen.width * 17.8f, lastPosition2.y / Screen.height * 10f) - new Vector2(selectedStar.transform.position.x, selectedStar.transform.position.y);
                Vector3 differenceLeft = Quaternion.AngleAxis(90f, Vector3.forward) * difference;
                Vector2 fitResolution = new Vector2((secondTouch.position - lastPosition2).x / Screen.width, (secondTouch.position - lastPosition2).y / Screen.height);
                Vector3 touchChange = new Vector3(fitResolution.x * 17.8f, fitResolution.y * 10f, 0f);

                // Only the finger's motion along differenceLeft counts. The angle is atan of that
                // length over the finger's distance from the selected star, e.g. 1 unit sideways
                // at 1 unit away gives 45 degrees.
                Vector3 sign = Vector3.Project(touchChange, differenceLeft);

                float angle = Mathf.Rad2Deg * Mathf.Atan(sign.magnitude / difference.magnitude);

                // In each quadrant of difference, the sign tested on sign.x is the sign
                // differenceLeft has there. These four branches therefore catch counter-clockwise
                // motion and rotate by +angle; other motion falls to the last branch and rotates
                // by -angle.
                if (difference.x >= 0 && difference.y >= 0 && sign.x <= 0) {
                    partnerStar.transform.RotateAround(selectedStar.transform.position, Vector3.forward, angle);
                } else if (difference.x <= 0 && difference.y >= 0 && sign.x <= 0)
                {
                    partnerStar.transform.RotateAround(selectedStar.transform.position, Vector3.forward, angle);
                }
                else if (difference.x <= 0 && difference.y <= 0 && sign.x >= 0)
                {
                    partnerStar.transform.RotateAround(selectedStar.transform.position, Vector3.forward, angle);
                }
                else if (difference.x >= 0 && difference.y <= 0 && sign.x >= 0)
                {
                    partnerStar.transform.RotateAround(selectedStar.transform.position, Vector3.forward, angle);
                }
                else {
                    partnerStar.transform.RotateAround(selectedStar.transform.position, Vector3.forward, -angle);
                }

                // The drag step runs after the rotation, so the clamp uses the partner's rotated
                // position.
                Touch firstTouch = Input.GetTouch(0);
                Vector2 offsetorigin = new Vector2(partnerStar.transform.position.x / 17.8f * Screen.width, (partnerStar.transform.position.y / 10f) * Screen.height);
                float moveX = Mathf.Clamp((firstTouch.position - originalPosition + offsetorigin).x, 0, Screen.width);
                float moveY = Mathf.Clamp((firstTouch.position - originalPosition + offsetorigin).y, 0, Screen.height);
                Vector2 value = new Vector2(moveX - offsetorigin.x, moveY - offsetorigin.y);

                Vector2 fitResolutionSecond = new Vector2(value.x / Screen.width, value.y / Screen.height);
                Vector3 valueConvertedSecond = new Vector3(fitResolutionSecond.x * 17.8f, fitResolutionSecond.y * 10f, 0f);
                selectedStar.transform.position += valueConvertedSecond;
                partnerStar.transform.position += valueConvertedSecond;

                selectedParticle.transform.position = selectedStar.transform.position;


                UpdateLine();

                // Each rotation step then measures only the second finger's motion since this
                // event.
                lastPosition2 = secondTouch.position;

                originalPosition = new Vector2(selectedStar.transform.position.x / 17.8f * Screen.width, (selectedStar.transform.position.y / 10f) * Screen.height) + deltaPosition;
            }
            else if (secondTouch.phase == TouchPhase.Ended || secondTouch.phase == TouchPhase.Canceled)
            {
                if (touchOnStar) { 
                lastPosition2 = Vector2.zero;
                }
            }
        }
    }

    /// <summary>
    /// Linear search by Stars.id; returns the first match, or null if there is none.
    /// </summary>
    public GameObject GetStarWithId(int Id) {

        for (int i = 0; i < starList.Count; i++) {
            if (starList[i].GetComponent<Stars>().id == Id)
            {
                return starList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Needs a current selection: point 0 is the selected star and point 1 the partner, on the
    /// renderer of the selected star's parent.
    /// </summary>
    public void UpdateLine() {
        currentStarLineRenderer.SetPosition(0, selectedStar.transform.position);
        currentStarLineRenderer.SetPosition(1, partnerStar.transform.position);
    }

    /// <summary>
    /// Clones the pair prefab and registers both stars so each id equals its starList index and the
    /// two ids point at each other: the first pair gets 0 and 1, the next 2 and 3. A type of 0
    /// leaves the stars uninverted; any other value inverts them.
    /// </summary>
    public void CreateStarPair(float size, int type , Vector3 pos1 , Vector3 pos2)
    {
        GameObject StarPair = Instantiate(starPairObject, Vector3.zero, Quaternion.identity) as GameObject;

        starList.Add(StarPair.GetComponent<CrossMechanic>().star1);
        starList[starList.Count - 1].GetComponent<Stars>().id = (starList.Count - 1);
        starList[starList.Count - 1].GetComponent<Stars>().partnerId = (starList.Count - 1)+ 1;
        starList[starList.Count - 1].GetComponent<Stars>().size = size;
        starList[starList.Count - 1].GetComponent<Stars>().inverted = (type == 0) ? false : true;
        starList[starList.Count - 1].transform.position = pos1;
        starList[starList.Count - 1].transform.localScale = Vector3.one * size;

        starList.Add(StarPair.GetComponent<CrossMechanic>().star2);
        starList[starList.Count - 1].GetComponent<Stars>().id = (starList.Count - 1);
        starList[starList.Count - 1].GetComponent<Stars>().partnerId = (starList.Count - 1) - 1;
        starList[starList.Count - 1].GetComponent<Stars>().size = size;
        starList[starList.Count - 1].GetComponent<Stars>().inverted = (type == 0) ? false : true;
        starList[starList.Count - 1].transform.position = pos2;
        starList[starList.Count - 1].transform.localScale = Vector3.one * size;


        // Sets the line's starting endpoints, since Update only refreshes the line while a star is
        // dragged.
        starList[starList.Count - 1].transform.parent.GetComponent<LineRenderer>().SetPosition(0, pos1);
        starList[starList.Count - 1].transform.parent.GetComponent<LineRenderer>().SetPosition(1, pos2);

        starContainerList.Add(StarPair);
    }

    public void CreateStarPair(StarsList starsInfo)
    {
        GameObject StarPair = Instantiate(starPairObject, Vector3.zero, Quaternion.identity) as GameObject;

        starList.Add(StarPair.GetComponent<CrossMechanic>().star1);
        starList[starList.Count - 1].GetComponent<Stars>().id = (starList.Count - 1);
        starList[starList.Count - 1].GetComponent<Stars>().partnerId = (starList.Count - 1) + 1;
        starList[starList.Count - 1].GetComponent<Stars>().size = starsInfo.size;
        starList[starList.Count - 1].GetComponent<Stars>().inverted = (starsInfo.type == 0) ? false : true;
        starList[starList.Count - 1].transform.position = starsInfo.pos1;
        starList[starList.Count - 1].transform.localScale = Vector3.one * starsInfo.size;

        starList.Add(StarPair.GetComponent<CrossMechanic>().star2);
        starList[starList.Count - 1].GetComponent<Stars>().id = (starList.Count - 1);
        starList[starList.Count - 1].GetComponent<Stars>().partnerId = (starList.Count - 1) - 1;
        starList[starList.Count - 1].GetComponent<Stars>().size = starsInfo.size;
        starList[starList.Count - 1].GetComponent<Stars>().inverted = (starsInfo.type == 0) ? false : true;
        starList[starList.Count - 1].transform.position = starsInfo.pos2;
        starList[starList.Count - 1].transform.localScale = Vector3.one * starsInfo.size;


        starList[starList.Count - 1].transform.parent.GetComponent<LineRenderer>().SetPosition(0, starsInfo.pos1);
        starList[starList.Count - 1].transform.parent.GetComponent<LineRenderer>().SetPosition(1, starsInfo.pos2);

        starContainerList.Add(StarPair);
    }

    /// <summary>
    /// Places a goal pair and keeps it in goalContainerList; unlike the GoalsList overload, it does
    /// not add the goals to goalList.
    /// </summary>
    public void CreateGoalPair(Vector3 pos1, Vector3 pos2)
    {
        GameObject goalPair = Instantiate(goalPairObject, Vector3.zero, Quaternion.identity) as GameObject;
        goalPair.GetComponent<GoalPair>().goal1.transform.position = pos1;
        goalPair.GetComponent<GoalPair>().goal2.transform.position = pos2;
        goalContainerList.Add(goalPair);
    }
    public void CreateGoalPair(GoalsList goalsInfo)
    {
        GameObject goalPair = Instantiate(goalPairObject, Vector3.zero, Quaternion.identity) as GameObject;

        goalList.Add(goalPair.GetComponent<GoalPair>().goal1);
        goalList.Add(goalPair.GetComponent<GoalPair>().goal2);

        goalPair.GetComponent<GoalPair>().goal1.transform.position = goalsInfo.pos1;
        goalPair.GetComponent<GoalPair>().goal2.transform.position = goalsInfo.pos2;
        goalContainerList.Add(goalPair);
    }

    /// <summary>
    /// Clears the selection and parks the particle as the touch-end branch does, but leaves
    /// touchOnStar, deltaPosition and originalPosition unchanged.
    /// </summary>
    public void ResetSelected() {
        selectedStar = null;
        partnerStar = null;
        currentStarLineRenderer = null;
        selectedParticle.transform.position = new Vector3(-10f, 0f, 0f);
    }
}
