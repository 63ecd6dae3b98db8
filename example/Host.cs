/*
 * Turns one text line into one player action on the built scene and prints the scene back as text.
 * Start registers the scene builders, loads a scene and runs one frame, and Run then handles one
 * line at a time. Find turns a slash path into an object that an action works on. Run changes the
 * state, runs one closing frame so the game can react, and returns the text that Show produces, if
 * any. Every problem in the input is raised as an ArgumentException, and the caller prints its
 * message.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using HeathenEngineering.UX.Samples;
using Scrpts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Hands a player's actions to the objects, one a line, and runs a frame after each.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Scenes must be registered before Engine.Start, because loading calls the builder stored
        /// under that build index. The frame afterwards gives the new behaviours their Start and a
        /// first Update before any action runs.
        /// </summary>
        public static void Start(int scene)
        {
            Scenes.Register();
            Engine.Start(scene);
            Engine.Frame();
        }

        /// <summary>
        /// Object names from a root down, joined by '/'; a step may be a child's index instead.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] steps = path.Split('/');
            // Only parentless live objects are searched, and the first root with a matching name
            // wins. An unknown root raises ArgumentException, which is reported as a bad action.
            Transform current = Engine.Roots.FirstOrDefault(o => o.name == steps[0])?.transform
                ?? throw new ArgumentException($"no root object '{steps[0]}'");
            foreach (string step in steps.Skip(1))
            {
                // A matching child name is tried first, so a child literally named "3" wins over
                // the child at index 3. Among children with the same name, the first one wins.
                Transform next = Enumerable.Range(0, current.childCount).Select(current.GetChild).FirstOrDefault(c => c.gameObject.name == step);
                // The index is used only when no name matches and it is below childCount. This
                // lets a path reach a child whose name is shared with a sibling or hard to type.
                if (next == null && int.TryParse(step, out int index) && index < current.childCount) { next = current.GetChild(index); }
                current = next ?? throw new ArgumentException($"no '{step}' in '{path}'");
            }
            return current.gameObject;
        }

        /// <summary>
        /// Performs one action and returns what it prints.
        /// </summary>
        public static string Run(string line)
        {
            // The line is split into at most three words, so the third keeps its spaces: "type
            // Canvas/PhoneInput 555 123" types "555 123".
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with '#' print nothing and do not advance time,
            // because they return before the closing frame.
            if (words.Length == 0 || words[0].StartsWith("#")) { return ""; }
            string output = "";
            switch (words[0])
            {
                case "click":
                    // The Button's listeners are invoked directly, which runs the persistent call
                    // that Scenes.Button attached.
                    Find(words[1]).GetComponent<Button>().onClick.Invoke();
                    break;
                case "drag":
                    GameObject dragged = Find(words[1]);
                    Vector3 target = Find(words[2]).transform.position;
                    PointerEventData data = new PointerEventData();
                    // One PointerEventData is shared by all three phases. Each phase reaches every
                    // handler on the dragged object, and a frame runs between phases.
                    foreach (IPointerDownHandler handler in dragged.GetComponents<IPointerDownHandler>()) { handler.OnPointerDown(data); }
                    Engine.Frame();
                    // The target's position doubles as the mouse position, which works because
                    // canvas children are placed in screen pixels.
                    Input.mousePosition = target;
                    foreach (IDragHandler handler in dragged.GetComponents<IDragHandler>()) { handler.OnDrag(data); }
                    Engine.Frame();
                    foreach (IPointerUpHandler handler in dragged.GetComponents<IPointerUpHandler>()) { handler.OnPointerUp(data); }
                    break;
                case "key":
                    // Enum.Parse raises ArgumentException for an unknown key name, so that is
                    // reported like a bad action. The key stays down only through the closing
                    // frame below.
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "choose":
                    Find(words[1]).GetComponent<TMP_Dropdown>().value = int.Parse(words[2]);
                    break;
                case "type":
                    TMP_InputField field = Find(words[1]).GetComponent<TMP_InputField>();
                    // With no third word, nothing is typed. Each character goes through
                    // OnCharacter, so a validator can reject or rewrite it.
                    foreach (char ch in words.Length > 2 ? words[2] : "") { field.OnCharacter(ch); }
                    break;
                case "wait":
                    // Frames run until Time.time reaches the end, with 1e-4 of slack for float
                    // drift, and stop early if the game quits. For "wait 0.1" at 0.02 per frame, 5
                    // frames run here and 1 more at the end, 0.12 seconds in all.
                    for (float end = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture); Time.time < end - 1e-4f && Engine.Running;) { Engine.Frame(); }
                    break;
                case "show":
                    output = Show(Find(words[1]), "");
                    break;
                default:
                    throw new ArgumentException($"unknown action '{words[0]}'");
            }
            // Every action ends with one frame unless the game has already stopped.
            if (Engine.Running) { Engine.Frame(); }
            return output;
        }

        /// <summary>
        /// Only x and y are printed, rounded to two places. Adding 0.0 turns a rounded -0 into 0,
        /// so -0.004 prints as 0 rather than -0.
        /// </summary>
        private static string F(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", Math.Round(v.x, 2) + 0.0, Math.Round(v.y, 2) + 0.0);

        /// <summary>
        /// The object and its active children as a player would see them.
        /// </summary>
        public static string Show(GameObject gameObject, string indent)
        {
            StringBuilder text = new StringBuilder();
            Transform t = gameObject.transform;
            text.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1} at {2} rot {3:0.##}", indent, gameObject.name, F(t.position), t.eulerAngles.z));
            // Components are read in the order they were added, and each one adds at most its
            // first matching segment. A LineRenderer counts only when it has points, a
            // MeshRenderer only beside a LaserSegment, and any other component adds nothing.
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                switch (component)
                {
                    // Newlines are escaped so that each object stays on one output line.
                    case TMP_Text label: text.Append($" | text \"{label.text.Replace("\n", "\\n")}\" {label.color}"); break;
                    case Image image: text.Append($" | image {image.sprite?.name ?? "none"} {image.color} {(image.enabled ? "shown" : "hidden")}"); break;
                    case SpriteRenderer sprite: text.Append($" | sprite {sprite.sprite?.name ?? "none"}"); break;
                    case LineRenderer line when line.positionCount > 0:
                        text.Append(" | beam " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => F(line.GetPosition(i)))) + " " + line.material.color);
                        break;
                    case MeshRenderer mesh when component.GetComponent<LaserSegment>() != null: text.Append($" | segment {mesh.material.color}"); break;
                    case TMP_Dropdown dropdown: text.Append($" | value {dropdown.value}"); break;
                    case TMP_InputField input: text.Append($" | input \"{input.text}\""); break;
                    case ToggleSetAnimatorBoolean toggle: text.Append($" | {toggle.booleanName} {toggle.animator.GetBool(toggle.booleanName)}"); break;
                }
            }
            text.AppendLine();
            // Only children with activeSelf set are printed, each level indented two more spaces.
            // An inactive child hides its whole subtree, but the object passed in is printed
            // whether or not it is active.
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf) { text.Append(Show(t.GetChild(i).gameObject, indent + "  ")); }
            }
            return text.ToString();
        }
    }
}
