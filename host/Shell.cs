// Example start that does Unity's part (builds the scenes in code; art is blank): typed commands that feed input and run frames.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs one command line at a time and returns what it prints. Frames run only on "wait" (and inside "drag").
/// A PATH is the chain of names from a scene root, e.g. TrueUIManager/MainPage/SelectLevelGroup/option1.
/// </summary>
public static class Shell
{
    public const string Help =
        "commands (one a line; frames run only when told):\n" +
        "  wait S                 run S seconds of frames (0.02 s each)\n" +
        "  tap X Y | rtap X Y     left / right mouse press at screen pixel X, Y (Y from the bottom)\n" +
        "  mouse X Y              move the mouse only\n" +
        "  tilt X Y Z W           device attitude (quaternion), e.g. tilt 0 0.7071 0 0.7071\n" +
        "  key K | scroll D       key press (Q E W A D) / mouse wheel\n" +
        "  click PATH | press PATH | release PATH | drag PATH DX N\n" +
        "  type PATH TEXT         set an InputField's text\n" +
        "  show PATH | tree [PATH] | count TAG | help";

    public static string Run(string line)
    {
        // Set on every call so that float parsing and the "0.00" outputs use a dot as the decimal
        // mark, whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        line = (line ?? "").Trim();
        // Empty lines and lines starting with # print nothing, so a command file can hold
        // comments.
        if (line.Length == 0 || line.StartsWith("#")) return "";
        // RemoveEmptyEntries lets arguments be split by several spaces; a[0] always exists here
        // because the line is not empty.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a[0])
            {
                case "help": return Help;
                // Runs S seconds of frames and then prints the clock, e.g. t=1.50.
                case "wait": EngineLoop.Run(F(a, 1)); return "t=" + EngineLoop.time.ToString("0.00");
                case "tap": return Press(0, a);
                case "rtap": return Press(1, a);
                case "mouse": Input.mousePosition = new Vector3(F(a, 1), F(a, 2), 0); return "";
                case "tilt": Input.gyro.attitude = new Quaternion(F(a, 1), F(a, 2), F(a, 3), F(a, 4)); return "";
                // Enum.Parse matches the KeyCode member name and is case-sensitive, so "key Q"
                // works and "key q" comes back as an error line.
                case "key": Input.PressKey(Enum.Parse<KeyCode>(Arg(a, 1))); return "";
                case "scroll": Input.Scroll(F(a, 1)); return "";
                case "count": return GameObject.FindGameObjectsWithTag(Arg(a, 1)).Length.ToString();
                case "tree":
                    var sb = new StringBuilder();
                    // With no PATH, every scene root is printed with its subtree.
                    if (a.Length < 2) foreach (GameObject root in EngineLoop.Roots) Tree(root.transform, 0, sb);
                    else if (Find(a[1]) is GameObject go) Tree(go.transform, 0, sb);
                    else return NotFound(a[1]);
                    return sb.ToString().TrimEnd();
                // Arg throws when the path is absent, so a[1] always exists by the time NotFound
                // reads it.
                case "show": return Find(Arg(a, 1)) is GameObject shown ? Show(shown) : NotFound(a[1]);
                case "click": case "press": case "release": case "drag": return Pointer(a);
                case "type":
                    GameObject target = Find(Arg(a, 1));
                    if (target == null) return NotFound(a[1]);
                    InputField field = target.GetComponent<InputField>();
                    if (field == null) return a[1] + " has no InputField";
                    // Takes the rest of the raw line after the path, so the text keeps its inner
                    // spaces: for "type Canvas/lengthInput 12 5" the field gets "12 5". The search
                    // starts at the first space so that the path is not matched inside the command
                    // word.
                    int at = line.IndexOf(a[1], line.IndexOf(' ')) + a[1].Length;
                    field.text = line.Substring(at).Trim();
                    return "";
                default: return "unknown command: " + a[0] + " (try help)";
            }
        }
        catch (Exception e)
        {
            // Any failure, such as a bad number, an unknown key or too few arguments, comes back
            // as one error line, so the reading loop goes on with the next command.
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    static string Arg(string[] a, int i)
    {
        if (i >= a.Length) throw new ArgumentException(a[0] + " needs more arguments (try help)");
        return a[i];
    }

    static float F(string[] a, int i) { return float.Parse(Arg(a, i), CultureInfo.InvariantCulture); }

    static string Press(int button, string[] a)
    {
        Input.mousePosition = new Vector3(F(a, 1), F(a, 2), 0);
        Input.PressMouseButton(button);
        return "";
    }

    static string NotFound(string path) { return "no object at " + path; }

    /// <summary>The root with the first name in EngineLoop.Roots, then transform.Find for the rest.</summary>
    public static GameObject Find(string path)
    {
        // Splits only at the first slash: "A/B/C" gives the root name A and "B/C", which
        // transform.Find walks down.
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in EngineLoop.Roots)
        {
            // Several roots can share a name; each is tried in turn until one holds the rest of
            // the path.
            if (root.name != parts[0]) continue;
            if (parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>Pointer events through EventSystem.current; refused on an object that is not active in the hierarchy.</summary>
    static string Pointer(string[] a)
    {
        GameObject go = Find(Arg(a, 1));
        if (go == null) return NotFound(a[1]);
        // Builds the past tense from the command: "clicked", "pressed", "released" or "dragged".
        if (!go.activeInHierarchy) return a[1] + " is inactive: not " + (a[0] == "drag" ? "dragged" : a[0] + "ed");
        EventSystem es = EventSystem.current;
        switch (a[0])
        {
            // A click sends down, then up, then click, in the order a real tap produces them.
            case "click": es.PointerDown(go); es.PointerUp(go); es.Click(go); break;
            case "press": es.PointerDown(go); break;
            case "release": es.PointerUp(go); break;
            default:
                // Each of the N steps drags DX pixels along x and runs one frame, so "drag PATH 10
                // 5" moves 50 pixels over five frames before the release.
                float dx = F(a, 2);
                int n = int.Parse(Arg(a, 3));
                es.PointerDown(go);
                for (int i = 0; i < n; i++)
                {
                    es.Drag(go, new Vector2(dx, 0));
                    EngineLoop.Step();
                }
                es.PointerUp(go);
                break;
        }
        return "";
    }

    static void Tree(Transform t, int depth, StringBuilder sb)
    {
        // Adds two spaces of indent per depth; the on/off mark is the object's own active flag, so
        // a child of an inactive parent can still read [on].
        sb.Append(' ', depth * 2).Append(t.name).Append(t.gameObject.activeSelf ? " [on]" : " [off]").Append('\n');
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, sb);
    }

    static string Show(GameObject go)
    {
        Transform t = go.transform;
        var sb = new StringBuilder();
        sb.Append(go.name).Append(": active ").Append(go.activeSelf).Append(" (in hierarchy ").Append(go.activeInHierarchy)
          .Append("), tag ").Append(go.tag);
        Text text = go.GetComponent<Text>();
        InputField field = go.GetComponent<InputField>();
        if (text != null) sb.Append("\n  text \"").Append(text.text).Append('"');
        if (field != null) sb.Append("\n  input \"").Append(field.text).Append('"');
        Image image = go.GetComponent<Image>();
        if (image != null)
            sb.Append("\n  sprite ").Append(image.sprite == null ? "none" : image.sprite.name).Append(", fillAmount ").Append(image.fillAmount.ToString("0.##"));
        Graphic graphic = go.GetComponent<Graphic>();
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // When an object has both a Graphic and a CanvasGroup, the Graphic's color alpha is shown.
        if (graphic != null) sb.Append("\n  alpha ").Append(graphic.color.a.ToString("0.##"));
        else if (group != null) sb.Append("\n  alpha ").Append(group.alpha.ToString("0.##")).Append(" (CanvasGroup)");
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null) sb.Append("\n  material ").Append(renderer.material == null ? "none" : renderer.material.name);
        HighlightableObject high = go.GetComponent<HighlightableObject>();
        if (high != null) sb.Append("\n  highlight ").Append(high.constantOn ? "on " + high.constantColor : "off");
        sb.Append("\n  local position ").Append(t.localPosition).Append(", rotation ").Append(t.localRotation.eulerAngles)
          .Append(", scale ").Append(t.localScale);
        sb.Append("\n  world position ").Append(t.position);
        Camera cam = Camera.main;
        // With no main camera the point stays zero, so the screen part is left out.
        Vector3 s = cam == null ? Vector3.zero : cam.WorldToScreenPoint(t.position);
        // Prints only points in front of the camera; for the editor's camera at height 30 looking
        // down, a piece at height 8 shows depth 22.
        if (s.z > 0)
        {
            sb.Append(", screen (").Append(s.x.ToString("0")).Append(", ").Append(s.y.ToString("0")).Append(") depth ").Append(s.z.ToString("0.##"));
        }
        sb.Append("\n  children (").Append(t.childCount).Append(')');
        for (int i = 0; i < t.childCount; i++) sb.Append(i == 0 ? ": " : ", ").Append(t.GetChild(i).name);
        return sb.ToString();
    }
}
