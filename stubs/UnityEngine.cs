// A stand-in for the Unity engine, not the engine: it draws, simulates and plays nothing, only records
// what the scripts do; its player loop lets a host program or a test step frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { A, D, L, Space }

    public class SerializeField : Attribute { }
    public class DisallowMultipleComponent : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length) => length - Math.Abs(t - MathF.Floor(t / (2 * length)) * 2 * length - length);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Time { public static float time, deltaTime; }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = held;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public static class PlayerLoop
    {
        internal static List<MonoBehaviour> behaviours = new();
        internal static List<(MonoBehaviour target, string method, float due)> invokes = new();
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // One frame with these keys held: Start before a script's first Update, then Update, then the due Invokes.
        public static void Step(float deltaTime, params KeyCode[] keys)
        {
            (Input.before, Input.held) = (Input.held, new HashSet<KeyCode>(keys));
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in behaviours.ToArray().Where(behaviours.Contains))
            {
                if (!b.started) { b.started = true; Call(b, "Start"); }
                Call(b, "Update");
            }
            foreach (var i in invokes.ToArray())
                if (i.due <= Time.time && invokes.Remove(i)) Call(i.target, i.method);
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args) => b.GetType().GetMethod(method, Members)?.Invoke(b, args);
    }

    public class Object
    {
        /// <summary>
        /// Only flags a GameObject and does nothing to components; unlike Unity, which removes the
        /// object at the end of the frame, its scripts stay in the player loop and keep getting
        /// Update.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject g) g.destroyed = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool destroyed;
        public readonly Transform transform;
        readonly List<Component> components = new();

        public GameObject() { transform = new Transform { gameObject = this }; }

        // Sets the fields named in serialized, as a scene would.
        public T AddComponent<T>(object serialized = null) where T : Component, new()
        {
            var c = new T { gameObject = this };
            foreach (var p in serialized?.GetType().GetProperties() ?? [])
                typeof(T).GetField(p.Name, PlayerLoop.Members).SetValue(c, p.GetValue(serialized));
            components.Add(c);
            if (c is MonoBehaviour b) PlayerLoop.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string method, object value) =>
            components.OfType<MonoBehaviour>().ToList().ForEach(b => PlayerLoop.Call(b, method, value));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles;
        /// <summary>
        /// Sums the angles with no wrapping, so turning back past zero reads negative here, where
        /// Unity reports eulerAngles between 0 and 360.
        /// </summary>
        public void Rotate(Vector3 angles) => eulerAngles = eulerAngles + angles;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public Vector3 force;
        /// <summary>
        /// Only adds up the vectors, unrotated and never applied, unlike Unity, which pushes the
        /// body along its local axes in its physics step.
        /// </summary>
        public void AddRelativeForce(Vector3 f) => force = force + f;
    }

    public class BoxCollider : Component { public bool enabled = true; }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip playing;
        public bool isPlaying => playing != null;
        public void PlayOneShot(AudioClip clip) => playing = clip;
        public void Stop() => playing = null;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collision { public GameObject gameObject; }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }

    public static class SceneManager
    {
        static Scene active;
        public static int sceneCountInBuildSettings = 1;
        public static Action<Scene> sceneLoaded; // where the host builds the loaded scene's objects

        public static Scene GetActiveScene() => active;

        // Unloads the old scene's scripts and Invokes.
        public static void LoadScene(int sceneBuildIndex)
        {
            PlayerLoop.behaviours.Clear();
            PlayerLoop.invokes.Clear();
            active = new Scene { buildIndex = sceneBuildIndex };
            // Builds the new scene at once through the host's callback, where Unity completes
            // LoadScene in the next frame.
            sceneLoaded?.Invoke(active);
        }
    }
}
