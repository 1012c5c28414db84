// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): not the
// engine, only the members that the game, the start and the tests call. No clock, no renderer, no
// scenes: what a player would see or hear is printed as one line, tagged with its part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool keptOnLoad;

        public virtual string name { get; set; }

        // A destroyed object is false, and equal to null, as in the engine.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || !a && !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void DestroyImmediate(Object obj)
        {
            // Only whole game objects are destroyed. A component passed in is ignored here, while
            // Unity removes just that component.
            GameObject gameObject = obj as GameObject;
            if (gameObject)
            {
                gameObject.Destroy();
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Inactive objects are included here; Unity's FindObjectsOfType leaves them out.
            return GameObject.scene.Cast<Object>().Concat(GameObject.scene.SelectMany(o => o.components)).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            scene.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            // A name with a slash is matched whole here, whereas Unity reads it as a path down the
            // hierarchy.
            return scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Awake is sent even to a component on an inactive object; Unity waits until the
            // object is first activated.
            component.Send("Awake");
            if (component && activeInHierarchy)
            {
                component.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            GameObject[] tree = Tree().ToArray();
            bool[] wasActive = tree.Select(o => o.activeInHierarchy).ToArray();
            active = value;
            Console.WriteLine("[Scene] " + name + (value ? " shown" : " hidden"));
            for (int i = 0; i < tree.Length; i++)
            {
                if (tree[i].activeInHierarchy != wasActive[i])
                {
                    tree[i].Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public void SendMessage(string methodName)
        {
            // Inactive objects receive messages here too, while Unity sends none to them.
            if (!Send(methodName))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        bool Send(string methodName)
        {
            bool received = false;
            foreach (Component component in components.ToList())
            {
                received |= component.Send(methodName);
            }
            return received;
        }

        // This object and all below it, parents before their children.
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        }

        internal void Destroy()
        {
            GameObject[] tree = Tree().ToArray();
            foreach (GameObject shown in tree.Where(o => o.activeInHierarchy))
            {
                shown.Send("OnDisable");
            }
            transform.parent = null;
            foreach (GameObject o in tree)
            {
                o.Send("OnDestroy");
                o.destroyed = true;
                o.components.ForEach(component => component.destroyed = true);
                scene.Remove(o);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive objects are searched too, as with Unity's includeInactive set to true; by
            // default Unity skips them.
            return gameObject.Tree().SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        // Calls a message handler, public or not, as the engine does.
        internal bool Send(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
            {
                return false;
            }
            // A handler's exception reaches the caller unwrapped and stops it, whereas Unity logs
            // the exception and goes on.
            method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return true;
        }
    }

    public class MonoBehaviour : Component
    {
        // There is no clock, so a routine runs through its waits at once.
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned, unlike Unity's Coroutine handle, so a routine cannot be stopped
            // or waited on.
            while (routine.MoveNext())
            {
            }
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // The local position is kept, so the world position moves with the new parent;
                // Unity's parent setter keeps the world position instead.
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        // Rotation and scale are not modelled.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 up
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 right
        {
            get { return new Vector3(1, 0, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a)
        {
            return a * d;
        }

        // Equal within a small distance, as in the engine.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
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

        public static Color red
        {
            get { return new Color(1, 0, 0, 1); }
        }

        public static Color green
        {
            get { return new Color(0, 1, 0, 1); }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawIcon(Vector3 center, string name)
        {
            DrawIcon(center, name, true);
        }

        public static void DrawIcon(Vector3 center, string name, bool allowScaling)
        {
            Console.WriteLine("[Gizmos] icon " + name + " at " + center);
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Console.WriteLine("[Gizmos] line " + from + " to " + to + " in " + color);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            // Warnings and errors print like plain logs, with no level or stack trace.
            Console.WriteLine(message);
        }
    }

    // Values live for the run; nothing is written to a disk.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return Get<int>(key);
        }

        public static float GetFloat(string key)
        {
            return Get<float>(key);
        }

        static T Get<T>(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save()
        {
            Console.WriteLine("[Prefs] saved " + string.Join(", ", values.Select(pair => pair.Key + "=" + pair.Value)));
        }
    }

    public static class Application
    {
        public static event Action quitting;

        // The player setting, a placeholder: no store entry is named here.
        public static string bundleIdentifier
        {
            get { return "com.example.policecar"; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[App] open " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[App] quit");
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        // No clock: each frame lasts this long, which the start or a test may set.
        public static float unscaledDeltaTime = 0.015f;

        public static float deltaTime
        {
            get { return unscaledDeltaTime * timeScale; }
        }
    }

    // A name only: no sound data.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        bool muted;
        public AudioClip clip;

        public bool mute
        {
            get { return muted; }
            set
            {
                if (value != muted)
                {
                    Console.WriteLine("[Audio] " + name + (value ? " muted" : " unmuted"));
                }
                muted = value;
            }
        }

        public void Play()
        {
            Console.WriteLine("[Audio] " + name + " plays " + clip.name);
        }

        public void Pause()
        {
            Console.WriteLine("[Audio] " + name + " pauses " + clip.name);
        }

        public void UnPause()
        {
            Console.WriteLine("[Audio] " + name + " resumes " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("[Audio] " + name + " plays " + oneShot.name + " once");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set
            {
                if (value != shown)
                {
                    Console.WriteLine("[UI] " + name + ": " + value);
                }
                shown = value;
            }
        }
    }

    public class Image : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are not written, so the one asked for is printed and nothing is loaded.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            // Nothing is destroyed either, so objects not kept by DontDestroyOnLoad survive,
            // unlike a single-mode load in Unity.
            Console.WriteLine("[Scene] load scene " + sceneBuildIndex);
        }
    }
}
