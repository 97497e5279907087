// Stand-in for the Unity engine: the frame loop, scene loading, destroys, Invoke and coroutines, with
// the few calls the example makes to play the host. It is not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Timer { public MonoBehaviour owner; public string method; public double due; public float repeat; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double resume; public long frame; }

        /// <summary>Where the engine's prints go: scene loads, Debug.Log lines and sounds.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>The builders of the scenes that can be loaded by name.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string SceneName = "";
        public static bool Quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static string pendingScene;
        internal static bool building;
        static long frame;

        internal static void Print(string line) => Output(line);

        /// <summary>Forgets every object and timer and starts time again, for a new run.</summary>
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); routines.Clear(); operations.Clear(); toDestroy.Clear();
            Physics2D.contacts.Clear();
            Scenes.Clear();
            pendingScene = null; SceneName = ""; Quit = false; frame = 0;
            Time.Reset();
            Input.Set(new string[0]); Input.Set(new string[0]);
            Random.rng = new System.Random(1);
        }

        /// <summary>Live objects of the loaded scenes: active, not destroyed, never prefabs.</summary>
        public static IEnumerable<GameObject> Live() => objects.Where(g => g.activeSelf && !g.destroyed).ToList();

        /// <summary>Makes a template outside every scene: never found, never run, never unloaded.</summary>
        public static GameObject Prefab(string name)
        {
            var g = new GameObject(name) { prefab = true };
            objects.Remove(g);
            return g;
        }

        /// <summary>Loads a scene at once, as the first scene of a run.</summary>
        public static void Load(string name)
        {
            pendingScene = name;
            EndFrame();
        }

        /// <summary>Clicks a button by name, as the event system would; a button that is not interactable ignores it.</summary>
        public static bool Click(string name) => Click(Live().FirstOrDefault(g => g.name == name));

        internal static bool Click(GameObject target)
        {
            var button = target?.GetComponent<UI.Button>();
            if (button == null || !button.interactable) return false;
            EventSystems.EventSystem.current?.SetSelectedGameObject(button.gameObject);
            button.onClick?.Invoke();
            return true;
        }

        /// <summary>Runs one frame holding the given keys.</summary>
        public static void Frame(IEnumerable<string> keys)
        {
            frame++;
            Input.Set(keys);
            Time.Advance();
            foreach (var g in Live()) Wake(g);
            var scripts = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var s in scripts)
                if (Runs(s) && !s.started) { s.started = true; s.Call("Start"); }
            // FixedUpdate and the physics step run exactly once per frame and are skipped while
            // timeScale is zero, whereas Unity runs them zero or more times per frame on a fixed
            // timestep.
            if (Time.timeScale > 0)
            {
                Send(scripts, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Send(scripts, "Update");
            foreach (var t in invokes.ToList())
            {
                if (t.owner.destroyed) { invokes.Remove(t); continue; }
                if (Time.time < t.due) continue;
                if (t.repeat > 0) t.due += t.repeat; else invokes.Remove(t);
                t.owner.Call(t.method);
            }
            foreach (var r in routines.ToList())
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.frame < frame && Time.time >= r.resume) Step(r);
            EndFrame();
        }

        static bool Runs(MonoBehaviour s) => !s.destroyed && s.gameObject.activeSelf && !s.gameObject.destroyed;

        static void Send(List<MonoBehaviour> scripts, string message)
        {
            foreach (var s in scripts)
                if (s.started && Runs(s)) s.Call(message);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeSelf || g.destroyed || g.prefab) return;
            foreach (var s in g.components.OfType<MonoBehaviour>().ToList())
                if (!s.awoken) { s.awoken = true; s.Call("Awake"); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            // Anything yielded other than WaitForSeconds, including an AsyncOperation or a nested
            // IEnumerator, just resumes next frame here, whereas Unity waits for the operation to
            // finish or the nested routine to end.
            r.resume = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null) toDestroy.Add(obj);
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            objects.Remove(g);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer, activeSelfValue = original.activeSelf };
            building = true;
            foreach (var c in original.components)
            {
                // Only public fields are copied, and any reference except an array is shared, so a
                // field pointing at the original's own component still points there, whereas Unity
                // redirects such references to the clone.
                var fresh = (Component)Activator.CreateInstance(c.GetType());
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var v = f.GetValue(c);
                    f.SetValue(fresh, v is Array a ? a.Clone() : v);
                }
                copy.Attach(fresh);
            }
            building = false;
            copy.transform.position = position;
            Wake(copy);
            return copy;
        }

        static void EndFrame()
        {
            foreach (var obj in toDestroy.ToList())
            {
                if (obj is GameObject g) Kill(g);
                else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            toDestroy.Clear();
            foreach (var op in operations.ToList())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.1f);
                else if (op.allowSceneActivation) { pendingScene = op.scene; op.isDone = true; operations.Remove(op); }
            }
            if (pendingScene == null) return;
            var name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.Where(g => !g.kept).ToList()) Kill(g);
            SceneName = name;
            Print("scene: " + name);
            // When a name has no builder, the old scene is already gone and SceneName already
            // changed, whereas Unity refuses to load a scene it cannot find and keeps the current
            // one.
            if (!Scenes.TryGetValue(name, out var build)) { Print("scene " + name + " has no builder"); return; }
            building = true;
            build();
            building = false;
            foreach (var g in Live()) Wake(g);
        }
    }
}
