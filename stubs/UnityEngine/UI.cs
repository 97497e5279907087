// Stand-in for the Unity engine: the UI, event system and scene manager members the game scripts
// call, written plainly. It is not the engine's code.
using System;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        float from = 1, to = 1, start, duration;
        bool unscaled;
        /// <summary>Where the last CrossFadeAlpha has brought the alpha by now.</summary>
        public float alpha
        {
            get
            {
                float now = unscaled ? Time.unscaledTime : Time.time;
                return duration <= 0 ? to : from + (to - from) * Math.Clamp((now - start) / duration, 0f, 1f);
            }
        }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            from = this.alpha;
            unscaled = ignoreTimeScale;
            start = ignoreTimeScale ? Time.unscaledTime : Time.time;
            to = alpha;
            this.duration = duration;
        }
    }

    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }

    public class Button : Component
    {
        public bool interactable = true;
        /// <summary>What the scene wires to the button.</summary>
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject firstSelectedGameObject;
        public static EventSystem current => Host.Live().Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e != null);
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void Start() => SetSelectedGameObject(firstSelectedGameObject);

        // Return submits the selected button; a mouse press that hits no button clears the selection.
        void Update()
        {
            if (Input.GetKeyDown("return") && currentSelectedGameObject) Host.Click(currentSelectedGameObject);
            if (Input.GetKeyDown(KeyCode.Mouse0)) SetSelectedGameObject(null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.SceneName };
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Host.operations.Add(op);
            return op;
        }
        /// <summary>Only one scene is ever loaded here, and the only loaded scene is never unloaded.</summary>
        public static bool UnloadScene(string sceneName) => false;
    }
}
