// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): not the engine itself, just what the game's scripts call, with the
// engine's rules for finding, copying, messaging and destroying objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Marks engine bookkeeping that Instantiate must not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        [NoCopy] internal bool destroyed;
        [NoCopy] internal bool destroyRequested;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && !this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Only the bare name is returned here, while Unity adds the type in parentheses, as in
        /// "name (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.RequestDestroy(obj);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, position, rotation, true);
        public static Object Instantiate(Object original) => Engine.Instantiate(original, default, default, false);

        /// <summary>Active objects only; the array's element type is the one asked for.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<Object> found = type == typeof(GameObject) || type.IsAssignableFrom(typeof(GameObject))
                ? Engine.ActiveObjects()
                : Engine.ActiveObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c));
            var list = found.Where(o => type.IsInstanceOfType(o)).ToList();
            var array = (Object[])Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) array[i] = list[i];
            return array;
        }
    }

    public class GameObject : Object
    {
        [NoCopy] internal readonly List<Component> components = new List<Component>();
        [NoCopy] internal bool activeSelfValue = true;
        [NoCopy] internal int order;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.Register(this);
            AddComponentInternal(new Transform());
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed &&
            (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            // Turning an object off only clears the flag here, while Unity also sends OnDisable to
            // its enabled scripts.
            if (value) Engine.AwakeHierarchy(this);
        }

        internal Component AddComponentInternal(Component c)
        {
            c.gameObjectValue = this;
            c.order = Engine.NextOrder();
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal((Component)Activator.CreateInstance(type, true));
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (!Engine.Loading && activeInHierarchy) Engine.RunAwake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) =>
            components.FirstOrDefault(c => !c.destroyRequested && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyRequested).OfType<T>().ToArray();
        public Component GetComponent(string type) =>
            components.FirstOrDefault(c => !c.destroyRequested && TypeNames(c.GetType()).Contains(type));
        static IEnumerable<string> TypeNames(Type t)
        {
            for (; t != null; t = t.BaseType) yield return t.Name;
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            var list = new List<Component>();
            Collect(this, type, list);
            var array = (Component[])Array.CreateInstance(type, list.Count);
            list.CopyTo(array);
            return array;
        }
        static void Collect(GameObject g, Type type, List<Component> list)
        {
            if (!g.activeInHierarchy) return;
            list.AddRange(g.components.Where(c => !c.destroyRequested && type.IsInstanceOfType(c)));
            foreach (var child in g.transform.children) Collect(child.gameObject, type, list);
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value, true, options);

        public static GameObject Find(string name)
        {
            if (name.Contains('/')) return Engine.ActiveObjects().FirstOrDefault(g => Path(g).EndsWith(name));
            return Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
        }
        static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
        /// <summary>
        /// A tag that was never defined gives null here, like a tag no object carries, while Unity
        /// throws for a tag missing from its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NoCopy] internal GameObject gameObjectValue;
        [NoCopy] internal int order;
        [NoCopy] internal bool awoken;
        public GameObject gameObject => gameObjectValue;
        internal virtual void OnCopied() { }
        internal virtual void OnAwake() { }
        public Transform transform => gameObjectValue.transform;
        public override string name { get => gameObjectValue?.name; set => gameObjectValue.name = value; }
        public string tag { get => gameObjectValue.tag; set => gameObjectValue.tag = value; }
        public Component GetComponent(Type type) => gameObjectValue.GetComponent(type);
        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
        public Component GetComponent(string type) => gameObjectValue.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type) => gameObjectValue.GetComponentsInChildren(type);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectValue.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectValue.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so switching it calls nothing. In Unity enabled is a
        /// property whose change runs OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        [NoCopy] internal Transform parentValue;
        [NoCopy] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentValue;
            set
            {
                // World position and rotation are kept across the reparent, but localScale is left
                // alone, so the world scale can change. Unity's parent setter also adjusts
                // localScale to keep the world scale.
                Vector3 p = position;
                Quaternion r = rotation;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count(c => !c.gameObject.destroyed);
        public Transform GetChild(int index) => children.Where(c => !c.gameObject.destroyed).ElementAt(index);

        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }


        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
