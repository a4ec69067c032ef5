using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The battle scene, MainGame, as the Unity scene would hold it: the "GameRef" object and every controller it
/// points at (GameControl, GameInit, MonsterControl, HeroControl, SkillControl, EffectControl, WarTDNode,
/// UIGame, BombingManager), the prefabs (monsters 1-18, heroes 1-12, grenade, mine, sell tool, effect, stun),
/// the hero and mine spots of maps 8-14, the HUD (money, lives, wave, hero/prop/sell buttons, run, speed and
/// pause buttons, the full-screen HeroBtn_Bg), the help pages, the pause and quit menus, the result screen,
/// the sprite managers and the cameras. With the debug flag: the Test overlay and the MouseGetPoint recorder.
/// The battle part of `state` (BattleState) is here too.
/// </summary>
public static partial class Scenes
{
    /// <summary>Hero class per hero id (HeroControl takes whichever HeroAI the prefab carries).</summary>
    static Type HeroClass(int id)
    {
        switch (id)
        {
            case 3: return typeof(HeroSlowAI);       // no damage of its own: the slowing hero
            case 7: return typeof(HeroDoubleAtkAI);  // "fast shot x2"
            case 9: return typeof(HeroLineAOEAI);    // range 4, the length of its blast line
            case 12: return typeof(HeroFishmanAI);   // the net: trap with a cooldown
            default: return typeof(HeroAI);
        }
    }

    /// <summary>
    /// Hero spots (x, z) of maps 8-14, beside the monster paths of WarTDNode (0.75-1.1 off the nearest path, at
    /// least 1.3 apart), the spot covering most path first; and the mine spots, on the path.
    /// </summary>
    static readonly Dictionary<int, float[][]> heroSpots = new Dictionary<int, float[][]>
    {
        { 8, new[] { P(0.2f, -0.4f), P(-2.4f, 0.4f), P(3.4f, 1.8f), P(3.2f, -0.6f), P(-3.8f, 1.2f), P(0.6f, 2.0f), P(-1.0f, 3.4f), P(-1.0f, -1.0f), P(-3.8f, -1.4f), P(2.0f, -1.8f) } },
        { 9, new[] { P(-0.2f, 0.8f), P(2.0f, 0.2f), P(1.0f, 2.0f), P(3.2f, 1.0f), P(0.6f, -1.0f), P(-2.6f, -0.6f), P(-4.0f, 1.0f), P(4.6f, 2.2f), P(-2.6f, 2.8f), P(2.4f, 2.6f) } },
        { 10, new[] { P(1.0f, 1.4f), P(-2.2f, 0.2f), P(0.2f, 3.4f), P(0.8f, 0.0f), P(-4.2f, 1.8f), P(1.6f, 3.0f), P(-1.2f, 3.4f), P(3.6f, 0.8f), P(-2.8f, 3.0f), P(3.0f, 2.6f) } },
        { 11, new[] { P(0.6f, 0.0f), P(-1.8f, 0.8f), P(2.8f, 0.4f), P(-3.8f, 1.2f), P(-0.2f, -1.4f), P(1.8f, 1.8f), P(-2.8f, -1.0f), P(1.6f, -1.4f), P(-2.2f, 2.8f), P(3.6f, 2.2f) } },
        { 12, new[] { P(1.2f, 0.6f), P(-1.8f, 0.8f), P(3.2f, 1.2f), P(-4.0f, 1.4f), P(-0.4f, -1.0f), P(2.0f, 2.6f), P(-3.0f, -0.6f), P(2.4f, -0.6f), P(-2.6f, 2.6f), P(3.2f, 3.2f) } },
        { 13, new[] { P(-0.8f, 0.8f), P(-4.0f, 1.0f), P(-2.2f, -0.4f), P(3.4f, 0.2f), P(-2.0f, 2.8f), P(0.6f, 0.8f), P(1.4f, -0.6f), P(-3.6f, 2.8f), P(4.2f, 1.6f), P(1.8f, 1.4f) } },
        { 14, new[] { P(2.2f, 1.4f), P(0.6f, 3.0f), P(3.2f, 0.2f), P(-1.4f, -0.6f), P(-2.4f, 0.8f), P(1.2f, -0.8f), P(4.0f, 1.8f), P(-2.2f, 2.6f), P(-0.2f, -1.4f), P(4.8f, -0.2f) } },
    };

    static readonly Dictionary<int, float[][]> mineSpots = new Dictionary<int, float[][]>
    {
        { 8, new[] { P(-3.71f, 2.34f), P(0.81f, -1.4f), P(-2.25f, -1.31f) } },
        { 9, new[] { P(-1.89f, -0.05f), P(4.41f, 1.47f), P(2.11f, 1.52f) } },
        { 10, new[] { P(-1.95f, 2.42f), P(-3.86f, 0.32f), P(0.21f, 1.41f) } },
        { 11, new[] { P(3.83f, 1.3f), P(-2.56f, -0.21f), P(1.41f, -0.61f) } },
        { 12, new[] { P(2.38f, 1.89f), P(-3.25f, 2.01f), P(0.3f, -0.27f) } },
        { 13, new[] { P(1.52f, 0.34f), P(-1.6f, 0.2f), P(-3.92f, 1.91f) } },
        { 14, new[] { P(1.63f, 0.31f), P(-1.35f, 2.0f), P(-3.43f, 2.0f) } },
    };

    static float[] P(float x, float z)
    {
        return new[] { x, z };
    }

    /// <summary>Mine spots are numbered after the hero spots (one id counter, as the debug overlay's).</summary>
    const int MineIdBase = 100;

    /// <summary>Widgets live far below the battlefield, where no ray or range trigger of the battle meets them.</summary>
    static readonly Vector3 GuiPlace = new Vector3(0, -500, 0);

    static int atlasFrameCount;

    /// <summary>
    /// An atlas frame the scripts look up by name (what the scene's UIList atlases supply): a distinct uv and the
    /// frame's size, so ModifyUVWH / UpdateMenusByXml keep the widget its size. Menu scenes use it too.
    /// </summary>
    static void Frame(string name, int w, int h)
    {
        if (UIList.uiList.ContainsKey(name)) return;
        atlasFrameCount++;
        UIProperty p = new UIProperty();
        p.uv = new Rect((atlasFrameCount % 64) / 64f, (atlasFrameCount / 64) / 64f, 1 / 64f, 1 / 64f);
        p.width = w;
        p.height = h;
        UIList.uiList[name] = p;
    }

    static Material Mat(string name)
    {
        Material m = new Material();
        m.name = name;
        return m;
    }

    /// <summary>A packed sprite on its own child object.</summary>
    static PackedSprite SpriteChild(string name, GameObject parent, bool hidden = false)
    {
        PackedSprite ps = Add<PackedSprite>(Obj(name, parent));
        ps.hideAtStart = hidden;
        return ps;
    }

    /// <summary>A sprite manager (one texture's batch): its renderer holds the texture.</summary>
    static SpriteManager SpriteMgr(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent);
        SpriteManager sm = Add<SpriteManager>(go);
        MeshRenderer r = Add<MeshRenderer>(go);
        r.sharedMaterial = Mat(name);
        go.active = active;
        return sm;
    }

    // ---- MainGame ------------------------------------------------------------------------------------------

    static void BuildMainGame(bool debug)
    {
        int map = GameControl.mapIndex;
        ScenesInit init = Common(false);
        Camera cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        // the GUI cameras CameraEffect shakes
        for (int i = 1; i <= 3; i++) Add<Camera>(Obj("GUICameraL" + i));
        UILoading loading = Loading(init);

        GameRef gr = Add<GameRef>(Obj("GameRef"));
        gr.mainCam = cam;
        gr.t_mainCam = cam.transform;

        gr.gameCtr = Add<GameControl>(Obj("GameControl"));
        gr.gameCtr.gr = gr;
        gr.monsterCtr = Add<MonsterControl>(Obj("MonsterControl"));
        gr.monsterCtr.gr = gr;
        gr.monsterCtr.monMat = new[] { Mat("Monster1"), Mat("Monster2"), Mat("MonsterEffect") };
        gr.heroCtr = Add<HeroControl>(Obj("HeroControl"));
        gr.heroCtr.gr = gr;
        gr.heroCtr.heros = new List<HeroAI>();
        gr.skillCtr = Add<SkillControl>(Obj("SkillControl"));
        gr.skillCtr.gr = gr;
        gr.effectCtr = Add<EffectControl>(Obj("EffectControl"));
        gr.effectCtr.gr = gr;
        gr.warTDNode = Add<WarTDNode>(Obj("WarTDNode"));
        gr.warTDNode.mapMat = Mat("Map");
        GameObject bomb = Obj("BombingManager");
        WeaponProperty bombWp = Add<WeaponProperty>(bomb);
        gr.bm = Add<BombingManager>(bomb);
        gr.bm.gr = gr;
        gr.bm.wp = bombWp;
        gr.ce = Add<CameraEffect>(Obj("CameraEffect"));

        // music: the battle tune (EasySound: Bcs sends it EndMusic) and the result tunes
        GameObject bgm = Obj("GameMusic");
        gr.bgMusic = Audio(bgm);
        loading.destroyMusic = Add<EasySound>(bgm);
        gr.overMusic = Audio(Obj("OverMusic"));
        gr.overClips = new[] {
            Resources.Load("Sound/Win", typeof(AudioClip)) as AudioClip,
            Resources.Load("Sound/Victory", typeof(AudioClip)) as AudioClip,
            Resources.Load("Sound/Defeat", typeof(AudioClip)) as AudioClip };

        // sprite managers: monsters by material slot (1, 2; 3 = the effect texture of monster 12), heroes by id
        // (0 = the shadows), the heroes' end poses, weapons/effects, the spot markers
        GameObject sms = Obj("SpriteManagers");
        gr.monSpriteManager = new SpriteManager[4];
        for (int i = 0; i < 4; i++) gr.monSpriteManager[i] = SpriteMgr("MonsterManager" + i, sms);
        gr.heroSpriteManager = new SpriteManager[13];
        gr.heroEndSpriteManager = new SpriteManager[13];
        for (int i = 0; i < 13; i++)
        {
            gr.heroSpriteManager[i] = SpriteMgr("HeroManager" + i, sms, i == 0);
            gr.heroEndSpriteManager[i] = SpriteMgr("HeroEndManager" + i, sms, false);
        }
        gr.weaponSpriteManager = SpriteMgr("WeaponManager", sms);
        gr.buildManager = SpriteMgr("BuildManager", sms);

        // the "last wave" banner MonsterControl grows in and destroys
        GameObject lastWave = Obj("LastWave");
        gr.lastWavePrompt = Add<Sprite>(lastWave);
        Add<MeshRenderer>(lastWave).sharedMaterial = Mat("LastWave");
        lastWave.transform.position = new Vector3(0, 5, 0);
        lastWave.transform.localScale = Vector3.zero;
        lastWave.active = false;

        // the blood-bar digit MonsterAI.ShowBloodBar copies
        GameObject bar = Obj("___0");
        Add<PackedSprite>(bar);
        bar.transform.position = new Vector3(-20, -5, 0);

        gr.monsters = new GameObject[50];
        gr.monstersAI = new MonsterAI[50];

        BuildPrefabs(gr);
        gr.buildPosByMap = new GameObject[15];
        for (int m = 8; m <= 14; m++) gr.buildPosByMap[m] = BuildSpots(m, gr);

        // Resources the scripts instantiate: the map art and the path lines (empty: WarTDNode holds the paths)
        for (int m = 8; m <= 14; m++) EmptyResource("Maps/Map-" + m);
        EmptyResource("Maps/Lujing1");
        EmptyResource("Maps/Lujing2");

        UIGame ui = BuildHud(gr, loading);
        gr.uiGame = ui;
        BuildHelpPages(gr, ui);
        BuildPauseMenu(gr, ui);
        BuildResult(gr, ui, init);
        QuitDialog();

        if (debug) BuildDebug(gr, map);

        // last, so every other object of the scene has woken when it sets the battle up
        gr.gameInit = Add<GameInit>(Obj("GameInit"));
        gr.gameInit.gr = gr;

        Finish(init);
        foreach (GameObject go in Engine.Objects)
            if (go.GetComponent(typeof(GUIQuadObj)) != null) go.transform.position = GuiPlace;
    }

    static void EmptyResource(string path)
    {
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Engine.MakePrefab(go);
        Resources.Register(path, go);
    }

    // ---- prefabs ---------------------------------------------------------------------------------------------

    static void BuildPrefabs(GameRef gr)
    {
        gr.monPrfb = new GameObject[19];
        for (int id = 1; id <= 18; id++) gr.monPrfb[id] = MonsterPrefab(id);
        gr.heroPrfb = new GameObject[13];
        for (int id = 1; id <= 12; id++) gr.heroPrfb[id] = HeroPrefab(id);
        gr.weaponPrfb = new GameObject[3];
        gr.weaponPrfb[1] = WeaponPrefab("Grenade", "grenade", false);
        gr.weaponPrfb[2] = WeaponPrefab("Mine", "mine", true);

        GameObject remove = Obj("Remove");
        RemoveAI ra = Add<RemoveAI>(remove);
        ra.thisT = remove.transform;
        ra.ps = SpriteChild("Sprite", remove);
        Engine.MakePrefab(remove);
        gr.removePrfb = remove;

        GameObject effect = Obj("Effect");
        Add<PackedSprite>(effect).hideAtStart = true;
        Engine.MakePrefab(effect);
        gr.effectCtr.effectPrfb = effect;

        GameObject stun = Obj("Stun");
        Add<PackedSprite>(stun);
        Engine.MakePrefab(stun);
        gr.stunPS = stun;
    }

    /// <summary>
    /// A monster: body Sprite1 (the walking sprite), Sprite0 the shadow/extra (the fliers' shadow), Sprite2 the
    /// second body (cure, rage) or overlay; a tall box so the range triggers meet it whatever its height.
    /// </summary>
    static GameObject MonsterPrefab(int id)
    {
        GameObject go = Obj("Monster" + id);
        MonsterAI mai = Add<MonsterAI>(go);
        MonsterProperty mp = Add<MonsterProperty>(go);
        WarTDAIFollow af = Add<WarTDAIFollow>(go);
        AudioSource sound = Audio(go);
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(0.5f, 20f, 0.5f);
        mp.thisT = go.transform;
        PackedSprite s0 = SpriteChild("Sprite0", go, id != 9 && id != 10);
        PackedSprite s1 = SpriteChild("Sprite1", go);
        bool overlay = id == 6 || id == 7 || id == 9 || id == 10 || id == 11 || id == 18;
        PackedSprite s2 = SpriteChild("Sprite2", go, !overlay);
        af.pss = new[] { s0, s1, s2 };
        af.playMonsterIndex = 1;
        af.spriteTransform = s1.transform;
        mai.monSprite = s1;
        mai.mp = mp;
        mai.af = af;
        mai.thisAS = sound;
        mai.thisTransform = go.transform;
        if (id == 2 || id == 4)
        {
            GameObject animal = Obj("Animal", go);
            AnimalsAI aai = Add<AnimalsAI>(animal);
            aai.ps = Add<PackedSprite>(animal);
            mai.aai = aai;
        }
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// A hero: its AI, HeroProperty, the body sprite, the shadow (left on the spot when built), the range trigger
    /// (RoadCollision; TouchBuild scales it by depth * attackDis * 8.4) and, for the line hero, its blast box.
    /// </summary>
    static GameObject HeroPrefab(int id)
    {
        GameObject go = Obj("Hero" + id);
        HeroAI ai = (HeroAI)go.AddComponent(HeroClass(id));
        HeroProperty hp = Add<HeroProperty>(go);
        ai.heroPro = hp;
        ai.thisT = go.transform;
        ai.heroSprite = SpriteChild("Sprite", go);
        ai.shadowSprite = SpriteChild("Shadow", go, true);
        ai.shadowT = ai.shadowSprite.transform;
        GameObject range = Obj("Range", go);
        RoadCollision road = Add<RoadCollision>(range);
        road.thisT = range.transform;
        road.owner = go;
        SphereCollider sc = Add<SphereCollider>(range);
        sc.radius = 0.15f;
        sc.isTrigger = true;
        ai.road = road;
        HeroLineAOEAI line = ai as HeroLineAOEAI;
        if (line != null)
        {
            GameObject b = Obj("Bomb", go);
            BombCollision bc = Add<BombCollision>(b);
            BoxCollider box = Add<BoxCollider>(b);
            box.isTrigger = true;
            box.enabled = false;
            bc.thisT = b.transform;
            bc.thisC = box;
            bc.hero = ai;
            line.bomb = bc;
        }
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>Grenade (explodes where dropped) or mine (its Collision trigger goes off under a ground monster).</summary>
    static GameObject WeaponPrefab(string name, string tag, bool mine)
    {
        GameObject go = Obj(name);
        go.tag = tag;
        WeaponAI wa = Add<WeaponAI>(go);
        wa.wp = Add<WeaponProperty>(go);
        wa.thisT = go.transform;
        wa.ps = SpriteChild("Sprite", go);
        if (mine)
        {
            GameObject c = Obj("Collision", go);
            BoxCollider box = Add<BoxCollider>(c);
            box.size = new Vector3(0.12f, 1f, 0.12f);
            box.isTrigger = true;
            box.enabled = false;
            RoadCollision rc = Add<RoadCollision>(c);
            rc.thisT = c.transform;
            rc.owner = go;
            wa.CollisionT = c.transform;
            wa.mineC = box;
        }
        Engine.MakePrefab(go);
        return go;
    }

    // ---- spots -----------------------------------------------------------------------------------------------

    /// <summary>
    /// One map's spots under an inactive parent (GameInit switches the chosen map's on): hero spots (layer 29,
    /// TouchBuild of type BuildPos + BuildRef, a marker sprite) and mine spots (layer 26, MineRef) on the path.
    /// </summary>
    static GameObject BuildSpots(int map, GameRef gr)
    {
        GameObject root = Obj("BuildPos-Map" + map);
        int id = 1;
        foreach (float[] p in heroSpots[map])
            HeroSpot(gr, root, new Vector3(p[0], 1f, p[1]), id++);
        id = MineIdBase + 1;
        foreach (float[] p in mineSpots[map])
            MineSpot(gr, root, new Vector3(p[0], 1f, p[1]), id++);
        root.active = false;
        return root;
    }

    /// <summary>A spot's object at pos on layer, with a flat box the size of the depth scale there.</summary>
    static GameObject Spot(string name, GameRef gr, GameObject parent, Vector3 pos, int layer)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = pos;
        go.layer = layer;
        float s = gr.warTDNode.GetScaleByHeroZ(pos.z);
        BoxCollider box = Add<BoxCollider>(go);
        box.size = new Vector3(s, 0.1f, s);
        return go;
    }

    static GameObject HeroSpot(GameRef gr, GameObject parent, Vector3 pos, int id)
    {
        GameObject go = Spot("MapBuild(Clone)", gr, parent, pos, 29);
        TouchBuild tb = Add<TouchBuild>(go);
        tb.btnType = TouchBuild.BtnType.BuildPos;
        tb.BtnStandForID = id;
        tb.gr = gr;
        BuildRef br = Add<BuildRef>(go);
        br.thisTB = tb;
        br.buildPS = SpriteChild("Mark", go);
        return go;
    }

    static GameObject MineSpot(GameRef gr, GameObject parent, Vector3 pos, int id)
    {
        GameObject go = Spot("MineBuild(Clone)", gr, parent, pos, 26);
        MineRef mr = Add<MineRef>(go);
        mr.posID = id;
        mr.subPS = SpriteChild("Mark", go, true);
        return go;
    }

    // ---- HUD -------------------------------------------------------------------------------------------------

    static Bcs GameButton(string name, float x, float y, int w, int h, string command, GameObject parent, GameRef gr,
                          UIGame ui, float depth = 10)
    {
        Bcs b = Button(name, x, y, w, h, command, parent, depth);
        b.gr = gr;
        b.uiGame = ui;
        return b;
    }

    /// <summary>A build button of the bar (hero, prop or sell tool): widget + collider + TouchBuild.</summary>
    static TouchBuild BuildButton(string name, float x, float y, int w, int h, TouchBuild.BtnType type, int id,
                                  GameObject parent, GameRef gr, float depth = 10)
    {
        GUIQuadObj q = Quad(name, x, y, w, h, parent, depth);
        Touchable(q);
        TouchBuild tb = Add<TouchBuild>(q.gameObject);
        tb.btnType = type;
        tb.BtnStandForID = id;
        tb.gr = gr;
        return tb;
    }

    static UIGame BuildHud(GameRef gr, UILoading loading)
    {
        UIGame ui = Add<UIGame>(Obj("UIGame"));
        ui.gr = gr;
        ui.uiLoading = loading;
        ui.moneyMgr = QuadMgr("MoneyMgr");
        ui.otherMenus = new[] { Mat("GameUI") };

        for (int id = 1; id <= 12; id++)
        {
            Frame("game-bing-" + id, 70, 70);
            Frame("game-bing-" + id + "a", 70, 70);
        }
        Frame("stop", 50, 50);
        Frame("play1", 50, 50);

        // top bar: money, lives, wave flag; run/pause, speed and pause-menu buttons
        GameObject top = Obj("TopBar");
        Quad("MoneyIcon", 30, 30, 36, 36, top, 9);
        ui.gameMoney = Digits("MoneyDigit", 60, 30, top);
        Quad("LifeIcon", 160, 30, 36, 36, top, 9);
        Quad("LifeBarBg", 250, 30, 124, 20, top, 9);
        ui.lifeObj = Quad("LifeBar", 250, 30, 120, 16, top, 8);
        ui.gameLife = Digits("LifeDigit", 330, 30, top);
        Quad("WaveBar", 480, 30, 220, 12, top, 9);
        ui.progressLocations = new float[] { 380, 580 };
        ui.progressObj = Quad("WaveFlag", 580, 30, 30, 30, top, 8);

        Bcs run = GameButton("Button-Run", 700, 30, 50, 50, "RunGame", top, gr, ui);
        Names(run.obj, "stop");
        ui.RunObj = run.obj;
        GameButton("Button-Speed", 760, 30, 50, 50, "QuickGame", top, gr, ui);
        Bcs option = GameButton("Button-Option[+Pause]", 820, 30, 50, 50, "StopGame", top, gr, ui);
        option.runMMCommand = true;
        gr.gameOption = option.mm;

        // bottom bar: hero buttons (slots 1..5; GameInit gives each a hero id), props, sell tool; behind it all
        // the full-screen HeroBtn_Bg that a drag or the second tap of a build lands on
        GameObject bottom = Obj("BuildBar");
        gr.s_heroBtnObjs = new GUIQuadObj[6];
        ui.heroMenus = new GUIQuadObj[5];
        for (int i = 1; i <= 5; i++)
        {
            TouchBuild tb = BuildButton("HeroBtn" + i, 60 + 80 * (i - 1), 440, 70, 70, TouchBuild.BtnType.Hero, 0, bottom, gr);
            GUIQuadObj q = tb.GetComponent<GUIQuadObj>();
            q.Visible = false;
            gr.s_heroBtnObjs[i] = q;
            ui.heroMenus[i - 1] = q;
        }
        string[] propNames = { null, "Grenade", "Mine", "Bomb" };
        gr.s_weaponObjs = new GUIQuadObj[4];
        ui.propBg = new GUIQuadObj[4];
        ui.propX = new GUIQuadObj[4];
        ui.propCount = new MainMenu[3];
        for (int i = 1; i <= 3; i++)
        {
            float x = 520 + 80 * (i - 1);
            Frame("game-prop" + i, 70, 70);
            Frame("game-prop" + i + "-on", 70, 70);
            Frame("game-propbg" + i, 76, 76);
            Frame("game-propbg" + i + "-buy", 76, 76);
            ui.propBg[i] = Names(Quad("PropBg" + i, x, 440, 76, 76, bottom, 11), "game-propbg" + i, "game-propbg" + i + "-buy");
            TouchBuild tb = BuildButton("Weapon-" + propNames[i], x, 440, 70, 70, TouchBuild.BtnType.Weapon, 30 + i, bottom, gr);
            gr.s_weaponObjs[i] = Names(tb.GetComponent<GUIQuadObj>(), "game-prop" + i, "game-prop" + i + "-on");
            ui.propX[i] = Quad("PropX" + i, x + 14, 462, 12, 12, bottom, 9);
            ui.propCount[i - 1] = Digits("PropDigit" + i, x + 26, 462, bottom, 8);
        }
        Frame("game-remove", 70, 70);
        Frame("game-remove-on", 70, 70);
        TouchBuild remove = BuildButton("Remove", 790, 440, 70, 70, TouchBuild.BtnType.Remove, -1, bottom, gr);
        gr.s_removeObj = Names(remove.GetComponent<GUIQuadObj>(), "game-remove", "game-remove-on");

        gr.oneTB = BuildButton("HeroBtn_Bg", 427, 240, 854, 480, TouchBuild.BtnType.Bg, 0, bottom, gr, 100);

        ui.inactiveWhenGameover = new GameObject[] { bottom, null, top };
        return ui;
    }

    /// <summary>UIHelp with the four help pages it shows on the first battle.</summary>
    static void BuildHelpPages(GameRef gr, UIGame ui)
    {
        GameObject go = Obj("UIHelp");
        UIHelp uh = Add<UIHelp>(go);
        uh.gr = gr;
        uh.helpMgr = QuadMgr("HelpMgr");
        uh.helpMaterial = Mat("Help");
        uh.helpMesh = Add<MeshRenderer>(Obj("HelpMesh"));
        uh.helpMesh.enabled = false;
        HelpPages(uh);
        ui.inactiveWhenGameover[1] = go;
    }

    /// <summary>The pause menu the option button opens (StopGame): continue, restart, save and leave, main menu.</summary>
    static void BuildPauseMenu(GameRef gr, UIGame ui)
    {
        GameObject pause = Menu("Pause");
        Quad("PauseBg", 427, 240, 400, 320, pause, 6);
        Bcs cont = GameButton("Button-Continue[-Pause]", 427, 150, 220, 50, "BackGame", pause, gr, ui, 5);
        cont.runMMCommand = true;
        // ResetGame and SaveGame show the button's pressed frame (UpdateUV(1)) before they leave
        SetFrames(GameButton("Button-Restart", 427, 215, 220, 50, "ResetGame", pause, gr, ui, 5).mm, 2);
        SetFrames(GameButton("Button-SaveExit", 427, 280, 220, 50, "SaveGame", pause, gr, ui, 5).mm, 2);
        GameButton("Button-MainMenu", 427, 345, 220, 50, "BackToMainMenu", pause, gr, ui, 5);
    }

    /// <summary>
    /// The result screen (MenuEffects group 1), drawn by its own quad managers: nothing of it is drawn or touchable
    /// until UIGame.GameResult re-inits them (ReInitMgr). Win-only parts in overMenus; restart and main menu.
    /// </summary>
    static void BuildResult(GameRef gr, UIGame ui, ScenesInit init)
    {
        GUIQuadMgr keep = mgr;
        GameObject root = Obj("GameResult");
        GUIQuadMgr overMgr = Add<GUIQuadMgr>(root);
        mgr = overMgr;
        ui.overMgrs = new[] { overMgr };
        ui.overLists = new[] { Add<UIList>(root), Add<UIList>(Obj("OverBgList", root)) };
        ui.overLists[0].fileName = "over";

        foreach (string s in new[] { "over-ton", "over-yin", "over-jin" }) Frame(s, 200, 60);
        Frame("over-num-0", 24, 32);
        string[] nums = new string[9];
        for (int i = 1; i <= 9; i++) { nums[i - 1] = "over-num-" + i; Frame(nums[i - 1], 24, 32); }

        Quad("OverBg", 427, 240, 600, 380, root, 6);
        ui.starObj = Quad("OverStar", 427, 130, 200, 60, root, 5);
        ui.rewardObjs = new GUIQuadObj[3];
        ui.rewardCounts = new GUIQuadObj[3];
        for (int i = 0; i < 3; i++)
        {
            ui.rewardObjs[i] = Quad("OverReward" + i, 340 + 87 * i, 215, 80, 40, root, 5);
            ui.rewardObjs[i].Tint = new Color(1, 1, 1, 0);
            // digits: units, tens, hundreds from the right
            ui.rewardCounts[i] = Names(Quad("OverRewardCount" + i, 500 - 26 * i, 270, 24, 32, root, 5), "over-num-0", nums);
            ui.rewardCounts[i].Tint = new Color(1, 1, 1, 0);
        }
        Bcs next = GameButton("Button-Next", 427, 330, 160, 50, "ToNextLevel", root, gr, ui, 5);
        ui.overMenus = new[] { ui.starObj, next.obj };
        Bcs restart = GameButton("Button-Again", 320, 390, 160, 50, "ResetGame", root, gr, ui, 5);
        SetFrames(restart.mm, 2);
        Bcs menu = GameButton("Button-Menu", 534, 390, 160, 50, "BackToMainMenu", root, gr, ui, 5);
        ui.overButtons = new[] { restart.obj, menu.obj };
        foreach (GUIQuadObj q in root.GetComponentsInChildren<GUIQuadObj>(true))
            overMgr.RemoveFromActiveList(q);
        mgr = keep;
        init.menuEffects.menus = new GameObject[] { gr.s_heroBtnObjs[1].transform.parent.gameObject, root };
    }

    // ---- debug ------------------------------------------------------------------------------------------------

    /// <summary>
    /// The debug overlay (Test: FPS/state text, a spot placed at each mouse click, Lose/Win buttons) and the point
    /// recorder (MouseGetPoint: Print, KillAll, Perfect End, Normal End).
    /// </summary>
    static void BuildDebug(GameRef gr, int map)
    {
        GameObject go = Obj("Test");
        Test t = Add<Test>(go);
        t.gr = gr;
        GameObject text = Obj("TestText");
        Add<GUIText>(text);
        t.gs = text;
        t.boo = true;
        t.setType = Test.SetPosType.BuildPos;
        t.id = 200;
        t.par = gr.buildPosByMap[Mathf.Clamp(map, 8, 14)].transform;

        GameObject spot = Obj("MapBuild");
        Add<BoxCollider>(spot);
        TouchBuild tb = Add<TouchBuild>(spot);
        BuildRef br = Add<BuildRef>(spot);
        br.thisTB = tb;
        br.buildPS = SpriteChild("Mark", spot);
        Engine.MakePrefab(spot);
        t.mapBuild = spot;
        GameObject mine = Obj("MineBuild");
        Add<BoxCollider>(mine);
        MineRef mr = Add<MineRef>(mine);
        mr.subPS = SpriteChild("Mark", mine, true);
        Engine.MakePrefab(mine);
        t.mineBuild = mine;
        GameObject bombPos = Obj("BombBuild");
        Add<BoxCollider>(bombPos);
        Engine.MakePrefab(bombPos);
        t.bombBuild = bombPos;

        MouseGetPoint mgp = Add<MouseGetPoint>(Obj("MouseGetPoint"));
        mgp.gr = gr;
    }

    // ---- state ------------------------------------------------------------------------------------------------

    static string F(float f)
    {
        return f.ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>Layout point (854x480, y down) of a world point under the main camera.</summary>
    static string ScreenOf(Vector3 p)
    {
        Camera cam = Camera.main;
        if (cam == null) return "";
        Vector3 s = cam.WorldToScreenPoint(p);
        return "(" + Mathf.RoundToInt(s.x) + "," + Mathf.RoundToInt(Screen.height - s.y) + ")";
    }

    /// <summary>What a player sees of the battle: money, lives, wave, heroes, monsters, props, speed, pause/over.</summary>
    public static void BattleState(StringBuilder sb)
    {
        GameObject grObj = GameObject.Find("GameRef");
        GameRef gr = grObj ? grObj.GetComponent<GameRef>() : null;
        if (gr == null || gr.gameCtr == null)
        {
            sb.Append("battle: none\n");
            return;
        }
        GameControl gc = gr.gameCtr;
        string status;
        switch (GameControl.gameStatus)
        {
            case 1: status = Time.timeScale == 0 ? "paused" : "playing"; break;
            case 2: status = "paused (menu)"; break;
            case 3: status = GameControl.isWin ? "over: victory" : "over: defeat"; break;
            case 4: status = "leaving"; break;
            default: status = "starting"; break;
        }
        GameObject helpObj = GameObject.Find("UIHelp");
        UIHelp help = helpObj ? helpObj.GetComponent<UIHelp>() : null;
        if (help && help.enabled && !MainMenu.isRun) status = "help page open (a tap turns the page)";
        sb.Append("battle: map ").Append(GameControl.mapIndex).Append(' ').Append(GameControl.gameMode)
          .Append("  ").Append(status).Append("  speed x").Append(GameControl.gameSpeed).Append('\n');
        sb.Append("money: ").Append(gc.totalMoney).Append("  lives: ").Append(gc.nowLife);
        if (gr.uiGame) sb.Append('/').Append(gr.uiGame.maxLifeCount);
        sb.Append("  wave: ").Append(gc.nowLevel).Append('/').Append(gc.totalLevel)
          .Append(gc.isDuringLevel || GameControl.gameStatus != 1 ? "" : " (spawning)").Append('\n');

        List<string> btns = new List<string>();
        for (int i = 0; i < GameInit.heros.Count; i++)
        {
            int id = GameInit.heros[i];
            string s = "Hero" + id + " $" + HeroProperty.costList[id];
            GUIQuadObj q = gr.s_heroBtnObjs != null && i + 1 < gr.s_heroBtnObjs.Length ? gr.s_heroBtnObjs[i + 1] : null;
            if (q) s += " (" + F(q.Location.x) + "," + F(q.Location.y) + ")" + (q.Enabled ? "" : " greyed");
            btns.Add(s);
        }
        sb.Append("hero buttons: ").Append(btns.Count > 0 ? string.Join(", ", btns) : "none").Append('\n');

        GameObject spots = gr.currentBuildMap;
        if (spots)
        {
            List<string> free = new List<string>(), heroes = new List<string>(), mines = new List<string>();
            foreach (TouchBuild tb in spots.GetComponentsInChildren<TouchBuild>())
            {
                if (tb.btnType != TouchBuild.BtnType.BuildPos) continue;
                HeroAI h = tb.heroStandOn;
                if (h == null)
                {
                    free.Add(tb.BtnStandForID + " " + ScreenOf(tb.transform.position));
                    continue;
                }
                string s = "Hero" + h.heroPro.heroID + " on spot " + tb.BtnStandForID + " " + ScreenOf(h.thisT.position)
                           + " " + h.heroState.ToString().ToLowerInvariant() + " (" + h.monsters.Count + " in range)";
                if (h.heroState == HeroAI.HeroState.Attack && h.tarMonster) s += " #" + h.tarMonster.name;
                if (h.attackUp) s += " +atk";
                if (!h.enabled && GameControl.gameStatus != 3) s += " stunned";
                heroes.Add(s);
            }
            foreach (MineRef m in spots.GetComponentsInChildren<MineRef>())
                mines.Add(m.posID + " " + ScreenOf(m.transform.position) + (m.collider.enabled ? " free" : " mined"));
            sb.Append("heroes: ").Append(heroes.Count > 0 ? string.Join("; ", heroes) : "none").Append('\n');
            sb.Append("free spots: ").Append(free.Count > 0 ? string.Join(", ", free) : "none").Append('\n');
            sb.Append("mine spots: ").Append(mines.Count > 0 ? string.Join(", ", mines) : "none").Append('\n');
        }

        List<string> mons = new List<string>();
        int waiting = 0;
        if (gr.monstersAI != null)
        {
            foreach (MonsterAI m in gr.monstersAI)
            {
                if (m == null || m.mp == null) continue;
                if (!m.isGo)
                {
                    if (m.mp.hp > 0) waiting++;
                    continue;
                }
                if (m.mp.hp <= 0) continue;
                string s = "#" + m.name + " id" + m.monsterID + " hp " + m.mp.hp + "/" + m.mp.totalHp + " at "
                           + ScreenOf(m.thisTransform.position);
                if (m.mp.monType == MonsterProperty.MonType.air) s += " air";
                if (m.mp.slowDownTime > 0) s += " slowed";
                mons.Add(s);
            }
        }
        sb.Append("monsters: ").Append(mons.Count).Append(" alive");
        if (waiting > 0) sb.Append(", ").Append(waiting).Append(" waiting");
        if (mons.Count > 0) sb.Append(": ").Append(string.Join("; ", mons));
        sb.Append('\n');

        string key = DataDictionary.gameKey + "_Prop";
        sb.Append("props: grenade ").Append(PlayerPrefs.GetInt(key + 1)).Append("  mine ").Append(PlayerPrefs.GetInt(key + 2))
          .Append("  bombing ").Append(PlayerPrefs.GetInt(key + 3)).Append(BombingManager.cd ? " (cooling down)" : "").Append('\n');
        GameObject debugText = GameObject.Find("TestText");
        if (debugText && debugText.guiText)
            sb.Append("debug: ").Append(debugText.guiText.text.Replace("\n", " |")).Append('\n');
        if (TouchBuild.target || TouchBuild.wTarget || TouchBuild.rTarget || TouchBuild.buildType == 1)
            sb.Append("building: id ").Append(TouchBuild.buildId).Append(TouchBuild.buildType == 1 ? " (waiting for the second tap)" : "").Append('\n');
    }
}
