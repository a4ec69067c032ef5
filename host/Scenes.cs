using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The scenes the scripts load, built the way the Unity scenes would hold them: only the objects the scripts
/// reference or look up, their public fields wired, buttons named as the scripts read them and laid out in the
/// 854x480 widget layout (y down). Art is blank. MenuScenes.cs holds the menu scenes, GameScene.cs MainGame.
/// </summary>
public static partial class Scenes
{
    /// <summary>MainGame gets the debug overlay and point recorder (host --debug).</summary>
    public static bool WithDebug;

    public static void Build(string name)
    {
        switch (name)
        {
            case "Logo": BuildLogo(); break;
            case "MainMenu": BuildMainMenu(false); break;
            case "MainMenu_Back": BuildMainMenu(true); break;
            case "MainMenu_Level": BuildLevel(); break;
            case "MainMenu_Ready": BuildReady(); break;
            case "MainMenu_Store": BuildStore(); break;
            case "MainMenu_Achievement": BuildAchievement(); break;
            case "MainMenu_Field": BuildField(); break;
            case "Help": BuildHelp(); break;
            case "GameOver": BuildGameOver(); break;
            case "MainGame": BuildMainGame(WithDebug); break;
            default:
                // what Unity says for a scene that is not in the build
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                break;
        }
    }

    // ---- the scene being built -------------------------------------------------------------------------

    /// <summary>Quad manager new widgets are drawn by (the scene's current atlas).</summary>
    static GUIQuadMgr mgr;
    /// <summary>Child menu roots of the scene (inactive until opened), handed to the Command component.</summary>
    static List<GameObject> childMenus = new List<GameObject>();
    /// <summary>Scene scripts every Bcs of the scene is wired to (the same objects in Unity's inspector).</summary>
    static UIMain curMain;
    static UILevel curLevel;
    static UIReady curReady;
    static UIStory curStory;
    static UILoading curLoading;
    static MovePage curPage;
    static GUIManager curGui;

    static void Begin()
    {
        mgr = null;
        childMenus.Clear();
        curMain = null; curLevel = null; curReady = null; curStory = null; curLoading = null; curPage = null; curGui = null;
    }

    // ---- small builders ------------------------------------------------------------------------------

    public static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>A quad manager (one atlas) on its own object.</summary>
    public static GUIQuadMgr QuadMgr(string name)
    {
        return Add<GUIQuadMgr>(Obj(name));
    }

    /// <summary>A widget centred at (x, y) in the layout, w x h; lower depth is in front. No collider: not touchable.</summary>
    public static GUIQuadObj Quad(string name, float x, float y, int w, int h, GameObject parent = null, float depth = 10,
                                  bool visible = true)
    {
        GameObject go = Obj(name, parent);
        GUIQuadObj q = Add<GUIQuadObj>(go);
        q.Location = new Vector2(x, y);
        q.Width = w;
        q.Height = h;
        q.Depth = depth;
        q.Visible = visible;
        q.QuadManager = mgr;
        return q;
    }

    /// <summary>Atlas frame names of a widget (xmlName, animNames) for scripts that look frames up.</summary>
    public static GUIQuadObj Names(GUIQuadObj q, string xml, params string[] anims)
    {
        q.xmlName = xml;
        q.animNames = anims;
        return q;
    }

    /// <summary>Makes a widget touchable: a collider the toolkit's GUIManager looks for.</summary>
    public static BoxCollider Touchable(GUIQuadObj q)
    {
        return Add<BoxCollider>(q.gameObject);
    }

    /// <summary>
    /// A menu button: widget + collider + MainMenu (command = a Bcs method or "" for the name's bracket) + Bcs wired
    /// to the scene's scripts. Tag "MainMenu" makes it clickable.
    /// </summary>
    public static Bcs Button(string name, float x, float y, int w, int h, string command = "", GameObject parent = null,
                             float depth = 10, bool visible = true)
    {
        GUIQuadObj q = Quad(name, x, y, w, h, parent, depth, visible);
        Touchable(q);
        MainMenu mm = MenuOf(q);
        mm.commandScirptName = command;
        q.gameObject.tag = "MainMenu";
        Bcs b = Add<Bcs>(q.gameObject);
        b.mm = mm;
        b.obj = q;
        b.uiMain = curMain;
        b.uiLevel = curLevel;
        b.uiReady = curReady;
        b.uiStory = curStory;
        b.uiLoading = curLoading;
        b.mp = curPage;
        return b;
    }

    /// <summary>A widget with a MainMenu for its frames (images, digit templates): n frames of its own size.</summary>
    public static MainMenu Framed(string name, float x, float y, int w, int h, int frames, GameObject parent = null,
                                  float depth = 10, bool visible = true)
    {
        return SetFrames(MenuOf(Quad(name, x, y, w, h, parent, depth, visible)), frames);
    }

    /// <summary>A MainMenu beside widget q, pointed at it.</summary>
    static MainMenu MenuOf(GUIQuadObj q)
    {
        MainMenu mm = Add<MainMenu>(q.gameObject);
        mm.obj = q;
        return mm;
    }

    /// <summary>n blank frames (distinct uv, the widget's own size), so UpdateUV/FPSAni keep the widget touchable.</summary>
    public static MainMenu SetFrames(MainMenu mm, int n)
    {
        mm.menu_uvs = new Rect[n];
        mm.menu_wds = new Vector2[n];
        for (int i = 0; i < n; i++)
        {
            mm.menu_uvs[i] = new Rect(i / (float)n, 0, 1f / n, 1);
            mm.menu_wds[i] = new Vector2(mm.obj.Width, mm.obj.Height);
        }
        return mm;
    }

    /// <summary>A digit widget (frames 0..9) that Command.InitMultiObj copies once per digit.</summary>
    public static MainMenu Digits(string name, float x, float y, GameObject parent = null, float depth = 8)
    {
        return Framed(name, x, y, 20, 28, 10, parent, depth);
    }

    /// <summary>A child menu root: inactive until Command.LoadMenu opens it; its children are as they look when open.</summary>
    public static GameObject Menu(string name, GameObject parent = null)
    {
        GameObject root = Obj(name, parent);
        root.active = false;
        childMenus.Add(root);
        return root;
    }

    public static Camera MainCamera()
    {
        GameObject go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 10, 0);
        // looking straight down. GameControl pans with Translate(0,0,delta*100000) along the view (-y): only the
        // rotation's float residue reaches z, which its clamp turns into the +-1 pan of a swipe over open ground.
        go.transform.rotation = Quaternion.Euler(90, 0, 0);
        Camera cam = Add<Camera>(go);
        cam.orthographic = true;
        cam.orthographicSize = 4.8f;
        return cam;
    }

    static AudioSource Audio(GameObject go)
    {
        return Add<AudioSource>(go);
    }

    /// <summary>
    /// What every scene holds: main camera, the toolkit's GUIManager with the scene's quad manager, the menu layer's
    /// ScenesInit (MenuControl, SceneEffects with its curtain, MenuEffects, Command) and the menu sounds.
    /// Call Finish() once the scene's child menus exist.
    /// </summary>
    public static ScenesInit Common(bool bgMusic)
    {
        Begin();
        MainCamera();
        GameObject gui = Obj("GUIManager");
        curGui = Add<GUIManager>(gui);
        mgr = Add<GUIQuadMgr>(gui);

        GameObject si = Obj("ScenesInit");
        ScenesInit init = Add<ScenesInit>(si);
        init.menuControl = Add<MenuControl>(si);
        init.sceneEffects = Add<SceneEffects>(si);
        init.menuEffects = Add<MenuEffects>(si);
        init.cmd = Add<Command>(si);
        init.sceneEffects.curtain = Quad("Curtain", 427, 240, 854, 480, null, -100, false);

        GameObject snd = Obj("Sounds");
        Sounds sounds = Add<Sounds>(snd);
        sounds.sounds = new AudioSource[10];
        for (int i = 0; i < 10; i++) sounds.sounds[i] = Audio(Obj("Sound" + i, snd));
        if (bgMusic)
        {
            GameObject bg = Obj("BgSound");
            bg.tag = "MenuSound";
            Add<BgSound>(bg);
            Audio(bg);
            sounds.bgMusic = bg;
        }
        return init;
    }

    /// <summary>Hands the child menus to the scene's Command.</summary>
    public static void Finish(ScenesInit init)
    {
        init.cmd.menus = childMenus.ToArray();
    }

    /// <summary>
    /// The loading screen every menu scene leaves through (UILoading: hidden widgets shown while the next scene
    /// loads, the chick animation). Its own quad manager.
    /// </summary>
    public static UILoading Loading(ScenesInit init)
    {
        GUIQuadMgr keep = mgr;
        GameObject root = Obj("Loading");
        UILoading ul = Add<UILoading>(root);
        mgr = Add<GUIQuadMgr>(root);
        ul.loadingMgr = mgr;
        GUIQuadObj bg = Quad("LoadingBg", 427, 240, 854, 480, root, -50, false);
        ul.chickMM = Framed("LoadingChick", 427, 300, 120, 120, 8, root, -51, false);
        ul.lineMM = Framed("LoadingLine", 427, 400, 400, 20, 1, root, -51, false);
        ul.bounsMM = Framed("LoadingBouns", 427, 200, 200, 60, 1, root, -51, false);
        ul.chickBlackMM = Framed("LoadingChickBlack", 427, 300, 120, 120, 1, root, -51, false);
        ul.leiObj = Quad("LoadingLei", 600, 300, 60, 60, root, -51, false);
        ul.eggParent = Obj("LoadingEggs", root);
        ul.hideObjs = new[] { bg, ul.chickMM.obj, ul.lineMM.obj };
        ul.destroyObjs = new GameObject[0];
        ul.destroyMaterials = new Material[0];
        ul.runParams = new float[0];
        mgr = keep;
        init.uiLoading = ul;
        curLoading = ul;
        return ul;
    }

    /// <summary>The quit dialog on Escape/Menu (UIQuit opens child menu Quit through `QuitBg[+Quit]`).</summary>
    public static void QuitDialog()
    {
        MainMenu mm = MenuOf(Quad("QuitBg[+Quit]", 427, 240, 854, 480, null, 30, false));
        UIQuit uq = Add<UIQuit>(Obj("UIQuit"));
        uq.mm = mm;
        GameObject quit = Menu("Quit");
        Quad("QuitDialog", 427, 240, 420, 240, quit, 4);
        Button("Button-QuitOK", 347, 300, 120, 50, "QuitGame", quit, 3);
        Bcs cancel = Button("Button-QuitCancel[-Quit]", 507, 300, 120, 50, "CancelQuit", quit, 3);
        cancel.runMMCommand = true;
    }

    // ---- what `state` shows ------------------------------------------------------------------------------

    /// <summary>Open child menus: those MainMenu opened (bottom first), then any other shown child menu (help pages).</summary>
    public static List<string> OpenMenus()
    {
        List<string> names = new List<string>(MainMenu.openMenus);
        if (ScenesInit.myCmd)
            foreach (GameObject m in ScenesInit.myCmd.menus)
                if (m && m.activeSelf && !names.Contains(m.name)) names.Add(m.name);
        return names;
    }

    /// <summary>What the menu screens show beside their buttons: the player's goods, the chosen map and heroes.</summary>
    public static void MenuState(StringBuilder sb)
    {
        string k = DataDictionary.gameKey ?? "";
        sb.Append("player: ").Append(k);
        string user = PlayerPrefs.GetString(k + "_UserName");
        if (!string.IsNullOrEmpty(user)) sb.Append(" \"").Append(user).Append('"');
        sb.Append("  EP ").Append(PlayerPrefs.GetInt(k + "_EP")).Append("  medals ").Append(PlayerPrefs.GetInt(k + "_Medal"))
          .Append("  props ").Append(PlayerPrefs.GetInt(k + "_Prop1")).Append('/').Append(PlayerPrefs.GetInt(k + "_Prop2"))
          .Append('/').Append(PlayerPrefs.GetInt(k + "_Prop3"));
        if (PlayerPrefs.GetInt(k + UIMain.saveStr) == 1) sb.Append("  saved battle");
        sb.Append('\n');
        string scene = Application.loadedLevelName;
        if (scene == "MainMenu_Level" || scene == "MainMenu_Ready")
        {
            sb.Append("map: ").Append(GameControl.mapIndex).Append(' ').Append(GameControl.gameMode);
            if (scene == "MainMenu_Level")
                sb.Append("  unlocked up to ").Append(PlayerPrefs.HasKey(k + "_LevelIndex") ? PlayerPrefs.GetInt(k + "_LevelIndex") : 8);
            sb.Append('\n');
        }
        foreach (GameObject go in Engine.Objects)
        {
            UIReady ur = go.GetComponent(typeof(UIReady)) as UIReady;
            if (ur != null) sb.Append("chosen heroes: ").Append(ur.readyHeros.Count == 0 ? "none" : string.Join(", ", ur.readyHeros)).Append('\n');
            UILevel ul = go.GetComponent(typeof(UILevel)) as UILevel;
            if (ul != null)
            {
                List<string> scores = new List<string>();
                for (int i = 0; i < ul.levelsScore.Length; i++)
                    for (int f = 0; f < scoreFrames.Length; f++)
                        if (ul.levelsScore[i].UV == UIList.uiList[scoreFrames[f]].uv) scores.Add("map" + (i + 1) + " " + scoreNames[f]);
                sb.Append("scores: ").Append(scores.Count == 0 ? "none" : string.Join(", ", scores)).Append('\n');
            }
            UIAchievement ua = go.GetComponent(typeof(UIAchievement)) as UIAchievement;
            if (ua != null)
            {
                List<string> slots = new List<string>();
                for (int i = 0; i < ua.achievementMenus.Length; i++)
                    slots.Add((i + 1) + (ua.achievementMenus[i].UV == UIList.uiList[AchievedFrame].uv ? " earned" : " -"));
                sb.Append("achievements: ").Append(string.Join(", ", slots)).Append('\n');
            }
            MovePage mp = go.GetComponent(typeof(MovePage)) as MovePage;
            if (mp != null && mp.maxIndex > 0)
                sb.Append("field guide: ").Append(mp.isHeroField ? "heroes" : "enemies").Append(" page ").Append(mp.imgIndex)
                  .Append('/').Append(mp.maxIndex).Append('\n');
        }
    }

    /// <summary>
    /// Buttons a player could press now: MainMenu widgets that are active, visible, enabled, tagged MainMenu, on
    /// screen, and inside the top open child menu if one is open.
    /// </summary>
    public static List<string> VisibleButtons()
    {
        return Touchables(true);
    }

    /// <summary>Other touchable widgets (no MainMenu): sliders, swipe and scroll strips, the battle's build buttons.</summary>
    public static List<string> TouchAreas()
    {
        return Touchables(false);
    }

    static List<string> Touchables(bool buttons)
    {
        List<string> names = new List<string>();
        GameObject top = MainMenu.TopMenu();
        foreach (GameObject go in Engine.Objects)
        {
            if (go == null || !go.activeInHierarchy) continue;
            MainMenu mm = go.GetComponent(typeof(MainMenu)) as MainMenu;
            if (buttons ? mm == null || go.tag != "MainMenu" : mm != null) continue;
            GUIQuadObj q = go.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
            Collider c = go.GetComponent(typeof(Collider)) as Collider;
            if (q == null || c == null || !c.enabled || !q.Visible || !q.Enabled || !q.Listed) continue;
            if (q.Width == 0 || q.Height == 0 || q.Location.x < 0 || q.Location.x > 854 || q.Location.y < 0 || q.Location.y > 480) continue;
            if (top != null && !MainMenu.InMenu(go.transform, top)) continue;
            names.Add(go.name);
        }
        return names;
    }
}
