// Stand-in for the Unity engine, not the engine: its UI (buttons, texts, images), events, event
// system, scene manager and TextMeshPro, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) { call(); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        // not a field, so each copy of a button gets its own listeners
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// A load happens at the end of the frame: all that is not kept is destroyed, then the scene is
    /// built as Builders says (a scene with no builder is empty).
    /// </summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        internal static string pending, active = "";

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadSceneAsync(string sceneName) => pending = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text;
        public Color color;
    }
}
