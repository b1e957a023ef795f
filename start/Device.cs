// The device: the touch screen, keys, tilt and focus the engine's scripts read, fed from a script
// of commands, one a line (# starts a comment), and the screen printed on request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns each script command into input state and engine frames: wait, tap, click, swipe and key
/// run frames themselves, while the other commands only set state or print.
/// </summary>
public class Device
{
    /// <summary>Registers the scenes and loads the first one, as a fresh start of the game.</summary>
    public static void Start(bool lite)
    {
        Engine.Reset();
        Scenes.Register(lite);
        Engine.LoadScene(Scenes.First);
    }

    public void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Everything after the first # is dropped, so a # can never be part of a command.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator splits on any whitespace and empty entries are removed, so blank or
            // comment-only lines give no words and are skipped.
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Only format, index and argument errors are logged, and the script carries on. A bare
            // 'wait' reads past the words array, and an unknown key name makes Enum.Parse throw an
            // ArgumentException.
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Engine.Log($"[device] cannot do '{line.Trim()}': {e.Message}");
            }
        }
    }

    /// <summary>
    /// Invariant culture, so 0.5 parses the same under any locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    void Command(string[] w)
    {
        switch (w[0])
        {
            // wait takes seconds and turns them into whole frames. With a frame time of 0.02, wait
            // 1 runs 50 frames, while wait 0.01 gives 0.5, which Math.Round takes to even, so no
            // frame runs at all.
            case "wait": Frames((int)Math.Round(Number(w[1]) / Engine.FrameTime)); break;
            case "tap": Press(w, touch: true); break;
            case "click": Press(w, touch: false); break;
            case "swipe": Swipe(w); break;
            case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0, 0); break;
            case "axis": Input.horizontalAxis = Number(w[1]); break;
            case "key":
                // Key names match KeyCode case-insensitively; one frame runs so scripts can see
                // the press.
                Input.PressKey(Enum.Parse<KeyCode>(w[1], true));
                Frames(1);
                break;
            case "focus": Engine.Broadcast("OnApplicationFocus", bool.Parse(w[1])); break;
            case "pause": Engine.Broadcast("OnApplicationPause", bool.Parse(w[1])); break;
            case "show": Show(); break;
            case "prefs": Prefs(); break;
            default: throw new ArgumentException("unknown command");
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>NAME is an active object with a GUITexture: its centre. X Y is a pixel. Either must
    /// lie on the screen.</summary>
    static Vector2 Point(string[] w, int at, out int used)
    {
        Vector2 point;
        // Two numbers at the position are read as a pixel; anything else is a name. So swipe 100
        // 40 takes 100 40 as the point and then finds no DX, an index error.
        if (w.Length > at + 1 && float.TryParse(w[at], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(w[at + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            used = 2;
            point = new Vector2(x, y);
        }
        else
        {
            used = 1;
            var textures = Engine.ActiveObjects().Where(g => g.name == w[at]).Select(g => g.GetComponent<GUITexture>())
                .Where(t => t != null).ToList();
            // Among same-named objects, one whose texture is on screen is preferred, else the
            // first; the centre of its screen rectangle is the point.
            var texture = textures.FirstOrDefault(t => t.OnScreen) ?? textures.FirstOrDefault()
                ?? throw new ArgumentException($"no active object '{w[at]}' with a GUITexture");
            point = texture.ScreenRect().center;
        }
        // Either form must land inside the screen, from 0 up to but not including the width and
        // the height.
        if (point.x < 0 || point.x >= Screen.width || point.y < 0 || point.y >= Screen.height)
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0:F0} {1:F0} is off the screen", point.x, point.y));
        return point;
    }

    static void Press(string[] w, bool touch)
    {
        var p = Point(w, 1, out _);
        // Down in one frame and up in the next, so scripts see a began-then-ended touch, or a
        // mouse down then up, never both at once.
        if (touch) Input.SetTouch(p, TouchPhase.Began); else Input.SetMouse(p, true, false);
        Frames(1);
        if (touch) Input.SetTouch(p, TouchPhase.Ended); else Input.SetMouse(p, false, true);
        Frames(1);
    }

    /// <summary>A finger goes down on the start point, moves DX pixels over eight frames and
    /// lifts.</summary>
    static void Swipe(string[] w)
    {
        var start = Point(w, 1, out int used);
        // DX follows whatever the point used: w[3] after a pixel, w[2] after a name.
        float dx = Number(w[1 + used]);
        const int steps = 8;
        Input.SetTouch(start, TouchPhase.Began);
        Frames(1);
        for (int i = 1; i <= steps; i++)
        {
            // Each step adds an eighth of DX: with DX 80 the finger sits 10, 20, up to 80 pixels
            // from the start, while y never changes.
            Input.SetTouch(new Vector2(start.x + dx * i / steps, start.y), TouchPhase.Moved);
            Frames(1);
        }
        Input.SetTouch(new Vector2(start.x + dx, start.y), TouchPhase.Ended);
        Frames(1);
    }

    /// <summary>
    /// Escaping newlines keeps each log entry on one line.
    /// </summary>
    static string OneLine(string text) => text.Replace("\n", "\\n");

    /// <summary>What the player sees and hears: texts, textures, the sky, the visible objects with
    /// their place in the view, running particles, lights and sounds.</summary>
    static void Show()
    {
        Engine.Log($"[show] scene {Engine.SceneName}");
        var active = Engine.ActiveObjects().ToList();
        // A text counts only if it is on screen, not fully transparent and not empty.
        foreach (var t in active.SelectMany(g => g.GetComponents<GUIText>()).Where(t => t.OnScreen && t.material.color.a > 0 && t.text != string.Empty))
            Engine.Log($"  text {t.name}: \"{OneLine(t.text)}\"");
        foreach (var t in active.SelectMany(g => g.GetComponents<GUITexture>()).Where(t => t.OnScreen && t.color.a > 0))
            Engine.Log($"  texture {t.name}");
        if (RenderSettings.skybox != null) Engine.Log($"  sky {RenderSettings.skybox.name}");
        // Immediate-mode draws recorded by GUI, with their alpha; a null texture prints with an
        // empty name.
        foreach (var (texture, alpha) in GUI.drawn)
            Engine.Log(string.Format(CultureInfo.InvariantCulture, "  drawn {0} alpha {1:F2}", texture?.name, alpha));
        var camera = Camera.main;
        var seen = new HashSet<GameObject>();
        // Particle renderers are left to their own list below. Each renderer is reported as its
        // nearest tagged ancestor, printed once, so a many-part object gives one line with its
        // viewport position.
        foreach (var r in active.SelectMany(g => g.GetComponents<Renderer>()).Where(r => r.isVisible && r.GetComponent<ParticleSystem>() == null))
        {
            var shown = Tagged(r.gameObject);
            if (!seen.Add(shown)) continue;
            var v = camera.WorldToViewportPoint(shown.transform.position);
            Engine.Log(string.Format(CultureInfo.InvariantCulture, "  object {0} [{1}] at {2:F2} {3:F2}", shown.name, shown.tag, v.x, v.y));
        }
        // A stopped system still shows while particles remain.
        foreach (var p in active.SelectMany(g => g.GetComponents<ParticleSystem>()).Where(p => p.isPlaying || p.particleCount > 0))
            Engine.Log($"  particles {p.name} {p.GetComponent<Renderer>()?.material.name}");
        foreach (var l in active.SelectMany(g => g.GetComponents<Light>()).Where(l => l.enabled))
            Engine.Log(string.Format(CultureInfo.InvariantCulture, "  light {0} {1:F2}", l.name, l.intensity));
        if (AudioListener.pause) Engine.Log("  audio paused");
        if (AudioListener.volume <= 0) Engine.Log("  audio silent");
        foreach (var a in active.SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.isPlaying))
            Engine.Log($"  sound {a.name} {(a.clip ?? a.lastOneShot)?.name}{(a.mute ? " muted" : "")}");
    }

    /// <summary>A part of a tagged object stands for that object.</summary>
    static GameObject Tagged(GameObject g)
    {
        // Starts at the object itself, so a tagged object stands for itself; with no tagged
        // ancestor the object is returned as it is.
        for (var t = g.transform; t != null; t = t.parent)
            if (t.gameObject.tag != "Untagged") return t.gameObject;
        return g;
    }

    static void Prefs()
    {
        Engine.Log("[prefs]");
        foreach (var p in PlayerPrefs.All())
            Engine.Log(string.Format(CultureInfo.InvariantCulture, "  {0} = {1}", p.Key, p.Value is string s ? $"\"{OneLine(s)}\"" : p.Value));
    }
}
