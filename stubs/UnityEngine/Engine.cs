// Stand-in for the Unity engine: time, input, the camera, the log, sound, saved settings, the UI and
// scene loading. Renderers, materials, animators and meshes only hold what is set on them: nothing
// is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static int frameCount;
        public static float deltaTime { get; } = 0.02f;
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode { Return, A, D, S, W, LeftShift }

    public struct Touch
    {
        public Vector3 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static bool clicked;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

        // There is no touch screen here.
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentOutOfRangeException(nameof(index));
    }

    // A perspective camera with a field of view of 60 degrees over a screen of 800 by 600 pixels.
    public class Camera : Component
    {
        internal const float width = 800, height = 600, fieldOfView = 60;

        public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / width, position.y / height, position.z);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = System.MathF.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
            var local = new Vector3((2 * position.x / width - 1) * tan * width / height, (2 * position.y / height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetColor(string name, Color value) => properties[name] = value;
    }

    public class Animator : Component
    {
        internal readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        internal string state;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class AudioClip : Object { }

    // Stand-in for the sound device: each sound played is a line on standard output.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public void Play() => System.Console.WriteLine(System.FormattableString.Invariant($"♪ {clip.name}{(loop ? " (loop)" : "")} at volume {volume:0.##}"));
        public void PlayOneShot(AudioClip clip, float volumeScale) => System.Console.WriteLine(System.FormattableString.Invariant($"♪ {clip.name} at volume {volume * volumeScale:0.##}"));
    }

    // Saved settings, kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) ? (float)v : 0;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? (int)v : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame every object of the scene goes and the scene's builder runs.
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
    }
}
