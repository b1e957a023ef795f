// Helpers the scene builders share: objects, GUI elements, buttons, prefabs and blank placeholder
// art, each set up the way the scene editor would leave it.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Parents first, then sets localPosition, so x, y and z are offsets from the parent; without a
    /// parent they place the object at the scene root.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>A GUITexture at (x, y) in viewport units, w by h of the screen.</summary>
    static GUITexture Tex(string name, Transform parent, float x, float y, float w, float h, float z = 1)
    {
        var g = Obj(name, parent, x, y, z);
        // The scale carries the size in viewport units, so w 1 and h 1 cover the whole screen. z
        // orders the layers, with textures defaulting to 1 under texts at 2.
        g.transform.localScale = new Vector3(w, h, 1);
        var t = g.AddComponent<GUITexture>();
        // Each element gets a blank texture named after it.
        t.texture = new Texture2D(name);
        return t;
    }

    static GUIText Text(string name, Transform parent, float x, float y, string text = "", float z = 2)
    {
        var t = Obj(name, parent, x, y, z).AddComponent<GUIText>();
        t.text = text;
        return t;
    }

    static EvButton Button(string name, Transform parent, float x, float y, float w, float h, GameObject notify,
        string function, string parameter = null)
    {
        // A button is a Tex element with an EvButton on the same object. The EvButton holds the
        // object to notify, the function name and an optional parameter that may stay null.
        var b = Tex(name, parent, x, y, w, h).gameObject.AddComponent<EvButton>();
        b.gameObjectToNotify = notify;
        b.functionToCall = function;
        b.parameterToPass = parameter;
        // The hidden place is one full screen height lower in viewport units: a button at y 0.25
        // hides at -0.75, below the bottom edge.
        b.hiddenPosition = b.transform.localPosition + new Vector3(0, -1, 0);
        return b;
    }

    static EvSwitch Switch(string name, Transform parent, float x, float y, GameObject notify, string function)
    {
        // Every switch has the same size, 0.2 by 0.05 of the screen.
        var g = Tex(name, parent, x, y, 0.2f, 0.05f).gameObject;
        var s = g.AddComponent<EvSwitch>();
        // Its two state textures are named after it, as PauseSoundSwitch_on and
        // PauseSoundSwitch_off.
        s.onTexture = new Texture2D(name + "_on");
        s.offTexture = new Texture2D(name + "_off");
        s.gameObjectToNotify = notify;
        s.functionToCall = function;
        s.hiddenPosition = s.transform.localPosition + new Vector3(0, -1, 0);
        return s;
    }

    /// <summary>A prefab: an object under an inactive root, neither woken nor found.</summary>
    static GameObject Prefab(string name)
    {
        var g = new GameObject(name);
        // Deactivated at once, before any component is added, so components later put on it or its
        // children do not wake.
        g.SetActive(false);
        return g;
    }

    static AudioSource Sound(string name, Transform parent, AudioSourceTypes type, AudioClip clip = null)
    {
        var g = Obj(name, parent);
        var source = g.AddComponent<AudioSource>();
        source.clip = clip;
        // The volume controller sits beside the source and is told which kind of sound it is; the
        // clip may be left null.
        g.AddComponent<audioSourceVolumeController>().audioType = type;
        return source;
    }

    static Material Mat(string name) => new Material(name);
    static AudioClip Clip(string name) => new AudioClip(name);

    static ParticleSystem Particles(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = Obj(name, parent, x, y, z);
        // The renderer comes with a material named after the system; Show prints that name for
        // running particles.
        g.AddComponent<Renderer>().material = Mat(name + "_material");
        return g.AddComponent<ParticleSystem>();
    }

    /// <summary>The main light, the lightning light and the thunder, relit by each theme.</summary>
    static ThunderAudioSourceController ThemeLights(bool titleScreen)
    {
        var mainLight = Obj("MainLight").AddComponent<Light>();
        var lightningObject = Obj("LightningLight");
        lightningObject.AddComponent<Light>();
        var thunderObject = Obj("Thunder");
        thunderObject.AddComponent<AudioSource>();
        var thunder = thunderObject.AddComponent<ThunderAudioSourceController>();
        thunder.thunderSFXClips = new[] { Clip("thunder1"), Clip("thunder2") };
        thunderObject.AddComponent<audioSourceVolumeController>().audioType = AudioSourceTypes.SoundEffect;
        // The controller receives the main light as a component but the lightning light as its
        // object, plus the thunder controller and the fill, lightning and ambient storm values.
        var lights = Obj("ThemeLights").AddComponent<ThemeLightController>();
        lights.mainLightControl = mainLight;
        lights.lightningLightObject = lightningObject;
        lights.titleScreen = titleScreen;
        lights.fillColor = new Color(0.4f, 0.4f, 0.5f);
        lights.fillIntensity = 0.5f;
        lights.lightningColor = Color.white;
        lights.lightningIntensity = 2;
        lights.ambientStormLight = new Color(0.1f, 0.1f, 0.15f);
        lights.thunderAudioController = thunder;
        // The thunder controller is handed back so the main level can also give it to its level
        // script.
        return thunder;
    }

    static Camera MainCamera(float x, float y, float z)
    {
        var g = Obj("Main Camera", null, x, y, z);
        // The MainCamera tag makes this the camera Camera.main returns, which Show uses to place
        // objects in the view.
        g.tag = "MainCamera";
        g.AddComponent<AudioListener>();
        return g.AddComponent<Camera>();
    }
}
