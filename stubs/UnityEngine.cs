// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): game objects,
// components and behaviours, and a player loop that loads scenes and runs Awake, Start and Update
// as Unity does. Only what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Components().OfType<T>().FirstOrDefault();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add(((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: unlike Unity, this calls no OnEnable or OnDisable.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which runs Awake inside AddComponent on an active object, a behaviour
            // added here wakes at the start of the next Frame.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Looks at this object first, then its children, active ones only.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return new T[0];
            }
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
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

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            // Unlike Unity, a null parent throws here instead of making the object a root, and the
            // old parent keeps it in its children.
            Engine.roots.Remove(gameObject);
            parent = newParent;
            newParent.children.Add(this);
        }

        /// <summary>Takes a path such as "a/b/c"; finds inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == part);
            }
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Call(string method)
        {
            MethodInfo message = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (message != null)
            {
                Engine.Guard(() => message.Invoke(this, null));
            }
        }
    }

    /// <summary>
    /// The player loop. A scene load asked for during a frame happens at the start of the next one.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> roots = new List<GameObject>();
        internal static HashSet<GameObject> kept = new HashSet<GameObject>();
        public static string scene;
        public static string pendingScene;
        /// <summary>Makes the named scene's objects with their fields set; the host gives it.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>A new launch of the app: no objects, no scene, and the stand-ins as at start.</summary>
        public static void Reset()
        {
            roots = new List<GameObject>();
            kept = new HashSet<GameObject>();
            scene = pendingScene = null;
            Time.timeScale = 1;
            Purchasing.UnityPurchasing.ApprovePurchases = false;
            Facebook.Unity.FB.IsInitialized = false;
            Firebase.Messaging.FirebaseMessaging.Reset();
        }

        internal static IEnumerable<Component> Components()
        {
            return roots.SelectMany(root => root.GetComponentsInChildren<Component>()).ToList();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            if (pendingScene != null)
            {
                scene = pendingScene;
                pendingScene = null;
                // Dropped objects are simply forgotten: unlike a Unity scene unload, their
                // behaviours get no OnDisable or OnDestroy.
                roots.RemoveAll(root => !kept.Contains(root));
                EventSystem.current = new EventSystem();
                sceneBuilder(scene);
            }
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Components().OfType<MonoBehaviour>())
            {
                behaviour.Call("Update");
            }
        }

        /// <summary>As Unity does, an exception in a script is logged and the game goes on.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
            }
        }
    }

    public class Animation : Component
    {
        /// <summary>Nothing is drawn here, so an animation has nothing to move.</summary>
        public bool Play(string animation)
        {
            // Returns true even when no clip has that name, where Unity's Play returns false.
            return true;
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            PlayOneShot(clip);
        }

        /// <summary>There is no sound device: a sound that plays writes its clip's name.</summary>
        public void PlayOneShot(AudioClip sound)
        {
            if (sound != null)
            {
                Console.WriteLine("Sound: " + sound.name);
            }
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

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>Leaves out its maximum.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always LinuxPlayer, whatever machine this runs on, while Unity reports the platform
            // the player actually runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>There is no browser or store app here: the address is written out.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Resources
    {
        /// <summary>The folder that holds the resources; the host points it at Assets/Resources.</summary>
        public static string root;

        /// <summary>Finds a file by its name without extension; null where there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(root, Path.GetDirectoryName(path));
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, Path.GetFileName(path) + ".*").Any())
            {
                return null;
            }
            // A new, empty instance of the asked type that carries only the file's name; Unity
            // would load the asset's contents.
            Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
