using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part for one run of the game: builds scenes through Scenes.Build, runs frames at a fixed
/// step and turns command lines (tap, drag, click, key, wait, ...) into the engine's input.
/// Coordinates in commands are the 854x480 widget layout, y down; the engine's screen is y up.
/// </summary>
public class Runner
{
    public const float Step = 1 / 30f;

    /// <summary>Everything printed: the scripts' log lines and each command's output.</summary>
    public List<string> Lines = new List<string>();

    /// <summary>Set by the quit command or by Application.Quit.</summary>
    public bool Quit;

    const int SettleFrames = 3;     // frames run after an input so its handlers finish
    const int DragFrames = 5;       // Moved frames of a drag, a quick swipe (fewer for a short one)

    readonly Action<string> output;

    public Runner(string prefsPath = null, int seed = 1, bool debug = false, Action<string> output = null)
    {
        this.output = output ?? Console.WriteLine;
        Engine.Reset();
        ResetGameStatics();
        PlayerPrefs.FilePath = prefsPath;
        UnityEngine.Random.InitState(seed);
        Scenes.WithDebug = debug;
        Engine.LogHandler = Print;
        Engine.QuitHandler = () =>
        {
            Print("[application quit]");
            Quit = true;
        };
        Engine.LoadLevelHandler = name =>
        {
            Print("[scene " + name + "]");
            Scenes.Build(name);
        };
    }

    /// <summary>Logo then MainMenu (the splash hands over to the first scene), or the given scene.</summary>
    public void Start(string scene = null)
    {
        if (scene != null)
        {
            Engine.LoadLevel(scene);
            Frames(1);
            return;
        }
        Engine.LoadLevel("Logo");
        Frames(Seconds(2f));
        if (!Quit && Application.loadedLevelName == "Logo")
        {
            Engine.LoadLevel("MainMenu");
            Frames(1);
        }
    }

    public void Print(string line)
    {
        Lines.Add(line);
        output(line);
    }

    /// <summary>Runs one command line; prints it first ("> line"), then what it did.</summary>
    public void Exec(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        Print("> " + line);
        string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        string cmd = a[0].ToLowerInvariant();
        try
        {
            switch (cmd)
            {
                case "scene":
                    Need(a, 2);
                    Engine.LoadLevel(a[1]);
                    Frames(1);
                    break;
                case "wait":
                    Need(a, 2);
                    Frames(Seconds(F(a[1])));
                    break;
                case "tap":
                    Need(a, 3);
                    Tap(F(a[1]), F(a[2]));
                    break;
                case "drag":
                    Need(a, 5);
                    Drag(F(a[1]), F(a[2]), F(a[3]), F(a[4]));
                    break;
                case "click":
                    Need(a, 2);
                    Click(line.Substring(a[0].Length).Trim());
                    break;
                case "mouse":
                    Need(a, 3);
                    Mouse(F(a[1]), F(a[2]));
                    break;
                case "key":
                    Need(a, 2);
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
                    Frames(1 + SettleFrames);
                    break;
                case "type":
                    // the phone keyboard's part: the text the name entry box receives
                    UIMain.newUserName = line.Substring(a[0].Length).Trim();
                    Print("typed \"" + UIMain.newUserName + "\"");
                    break;
                case "pause":
                    Engine.SendToAll("OnApplicationPause", true);
                    break;
                case "resume":
                    Engine.SendToAll("OnApplicationPause", false);
                    Frames(1);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "prefs":
                    Prefs(a.Length > 1 ? a[1] : "");
                    break;
                case "state":
                    foreach (string l in State().Split('\n'))
                        if (l.Length > 0) Print(l);
                    break;
                default:
                    Print("unknown command: " + a[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Print("error: " + Describe(e));
        }
    }

    static void Need(string[] a, int n)
    {
        if (a.Length < n) throw new ArgumentException(a[0] + " needs " + (n - 1) + " argument(s)");
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static int Seconds(float s)
    {
        return Math.Max(1, (int)Math.Round(s / Step));
    }

    static string Describe(Exception e)
    {
        if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
        return e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " (" + where + ")" : "");
    }

    /// <summary>Runs n game frames at Step; stops early once the game has quit.</summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n && !Quit; i++)
        {
            try
            {
                Engine.Frame(Step);
            }
            catch (Exception e)
            {
                Print("error: " + Describe(e));
            }
        }
    }

    static Vector2 ToScreen(float x, float y)
    {
        return new Vector2(x, UnityEngine.Screen.height - y);
    }

    static Touch MakeTouch(Vector2 pos, Vector2 delta, TouchPhase phase)
    {
        Touch t = new Touch();
        t.fingerId = 0;
        t.position = pos;
        t.deltaPosition = delta;
        t.phase = phase;
        t.tapCount = 1;
        return t;
    }

    static bool OnScreen(float x, float y)
    {
        return x >= 0 && x <= UnityEngine.Screen.width && y >= 0 && y <= UnityEngine.Screen.height;
    }

    /// <summary>Touch Began one frame, Ended the next, then a few frames for the handlers.</summary>
    public void Tap(float x, float y)
    {
        if (!OnScreen(x, y)) throw new ArgumentException("tap " + Fmt(x) + " " + Fmt(y) + " is off the 854x480 screen");
        Vector2 p = ToScreen(x, y);
        Input.SetTouches(MakeTouch(p, Vector2.zero, TouchPhase.Began));
        Frames(1);
        Input.SetTouches(MakeTouch(p, Vector2.zero, TouchPhase.Ended));
        Frames(1 + SettleFrames);
    }

    /// <summary>Began at the first point, Moved over several frames, Ended at the second point.</summary>
    public void Drag(float x1, float y1, float x2, float y2)
    {
        if (!OnScreen(x1, y1) || !OnScreen(x2, y2)) throw new ArgumentException("drag points must be on the 854x480 screen");
        Vector2 p1 = ToScreen(x1, y1), p2 = ToScreen(x2, y2);
        float dist = Vector2.Distance(p1, p2);
        int n = Math.Max(1, Math.Min(DragFrames, (int)(dist / 30)));
        Vector2 step = (p2 - p1) / n;
        Input.SetTouches(MakeTouch(p1, Vector2.zero, TouchPhase.Began));
        Frames(1);
        for (int i = 1; i <= n; i++)
        {
            Input.SetTouches(MakeTouch(p1 + step * i, step, TouchPhase.Moved));
            Frames(1);
        }
        Input.SetTouches(MakeTouch(p2, Vector2.zero, TouchPhase.Ended));
        Frames(1 + SettleFrames);
    }

    /// <summary>A mouse click (down one frame, up the next), for OnGUI buttons.</summary>
    public void Mouse(float x, float y)
    {
        if (!OnScreen(x, y)) throw new ArgumentException("mouse " + Fmt(x) + " " + Fmt(y) + " is off the 854x480 screen");
        Vector3 p = new Vector3(x, UnityEngine.Screen.height - y, 0);
        Input.SetMouse(p, true);
        Frames(1);
        Input.SetMouse(p, false);
        Frames(1 + SettleFrames);
    }

    /// <summary>
    /// Taps the centre of the widget on the object named NAME: the exact name first, else a name whose part
    /// before '[' is NAME (buttons' brackets change at run time). Active objects only, visible widgets first.
    /// </summary>
    public void Click(string name)
    {
        GUIQuadObj w = FindWidget(name);
        if (w == null)
        {
            Print("click: no widget named " + name);
            return;
        }
        Vector2 at = w.Location;
        if (!OnScreen(at.x, at.y))
        {
            Print("click: " + w.gameObject.name + " is off the screen at " + Fmt(at.x) + " " + Fmt(at.y) + " (scroll to it first)");
            return;
        }
        Print("click " + w.gameObject.name + " at " + Fmt(at.x) + " " + Fmt(at.y) + (w.Visible ? "" : " (hidden)"));
        Tap(at.x, at.y);
    }

    public static GUIQuadObj FindWidget(string name)
    {
        List<GUIQuadObj> exact = new List<GUIQuadObj>(), loose = new List<GUIQuadObj>();
        foreach (GameObject go in Engine.Objects)
        {
            if (go == null || !go.activeInHierarchy) continue;
            GUIQuadObj q = go.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
            if (q == null) continue;
            string n = go.name;
            if (n == name) exact.Add(q);
            else
            {
                int b = n.IndexOf('[');
                if (b >= 0 && n.Substring(0, b) == name) loose.Add(q);
            }
        }
        foreach (List<GUIQuadObj> list in new[] { exact, loose })
        {
            foreach (GUIQuadObj q in list) if (q.Visible) return q;
            if (list.Count > 0) return list[0];
        }
        return null;
    }

    void Prefs(string prefix)
    {
        int n = 0;
        foreach (KeyValuePair<string, object> kv in PlayerPrefs.All.OrderBy(k => k.Key, StringComparer.Ordinal))
        {
            if (!kv.Key.StartsWith(prefix, StringComparison.Ordinal)) continue;
            object v = kv.Value;
            string s = v is float ? Fmt((float)v) : v is string ? "\"" + v + "\"" : Convert.ToString(v, CultureInfo.InvariantCulture);
            Print(kv.Key + " = " + s);
            n++;
        }
        if (n == 0) Print("(no keys" + (prefix.Length > 0 ? " starting with " + prefix : "") + ")");
    }

    static string Fmt(float f)
    {
        return f.ToString("0.###", CultureInfo.InvariantCulture);
    }

    /// <summary>What a player would see now: scene, open menu, buttons, time scale; the battle in MainGame.</summary>
    public string State()
    {
        StringBuilder sb = new StringBuilder();
        bool battle = Application.loadedLevelName == "MainGame";
        sb.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
        sb.Append("time: ").Append(Fmt(Time.time)).Append("  timeScale: ").Append(Fmt(Time.timeScale))
          .Append("  input: ").Append(MainMenu.isRun ? "on" : "off").Append('\n');
        if (!battle) Scenes.MenuState(sb);
        string menus = string.Join(", ", Scenes.OpenMenus());
        sb.Append("open menu: ").Append(menus.Length > 0 ? menus : "none").Append('\n');
        sb.Append("buttons: ").Append(string.Join(", ", Scenes.VisibleButtons())).Append('\n');
        if (battle) Scenes.BattleState(sb);
        else
        {
            List<string> areas = Scenes.TouchAreas();
            if (areas.Count > 0) sb.Append("touch areas: ").Append(string.Join(", ", areas)).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>
    /// A new Runner is a fresh start of the app: the game's static fields get back the values they had when the
    /// first Runner of this process was made (after the types' static initialisers), as a restarted process would.
    /// Arrays, lists and hashtables are copied, so what a run writes into them does not reach the next run.
    /// </summary>
    static void ResetGameStatics()
    {
        if (firstStatics == null)
        {
            firstStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(UIMain).Assembly.GetTypes())
            {
                if (t.IsGenericTypeDefinition || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    firstStatics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> kv in firstStatics)
            kv.Key.SetValue(null, Copy(kv.Value));
    }

    static List<KeyValuePair<FieldInfo, object>> firstStatics;

    static object Copy(object v)
    {
        if (v is Array) return ((Array)v).Clone();
        if (v is Hashtable) return ((Hashtable)v).Clone();
        if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            return Activator.CreateInstance(v.GetType(), v);
        return v;
    }
}
