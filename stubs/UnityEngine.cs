// Stand-in for the Unity engine (namespace UnityEngine), with only the members that the game's
// scripts call, plus Engine: the host's side, which loads a scene and runs its frames. Nothing is
// drawn or played; PlayerPrefs is kept in PlayerPrefs.txt in the working folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        // The rotation that looks along forward with world up as near up as it can be: pitch about x
        // (looking down is positive), then yaw about y, no roll, each in 0 to 360 degrees.
        public static Quaternion LookRotation(Vector3 forward)
        {
            double length = Math.Sqrt(forward.x * forward.x + forward.y * forward.y + forward.z * forward.z);
            double pitch = -Math.Asin(forward.y / length) * 180 / Math.PI;
            double yaw = Math.Atan2(forward.x, forward.z) * 180 / Math.PI;
            return new Quaternion { eulerAngles = new Vector3(Wrap(pitch), Wrap(yaw), 0) };
        }

        static float Wrap(double angle) { return (float)((angle % 360 + 360) % 360); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public class HideInInspector : Attribute { }

    public class GameObject
    {
        public string name;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject { get { return this; } }
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        // As in the engine, a behaviour added to an active object awakes at once.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform) transform = component as Transform;
            components.Add(component);
            if (activeSelf) Engine.Awaken(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) foreach (Component component in components.ToArray()) Engine.Awaken(component);
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string name { get { return gameObject.name; } }
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 position;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(routine); }

        // The engine finds Awake, Start and Update by name, whatever their access.
        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null) info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wait;

        // Runs the routine to its next yield; false once it has ended.
        internal bool MoveNext()
        {
            if (!routine.MoveNext()) return false;
            WaitForSeconds seconds = routine.Current as WaitForSeconds;
            wait = seconds == null ? 0 : seconds.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the engine: Load forgets the last scene's behaviours, coroutines and tweens;
    /// Frame runs one frame: Start before a behaviour's first frame, then Update, coroutines and tweens
    /// in scaled time.
    /// </summary>
    public static class Engine
    {
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();

        public static void Load()
        {
            behaviours.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.active.Clear();
            Time.timeScale = 1;
        }

        public static void Frame(float deltaTime)
        {
            float scaled = deltaTime * Time.timeScale;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.gameObject.activeSelf) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.wait -= scaled;
                if (coroutine.wait <= 0 && !coroutine.MoveNext()) coroutines.Remove(coroutine);
            }
            DG.Tweening.DOTween.Update(scaled);
        }

        internal static void Awaken(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.awoken) return;
            behaviour.awoken = true;
            behaviours.Add(behaviour);
            behaviour.Call("Awake");
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            if (coroutine.MoveNext()) coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        // Read from the file on first use; one "key<TAB>value" a line.
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] pair = line.Split('\t', 2);
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { string value; return Values.TryGetValue(key, out value) ? value : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { string value; return Values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value)); }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    // platform and identifier are set by the host.
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static string identifier = "";
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    // No art: a particle system prints what it would show.
    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine("[particles] " + name + " play"); }
        public void Emit(int count) { Console.WriteLine("[particles] " + name + " emit " + count); }
    }

    // No sound device: a clip is a blank placeholder and playing it makes no sound.
    public class AudioClip { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : new() { return new T(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component { }

    public class InputField : Component
    {
        public string text = "";
    }
}
