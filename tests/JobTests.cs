/*
 * Plays the game end to end through a Player that takes text commands: waits in seconds, clicks
 * naming a class and method (sometimes with an argument), touches, moves, releases, second-finger
 * touches and scrollbar values. It then checks the scene objects, singletons and audio sources
 * left behind. Game holds the Player and adds helpers that turn world points into the screen
 * points that touch commands take and that fetch stars, camera sounds and canvas alphas. Each test
 * is a timed script, so its waits and asserts also state the game's timing rules. The tests read
 * static state such as ControlManager.instance and SceneManager.loadedScene, which is why parallel
 * runs are switched off for the assembly.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the player: its scenes, frames, touches and clicks.
public abstract class Game
{
    /// <summary>
    /// xUnit builds a fresh instance of the test class for every test, so each test gets its own
    /// Player. Its text output goes to TextWriter.Null.
    /// </summary>
    readonly Player player = new Player(TextWriter.Null);

    /// <summary>
    /// Commands run strictly in the given order, so a wait placed before an assert is game time
    /// that passes before the check.
    /// </summary>
    protected void Run(params string[] commands)
    {
        foreach (var command in commands) player.Run(command);
    }

    // From the home screen into level n, past the camera's fade-in.
    protected void StartLevel(int level) => Run("wait 5", "click HomeScreen.LoadLevel " + level, "wait 2.2");

    // The screen point of a world point.
    protected static string At(float x, float y) => string.Format(CultureInfo.InvariantCulture, "{0:F1} {1:F1}", x / 17.8f * 1920, y / 10f * 1080);

    protected static GameObject Star(int id) => ControlManager.instance.starList[id];
    /// <summary>
    /// The tests treat the camera's children as sound effects. Child 0 plays when a star is picked
    /// up, 1 on release, 2 when a goal fills and 3 when a goal is left again.
    /// </summary>
    protected static AudioSource CameraSound(int child) => Camera.main.transform.GetChild(child).GetComponent<AudioSource>();
    protected static float Alpha(string name) => GameObject.Find(name).GetComponent<CanvasGroup>().alpha;
}

public class JobTests : Game
{
    /// <summary>
    /// Fades and music start are checked at 1, 3.1 and 4.1 seconds after the game begins.
    /// </summary>
    [Fact]
    public void SplashFadesTheLogoInThenShowsTheHomeScreenWithMusic()
    {
        Run("wait 1");
        Assert.True(Alpha("Logo") > 0.9f);
        Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
        // At 3.1 seconds the white cover and the splash are gone and the home music plays; the
        // fader lasts about one second more.
        Run("wait 2.1");
        Assert.Null(GameObject.Find("Pure White"));
        Assert.Null(GameObject.Find("Splash"));
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        Run("wait 1");
        Assert.Null(GameObject.Find("Fader"));
    }

    [Fact]
    public void LevelSelectLoadsTheGameSceneAtTheLevelAndLoadSceneLoadsTheScene()
    {
        StartLevel(3);
        // Scene 2 is the game scene, and its level text names the level that was clicked.
        Assert.Equal(2, SceneManager.loadedScene);
        Assert.Equal("Level 3", GameObject.Find("Level Text").GetComponent<Text>().text);
        // LoadScene waits about a second before loading. At 0.9 s the home scene, 1, is still
        // loaded; 0.2 s later scene 9 is.
        Run("click UIManager.Settings_BackToMainMenu", "wait 2", "click HomeScreen.LoadScene 9", "wait 0.9");
        Assert.Equal(1, SceneManager.loadedScene);
        Run("wait 0.2");
        Assert.Equal(9, SceneManager.loadedScene);
    }

    [Fact]
    public void HomeSettingsSetTheVolumeAndChangeTheSoundIcon()
    {
        // The scrollbar value becomes both the stored master volume and the listener volume.
        // ChangeSprite 1 sets the icon's image to the second sprite of its SpriteHolder.
        Run("wait 5", "click HomeScreen.ShowSettings Settings", "scroll 0.3", "click SpriteHolder.ChangeSprite 1");
        Assert.Equal(0.3f, GlobalSettings.MasterVolume);
        Assert.Equal(0.3f, AudioListener.volume);
        var icon = GameObject.Find("Sound Icon");
        Assert.Same(icon.GetComponent<SpriteHolder>().sprites[1], icon.GetComponent<Image>().sprite);
        // Hiding settings removes the panel at once, with no wait.
        Run("scroll 1", "click HomeScreen.HideSettings Settings");
        Assert.Null(GameObject.Find("Settings"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void LevelStartBuildsTheLevelsStarPairsAndGoals()
    {
        Run("wait 5", "click HomeScreen.LoadLevel 3", "wait 1.5");
        // Time.time is read after the 1.5 s wait, so subtracting 1.5 gives the moment of the
        // click.
        float clicked = Time.time - 1.5f;
        Assert.Equal(0f, GameManager.instance.startTime);
        Run("wait 0.7");
        var control = ControlManager.instance;
        // Level 3 has three pairs and six goals. The partner ids pair star 0 with 1, 2 with 3 and
        // 4 with 5.
        Assert.Equal(6, control.starList.Count);
        Assert.Equal(6, control.totalGoals);
        Assert.Equal(new Vector2(12.5f, 8.2f), (Vector2)control.goalList[0].transform.position);
        Assert.Equal(new[] { 1, 0, 3, 2, 5, 4 }, control.starList.Select(s => s.GetComponent<Stars>().partnerId));
        var star = Star(4).GetComponent<Stars>();
        Assert.Equal(4, star.id);
        Assert.Equal(3.5f, star.size);
        // A star's size is also its local scale.
        Assert.Equal(3.5f, star.transform.localScale.x);
        Assert.Equal(new Color(131 / 255f, 188 / 255f, 1f), star.GetComponent<SpriteRenderer>().color);
        // The line belongs to the pair object, the stars' parent, not to either star.
        Assert.Equal(new Vector3(15f, 2.4f, 0), star.transform.parent.GetComponent<LineRenderer>().GetPosition(1));
        Assert.Equal("Same drill as before :)", GameObject.Find("Help Text").GetComponent<Text>().text);
        Assert.True(GameManager.instance.GetComponent<AudioSource>().isPlaying);
        // The level timer starts between 1.95 and 2.1 s after the click, which is why StartLevel
        // waits 2.2 s.
        Assert.InRange(GameManager.instance.startTime, clicked + 1.95f, clicked + 2.1f);
    }

    [Fact]
    public void DragMovesThePairAndReleaseClearsTheSelection()
    {
        StartLevel(1);
        // Screen (100, 100) is about world (0.93, 0.93) by At's scale, far from any star, so
        // nothing is selected.
        Run("touch 100 100");
        Assert.Null(ControlManager.instance.selectedStar);
        // At(8.9, 1.5) gives "960.0 162.0": 8.9 / 17.8 × 1920 = 960 and 1.5 / 10 × 1080 = 162.
        // World (0, 0) maps to screen (0, 0).
        Run("release", "touch " + At(8.9f, 1.5f));
        Assert.Same(Star(1), ControlManager.instance.selectedStar);
        Assert.True(CameraSound(0).isPlaying);
        // Two moves of (1, 0.5) shift the whole pair by (2, 1). Star 1 goes from (8.9, 1.5) to
        // (10.9, 2.5) and star 0 from (8.9, 5) to (10.9, 6).
        Run("move " + At(9.9f, 2f), "move " + At(10.9f, 2.5f));
        Assert.Equal(new Vector3(10.9f, 6f, 0), Star(0).transform.position, new VectorComparer());
        Assert.Equal(new Vector3(10.9f, 2.5f, 0), Star(1).transform.position, new VectorComparer());
        // The Selected marker, the line and pair children 2 and 5 all follow the stars. Line
        // position 0 is the held star and position 1 its partner.
        Assert.Equal(Star(1).transform.position, GameObject.Find("Selected").transform.position);
        var pair = Star(0).transform.parent;
        Assert.Equal(Star(1).transform.position, pair.GetComponent<LineRenderer>().GetPosition(0));
        Assert.Equal(Star(0).transform.position, pair.GetComponent<LineRenderer>().GetPosition(1));
        Assert.Equal(Star(0).transform.position, pair.GetChild(2).position);
        Assert.Equal(Star(1).transform.position, pair.GetChild(5).position);
        Run("release");
        Assert.True(CameraSound(1).isPlaying);
        Assert.Null(ControlManager.instance.selectedStar);
        // On release the marker is parked off screen at x = -10 rather than removed.
        Assert.Equal(-10f, GameObject.Find("Selected").transform.position.x);
    }

    [Fact]
    public void SecondFingerTurnsThePartnerAboutTheHeldStar()
    {
        StartLevel(4);
        // touch2 and move2 are a second finger, going from screen (1500, 800) to (1450, 900),
        // about world (13.9, 7.4) to (13.4, 8.3).
        Run("touch " + At(8.9f, 4.8f), "touch2 1500 800", "move2 1450 900");
        var held = Star(0).transform.position;
        var partner = Star(1).transform.position;
        Assert.Equal(new Vector3(8.9f, 4.8f, 0), held, new VectorComparer());
        // The held star stays where it was touched. The partner keeps the pair's 5.6 separation,
        // ends above y 5.5, and line position 1 follows it.
        Assert.Equal(5.6f, (partner - held).magnitude, 3);
        Assert.True(partner.y > 5.5f);
        Assert.Equal(partner, Star(0).transform.parent.GetComponent<LineRenderer>().GetPosition(1));
    }

    [Fact]
    public void FillingEveryGoalCompletesTheLevel()
    {
        StartLevel(1);
        // One drag of star 0 from (8.9, 5) to (12.2, 7) fills both goals, so currentGoal reaches
        // 2.
        Run("touch " + At(8.9f, 5f), "move " + At(12.2f, 7f));
        Assert.Equal(2, ControlManager.instance.currentGoal);
        Assert.True(CameraSound(2).isPlaying);
        Run("release", "wait 1.1");
        // 1.1 s after release the level is paused, the camera music plays and the complete panel
        // is fully shown.
        Assert.True(ControlManager.instance.isPaused);
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        // The time has one decimal; less than a second has passed since the timer started, so it
        // reads 0.x.
        Assert.Matches(@"^Time Taken : 0\.\d Seconds$", GameObject.Find("Time Taken Text").GetComponent<Text>().text);
        Assert.Equal(1f, Alpha("Level Complete"));
    }

    [Fact]
    public void TappingAfterLevelOneDisablesTheButtonAndLoadsTheStory()
    {
        StartLevel(1);
        // After level one, Tap loads scene 9, the story, about a second later rather than the next
        // level.
        Run("touch " + At(8.9f, 5f), "move " + At(12.2f, 7f), "wait 1.1", "click GameManager.DisableButton Tap");
        Assert.False(GameObject.Find("Tap").GetComponent<Button>().enabled);
        Run("click GameManager.LevelTap", "wait 0.9");
        Assert.Equal(2, SceneManager.loadedScene);
        Run("wait 0.2");
        Assert.Equal(9, SceneManager.loadedScene);
    }

    [Fact]
    public void SmallerStarPassingThroughALineFlipsItsPairsColour()
    {
        StartLevel(3);
        // Moving star 0 from (5.3, 4.8) to (8, 1.3) inverts star 0 and turns its partner red.
        // Going on to (8.2, 0.7) also inverts star 1 without restarting the level.
        Run("touch " + At(5.3f, 4.8f), "move " + At(8f, 1.3f));
        Assert.True(Star(0).GetComponent<Stars>().inverted);
        Assert.Equal(Color.red, Star(1).GetComponent<SpriteRenderer>().color);
        Run("move " + At(8.2f, 0.7f), "wait 0.2");
        Assert.False(ControlManager.instance.isPaused);
        Assert.True(Star(1).GetComponent<Stars>().inverted);
    }

    [Fact]
    public void InGameSettingsPauseShowHelpAndRestartTheLevel()
    {
        StartLevel(1);
        // While the settings panel is shown, touching star 0 selects nothing.
        Run("click UIManager.ShowSettingsPanel", "touch " + At(8.9f, 5f));
        Assert.Null(ControlManager.instance.selectedStar);
        // Help replaces the settings panel, and closing help brings settings back.
        Run("release", "click UIManager.Settings_Help");
        Assert.Null(GameObject.Find("Settings"));
        Assert.NotNull(GameObject.Find("Help"));
        Run("click UIManager.Settings_CloseHelp");
        Assert.NotNull(GameObject.Find("Settings"));
        Assert.Null(GameObject.Find("Help"));
        Run("click UIManager.HideSettingsPanel", "touch " + At(8.9f, 5f), "move " + At(7f, 5f), "release");
        // Restart puts star 0 back at (8.9, 5) within a second but keeps the level paused until
        // about two seconds, as on a fresh start.
        Run("click UIManager.Settings_RestartLevel", "wait 1");
        Assert.Equal(new Vector3(8.9f, 5f, 0), Star(0).transform.position);
        Assert.True(ControlManager.instance.isPaused);
        Run("wait 1");
        Assert.False(ControlManager.instance.isPaused);
    }

    [Fact]
    public void StorySegmentsFadeOnAndTheLastLoadsItsLevel()
    {
        Run("wait 5", "click HomeScreen.LoadScene 4", "wait 2", "click StoryManager.FadeToScene 9", "wait 1.1");
        Assert.Equal(9, SceneManager.loadedScene);
        // ShowParticle shows its object after a one-second delay: it is absent at 0.9 s and
        // present at 1.1 s.
        Run("wait 1", "click StoryManager.ShowParticle Particle", "wait 0.9");
        Assert.Null(GameObject.Find("Particle"));
        Run("wait 0.2");
        Assert.NotNull(GameObject.Find("Particle"));
        // Fading the sound to 0 stops the source within 0.6 s and leaves its volume back at 1.
        Run("click StoryManager.HideParticle Particle", "click StoryManager.FadeSoundTo0 Music", "wait 0.6");
        var music = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Null(GameObject.Find("Particle"));
        Assert.False(music.isPlaying);
        Assert.Equal(1f, music.volume);
        // Each FadeBlack moves to the next story segment in about two seconds. The third one loads
        // the game scene at level 2 within 1.1 s.
        Run("click StoryManager.FadeSoundTo1 Music", "click StoryManager.FadeBlack", "wait 2.1");
        Assert.True(music.isPlaying);
        Assert.Null(GameObject.Find("Story 1"));
        Assert.Equal(1f, Alpha("Story 2"));
        Run("click StoryManager.FadeBlack", "wait 2.1", "click StoryManager.FadeBlack", "wait 1.1");
        Assert.Equal(2, SceneManager.loadedScene);
        Assert.Equal(2, GameManager.instance.currentLevel);
    }

    [Fact]
    public void EndScenePicturesFollowEachOtherAndDeadScreenGoesHome()
    {
        // FadeToEnd reaches end scene 3 within 4.8 s with picture 1 shown. Picture 2 follows 2.4 s
        // later and picture 3 after 11 s more.
        Run("wait 5", "click HomeScreen.LoadScene 5", "wait 2", "click StoryManager.FadeToEnd", "wait 4.8");
        Assert.Equal(3, SceneManager.loadedScene);
        Assert.Equal(1f, Alpha("Picture 1"));
        Run("wait 2.4");
        Assert.Null(GameObject.Find("Picture 1"));
        Assert.Equal(1f, Alpha("Picture 2"));
        Run("wait 11");
        Assert.Null(GameObject.Find("Picture 2"));
        Assert.Equal(1f, Alpha("Picture 3"));
        // The dead screen's home button loads the home scene, 1, within 1.1 s.
        Run("click DeadScreen.LoadHomeScreen", "wait 1.1");
        Assert.Equal(1, SceneManager.loadedScene);
    }

    [Fact]
    public void TapTextGoalsAndLogoAnimate()
    {
        var logo = GameObject.Find("Logo").GetComponent<Image>();
        // Select is lazy. The four 0.12 s waits run only when Assert.Equal below enumerates shown,
        // which is still before StartLevel.
        var shown = Enumerable.Range(0, 4).Select(i => { Run("wait 0.12"); return logo.sprite; });
        // Every sprite of the sheet must appear among the four samples, and the sheet's list must
        // be in name order for the sequences to match.
        Assert.Equal(logo.GetComponent<AnimateSpriteSheet>().sprites, shown.Distinct().OrderBy(s => s.name));
        StartLevel(1);
        var goal = ControlManager.instance.goalList[0].GetComponent<SpriteRenderer>();
        // The goal's sprite alpha pulses. After the level is won, the Tap prompt's canvas alpha
        // pulses the same way.
        AssertSwings(() => goal.color.a);
        Run("touch " + At(8.9f, 5f), "move " + At(12.2f, 7f), "wait 1.5");
        AssertSwings(() => Alpha("Tap"));
    }

    // Over three seconds the value goes smoothly down to its minimum 0.2 and back up to its maximum 1.
    void AssertSwings(System.Func<float> alpha)
    {
        // ToList runs the 30 samples, 0.1 s apart, right here, covering three seconds.
        var seen = Enumerable.Range(0, 30).Select(i => { Run("wait 0.1"); return alpha(); }).ToList();
        Assert.All(seen, a => Assert.InRange(a, 0.2f, 1f));
        // Getting below 0.25 and above 0.95 shows that both ends of the swing are reached, not
        // just a slow drift.
        Assert.True(seen.Min() < 0.25f && seen.Max() > 0.95f);
        // A swing from 0.2 to 1 and back over three seconds changes about 0.053 per 0.1 s step.
        // The 0.15 limit allows easing but no jump.
        Assert.All(seen.Zip(seen.Skip(1)), pair => Assert.InRange(System.Math.Abs(pair.First - pair.Second), 0f, 0.15f));
    }
}

public class VectorComparer : System.Collections.Generic.IEqualityComparer<Vector3>
{
    /// <summary>
    /// A distance under 0.01 counts as equal, so float error from scaling screen points into the
    /// world does not fail position checks.
    /// </summary>
    public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;
    /// <summary>
    /// The constant hash puts every vector in one bucket. Near-equal vectors, whose fields differ,
    /// are therefore still compared through Equals.
    /// </summary>
    public int GetHashCode(Vector3 v) => 0;
}
