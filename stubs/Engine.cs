// Stand-in for the Unity engine: the frame loop, scenes, time, input and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The build settings: each scene's name and the code that creates its objects
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static IReadOnlyList<GameObject> Objects => objects;
        public static bool Quitting { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string activeScene, pendingScene;
        internal static int frameCount;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Destroys everything, persistent objects too, and loads the first scene
        public static void Start(string firstScene)
        {
            foreach (GameObject obj in objects.ToList())
                Destroy(obj);
            coroutines.Clear();
            loads.Clear();
            pendingScene = null;
            Quitting = false;
            Input.Clear();
            Load(firstScene);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
            foreach (Behaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (Behaviour behaviour in Live())
                Call(behaviour, "Update");
            // Every yielded value, whatever it is, waits exactly one frame here, unlike Unity,
            // which honours waits such as WaitForSeconds and nested coroutines.
            foreach (var coroutine in coroutines.Where(c => c.frame < frameCount).ToList())
            {
                if (coroutines.Contains(coroutine) && (coroutine.owner.destroyed || !coroutine.routine.MoveNext()))
                    coroutines.Remove(coroutine);
            }
            foreach (AsyncOperation load in loads.ToList())
            {
                // The stub loads at a fixed pace whatever the scene: progress goes 0.25, 0.5, 0.75
                // and reaches 1 on the fourth frame, and the scene switches at the start of the
                // fifth. This stub has no allowSceneActivation, which Unity's AsyncOperation has.
                load.progress = Math.Min(1, load.progress + 0.25f);
                if (load.progress == 1)
                {
                    loads.Remove(load);
                    pendingScene = load.sceneName;
                }
            }
            Input.Clear();
            frameCount++;
        }

        // Each behaviour's step is taken only while it is still alive, enabled and active
        private static IEnumerable<Behaviour> Live() =>
            components.OfType<Behaviour>().ToList().Where(b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);

        // Calls a method without parameters, private ones too, as Unity calls Start, Update and messages
        internal static void Call(Component component, string method)
        {
            Type type = component.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            info?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Removal happens at once here, where Unity delays destruction until after the current
        /// Update loop.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                Remove(component);
                return;
            }
            foreach (GameObject gameObject in objects.Where(o => o.IsUnder((GameObject)obj)).ToList())
            {
                gameObject.destroyed = true;
                objects.Remove(gameObject);
                foreach (Component c in gameObject.components.ToList())
                    Remove(c);
            }
        }

        private static void Remove(Component component)
        {
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            components.Remove(component);
        }

        // What is not kept with DontDestroyOnLoad goes with the scene it belongs to
        private static void Load(string scene)
        {
            foreach (GameObject obj in objects.Where(o => !o.Root.persistent).ToList())
                Destroy(obj);
            activeScene = scene;
            Scenes[scene]();
        }
    }

    // Its progress rises over a few frames; the scene is switched when it reaches the end
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        internal string sceneName;
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<int> mouseButtons = new HashSet<int>();

        public static bool anyKeyDown => keys.Count > 0 || mouseButtons.Count > 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtons.Contains(button);

        // The host presses a key or a mouse button for the next frame
        public static void Press(KeyCode key) => keys.Add(key);
        public static void PressMouseButton(int button) => mouseButtons.Add(button);

        internal static void Clear()
        {
            keys.Clear();
            mouseButtons.Clear();
        }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MainMenu");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        // The host's loop ends
        public static void Quit() => Engine.Quitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        // Takes effect on the next frame
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation load = new AsyncOperation { sceneName = sceneName };
            Engine.loads.Add(load);
            return load;
        }
    }
}
