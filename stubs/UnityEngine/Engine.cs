// Stand-in for the Unity engine's player loop, messages, coroutines, time and input, written from
// the project's calls and the host's needs; not the engine. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal bool stopped;
    }

    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForFixedUpdate { }
    public sealed class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitUntil { internal readonly Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Unity lets fixedDeltaTime be set and measures deltaTime each frame. Here both are always
        /// 0.02, so every frame adds exactly 0.02 to Time.time.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime;
    }

    /// <summary>
    /// Unity's KeyCode names every key; this stub has only None and Escape, so no other key name
    /// can be pressed.
    /// </summary>
    public enum KeyCode { None, Escape }

    public static class Input
    {
        /// <summary>
        /// Set by the host, in screen pixels.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        internal static KeyCode keyDown;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
    }

    public static class Debug
    {
        /// <summary>
        /// Unity sends these to its console and log; this stub writes them to standard error, apart
        /// from the host's standard output.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        /// <summary>
        /// A Unity player closes on Quit. Here it only sets a flag, and at the end of the frame
        /// every root is destroyed and Running becomes false.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    /// <summary>
    /// The host's side of the stand-in: scenes by build index, the frame loop, prefabs and keys.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<Coroutine> waiting = new List<Coroutine>();
        private static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        internal static int activeScene;
        internal static int? pendingScene;
        internal static bool quitRequested;

        public static bool Running { get; private set; }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>
        /// Starts the player afresh on a scene: every object of an earlier run is gone.
        /// </summary>
        public static void Start(int buildIndex)
        {
            Objects.Clear();
            waiting.Clear();
            doomed.Clear();
            Time.time = 0;
            quitRequested = false;
            Running = true;
            LoadNow(buildIndex);
        }

        /// <summary>
        /// A template outside any scene: nothing runs on it and no look-up finds it.
        /// </summary>
        public static GameObject Prefab(string name, params System.Type[] components)
        {
            GameObject prefab = new GameObject(name, components.Contains(typeof(RectTransform)), true);
            foreach (System.Type type in components.Where(t => t != typeof(RectTransform))) { prefab.AddComponent(type); }
            return prefab;
        }

        public static void PressKey(KeyCode key) => Input.keyDown = key;

        public static IEnumerable<GameObject> Roots => Objects.Where(o => o.transform.parent == null).ToList();

        public static void Frame()
        {
            Time.time += Time.fixedDeltaTime;
            // An object destroyed before its first frame gets no Start.
            foreach (MonoBehaviour behaviour in Live(false).Where(b => !Doomed(b.gameObject))) { behaviour.started = true; Send(behaviour, "Start"); }
            // Unity may run FixedUpdate zero or several times per frame to keep pace with real
            // time; here it runs exactly once per frame.
            foreach (MonoBehaviour behaviour in Live(true)) { Send(behaviour, "FixedUpdate"); }
            Serve(c => c.wait is WaitForFixedUpdate);
            foreach (MonoBehaviour behaviour in Live(true)) { Send(behaviour, "Update"); }
            Serve(c => !(c.wait is WaitForFixedUpdate) && !(c.wait is WaitForEndOfFrame));
            foreach (var entry in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(entry);
                DestroyNow(entry.target);
            }
            UI.LayoutGroup.LayoutAll();
            Serve(c => c.wait is WaitForEndOfFrame);
            Input.keyDown = KeyCode.None;
            if (quitRequested)
            {
                Roots.ToList().ForEach(DestroyNow);
                Running = false;
            }
            else if (pendingScene.HasValue)
            {
                LoadNow(pendingScene.Value);
            }
        }

        private static void LoadNow(int buildIndex)
        {
            pendingScene = null;
            Roots.Where(o => !o.kept).ToList().ForEach(DestroyNow);
            activeScene = buildIndex;
            scenes[buildIndex]();
            SceneManagement.SceneManager.RaiseLoaded(buildIndex);
        }

        private static List<MonoBehaviour> Live(bool started) =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.started == started && b.enabled).ToList();

        internal static void Register(GameObject gameObject) => Objects.Add(gameObject);

        /// <summary>
        /// Awake, once, for each component of an object that has come alive, then its children.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy) { return; }
            foreach (Component component in gameObject.components.ToList().Where(c => !c.awoken))
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToList()) { Wake(child.gameObject); }
        }

        private static void Send(Component component, string message)
        {
            if (component.destroyed || (component is MonoBehaviour && !component.owner.activeInHierarchy && message != "OnDestroy")) { return; }
            System.Type type = component.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (System.Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null) { return; }
            try
            {
                if (method.Invoke(component, null) is IEnumerator routine) { StartCoroutine((MonoBehaviour)component, routine); }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            if (coroutine.stopped || coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) { return; }
            try
            {
                if (!coroutine.routine.MoveNext()) { return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            if (coroutine.wait is WaitForSeconds seconds) { coroutine.until = Time.time + seconds.seconds; }
            waiting.Add(coroutine);
        }

        /// <summary>
        /// Resumes the coroutines that waited on one kind before it began to be served; a wait
        /// that begins while it is served waits for the next frame.
        /// </summary>
        private static void Serve(Func<Coroutine, bool> kind)
        {
            List<Coroutine> due = waiting.Where(kind).ToList();
            waiting.RemoveAll(c => due.Contains(c));
            foreach (Coroutine coroutine in due)
            {
                bool ready = coroutine.wait switch
                {
                    WaitForSeconds _ => Time.time >= coroutine.until - 1e-4f,
                    WaitUntil until => coroutine.stopped || until.predicate(),
                    _ => true
                };
                if (ready) { Step(coroutine); } else { waiting.Add(coroutine); }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner) => waiting.Where(c => c.owner == owner).ToList().ForEach(c => c.stopped = true);

        internal static void StopInactiveCoroutines() => waiting.Where(c => !c.owner.gameObject.activeInHierarchy).ToList().ForEach(c => c.stopped = true);

        internal static void MarkDestroy(Object target, float delay)
        {
            if (target is object && !target.destroyed) { doomed.Add((target, Time.time + delay)); }
        }

        /// <summary>
        /// True while Destroy has marked the object or one of its parents and the frame has not
        /// yet removed it.
        /// </summary>
        internal static bool Doomed(GameObject gameObject)
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                if (doomed.Any(d => d.time <= Time.time && ReferenceEquals(d.target, t.gameObject))) { return true; }
            }
            return false;
        }

        internal static void Keep(Object target)
        {
            GameObject gameObject = target is Component component ? component.gameObject : (GameObject)target;
            gameObject.kept = true;
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed) { return; }
            if (target is Component component)
            {
                Send(component, "OnDestroy");
                component.destroyed = true;
                component.owner.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)target;
            foreach (Component c in gameObject.components.ToList().Where(c => c.awoken)) { Send(c, "OnDestroy"); }
            foreach (Transform child in gameObject.transform.children.ToList()) { DestroyNow(child.gameObject); }
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.SetParentLocal(null);
            Objects.Remove(gameObject);
        }
    }
}
