// The host: it does Unity's part for the game. It makes the scene root, runs the frame loop paced
// by the wall clock and turns the typed commands of the README into input.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using HedgehogTeam.EasyTouch;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Every frame the host runs advances the game by this step. Wait, tap, drag, doubletap, touch
    /// and background all count their time in these frames.
    /// </summary>
    const float FrameTime = 1f / 60;
    /// <summary>Frames keep pace with the wall clock; the tests turn it off.</summary>
    public static bool paced = true;

    /// <summary>
    /// Reads commands from standard input until input ends or a quit command comes. An exception
    /// from one line, such as a missing argument or an unknown object path, is printed with that
    /// line and the loop goes on.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                // Command returns false only after quit has already stopped the engine, so Main
                // returns without calling Quit a second time.
                if (!Command(line)) return;
            }
            catch (Exception e)
            {
                Console.WriteLine($"{line}: {e.Message}");
            }
        }
        // Reached only when input runs out with no quit command.
        Engine.Quit();
    }

    public static void Start()
    {
        // The game's root is created before any frame runs. Then half a game second, 30 frames,
        // lets it start up before the first command.
        new GameObject("GameplayRoot").AddComponent<GameplayRoot>();
        Run(0.5f);
    }

    static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>One command line; false once the app has quit.</summary>
    public static bool Command(string line)
    {
        // Empty entries are dropped, so repeated spaces do not shift the arguments.
        var args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped, and the loop keeps going.
        if (args.Length == 0 || args[0].StartsWith("#")) return true;
        switch (args[0])
        {
            case "wait": Run(Seconds(args[1])); break;
            case "tap": Tap(Find(args[1])); break;
            // A target of "-" ends the drag over nothing, so the end handlers see a null
            // pointerEnter.
            case "drag": Drag(Find(args[1]), args[2] == "-" ? null : Find(args[2])); break;
            case "doubletap":
                Under(Find(args[1]));
                EasyTouch.DoubleTap(new Gesture { isOverGui = true });
                Under(null);
                Run(FrameTime);
                break;
            case "touch": Touch(Seconds(args[1]), Seconds(args[2]), Seconds(args[3])); break;
            case "background":
                // The engine stays paused for the given wall-clock span. With pacing off no time
                // passes, but the pause and the resume still reach the game.
                Engine.Pause(true);
                if (paced) Thread.Sleep(TimeSpan.FromSeconds(Seconds(args[1])));
                Engine.Pause(false);
                Run(FrameTime);
                break;
            case "show": Console.Write(Show()); break;
            case "quit": Engine.Quit(); return false;
            default: Console.WriteLine("unknown command: " + args[0]); break;
        }
        return true;
    }

    /// <summary>Runs frames for that many game seconds, one frame every 1/60 s of wall time.</summary>
    public static void Run(float seconds, Action eachFrame = null)
    {
        var clock = Stopwatch.StartNew();
        // Rounds to the nearest whole frame and never goes below one: 0.5 s gives 30 frames, and 0
        // gives 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames; i++)
        {
            // The per-frame action runs before the tick, so input set here is seen in that same
            // frame.
            eachFrame?.Invoke();
            Engine.Tick(FrameTime);
            // Frame i should end at (i+1)/60 s of wall time. When earlier frames ran late, no
            // sleep happens and later frames run back to back until they catch up.
            var ahead = TimeSpan.FromSeconds((i + 1) * FrameTime) - clock.Elapsed;
            if (paced && ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
    }

    /// <summary>A path of object names from an open panel (or any root object) down.</summary>
    public static GameObject Find(string path)
    {
        // The first segment names an open panel or a root object, and each later segment names one
        // child level down, as in "AutoMergePanel/BtnCost".
        var parts = path.Split('/');
        // When several open panels share the name, the one last in openPanels wins.
        var panel = UIMgr.S.openPanels.LastOrDefault(p => p.gameObject.name == parts[0]);
        var go = panel != null ? panel.gameObject : Messages.Roots().FirstOrDefault(r => r.name == parts[0]);
        foreach (var part in parts.Skip(1))
            go = go?.transform.Find(part)?.gameObject;
        return go ?? throw new ArgumentException("no object " + path);
    }

    static void Under(GameObject go)
    {
        // The list holds at most the one object given; null leaves it empty.
        EventSystem.current.pointerTargets.Clear();
        if (go != null) EventSystem.current.pointerTargets.Add(go);
    }

    static void Tap(GameObject go)
    {
        // A hidden object gets no touch events at all, only this message.
        if (!go.activeInHierarchy) { Console.WriteLine("tap: " + go.name + " is not shown"); return; }
        Under(go);
        var gesture = new Gesture { isOverGui = true };
        EasyTouch.TouchStart(gesture);
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        var clicks = go.GetComponents<IPointerClickHandler>();
        // A Button wins over a Toggle, and a Toggle over plain click handlers. An object with a
        // non-interactable Button or Toggle is only reported, even when it has other handlers.
        if (button != null && !button.interactable || toggle != null && !toggle.interactable)
            Console.WriteLine("tap: " + go.name + " is not interactable");
        else if (button != null) button.onClick.Invoke();
        else if (toggle != null) toggle.isOn = !toggle.isOn;
        else if (clicks.Length > 0) foreach (var c in clicks) c.OnPointerClick(new PointerEventData(EventSystem.current));
        else Console.WriteLine("tap: nothing on " + go.name + " takes a tap");
        // The touch ends and the target clears whichever branch ran. Then one frame lets the
        // click's effects settle.
        EasyTouch.TouchUp(gesture);
        Under(null);
        Run(FrameTime);
    }

    static void Drag(GameObject from, GameObject to)
    {
        var data = new PointerEventData(EventSystem.current);
        // Places the pointer at the horizontal centre of the screen, 10 pixels below its top edge.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height - 10);
        // Only handlers on the dragged object itself are called, in begin, drag and end order, all
        // sharing one event data.
        foreach (var h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (var h in from.GetComponents<IDragHandler>()) h.OnDrag(data);
        // The drop target is set just before the end handlers run, so they can read where the drag
        // ended.
        data.pointerEnter = to;
        foreach (var h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        Run(FrameTime);
    }

    static void Touch(float x, float y, float seconds)
    {
        // No UI object is set under this touch.
        Under(null);
        var gesture = new Gesture { position = new Vector2(x, y) };
        Input.mousePosition = gesture.position;
        EasyTouch.TouchStart(gesture);
        // TouchDown is sent before every frame of the hold, with seconds rounded to frames as in
        // Run.
        Run(seconds, () => EasyTouch.TouchDown(gesture));
        EasyTouch.TouchUp(gesture);
    }

    /// <summary>Each open panel, topmost last, with its active texts, buttons, toggles and fills.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var panel in UIMgr.S.openPanels)
        {
            sb.AppendLine("== " + panel.gameObject.name + (panel is PlaceholderPanel ? " (placeholder)" : ""));
            foreach (Transform child in panel.transform) Dump(child, child.gameObject.name, sb);
        }
        var msg = TSingleton<FloatMessage>.S.lastMessage;
        if (msg != null) sb.AppendLine("message: " + msg);
        return sb.ToString();
    }

    static void Dump(Transform t, string path, StringBuilder sb)
    {
        // Tests activeSelf, and returning here also skips the whole subtree of an inactive object.
        if (!t.gameObject.activeSelf) return;
        var text = t.GetComponent<Text>();
        var button = t.GetComponent<Button>();
        var toggle = t.GetComponent<Toggle>();
        var image = t.GetComponent<Image>();
        // One object can give several lines, one for each of these components, under a path
        // relative to its panel.
        if (text != null) sb.AppendLine($"  {path}: \"{text.text}\"");
        if (button != null) sb.AppendLine($"  {path} [button{(button.interactable ? "" : ", not interactable")}]");
        if (toggle != null) sb.AppendLine($"  {path} [toggle {(toggle.isOn ? "on" : "off")}]");
        if (image != null && image.fillUsed) sb.AppendLine($"  {path} [fill {image.fillAmount:0.00}]");
        foreach (Transform child in t) Dump(child, path + "/" + child.gameObject.name, sb);
    }
}
