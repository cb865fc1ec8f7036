/*
 * Builds the game's hard-coded level table once, in Start, as a list of ten Levels. Each level is
 * a list of stars (size, type, two positions), a list of goals (two positions each) and a help
 * string. Awake publishes the component through the static instance, so other scripts can reach
 * the table without a reference. The list stays empty until Start has run, so readers must not
 * index it earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelList : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the component that woke last. Only one LevelList is meant to exist at a
    /// time, because a second one would replace the first here.
    /// </summary>
    public static LevelList instance;
    /// <summary>
    /// Filled in level order by Start. Index 0 is the first level and index 9 the last; nothing is
    /// added after Start.
    /// </summary>
    public List<Levels> levels = new List<Levels>();

    /// <summary>
    /// Unity calls every Awake before any Start, so instance is set before other scripts' Start
    /// methods run. Start order between scripts is not fixed, so another script's Start may still
    /// find levels empty.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds each level the same way: fill the stars list, fill the goals list, set help, add a
    /// Levels, then replace the local lists with new ones.
    /// </summary>
    void Start()
    {
        List<StarsList> stars = new List<StarsList>();
        List<GoalsList> goals = new List<GoalsList>();

        // The first level has one star of size 3, with positions (8.9, 5) and (8.9, 1.5), and one
        // goal at x 12.2. Every star in this table uses type 0.
        stars.Add(new StarsList(3f, 0, new Vector2(8.9f, 5f), new Vector2(8.9f, 1.5f)));

        goals.Add(new GoalsList(new Vector2(12.2f, 7f), new Vector2(12.2f, 3.5f)));

        string help = "The blue circle in the screen is a Star. Press it and you can move it however you like. Try and move the stars to the pink colored particle!";

        levels.Add(new Levels(stars, goals, help));

        // The lists are replaced here rather than cleared. Levels stores the list references it is
        // given, so calling Clear would also empty the level that was just added.
        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        // The first of the multi-star levels: each star gets its own size, and stars and goals are
        // listed independently of each other.
        stars.Add(new StarsList(3f, 0, new Vector2(6.25f, 6.5f), new Vector2(6.25f, 4.5f)));
        stars.Add(new StarsList(4f, 0, new Vector2(13.5f, 5.5f), new Vector2(13.5f, 2.5f)));

        goals.Add(new GoalsList(new Vector2(11.6f, 5f), new Vector2(11.6f, 3f)));
        goals.Add(new GoalsList(new Vector2(4.5f, 4f), new Vector2(4.5f, 1f)));

        help = "Every star must be located in their respecting locations. Be careful to not crash a star with another :D";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        stars.Add(new StarsList(3f, 0, new Vector2(3.5f, 8f), new Vector2(5.3f, 4.8f)));
        stars.Add(new StarsList(4f, 0, new Vector2(10.68f, 6.4f), new Vector2(12.5f, 8.8f)));
        stars.Add(new StarsList(3.5f, 0, new Vector2(6.25f, 0.8f), new Vector2(15f, 2.4f)));

        goals.Add(new GoalsList(new Vector2(12.5f, 8.2f), new Vector2(14.3f, 5f)));
        goals.Add(new GoalsList(new Vector2(10.68f, 0.8f), new Vector2(12.5f, 3.2f)));
        goals.Add(new GoalsList(new Vector2(1.8f, 3.2f), new Vector2(10.55f, 4.8f)));

        help = "Same drill as before :)";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        // Only one star and one goal here. The goal's two positions are vertical, at (8.9, 2.4)
        // and (8.9, 8), while the star's two positions are horizontal.
        stars.Add(new StarsList(3f, 0, new Vector2(8.9f, 4.8f), new Vector2(14.5f, 4.8f)));
        goals.Add(new GoalsList(new Vector2(8.9f, 2.4f), new Vector2(8.9f, 8f)));

        help = "After moving the first star to the correct location, use another finger to rotate the stars around!";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        stars.Add(new StarsList(3f, 0, new Vector2(3.5f, 8f), new Vector2(7f, 4.8f)));
        stars.Add(new StarsList(4f, 0, new Vector2(6.2f, 0.5f), new Vector2(13.2f, 4f)));

        goals.Add(new GoalsList(new Vector2(9f, 5.6f), new Vector2(12.63f, 8.64f)));
        goals.Add(new GoalsList(new Vector2(6.23f, 0.8f), new Vector2(6.23f, 8.62f)));

        help = "Some stars might already occupy the correct location";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        // Four stars with four different sizes (2, 3, 2.4 and 3.2). Some of their first positions,
        // such as (6.23, 4.8) and (11.57, 4.8), equal the first positions of goals below.
        stars.Add(new StarsList(2f, 0, new Vector2(6.23f, 4.8f), new Vector2(3.56f, 8f)));
        stars.Add(new StarsList(3f, 0, new Vector2(8.9f, 6.4f), new Vector2(13.35f, 8f)));
        stars.Add(new StarsList(2.4f, 0, new Vector2(11.57f, 4.8f), new Vector2(14.24f, 1.6f)));
        stars.Add(new StarsList(3.2f, 0, new Vector2(8.9f, 3.2f), new Vector2(4.45f, 1.6f)));

        goals.Add(new GoalsList(new Vector2(6.23f, 4.8f), new Vector2(8.9f, 6.4f)));
        goals.Add(new GoalsList(new Vector2(11.57f, 4.8f), new Vector2(8.9f, 3.2f)));
        goals.Add(new GoalsList(new Vector2(4.45f, 4.8f), new Vector2(8.9f, 8f)));
        goals.Add(new GoalsList(new Vector2(13.35f, 4.8f), new Vector2(8.9f, 1.6f)));

        help = "Sometimes, things aren't as complicated as they look";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        // From this level on, the star sizes are only 3, 3.5 and 4.
        stars.Add(new StarsList(4f, 0, new Vector2(5.34f, 1.6f), new Vector2(12.46f, 7.2f)));
        stars.Add(new StarsList(3f, 0, new Vector2(7.12f, 6.4f), new Vector2(9.79f, 1.6f)));

        goals.Add(new GoalsList(new Vector2(2.67f, 6.4f), new Vector2(8.11f, 6.4f)));
        goals.Add(new GoalsList(new Vector2(11.57f, 0.8f), new Vector2(16.1f, 8.64f)));
        
        help = "The white line you see connecting the stars are gravity force. Usually, stars will explode when they pass through a gravity force." +
            "However, small stars are able to go through them.";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        stars.Add(new StarsList(4f, 0, new Vector2(6.23f, 4f), new Vector2(9.79f, 5.6f)));
        stars.Add(new StarsList(3f, 0, new Vector2(9.34f, 1.6f), new Vector2(12.46f, 7.2f)));

        goals.Add(new GoalsList(new Vector2(4.45f, 1.6f), new Vector2(5.12f, 5.44f)));
        goals.Add(new GoalsList(new Vector2(12.46f, 1.6f), new Vector2(8.78f, 6.85f)));

        help = "If you can't complete this level, try to do the levels before again :)";
        
        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        stars.Add(new StarsList(4f, 0, new Vector2(3.56f, 1.6f), new Vector2(9.79f, 3.2f)));
        stars.Add(new StarsList(3f, 0, new Vector2(3.56f, 6.4f), new Vector2(16.02f, 2.4f)));
        stars.Add(new StarsList(3.5f, 0, new Vector2(6.23f, 6.4f), new Vector2(11.57f, 8f)));

        goals.Add(new GoalsList(new Vector2(12.46f, 1.6f), new Vector2(11.34f, 7.93f)));
        goals.Add(new GoalsList(new Vector2(1.78f, 3.2f), new Vector2(14.42f, 6.58f)));
        goals.Add(new GoalsList(new Vector2(5.34f, 1.6f), new Vector2(5.82f, 7.15f)));

        help = "Some moves make other stars easier to complete";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();

        stars.Add(new StarsList(4f, 0, new Vector2(3.56f, 1.6f), new Vector2(5.34f, 7.2f)));
        stars.Add(new StarsList(3f, 0, new Vector2(3.56f, 5.6f), new Vector2(15.13f, 7.2f)));
        stars.Add(new StarsList(3.5f, 0, new Vector2(10.68f, 1.6f), new Vector2(11.57f, 4.8f)));

        // This level has three stars but only two goals, so code reading a level cannot assume the
        // two lists have the same length.
        goals.Add(new GoalsList(new Vector2(6.23f, 0.8f), new Vector2(6.23f, 6.67f)));
        goals.Add(new GoalsList(new Vector2(1.78f, 4f), new Vector2(13.41f, 2.98f)));

        help = "Not all stars have to be in a certain formation.";

        levels.Add(new Levels(stars, goals, help));

        stars = new List<StarsList>();
        goals = new List<GoalsList>();
    }



}
/// <summary>
/// A plain data holder for one star in a level: its size, its type and two 2D positions, stored
/// exactly as given to the constructor.
/// </summary>
public class StarsList 
{
    public float size;
    public int type;
    public Vector2 pos1;
    public Vector2 pos2;
    public StarsList(float Size, int Type, Vector2 Pos1, Vector2 Pos2)
    {
        Pos1 = new Vector3(Pos1.x, Pos1.y, 0f);
        Pos2 = new Vector3(Pos2.x, Pos2.y, 0f);

        type = Type;
        size = Size;
        pos1 = Pos1;
        pos2 = Pos2;
    }
}
/// <summary>
/// A plain data holder for one goal: two 2D positions.
/// </summary>
public class GoalsList
{
    public Vector2 pos1;
    public Vector2 pos2;
    public GoalsList(Vector2 Pos1, Vector2 Pos2)
    {
        Pos1 = new Vector3(Pos1.x, Pos1.y, 0f);
        Pos2 = new Vector3(Pos2.x, Pos2.y, 0f);
        pos1 = Pos1;
        pos2 = Pos2;
    }
}

/// <summary>
/// Groups one level's stars, goals and help text. It keeps the lists it is given by reference and
/// does not copy them.
/// </summary>
public class Levels
{
    public List<StarsList> stars;
    public List<GoalsList> goals;
    public string help;
    public Levels(List<StarsList> Stars, List<GoalsList> Goals, string Help)
    {
        stars = Stars;
        goals = Goals;
        help = Help;
    }
}
