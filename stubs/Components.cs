// Stand-in for the Unity engine, not the engine: plain 2D physics, the orthographic camera, touch
// and key input, and sound, particles, animation and drawing that keep what they are given and
// sound or draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input reports only the touches and key releases queued before the current frame, which
    /// Engine.Frame swaps in through NextFrame.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    /// <summary>
    /// Each frame the body falls by its gravityScale and moves by its velocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 target) => position = target;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        protected abstract Vector2 Size { get; }

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Size.x * scale.x, Size.y * scale.y, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        protected override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public static class Screen
    {
        /// <summary>
        /// In this stub the screen is fixed at 1080 by 1920, whereas Unity reports the real screen
        /// or window size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width * 2 - 1) * HalfWidth, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x / HalfWidth / 2 + 0.5f, d.y / orthographicSize / 2 + 0.5f, d.z);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Semicolon }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Touches and keys are queued by the engine's part for the next frame.
    /// </summary>
    public static class Input
    {
        static List<Touch> queued = new List<Touch>(), touches = new List<Touch>();
        static List<KeyCode> queuedKeys = new List<KeyCode>(), keysUp = new List<KeyCode>();

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static void QueueTouch(TouchPhase phase, Vector2 screenPosition) => queued.Add(new Touch { phase = phase, position = screenPosition });
        public static void QueueKeyUp(KeyCode key) => queuedKeys.Add(key);

        internal static void NextFrame()
        {
            touches = queued;
            queued = new List<Touch>();
            keysUp = queuedKeys;
            queuedKeys = new List<KeyCode>();
        }

        internal static void Clear()
        {
            NextFrame();
            NextFrame();
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Nothing here ever sets isPlaying back to false, while Unity clears it once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>
    /// Alive while playing.
    /// </summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Here IsAlive is just isPlaying; Unity's stays true after Stop while emitted particles
        /// remain.
        /// </summary>
        public bool IsAlive() => isPlaying;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class Material
    {
        Dictionary<string, Color> colours = new Dictionary<string, Color>();
        public void SetColor(string name, Color colour) => colours[name] = colour;
        public Color GetColor(string name) => colours.TryGetValue(name, out var c) ? c : default;
    }

    public class MeshRenderer : Component
    {
        Material own;

        // each renderer has its own material, as the engine gives it
        public Material material => own ??= new Material();
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Canvas : Behaviour { }

    /// <summary>
    /// Keeps the last cube it was asked to draw.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;
        public static Bounds lastCube;
        public static Color lastCubeColor;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            lastCube = new Bounds(center, size);
            lastCubeColor = color;
        }
    }
}
