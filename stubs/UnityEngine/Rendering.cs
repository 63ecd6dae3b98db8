// Stand-in for the Unity engine's camera, renderers, materials, sprites and animator, written from
// the project's calls; not the engine. A renderer keeps its state and draws nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera over a screen of pixelWidth x pixelHeight.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 13.5f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / pixelHeight;
            Vector3 origin = transform.position;
            return new Vector3(origin.x + (position.x - pixelWidth / 2f) * unitsPerPixel, origin.y + (position.y - pixelHeight / 2f) * unitsPerPixel, origin.z + position.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal readonly HashSet<string> keywords = new HashSet<string>();
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            keywords.UnionWith(source.keywords);
            foreach (KeyValuePair<string, Color> pair in source.colors) { colors[pair.Key] = pair.Value; }
        }

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> positions = new List<Vector3>();

        /// <summary>
        /// A position added by a larger count starts at zero.
        /// </summary>
        public int positionCount
        {
            get => positions.Count;
            set
            {
                while (positions.Count > value) { positions.RemoveAt(positions.Count - 1); }
                while (positions.Count < value) { positions.Add(Vector3.zero); }
            }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }
}

namespace UnityEngine.Rendering
{
    // Declared so the project's using line compiles; no member of it is called.
    internal static class Namespace { }
}

namespace UnityEngine.Internal
{
    // Declared so the project's using line compiles; no member of it is called.
    internal static class Namespace { }
}
