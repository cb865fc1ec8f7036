// The host's part: builds in code the objects that Unity would load from each scene file and prefab.
// Art and sound are blank placeholders: empty Sprites and silent AudioSources.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The index picks the builders: 0 gives the splash and the home objects together, 1 the home
    /// alone, 2 the game, 9, 4 and 5 a story with levelToLoad 2, 4 and 7, and 3 and 6 the end.
    /// Every index gets the main camera, and any other index gets only the camera.
    /// </summary>
    public static void Build(int index)
    {
        var camera = MainCamera();
        if (index == 0) Splash(camera);
        if (index <= 1) Home(camera);
        if (index == 2) Game(camera);
        if (index == 9) Story(2);
        if (index == 4) Story(4);
        if (index == 5) Story(7);
        if (index == 3 || index == 6) End();
    }

    static GameObject Add(string name, GameObject parent = null)
    {
        var obj = new GameObject(name);
        // Parenting only groups objects: positions are plain world values, so a child does not
        // move with its parent.
        obj.transform.parent = parent?.transform;
        return obj;
    }

    static Fade AddFade(GameObject obj, GameObject fader, bool playOnAwake)
    {
        var fade = obj.AddComponent<Fade>();
        fade.fader = fader;
        // Every fade is given a cycle time of 1; only the camera's fade has playOnAwake set.
        fade.timeForOneCycle = 1;
        fade.playOnAwake = playOnAwake;
        return fade;
    }

    // Three pictures, each fading itself, the first shown and the others at alpha 0.
    static GameObject[] Pictures(string name, GameObject parent) => new[] { 1, 2, 3 }.Select(i =>
    {
        var picture = Add(name + " " + i, parent);
        picture.AddComponent<Image>();
        picture.AddComponent<CanvasGroup>().alpha = i == 1 ? 1 : 0;
        AddFade(picture, picture, false);
        return picture;
    }).ToArray();

    static GameObject MainCamera()
    {
        var camera = Add("Main Camera");
        camera.tag = "MainCamera";
        // With size 5 and the 1920 by 1080 screen, the view is 10 high and 10 * 1920 / 1080 ≈ 17.8
        // wide, so around this centre it spans x from about 0 to 17.8 and y from 0 to 10; screen
        // pixel (0, 0) maps to world (0.01, 0).
        camera.transform.position = new Vector3(8.9f, 5, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<AudioSource>();
        var fader = Add("Fader");
        fader.AddComponent<CanvasGroup>();
        AddFade(camera, fader, true);
        return camera;
    }

    static void Splash(GameObject camera)
    {
        Add("Pure White").AddComponent<Image>();
        var splash = Add("Splash");
        splash.AddComponent<SplashScreen>().splashTime = 2;
        var logo = Add("Logo", splash);
        // The logo starts invisible; the splash's fade targets it, and its animation switches
        // between the two sprites with a delay of 0.1.
        logo.AddComponent<CanvasGroup>().alpha = 0;
        logo.AddComponent<Image>();
        var animation = logo.AddComponent<AnimateSpriteSheet>();
        animation.sprites = new[] { new Sprite { name = "Logo 1" }, new Sprite { name = "Logo 2" } };
        animation.delay = 0.1f;
        AddFade(splash, logo, false);
    }

    static void Home(GameObject camera)
    {
        camera.AddComponent<HomeScreen>();
        var settings = Add("Settings");
        settings.AddComponent<Image>();
        var volume = Add("Volume", settings);
        // The scrollbar starts at the saved master volume. It shares its object with
        // GlobalSettings, which the Player's scroll command relies on.
        volume.AddComponent<Scrollbar>().value = GlobalSettings.MasterVolume;
        volume.AddComponent<GlobalSettings>();
        var icon = Add("Sound Icon", settings);
        var sprites = icon.AddComponent<SpriteHolder>().sprites = new[] { new Sprite { name = "Sound On" }, new Sprite { name = "Sound Off" } };
        icon.AddComponent<Image>().sprite = sprites[0];
        // Hiding Settings makes its Volume and Sound Icon children inactive too, so they are not
        // shown and their scripts are not awoken until the panel is shown.
        settings.SetActive(false);
        Add("Audio Volume").AddComponent<AudioVolume>();
    }

    static void Game(GameObject camera)
    {
        foreach (var sound in new[] { "Select Sound", "Release Sound", "Goal Entered Sound", "Goal Left Sound" })
            Add(sound, camera).AddComponent<AudioSource>();
        Add("LevelList").AddComponent<LevelList>();
        var control = Add("ControlManager").AddComponent<ControlManager>();
        // Both pairs are assets outside the scene: their scripts never run and the Player does not
        // show them. Only copies made with Instantiate join the scene.
        control.starPairObject = StarPair();
        control.goalPairObject = GoalPair();
        control.selectedParticle = Add("Selected");
        control.selectedParticle.AddComponent<SpriteRenderer>();
        // Placed at x = -10, left of the camera's view, which starts near x = 0.
        control.selectedParticle.transform.position = new Vector3(-10, 0, 0);

        var game = Add("GameManager");
        game.AddComponent<AudioSource>();
        var manager = game.AddComponent<GameManager>();
        manager.textObject = Add("Level Text", game);
        manager.HelpText = Add("Help Text", game);
        manager.textObject.AddComponent<Text>();
        manager.HelpText.AddComponent<Text>();

        var ui = Add("UIManager").AddComponent<UIManager>();
        ui.settingsPanel = Add("Settings", ui.gameObject);
        ui.helpPanel = Add("Help", ui.gameObject);
        ui.settingsPanel.AddComponent<Image>();
        ui.helpPanel.AddComponent<Image>();
        var complete = Add("Level Complete", ui.gameObject);
        complete.AddComponent<CanvasGroup>();
        AddFade(complete, complete, false);
        manager.TimeTakenText = Add("Time Taken Text", complete);
        manager.TimeTakenText.AddComponent<Text>();
        var tap = Add("Tap", complete);
        tap.AddComponent<CanvasGroup>();
        var flickering = tap.AddComponent<Flickering>();
        flickering.minAlpha = 0.2f;
        flickering.maxAlpha = 1;
        flickering.timeForOneCycle = 1;
        tap.AddComponent<Button>();
        ui.levelCompletePanel = manager.LevelCompletePanel = complete;
        // All three panels start inactive, so the Time Taken Text and Tap inside the
        // level-complete panel stay hidden along with it.
        foreach (var panel in new[] { ui.settingsPanel, ui.helpPanel, complete }) panel.SetActive(false);
    }

    static GameObject StarPair()
    {
        var pair = Engine.Asset("Star Pair");
        var cross = pair.AddComponent<CrossMechanic>();
        pair.AddComponent<EdgeCollider2D>();
        pair.AddComponent<LineRenderer>();
        var gravity = pair.AddComponent<UpdateGravityParticle>();
        cross.star1 = Star("Star 1", pair);
        cross.star2 = Star("Star 2", pair);
        // Each star gets a touch circle of radius 0.6 beside its own 0.1, tagged StarsTouch and
        // pointing back at its star; the touch objects have no Rigidbody2D.
        foreach (var (name, star) in new[] { ("Touch 1", cross.star1), ("Touch 2", cross.star2) })
        {
            var touch = Add(name, pair);
            touch.tag = "StarsTouch";
            touch.AddComponent<StarReference>().star = star;
            touch.AddComponent<CircleCollider2D>().radius = 0.6f;
        }
        gravity.particle1 = Add("Gravity Particle 1", pair);
        gravity.particle2 = Add("Gravity Particle 2", pair);
        gravity.particle1.AddComponent<SpriteRenderer>();
        gravity.particle2.AddComponent<SpriteRenderer>();
        return pair;
    }

    static GameObject Star(string name, GameObject pair)
    {
        var star = Add(name, pair);
        star.tag = "Stars";
        // Layer 2 hides stars from Physics2D.Raycast, so a point query hits the larger touch
        // circle instead. The Rigidbody2D makes the stars the only bodies here that can start
        // trigger contacts.
        star.layer = 2;
        star.AddComponent<Stars>();
        star.AddComponent<SpriteRenderer>();
        star.AddComponent<CircleCollider2D>().radius = 0.1f;
        star.AddComponent<Rigidbody2D>();
        return star;
    }

    static GameObject GoalPair()
    {
        var pair = Engine.Asset("Goal Pair");
        var goals = pair.AddComponent<GoalPair>();
        goals.goal1 = Goal("Goal 1", pair);
        goals.goal2 = Goal("Goal 2", pair);
        return pair;
    }

    static GameObject Goal(string name, GameObject pair)
    {
        var goal = Add(name, pair);
        // Goals are also on layer 2, so a raycast never picks them; a star reaches one when their
        // centres come within 0.1 + 0.2 = 0.3.
        goal.layer = 2;
        goal.AddComponent<Goals>();
        goal.AddComponent<CircleCollider2D>().radius = 0.2f;
        goal.AddComponent<SpriteRenderer>().color = new Color(1, 0.4f, 0.8f);
        var flickering = goal.AddComponent<FlickeringSpriteRenderer>();
        flickering.minAlpha = 0.2f;
        flickering.maxAlpha = 1;
        flickering.timeForOneCycle = 1;
        return goal;
    }

    static void Story(int level)
    {
        var story = Add("StoryManager").AddComponent<StoryManager>();
        story.levelToLoad = level;
        story.stories = Pictures("Story", story.gameObject);
        var particle = Add("Particle");
        particle.AddComponent<SpriteRenderer>();
        // The particle starts inactive, so the Player lists nothing for it.
        particle.SetActive(false);
        // The music plays from the start, so the first screen of a story reports it as playing.
        Add("Music").AddComponent<AudioSource>().Play();
    }

    static void End()
    {
        var end = Add("EndScene");
        // The end scene's pictures are children of EndScene and fade themselves, like the story's
        // pictures.
        end.AddComponent<EndScene>().sprites = Pictures("Picture", end);
        end.AddComponent<DeadScreen>();
    }
}
