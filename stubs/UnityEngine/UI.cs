// Stand-in for the Unity engine's UI, events, pointer handlers and scene manager, written from the
// project's calls and the host's needs; not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;
        public Object objectArgument;
    }

    /// <summary>
    /// Persistent calls are serialized (as the scene's buttons hold them); runtime listeners are not.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> calls = new List<PersistentCall>();
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        /// <summary>
        /// The host's part: a call set up as a scene's button holds it.
        /// </summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            calls.Add(new PersistentCall { target = target, methodName = methodName, objectArgument = argument as Object, argument = argument == null || argument is Object ? null : Convert.ToString(argument, CultureInfo.InvariantCulture) });

        public void Invoke()
        {
            foreach (PersistentCall call in calls.ToList())
            {
                MethodInfo method = call.target.GetType().GetMethods().First(m => m.Name == call.methodName && m.GetParameters().Length == (call.argument == null && call.objectArgument is null ? 0 : 1));
                System.Type parameter = method.GetParameters().FirstOrDefault()?.ParameterType;
                object[] arguments = parameter == null ? null : new[] { typeof(Object).IsAssignableFrom(parameter) ? call.objectArgument : Convert.ChangeType(call.argument, parameter, CultureInfo.InvariantCulture) };
                try
                {
                    method.Invoke(call.target, arguments);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
            listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Places the active children, spacing apart, centred on this object, as the layout pass does
    /// each frame before the end of the frame.
    /// </summary>
    public abstract class LayoutGroup : Behaviour
    {
        public float spacing = 40f;

        protected abstract Vector3 Offset(float step);

        internal static void LayoutAll()
        {
            foreach (LayoutGroup group in Object.FindObjectsOfType<LayoutGroup>())
            {
                List<Transform> children = group.transform.children.Where(c => c.gameObject.activeSelf).ToList();
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].localPosition = group.Offset((i - (children.Count - 1) / 2f) * group.spacing);
                }
            }
        }
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        protected override Vector3 Offset(float step) => new Vector3(step, 0, 0);
    }

    /// <summary>
    /// The first child at the top.
    /// </summary>
    public class VerticalLayoutGroup : LayoutGroup
    {
        protected override Vector3 Offset(float step) => new Vector3(0, -step, 0);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    /// <summary>
    /// A load takes effect at the end of the frame: every object not kept goes, the scene's
    /// builder runs, then sceneLoaded.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        internal static void RaiseLoaded(int buildIndex) => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}
