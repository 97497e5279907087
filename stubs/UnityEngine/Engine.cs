// Stand-in for the Unity engine: time, input, camera, sound, sprites, lines, animator and the small
// services the game scripts call, written plainly. It is not the engine's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        const float frameTime = 0.02f;
        static double now, unscaled;
        public static float timeScale = 1;
        public static float time => (float)now;
        /// <summary>
        /// Every frame lasts 0.02 seconds of unscaled time here, so deltaTime is always 0.02 times
        /// timeScale, whereas Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => frameTime * timeScale;
        internal static float unscaledTime => (float)unscaled;
        internal static void Advance() { now += deltaTime; unscaled += frameTime; }
        internal static void Reset() { now = unscaled = 0; timeScale = 1; }
    }

    public enum KeyCode { Q, E, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        /// <summary>The pointer in screen pixels, which the host sets.</summary>
        public static Vector3 mousePosition;
        internal static void Set(IEnumerable<string> keys) { before = held; held = new HashSet<string>(keys); }
        static string Name(KeyCode key) => key.ToString().ToLowerInvariant().Replace("arrow", "");
        public static bool anyKey => held.Count > 0;
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetKeyUp(string name) => !held.Contains(name) && before.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
    }

    public class Camera : Component
    {
        /// <summary>The screen the host shows, in pixels.</summary>
        public const float ScreenWidth = 800, ScreenHeight = 600;
        public float orthographicSize = 5;
        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / ScreenHeight;
            var p = transform.position;
            return new Vector3(p.x + (position.x - ScreenWidth / 2) * unit, p.y + (position.y - ScreenHeight / 2) * unit, p.z + position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print("log: " + message);
    }

    public static class Application
    {
        public static void Quit() { Host.Quit = true; Host.Print("quit"); }
    }

    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float playingUntil = -1;
        /// <summary>
        /// Reports playing for one second of scaled time after Play, whatever the clip, whereas
        /// Unity keeps it true for the clip's length.
        /// </summary>
        public bool isPlaying => Time.time < playingUntil;
        public void Play()
        {
            playingUntil = Time.time + 1;
            PlayClipAtPoint(clip, transform.position);
        }
        /// <summary>
        /// Only prints the clip's name and ignores position and volume, whereas Unity plays the
        /// clip from a temporary source at that position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Host.Print("sound: " + clip?.name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class LineRenderer : Component
    {
        public string sortingLayerName;
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Component
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
