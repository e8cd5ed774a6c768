// The host's part, as the Unity player and the boot scene would play it: builds the boot scene's
// objects, answers the load of GameScene, runs frames and feeds input read as commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Builds the boot scene: the GameManager object with GameManager, Game and OhayooSDK, and under
    /// it (so they outlive the scene load) the main camera looking down on the board, the UI
    /// camera and the canvas. Their fields are set before their Awake, as a scene file would.
    /// </summary>
    public static void Boot()
    {
        World.Reset();
        // Subscribed before the objects below start, so a scene load they begin is already heard.
        SceneManager.sceneLoaded += OnSceneLoaded;
        GameObject root = new GameObject("GameManager");
        // Unity holds back Awake and OnEnable of components added to an inactive object until the
        // object is activated, which is what lets the fields below be set first.
        root.SetActive(false);
        GameObject main = new GameObject("MainCamera", typeof(Camera), typeof(CameraFilterPack_FX_EarthQuake));
        main.transform.parent = root.transform;
        main.transform.position = new Vector3(0, GameDefaultData.CameraOffset.y, -4);
        // A pitch of 90 degrees turns the camera's forward from +z to -y, so it looks straight
        // down.
        main.transform.eulerAngles = new Vector3(90, 0, 0);
        GameObject uiCamera = new GameObject("UICamera", typeof(Camera));
        uiCamera.transform.parent = root.transform;
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        canvas.transform.parent = root.transform;
        GameManager manager = root.AddComponent<GameManager>();
        manager.UICamera = uiCamera.GetComponent<Camera>();
        manager.UICanvas = canvas.transform;
        root.AddComponent<Game>().m_Camera = main.GetComponent<Camera>();
        root.AddComponent<OhayooSDK>();
        root.SetActive(true);
    }

    private static void OnSceneLoaded(Scene _scene, LoadSceneMode _mode)
    {
        if (_scene.name == "GameScene")
        {
            GameObject obj = new GameObject("SceneLoadInstance");
            // Kept inactive until m_SceneType is set, so SceneLoadInstance starts up already
            // knowing its scene type; any other scene name builds nothing.
            obj.SetActive(false);
            obj.AddComponent<SceneLoadInstance>().m_SceneType = EnumSceneType.GameScene;
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Runs one command: wait, click, drag, key, mouse or dump.
    /// </summary>
    public static void Run(string _line)
    {
        // Runs of spaces give no empty words; a blank line, or one whose first word starts with #,
        // is skipped without being echoed.
        string[] w = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + _line.Trim());
        // Only malformed input is reported, and the next line goes on: a missing word gives
        // IndexOutOfRangeException ("wait"), a non-number FormatException ("wait x"), and a path
        // Find cannot follow ArgumentException; any other exception reaches the caller.
        try
        {
            Command(w);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command: " + e.Message);
        }
    }

    private static void Command(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                World.Run(Number(w[1]));
                break;
            case "click":
                PointerInput.Click(Find(w[1]));
                World.Frame();
                break;
            case "drag":
                // Every word after the first path is another path: "drag A B C" looks up A and
                // passes the array [B, C].
                PointerInput.Drag(Find(w[1]), w.Skip(2).Select(Find).ToArray());
                World.Frame();
                break;
            case "key":
                // The value is held in Input until it is set again, and no frame is run.
                Input.SetAxis(w[1], Number(w[2]));
                break;
            case "mouse":
                // With x and y given, the pointer moves there ("mouse down 100 200" presses at
                // (100, 200, 0)); otherwise it stays where it was. Any word but "up" holds the
                // button, and only a change from released to held counts as a new press.
                Vector3 at = w.Length > 3 ? new Vector3(Number(w[2]), Number(w[3]), 0) : Input.mousePosition;
                Input.SetMouse(w[1] != "up", at);
                World.Frame();
                break;
            case "dump":
                Console.Write(Dump(w.Length > 1 ? w[1] : null));
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>
    /// Invariant culture, so the decimal separator is always '.', whatever the machine's locale.
    /// </summary>
    private static float Number(string _text)
    {
        return float.Parse(_text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A path from a root object, "a/b/c"; "name[n]" picks the n-th (from 0) of the same name,
    /// active ones first.
    /// </summary>
    public static GameObject Find(string _path)
    {
        GameObject found = null;
        foreach (string part in _path.Split('/'))
        {
            // A "[" at position 0, or no closing "]", leaves the whole part as a plain name. For
            // "Panel[1]", open is 5, the name is "Panel" and the one character between the
            // brackets gives index 1.
            int open = part.LastIndexOf('[');
            string name = open > 0 && part.EndsWith("]") ? part.Substring(0, open) : part;
            int index = name == part ? 0 : int.Parse(part.Substring(open + 1, part.Length - open - 2));
            // The first part is looked up among the root objects, and each later part only among
            // the direct children of the previous match.
            var pool = found == null ? World.Roots().Select(o => o.transform) : found.transform.Cast<Transform>();
            // OrderBy puts false before true and keeps the original order within each group, so
            // active matches come first; an index past the last match gives null and the throw
            // below.
            found = pool.Where(t => t.gameObject.name == name).OrderBy(t => !t.gameObject.activeSelf).ElementAtOrDefault(index)?.gameObject;
            if (found == null)
            {
                throw new ArgumentException("no object at " + _path);
            }
        }
        return found;
    }

    /// <summary>
    /// The active objects under the path (all roots without one), each with what a screen would
    /// show of it.
    /// </summary>
    public static string Dump(string _path = null)
    {
        StringBuilder text = new StringBuilder();
        // Without a path, only active roots are shown; with one, the object found is shown even if
        // it is inactive.
        foreach (GameObject obj in _path == null ? World.Roots().Where(o => o.activeSelf).ToList() : new[] { Find(_path) }.ToList())
        {
            Dump(obj.transform, 0, text);
        }
        return text.ToString();
    }

    private static void Dump(Transform _tran, int _depth, StringBuilder _text)
    {
        _text.Append(' ', _depth * 2).Append(_tran.gameObject.name);
        if (_tran is RectTransform && ((RectTransform)_tran).anchoredPosition != Vector2.zero)
        {
            _text.Append(" at=" + ((RectTransform)_tran).anchoredPosition);
        }
        foreach (Component comp in _tran.gameObject.GetComponents<Component>())
        {
            _text.Append(Show(comp));
        }
        // Inactive direct children are only counted, as in " (+2 off)", and are not descended
        // into.
        int off = _tran.Cast<Transform>().Count(t => !t.gameObject.activeSelf);
        _text.Append(off > 0 ? " (+" + off + " off)" : "").AppendLine();
        foreach (Transform child in _tran)
        {
            if (child.gameObject.activeSelf)
            {
                Dump(child, _depth + 1, _text);
            }
        }
    }

    private static string Show(Component _comp)
    {
        // The first matching case wins, and each component adds at most one fragment; a BaseRender
        // without a sprite, an audio source that is not playing and an animator with no trigger
        // yet add nothing.
        switch (_comp)
        {
            case TextMeshProUGUI label:
                return " text=\"" + label.text + "\"";
            case Image image:
                return (image.sprite != null ? " sprite=" + image.sprite.name : "") + (image.fillAmount < 1 ? " fill=" + F(image.fillAmount) : "") +
                    (image.color != Color.white ? " color=" + ((Color32)image.color).ToString().Substring(4) : "");
            case CanvasGroup group:
                return " alpha=" + F(group.alpha);
            case BaseRender render when render.Sprite != null:
                return " pos=" + render.transform.position + " hp=" + render.Sprite.GetProperty(EnumPropertyType.HP) + "/" +
                    render.Sprite.GetProperty(EnumPropertyType.HPMax) + (render.Sprite.IsDead() ? " dead" : "");
            case SkillBaseController skill:
                return " pos=" + skill.transform.position;
            case AudioSource audio when audio.isPlaying:
                return " audio=" + audio.clip?.name + (audio.loop ? " loop" : "");
            case Animator anim when anim.LastTrigger != null:
                return " anim=" + anim.LastTrigger;
            case Camera camera:
                return " pos=" + camera.transform.position;
            case CameraFilterPack_FX_EarthQuake quake:
                return " shake=" + F(quake.Speed);
            default:
                return "";
        }
    }

    private static string F(float _value)
    {
        // Two decimals in invariant culture, so 0.5 gives "0.50".
        return _value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
