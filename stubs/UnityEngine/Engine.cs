// Stand-in for the game engine: time, input, logging, animators, renderers, sound, resources and
// the small services that the scripts call. Written from what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        /// <summary>
        /// deltaTime is a settable field fixed at 0.02, unlike Unity's read-only value that changes
        /// each frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time { get { return (float)now; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    /// <summary>Keys by name ("left", "space"...), pressed and released by the host.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        public static bool touchSupported { get { return false; } }
        public static int touchCount { get { return 0; } }

        public static void Press(string key) { if (held.Add(key)) down.Add(key); }
        public static void Release(string key) { held.Remove(key); }
        internal static void EndFrame() { down.Clear(); }

        public static bool GetKey(string key) { return held.Contains(key); }
        public static bool GetKeyDown(string key) { return down.Contains(key); }

        public static float GetAxisRaw(string axis)
        {
            // Only the arrow keys drive Horizontal, and any other axis gives 0, whereas Unity's
            // default Horizontal also reads a and d and Unity throws for an axis that is not set
            // up.
            return axis == "Horizontal" ? (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0) : 0;
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    /// <summary>
    /// Keeps the parameters that scripts set, and plays the animation events that the host gives it:
    /// on a trigger, or on "entry" when it is enabled, the function is sent to the object (or the
    /// event's target) after the delay.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public List<(string when, float delay, string function, GameObject target)> events = new List<(string, float, string, GameObject)>();

        public void SetInteger(string name, int value) { values[name] = value; }
        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = true; Play(name); }
        public int GetInteger(string name) { return Get<int>(name); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public float GetFloat(string name) { return Get<float>(name); }

        T Get<T>(string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        void OnEnable() { Play("entry"); }

        void Play(string when)
        {
            foreach (var e in events.Where(e => e.when == when))
                StartCoroutine(Send(e.delay, e.function, e.target ?? gameObject));
        }

        IEnumerator Send(float delay, string function, GameObject target)
        {
            yield return new WaitForSeconds(delay);
            target.SendMessage(function);
        }
    }

    public class Sprite
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public class ParticleSystem : Component
    {
        public MainModule main { get; } = new MainModule();
        public ColorOverLifetimeModule colorOverLifetime { get; } = new ColorOverLifetimeModule();

        public class MainModule
        {
            public float startSpeed;
        }

        public class ColorOverLifetimeModule
        {
            public MinMaxGradient color = new Gradient();
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient { gradient = gradient }; }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>
        /// Plays nothing and ignores volume, where Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volume) { Console.WriteLine("sound: " + (clip == null ? "(missing)" : clip.name)); }
    }

    /// <summary>Finds assets by path under the Resources folder copied beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(path) + ".*").Any();
            // Returns an empty object named by the path, not the asset's data as Unity does.
            return found ? new T { name = path } : null;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open: " + url); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}
