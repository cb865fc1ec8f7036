// The start: does the engine's part as host. It builds each scene that SceneManager.LoadScene asks for
// (Scenes.cs), runs the frames, and feeds the touches and button clicks that it reads from standard input,
// one command a line; after each command it prints what changed on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    public const float FrameTime = 1f / 60;
    readonly TextWriter output;
    /// <summary>
    /// Slot 0 is the finger of touch, move and release, and slot 1 is that of touch2, move2 and
    /// release2; null means the finger is up. Input.touches lists only the fingers that are down,
    /// so when slot 0 is empty the second finger becomes touch index 0.
    /// </summary>
    readonly Touch?[] fingers = new Touch?[2];
    /// <summary>
    /// What Show printed last, keyed by "scene", "volume" or an object's name and instance id, so
    /// that each Show prints only the lines that are new or changed.
    /// </summary>
    Dictionary<string, string> shown = new Dictionary<string, string>();

    public Player(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        // Must be set before the first frame, since the engine calls it to build every scene it
        // loads.
        SceneManager.buildScene = Scenes.Build;
        SceneManager.LoadScene(0);
        Frame();
        // Because shown starts empty, every line counts as new here, so this prints the whole
        // first screen.
        Show();
    }

    public static void Main()
    {
        var player = new Player(Console.Out);
        for (string line; (line = Console.ReadLine()) != null;) player.Run(line);
    }

    // Runs one command; one that can't be read, or that fails, is reported on standard error and skipped.
    public void Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            // Show runs only when the command succeeds, so changes made before a failure are
            // printed with the next command that succeeds.
            Execute(words);
            Show();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"skipped \"{command}\": {e.Message}");
        }
    }

    void Execute(string[] words)
    {
        // The suffix 2 selects the second finger and is trimmed so that both fingers share the
        // cases below; touch2 still starts a touch, because the phase test uses StartsWith.
        int finger = words[0] is "touch2" or "move2" or "release2" ? 1 : 0;
        switch (finger == 1 ? words[0].TrimEnd('2') : words[0])
        {
            case "wait":
                // A wait in seconds becomes whole frames: wait 0.5 gives Math.Round(0.5 / (1/60))
                // = 30 frames, while anything under half a frame gives none.
                for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 0; i--) Frame();
                break;
            case "touch":
            case "move":
                // Touching with a finger that is already down starts it again with Began; Frame
                // turns either phase into Stationary after one frame.
                fingers[finger] = new Touch { position = new Vector2(Number(words[1]), Number(words[2])), phase = words[0].StartsWith("touch") ? TouchPhase.Began : TouchPhase.Moved };
                Frame();
                break;
            case "release":
                // Release keeps the finger's last position, or (0, 0) if the finger was not down.
                fingers[finger] = new Touch { position = fingers[finger]?.position ?? Vector2.zero, phase = TouchPhase.Ended };
                Frame();
                break;
            case "click":
                Click(words[1], words.Length > 2 ? words[2] : null);
                Frame();
                break;
            case "scroll":
                // Only a scrollbar on an active object counts, so in the home scene the Settings
                // panel must be shown first; the new value is then passed on through the
                // GlobalSettings on the same object.
                var scrollbar = (Scrollbar)Active(typeof(Scrollbar)) ?? throw new ArgumentException("no scrollbar is shown");
                scrollbar.value = Number(words[1]);
                scrollbar.GetComponent<GlobalSettings>().UpdateVolume();
                Frame();
                break;
            default:
                throw new FormatException("unknown command");
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static Component Active(Type type) => Engine.Scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);

    // A UI button: calls Type.Method on the scene's active component of that type, with a number or a GameObject's name.
    static void Click(string target, string argument)
    {
        var names = target.Split('.');
        // The type is looked up in the assembly that holds GameManager; a target without a dot
        // throws IndexOutOfRangeException, which Run reports.
        var type = typeof(GameManager).Assembly.GetType(names[0]) ?? throw new ArgumentException("no type " + names[0]);
        var method = type.GetMethod(names[1]) ?? throw new ArgumentException("no method " + target);
        var component = Active(type) ?? throw new ArgumentException("no active " + names[0]);
        var parameters = method.GetParameters();
        // Only the first parameter decides the argument: an int is parsed from the word, and
        // anything else is the scene object with that name, inactive ones included; for example,
        // "click Type.Method 3" calls Method(3) when Method takes an int.
        object[] args = parameters.Length == 0 ? new object[0]
            : parameters[0].ParameterType == typeof(int) ? new object[] { int.Parse(argument, CultureInfo.InvariantCulture) }
            : new object[] { Engine.Scene.FirstOrDefault(o => o.name == argument) ?? throw new ArgumentException("no object " + argument) };
        // DoNotWrapExceptions lets the method's own exception reach Run, so Run prints that
        // message rather than the one from a TargetInvocationException.
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    void Frame()
    {
        Input.touches = fingers.Where(f => f != null).Select(f => f.Value).ToArray();
        Engine.RunFrame(FrameTime);
        // After the frame, an ended finger is lifted and the others become Stationary, so Began,
        // Moved and Ended each reach the scripts for exactly one frame.
        for (int i = 0; i < fingers.Length; i++)
            if (fingers[i] is Touch touch)
                fingers[i] = touch.phase == TouchPhase.Ended ? null : new Touch { position = touch.position, phase = TouchPhase.Stationary };
    }

    // Prints the scene, the listener's volume and each active object that shows something, as far as they changed.
    void Show()
    {
        // These two keys are present on every call, so they are never reported as gone.
        var now = new Dictionary<string, string> { ["scene"] = "scene " + SceneManager.loadedScene, ["volume"] = $"listener volume {AudioListener.volume:F2}" };
        foreach (var obj in Engine.Scene.Where(o => o.activeInHierarchy))
        {
            var parts = new List<string>();
            if (obj.GetComponent<Text>() is Text text) parts.Add($"\"{text.text}\"");
            if (obj.GetComponent<CanvasGroup>() is CanvasGroup group) parts.Add($"alpha {group.alpha:F2}");
            if (obj.GetComponent<Image>() is Image image) parts.Add("sprite " + image.sprite?.name);
            if (obj.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) parts.Add("colour " + sprite.color);
            if (obj.GetComponent<LineRenderer>() is LineRenderer line) parts.Add($"line {line.GetPosition(0)} to {line.GetPosition(1)}");
            if (obj.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying) parts.Add($"sound playing at volume {audio.volume:F2}");
            // The instance id keeps objects with the same name apart; an object with none of these
            // parts is not listed, so it reads as gone if it was listed before.
            if (parts.Count > 0) now[$"{obj.name} #{obj.GetInstanceID()}"] = $"{obj.name} at {obj.transform.position}: {string.Join(", ", parts)}";
        }
        foreach (var pair in now.Where(p => !shown.TryGetValue(p.Key, out var before) || before != p.Value)) output.WriteLine(pair.Value);
        // The key loses its " #id" suffix, leaving just the object's name.
        foreach (var key in shown.Keys.Where(k => !now.ContainsKey(k))) output.WriteLine("gone: " + key.Remove(key.LastIndexOf(" #")));
        shown = now;
    }
}
