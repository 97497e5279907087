// Stand-in for the Unity engine: objects, game objects and components, written plainly from what the
// game scripts call. It is not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => (object)a == null || (object)b == null ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;
        /// <summary>
        /// The rotation is ignored, and an original that is not a GameObject makes the cast throw,
        /// whereas Unity applies the rotation and can also clone a component and return the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Instantiate((GameObject)original, position);
        /// <summary>
        /// Tests the live game objects, not their components, against the type, so a component type
        /// finds nothing, whereas Unity returns the loaded components of that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type) => Host.Live().Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool activeSelfValue = true, kept, prefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool active { get => activeSelf; set => SetActive(value); }
        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity, which sends them when the state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelfValue = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform != null) components.Remove(transform);
                components.Insert(0, transform = t);
            }
            else components.Add(c);
            if (!Host.building && !prefab) Host.Wake(this);
            return c;
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localPosition { get => position; set => position = value; }
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { Host.Print("exception in " + GetType().Name + "." + method + ": " + e.InnerException); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
