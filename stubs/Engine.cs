// Stand-in for the Unity engine's player loop: not the engine itself, but the part of it that the
// start drives. It keeps the one world of objects, loads scenes through the builders the start
// registers, runs frames in the engine's order (Start, physics triggers, Start, Update, coroutines,
// visibility messages, OnGUI, deferred Destroy and scene load) and prints what the engine's
// console would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so time, deltaTime and realtimeSinceStartup advance
        /// in fixed steps, unlike Unity, which measures the real time between frames.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public static TextWriter Out = Console.Out;
        public static string SceneName { get; private set; } = string.Empty;
        internal static bool Loading;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingScene;
        static int order;

        public static void Log(string line) => Out.WriteLine(line);

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Empties the world and sets time, input, randomness and saved values back to how a
        /// fresh start finds them.</summary>
        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            pendingScene = null;
            SceneName = string.Empty;
            Time.Reset();
            Input.Reset();
            // Seeding with 0 makes every run draw the same numbers, unlike Unity, which seeds
            // Random differently at each launch.
            Random.InitState(0);
            RenderSettings.skybox = null;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
            AudioListener.volume = 1;
            AudioListener.pause = false;
            Physics.Reset();
            Advertisements.Advertisement.Reset();
            PlayerPrefs.Reload();
        }

        internal static int NextOrder() => ++order;

        internal static void Register(GameObject g)
        {
            g.order = NextOrder();
            objects.Add(g);
        }

        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed);
        public static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .OrderBy(b => b.order).ToList();

        // ---- scenes ----

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Unloads every object, runs the scene's builder, then wakes the new scene in
        /// creation order.</summary>
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var builder))
            {
                Log($"Scene '{name}' cannot be loaded: the start has no builder for it yet.");
                return;
            }
            Log($"[scene] loading {name}");
            foreach (var g in objects.Where(g => !g.destroyed && g.transform.parent == null).ToList())
                DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            coroutines.Clear();
            Physics.Reset();
            SceneName = name;
            Loading = true;
            try { builder(); }
            finally { Loading = false; }
            foreach (var c in objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components)
                         .OrderBy(c => c.order).ToList())
                RunAwake(c);
        }

        // ---- awake, messages ----

        internal static void RunAwake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour b) Call(b, "Awake");
            else c.OnAwake();
        }

        internal static void AwakeHierarchy(GameObject g)
        {
            if (Loading || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) RunAwake(c);
            foreach (var child in g.transform.children.ToList()) AwakeHierarchy(child.gameObject);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !list.Any(o => SameSignature(o, m))) list.Add(m);
            return methodCache[(type, name)] = list.ToArray();
        }

        static bool SameSignature(MethodInfo a, MethodInfo b) =>
            a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

        internal static bool HasMethod(MonoBehaviour b, string name) => Methods(b.GetType(), name).Length > 0;

        /// <summary>Calls a method by name the way the engine calls a script's message: a one-value
        /// method gets the value, a method without parameters is called even when one is passed.
        /// Returns false when the behaviour has no such method.</summary>
        internal static bool Call(MonoBehaviour b, string name, object value = null, bool hasValue = false)
        {
            var methods = Methods(b.GetType(), name);
            MethodInfo method = null;
            object[] args = null;
            if (hasValue)
            {
                method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value));
                if (method != null) args = new[] { value };
            }
            if (method == null) method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return false;
            try
            {
                var result = method.Invoke(b, args);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        static bool Accepts(Type t, object value) => value == null ? !t.IsValueType : t.IsInstanceOfType(value);

        internal static void SendMessage(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            bool received = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed) received |= Call(b, name, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {name} has no receiver!");
        }

        /// <summary>Sends a message to every active object, as the device does with focus and
        /// pause.</summary>
        public static void Broadcast(string name, object value)
        {
            foreach (var g in ActiveObjects()) SendMessage(g, name, value, true, SendMessageOptions.DontRequireReceiver);
        }

        public static void Report(Exception e)
        {
            var frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Log($"[exception] {e.GetType().Name}: {e.Message} {frame}");
        }

        // ---- destroy ----

        internal static void RequestDestroy(Object o)
        {
            if (!o || o.destroyRequested) return;
            o.destroyRequested = true;
            destroyQueue.Add(o);
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c && !c.destroyed) DestroyComponent(c);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (var c in g.components.ToList()) DestroyComponent(c);
            g.destroyed = true;
            g.transform.parentValue?.children.Remove(g.transform);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
        {
            var root = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyHierarchy(root, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (place)
            {
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            else
            {
                copy.transform.localPosition = root.transform.position;
                copy.transform.localRotation = root.transform.rotation;
            }
            copy.activeSelfValue = true;
            if (!Loading) AwakeHierarchy(copy);
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(parent == null ? from.name + "(Clone)" : from.name)
            { tag = from.tag, activeSelfValue = from.activeSelfValue };
            map[from] = to;
            map[from.transform] = to.transform;
            if (parent != null)
            {
                to.transform.parentValue = parent;
                parent.children.Add(to.transform);
            }
            foreach (var c in from.components.Where(c => !(c is Transform)))
                map[c] = to.AddComponentInternal((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in from.transform.children.Where(t => !t.gameObject.destroyed))
                CopyHierarchy(child.gameObject, to.transform, map);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every writable field is copied, private and non-serialized ones included, unlike
            // Unity's Instantiate, which copies only serialized fields and leaves the rest at
            // their defaults in the clone.
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NoCopyAttribute))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            to.OnCopied();
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array a && !(value is string))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                return copy;
            }
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        sealed class NextFrame { public int frame; }
        sealed class Until { public float time; public int frame; }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.waitingFor = new Until { time = Time.time + w.seconds, frame = Time.frameCount }; return;
                    case null: co.waitingFor = new NextFrame { frame = Time.frameCount }; return;
                    default: co.waitingFor = top.Current; return;
                }
            }
        }

        static bool Ready(object waitingFor) => waitingFor switch
        {
            NextFrame n => Time.frameCount > n.frame,
            Until u => Time.frameCount > u.frame && Time.time >= u.time,
            WWW w => Wait(w),
            Coroutine c => c.done,
            _ => true,
        };

        static bool Wait(WWW w)
        {
            w.Wait();
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co.waitingFor)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- frames ----

        /// <summary>Start, once, for every behaviour that has not had it: those made in the last frame
        /// before the triggers, those made by a trigger before Update.</summary>
        static void RunStarts()
        {
            foreach (var b in Behaviours())
                if (!b.destroyed && !b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        /// <summary>One frame of 1/60 s of real time, in the engine's order.</summary>
        public static void Frame()
        {
            Time.Advance();
            RunStarts();
            if (Time.timeScale > 0) Physics.Step();
            RunStarts();
            foreach (var b in Behaviours())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            RunCoroutines();
            ParticleSystem.Tick(ActiveObjects());
            Renderer.UpdateVisibility(ActiveObjects());
            GUI.drawn.Clear();
            // OnGUI is called once per frame here, whereas Unity calls it at least twice per
            // frame, for layout and repaint, and again for each input event.
            foreach (var b in Behaviours())
                if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy && HasMethod(b, "OnGUI"))
                    Call(b, "OnGUI");
            ProcessDestroyQueue();
            Input.EndFrame();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0;
            timeScale = 1;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            realtimeSinceStartup += Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log("[log] " + message);
        public static void LogError(object message) => Engine.Log("[error] " + message);
    }

    public static class Application
    {
        /// <summary>
        /// This only prints the address, unlike Unity, which opens it with the device's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("[url] " + url);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at a 1080 by 1920 portrait screen, unlike Unity, which reports the
        /// actual screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        /// <summary>
        /// Setting this has no effect here, whereas Unity uses it to keep the device's screen from
        /// dimming.
        /// </summary>
        public static int sleepTimeout;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Done at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
