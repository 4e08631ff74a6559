/*
 * Runs the game without a screen through the Headless Engine. The constructor points the save path
 * at a folder of its own, loads the "Loading" scene and notes how many exceptions already exist.
 * Execute splits each command line into words and hands it to one input method, which finds
 * objects by path, calls UI event handlers or collider contacts directly, and steps frames at 60
 * per second. After every command, Errors appends the exceptions scripts raised since the last
 * report, tracked by the seenExceptions counter. Show walks the active hierarchy to list visible
 * texts, buttons and bare markers, and State reads values back through SaveGame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BayatGames.SaveGamePro;
using Headless;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game, and no more: it opens the first scene in a save folder of its own, steps
/// frames, and passes on the player's taps, drags, keys and swipes and what a physics engine would
/// report. `show` is a plain renderer of what is on screen, `state` reads the saved game.
/// </summary>
public class GameHost
{
    /// <summary>
    /// One frame at 60 per second, the step used by wait, key, press and release.
    /// </summary>
    const float Frame = 1f / 60f;
    /// <summary>
    /// Index into Engine.Exceptions of the first exception not yet reported; Errors moves it
    /// forward.
    /// </summary>
    int seenExceptions;

    public GameHost(string saveFolder, Action<string> log = null)
    {
        System.IO.Directory.CreateDirectory(saveFolder);
        // Set before the scene loads, so the first scene's scripts already use this folder.
        Application.persistentDataPath = saveFolder;
        Engine.LogSink = log == null ? null : (type, message) => log(type + ": " + message);
        Engine.QuitRequested = false;
        Engine.LoadScene("Loading");
        // Exceptions raised while loading count as seen, so the first command does not report
        // them.
        seenExceptions = Engine.Exceptions.Count;
    }

    /// <summary>
    /// Program stops reading commands once this turns true.
    /// </summary>
    public bool Quit => Engine.QuitRequested;

    /// <summary>Runs one command line and returns what it did.</summary>
    public string Execute(string line)
    {
        // Runs of spaces count as one; an empty line leaves no a[0], which throws
        // IndexOutOfRangeException.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string result;
        try
        {
            switch (a[0])
            {
                // e.g. "wait 2.5" runs the engine for 2.5 seconds in Frame-sized steps.
                case "wait": Wait(Number(a[1])); result = "waited " + a[1] + " s"; break;
                case "click": result = Click(a[1]); break;
                case "drag": result = Drag(a[1], a[2]); break;
                case "key": result = Key(a[1]); break;
                case "press": Engine.MouseDown(); Engine.Step(Frame); result = "pressed"; break;
                case "release": Engine.MouseUp(); Engine.Step(Frame); result = "released"; break;
                case "trigger": result = Trigger(a[1]); break;
                case "move": result = Move(a[1], new Vector3(Number(a[2]), Number(a[3]), Number(a[4]))); break;
                case "scroll": result = Scroll(a[1], Number(a[2])); break;
                case "show": result = Show(); break;
                case "state": result = State(); break;
                default: result = "unknown command " + a[0]; break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Reached on a missing word, a number that won't parse, an unknown key name or a path
            // with nothing at it; any other exception type goes to the caller.
            result = "can't read that: " + e.Message;
        }
        // Errors is appended even to a failed command, so script exceptions are still reported.
        return result + Errors();
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // What the scripts threw since the last command, as Unity's console would show it.
    string Errors()
    {
        var sb = new StringBuilder();
        // Each exception is reported once; the counter stays at the end of the list for the next
        // call.
        for (; seenExceptions < Engine.Exceptions.Count; seenExceptions++)
        {
            var e = Engine.Exceptions[seenExceptions];
            // Only the first stack-trace line is kept; a null trace leaves the location empty.
            sb.Append("\n! " + e.GetType().Name + ": " + e.Message + " at " + (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim());
        }
        return sb.ToString();
    }

    public void Wait(float seconds) => Engine.Run(seconds, Frame);

    /// <summary>
    /// The ArgumentException ends up as Execute's "can't read that" reply.
    /// </summary>
    static GameObject Find(string path) => Engine.FindPath(path) ?? throw new ArgumentException("nothing at " + path);

    public string Click(string path)
    {
        var button = Find(path).GetComponent<Button>();
        if (button == null) return "no button at " + path;
        // Engine.Click gives null when the click went through, otherwise the reason it was
        // refused.
        var refused = Engine.Click(button);
        return refused == null ? "clicked " + path : "refused: " + refused;
    }

    public string Key(string name)
    {
        // The name must match a KeyCode member exactly, e.g. "Escape", because no ignoreCase is
        // passed.
        Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), name));
        Engine.Step(Frame);
        return "key " + name;
    }

    /// <summary>Begin drag on what is under FROM, the colliders at TO meet it, end drag; then they part.</summary>
    public string Drag(string from, string to)
    {
        var source = Find(from);
        // The first MonoBehaviour in source or its children that handles begin-drag is the one
        // dragged; its drag and end-drag interfaces are optional.
        var handler = source.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(m => m is IBeginDragHandler);
        if (handler == null) return "nothing to drag under " + from;
        var target = Find(to);
        // The pointer starts at the handler's position and is moved to the target before OnDrag.
        var data = new PointerEventData(null) { position = handler.transform.position };
        // Safe passes a handler's exception to Engine.LogException instead of letting it end the
        // drag.
        Safe(() => ((IBeginDragHandler)handler).OnBeginDrag(data));
        data.position = target.transform.position;
        if (handler is IDragHandler drag) Safe(() => drag.OnDrag(data));
        var mine = handler.GetComponent<Collider2D>();
        // Disabled colliders and the handler's own are left out; ToList fixes the set, so the same
        // colliders are met and later parted.
        var met = target.GetComponentsInChildren<Collider2D>().Where(c => c.enabled && c != mine).ToList();
        // Contacts open before OnEndDrag and close after it, so the drop handler runs while they
        // touch.
        if (mine != null) foreach (var c in met) Engine.Meet2D(mine, c);
        if (handler is IEndDragHandler end) Safe(() => end.OnEndDrag(data));
        if (mine != null) foreach (var c in met) Engine.Part2D(mine, c);
        return "dragged " + Engine.PathOf(handler.transform) + " to " + to + " (met " + met.Count + " collider" + (met.Count == 1 ? ")" : "s)");
    }

    static void Safe(Action a)
    {
        try { a(); } catch (Exception e) { Engine.LogException(e); }
    }

    /// <summary>The race car (the body the physics host moves) meets the collider at PATH.</summary>
    public string Trigger(string path)
    {
        var other = Find(path).GetComponent<Collider>();
        if (other == null) return "no collider at " + path;
        // The first Rigidbody found is taken as the car; it needs a 3D Collider on the same
        // object.
        var car = UnityEngine.Object.FindObjectOfType<Rigidbody>();
        var mine = car == null ? null : car.GetComponent<Collider>();
        if (mine == null) return "no moving body in the scene";
        Engine.Meet(mine, other);
        return Engine.PathOf(car.transform) + " met " + path;
    }

    public string Move(string path, Vector3 position)
    {
        var go = Find(path);
        // World position is set directly, with no frame stepped.
        go.transform.position = position;
        return "moved " + path + " to " + position;
    }

    /// <summary>A swipe: begin drag, the ScrollRect's horizontal position, end drag.</summary>
    public string Scroll(string path, float x)
    {
        var go = Find(path);
        var scroll = go.GetComponentInChildren<ScrollRect>();
        if (scroll == null) return "no scroll view at " + path;
        var data = new PointerEventData(null);
        // Only handlers on the ScrollRect's own object receive the drag events.
        var handlers = scroll.GetComponents<MonoBehaviour>();
        foreach (var h in handlers.OfType<IBeginDragHandler>()) Safe(() => h.OnBeginDrag(data));
        // Set between begin and drag, so OnDrag and OnEndDrag see the new value; 0 is the left
        // edge, 1 the right.
        scroll.horizontalNormalizedPosition = x;
        foreach (var h in handlers.OfType<IDragHandler>()) Safe(() => h.OnDrag(data));
        foreach (var h in handlers.OfType<IEndDragHandler>()) Safe(() => h.OnEndDrag(data));
        return "scrolled " + path + " to " + x.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>The plain renderer: each root and panel on screen, with its texts, its buttons (and
    /// whether they take a tap) and its bare markers (red dots, guide hands) that are shown.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (var root in Engine.Roots)
            if (root.activeInHierarchy) Walk(root.transform, sb, null);
        return sb.ToString().TrimEnd();
    }

    static bool Hidden(Transform t)
    {
        var group = t.GetComponent<CanvasGroup>();
        // Hidden if inactive itself, scaled to zero, or its own CanvasGroup is at alpha 0; Walk
        // then skips the whole subtree.
        return !t.gameObject.activeSelf || t.localScale == Vector3.zero || group != null && group.alpha <= 0;
    }

    // header: the panel line still to print before the first thing shown under it.
    void Walk(Transform t, StringBuilder sb, string header)
    {
        if (Hidden(t)) return;
        var path = Engine.PathOf(t);
        // A new header starts at each root and at each object with a CanvasGroup directly under an
        // object named Canvas.
        if (t.parent == null || t.GetComponent<CanvasGroup>() != null && t.parent.name == "Canvas") header = "[" + path + "]";
        string line = null;
        // Legacy Text is tried first, then TextMeshPro.
        var text = t.GetComponent<Text>()?.text ?? t.GetComponent<TMP_Text>()?.text;
        var button = t.GetComponent<Button>();
        if (!string.IsNullOrEmpty(text)) line = "  \"" + text.Replace("\n", " / ") + "\"  " + path;
        if (button != null)
        {
            var why = Refusal(button);
            // An object with both text and a button gets two lines.
            line = (line == null ? "" : line + "\n") + "  (button) " + path + (why == null ? "" : "  -- " + why);
        }
        // A leaf whose only component is its Transform is listed as shown.
        if (line == null && t.childCount == 0 && t.GetComponents<Component>().Length == 1) line = "  (shown) " + path;
        if (line != null)
        {
            // The header prints once, before the first line under it, so a panel with nothing to
            // show prints nothing.
            if (header != null) sb.AppendLine(header);
            header = null;
            sb.AppendLine(line);
        }
        foreach (Transform child in t)
        {
            int before = sb.Length;
            Walk(child, sb, header);
            // Once a child printed anything, the header is out, so later siblings do not repeat
            // it.
            if (sb.Length != before) header = null;
        }
    }

    static string Refusal(Button button)
    {
        if (!button.interactable) return "not interactable";
        // Climbs from the button through its parents: the first non-interactable CanvasGroup
        // refuses, e.g. "blocked by Panel", and a group with ignoreParentGroups ends the climb.
        for (var t = button.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group == null) continue;
            if (!group.interactable) return "blocked by " + t.name;
            if (group.ignoreParentGroups) break;
        }
        return null;
    }

    /// <summary>The saved game, read back from the save folder.</summary>
    public string State()
    {
        // A null list gives "-"; e.g. [true,false] gives "[1,0]".
        string Flags(List<bool> l) => l == null ? "-" : "[" + string.Join(",", l.Select(b => b ? "1" : "0")) + "]";
        var cells = SaveGame.Load<List<int>>(GameData.Dynamic.STR_CELL);
        var parts = SaveGame.Load<Dictionary<Share_MergeType, int>>("GameShare_DATA_KEY");
        var share = SaveGame.Load<GameShareRed.ShareInfoMgr>("GameModule_ShareBonus");
        var sb = new StringBuilder();
        // The second argument of each Load is the value shown when nothing is saved; balance is
        // printed with two decimals.
        sb.AppendLine("gold " + SaveGame.Load(GameData.Dynamic.STR_GOLD, "0") + ", balance " + SaveGame.Load(GameData.Dynamic.STR_HB, 0f).ToString("0.00", CultureInfo.InvariantCulture)
            + ", level " + SaveGame.Load(GameData.Dynamic.STR_LEVEL, 1));
        sb.AppendLine("cells " + (cells == null ? "-" : "[" + string.Join(",", cells) + "]"));
        sb.AppendLine("top car " + SaveGame.Load(GameData.Dynamic.STR_LV_CAR, 1) + ", chosen car " + SaveGame.Load(GameData.Dynamic.STR_INDEX_CAR, 0)
            + ", new-player step " + SaveGame.Load(GameData.Dynamic.STR_NEW_PLAYER, 1) + ", merges today " + SaveGame.Load(GameData.Dynamic.STR_NUM_BLEND_CAR, 0)
            + ", double-income seconds " + SaveGame.Load(GameData.Dynamic.STR_SEC_DOUBLE_REWARD, 0));
        sb.AppendLine("sign-in day " + SaveGame.Load(GameData.Dynamic.STR_INDEX_SIGN, 0) + ", wheel spins " + SaveGame.Load(GameData.Dynamic.STR_TURN, 0)
            + ", tasks " + Flags(SaveGame.Load<List<bool>>(GameData.Dynamic.STR_TASK)) + ", achievements " + Flags(SaveGame.Load<List<bool>>(GameData.Dynamic.STR_ACHIEVEMENT)));
        // share or its TodayInfo may be null, and bonus cars then shows 0.
        sb.Append("share parts " + (parts == null || parts.Count == 0 ? "none" : string.Join(" ", parts.Select(p => p.Key + "=" + p.Value)))
            + ", bonus cars " + (share?.TodayInfo?.PlayerShareBonus ?? 0));
        return sb.ToString();
    }
}
