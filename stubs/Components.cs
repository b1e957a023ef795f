// Stand-in for the Unity engine's built-in components and assets (GUI elements, audio, renderers,
// particles, lights, animation, camera): not the engine itself. Nothing is drawn or heard; each
// keeps the plain state that the game's scripts set and read, and the GUI elements place
// themselves on the 1080 x 1920 screen so that touches can hit them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Placeholder art: a name and nothing else.</summary>
    public class Texture : Object
    {
        public Texture() { }
        public Texture(string name) { this.name = name; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name) : base(name) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>The screen place of a GUI element: its transform's position in viewport units, its
    /// size from the scale plus the pixel inset.</summary>
    public abstract class GUIElement : Behaviour
    {
        public Rect ScreenRect()
        {
            Vector3 p = transform.position, s = Size;
            Rect inset = PixelInset;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w / 2 + inset.x, p.y * Screen.height - h / 2 + inset.y,
                w + inset.width, h + inset.height);
        }

        internal virtual Rect PixelInset => default;
        internal virtual Vector3 Size => transform.lossyScale;

        public bool HitTest(Vector3 screenPosition) => isActiveAndEnabled && ScreenRect().Contains(screenPosition);

        /// <summary>Shown: enabled on an active object and overlapping the screen.</summary>
        public bool OnScreen
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                var r = ScreenRect();
                return r.xMax > 0 && r.xMin < Screen.width && r.yMax > 0 && r.yMin < Screen.height;
            }
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        internal override Rect PixelInset => pixelInset;
    }

    public class GUIText : GUIElement
    {
        public string text = string.Empty;
        internal override Vector3 Size => Vector3.zero;
        [NoCopy] Material own;

        /// <summary>Each text has its own material, so a colour set on one changes no other.</summary>
        public Material material
        {
            get => own ??= new Material("Font Material");
            set => own = value == null ? null : new Material(value);
        }

        internal override void OnCopied() { own = own == null ? null : new Material(own); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake;
        public float volume = 1, pitch = 1;
        [NoCopy] bool playing, paused;
        [NoCopy] float playStart, pausedAt, oneShotEnd = -1;
        [NoCopy] public AudioClip lastOneShot;

        public float time
        {
            get => !playing ? 0 : paused ? pausedAt : Time.realtimeSinceStartup - playStart;
            set => playStart = Time.realtimeSinceStartup - value;
        }

        public bool isPlaying => playing && !paused && clip != null && (loop || time < clip.length) ||
            Time.realtimeSinceStartup < oneShotEnd;

        public void Play() { playing = true; paused = false; playStart = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; paused = false; oneShotEnd = -1; }
        public void Pause() { if (playing && !paused) { pausedAt = time; paused = true; } }
        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
            oneShotEnd = Time.realtimeSinceStartup + (oneShot?.length ?? 0);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [NoCopy] bool visible;
        Material[] shared = new Material[0];
        [NoCopy] bool instanced;

        public bool isVisible => visible;

        /// <summary>The first use gives this renderer its own copies, as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = shared.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }

        public Material material
        {
            get => materials.FirstOrDefault();
            set { shared = new[] { value }; instanced = true; }
        }

        /// <summary>Visible while enabled and its position is inside the main camera's view in
        /// front of it; each change tells its object.</summary>
        internal static void UpdateVisibility(IEnumerable<GameObject> active)
        {
            var camera = Camera.main;
            foreach (var g in active)
                foreach (var r in g.components.OfType<Renderer>().ToList())
                {
                    bool now = r.enabled && camera != null && camera.InView(r.transform.position);
                    if (now == r.visible) continue;
                    r.visible = now;
                    g.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                }
        }
    }

    /// <summary>Plays on waking. A system that does not loop stops after its duration, and one set
    /// to go with it then destroys its object, as a finished burst does.</summary>
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true, loop = true, destroyWhenStopped;
        public float duration = 1;
        [NoCopy] bool playing;
        [NoCopy] float playStart;
        [NoCopy] public int particleCount;
        public bool isPlaying => playing;
        public void Play() { playing = true; playStart = Time.time; }
        public void Stop() => playing = false;
        public void Clear() => particleCount = 0;
        public void Emit(int count) => particleCount += count;

        internal override void OnAwake() { if (playOnAwake) Play(); }

        internal static void Tick(IEnumerable<GameObject> active)
        {
            foreach (var p in active.SelectMany(g => g.components.OfType<ParticleSystem>()).ToList())
                if (p.playing && !p.loop && Time.time - p.playStart >= p.duration)
                {
                    p.playing = false;
                    if (p.destroyWhenStopped) Object.Destroy(p.gameObject);
                }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public class Animator : Behaviour
    {
        [NoCopy] public string state = string.Empty;
        [NoCopy] public readonly List<string> triggers = new List<string>();
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public void SetTrigger(string name) => triggers.Add(name);
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
    }

    public class AnimationState
    {
        public float normalizedTime;
    }

    public class Animation : Behaviour
    {
        [NoCopy] public string playing = string.Empty;
        [NoCopy] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NoCopy] public readonly List<string> queued = new List<string>();
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public bool Play(string name) { playing = name; queued.Clear(); return true; }
        public void CrossFade(string name) => Play(name);
        public void CrossFadeQueued(string name) => queued.Add(name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main =>
            Engine.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>())
                .FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Looks along its local +z; x and y run 0..1 across the screen, z is the depth.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            float depth = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(0.5f + local.x / (depth * tan * aspect) / 2, 0.5f + local.y / (depth * tan) / 2, local.z);
        }

        internal bool InView(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return v.z > 0 && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>What OnGUI drew in the last frame, with its alpha.</summary>
        public static readonly List<(Texture texture, float alpha)> drawn = new List<(Texture, float)>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add((image, color.a));
    }
}
