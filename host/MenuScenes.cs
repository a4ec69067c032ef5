/*
 * Builds each menu scene in code. Every Build method gets the scene's ScenesInit from Common, adds
 * the scene's UI script, lays out quads, buttons and digit widgets at fixed 854x480 positions,
 * wires them into that script's fields, and ends with Finish(init). The six menu scenes between
 * MainMenu and MainMenu_Field also call Loading(init) and QuitDialog; Logo, Help and GameOver do
 * neither. The builders share static state with the rest of Scenes: mgr is the quad manager that
 * new widgets go to, and curMain, curLevel, curReady, curStory and curPage keep the script just
 * built. Button names carry a bracketed part, such as [MainMenu_Level] or [+Option], that names a
 * scene or menu.
 */
using UnityEngine;

/// <summary>
/// The menu scenes: Logo, MainMenu (and MainMenu_Back, the same scene with UIMain.isBack: the main menu
/// coming back from the store, achievements or field guide), MainMenu_Level, MainMenu_Ready, MainMenu_Store,
/// MainMenu_Achievement, MainMenu_Field, Help, GameOver. Layout 854x480, y down; lower depth in front.
/// </summary>
public static partial class Scenes
{
    // ---- Logo ------------------------------------------------------------------------------------------

    static void BuildLogo()
    {
        // Logo, Help and GameOver pass false to Common and, unlike the menu scenes, get no loading
        // screen or quit dialog.
        ScenesInit init = Common(false);
        Add<UILogo>(Obj("UILogo"));
        Quad("Logo", 427, 240, 400, 200);
        // Every builder ends with Finish on the ScenesInit it got from Common, after all widgets
        // are in place.
        Finish(init);
    }

    // ---- MainMenu / MainMenu_Back ----------------------------------------------------------------------

    static void BuildMainMenu(bool back)
    {
        ScenesInit init = Common(true);
        Loading(init);
        UIMain ui = Add<UIMain>(Obj("UIMain"));
        // Kept in the shared curMain field, so the Scenes code that runs after the build can reach
        // this scene's UIMain.
        curMain = ui;
        ui.isBack = back;
        ui.gui = curGui;
        ui.scenesInit = init;
        ui.menuCtr = init.menuControl;
        // movePramas[1] is the 500-pixel drop used below to park the menus off screen on the way
        // back.
        ui.movePramas = new float[] { 0.4f, 500f };
        ui.boundPramas = new float[] { 0.1f, 0.1f };
        ui.clickPramas = 0.05f;

        Quad("MainBg", 427, 240, 854, 480, null, 100);
        GUIQuadObj title = Quad("Title", 427, 80, 400, 100, null, 20);
        // the four big buttons, each with its label: the pairs UIMain.ClickMenu animates (frames 0..6)
        Bcs newGame = Button("Button-NewGame[MainMenu_Level]", 427, 190, 220, 56, "NewGame");
        MainMenu newGameText = Framed("NewGameText", 427, 190, 160, 30, 7, null, 9);
        Bcs cont = Button("Button-Continue", 427, 255, 220, 56, "ContinueLastGame");
        MainMenu contText = Framed("ContinueText", 427, 255, 160, 30, 7, null, 9);
        Bcs option = Button("Button-Option[+Option]", 427, 320, 220, 56, "Option");
        MainMenu optionText = Framed("OptionText", 427, 320, 160, 30, 7, null, 9);
        Bcs more = Button("Button-MoreGame", 427, 385, 220, 56, "GoToMoreGame");
        MainMenu moreText = Framed("MoreGameText", 427, 385, 160, 30, 7, null, 9);
        // Seven frames per button, matching the seven frames each label is given with Framed.
        foreach (Bcs b in new[] { newGame, cont, option, more }) SetFrames(b.mm, 7);
        // Button and label alternate in pairs, so index 2k is a button and 2k+1 is its label.
        ui.clickMenus = new[] { newGame.mm, newGameText, cont.mm, contText, option.mm, optionText, more.mm, moreText };

        Bcs shop = Button("Button-Shop[MainMenu_Store]", 60, 190, 80, 56, "ToOtherScene");
        Bcs achieve = Button("Button-Achievement[MainMenu_Achievement]", 60, 255, 80, 56, "ToOtherScene");
        Bcs field = Button("Button-Field[MainMenu_Field]", 60, 320, 80, 56, "ToOtherScene");
        Bcs help = Button("Button-Help", 60, 385, 80, 56, "LoadHelp");
        Bcs user = Button("Button-User[+User]", 790, 50, 70, 70);
        GUIQuadObj nameBoard = Quad("NameBoard", 660, 50, 160, 40, null, 11);
        GUIQuadObj vipBoard = Quad("VIPBoard", 790, 410, 90, 90, null, 11);
        // 16: the member's gift button, 17: the join offer; both open the VIP panel
        Bcs vipGift = Button("Button-VIPGift[+VIP]", 790, 410, 80, 80, "ChangeVIPPannel", null, 10, false);
        vipGift.runMMCommand = true;
        Bcs vipJoin = Button("Button-VIP[+VIP]", 790, 410, 80, 80);
        // everything that bounces out/in; [6] Continue (greyed without a save), [8] its label on the way back
        ui.boundObjs = new[] { title, newGame.obj, newGameText.obj, option.obj, optionText.obj, more.obj, cont.obj, moreText.obj,
                               contText.obj, shop.obj, achieve.obj, field.obj, help.obj, user.obj, nameBoard, vipBoard,
                               vipGift.obj, vipJoin.obj };
        // For example, the title at y 80 moves to y 580, below the 480-high screen, and every
        // other bounced widget drops by the same 500.
        if (back)
        {
            // coming back: the menus wait below the screen and bounce up (UIMain.LoadBackMenus)
            foreach (GUIQuadObj q in ui.boundObjs)
                q.Location = new Vector2(q.Location.x, q.Location.y + ui.movePramas[1]);
        }

        // The option, user and VIP menus are built after the move, and none of them is in
        // boundObjs, so they keep their own positions.
        BuildOptionMenu(ui);
        BuildUserMenus(ui);
        BuildVipMenu(ui);
        QuitDialog();
        Finish(init);
    }

    /// <summary>Options: music and sound volume sliders, language switch.</summary>
    static void BuildOptionMenu(UIMain ui)
    {
        GameObject opt = Menu("Option");
        Quad("OptionBg", 427, 240, 520, 360, opt, 6);
        // The sound type is 0 for music and 1 for sound; the two tracks sit 70 pixels apart at y
        // 170 and 240.
        Slider("MusicSlider", 0, 170, opt);
        Slider("SoundSlider", 1, 240, opt);
        // one button per language, hidden until UIMain.LoadLanguageButtons shows the current one; it turns itself out, the other in
        Bcs zh = Button("Button-Language-zh", 427, 320, 160, 50, "ChangeLanguage", opt, 5, false);
        Bcs en = Button("Button-Language-en", 427, 320, 160, 50, "ChangeLanguage", opt, 5, false);
        // UIMain keeps both language buttons in zh, en order, while each button keeps its own pair
        // with itself first.
        ui.languageObjs = new[] { zh.obj, en.obj };
        zh.languageObjs = new[] { zh.obj, en.obj };
        en.languageObjs = new[] { en.obj, zh.obj };
        Button("Button-CloseOption[-Option]", 650, 100, 50, 50, "CloseOptions", opt, 5);
    }

    /// <summary>A volume slider: touch track (SoundButton), fill bar objs[0], knob objs[1]; track x 277..577.</summary>
    static SoundButton Slider(string name, int soundType, float y, GameObject parent)
    {
        // The touch track is 320 wide and centred at 427, so it spans 267..587, a little wider
        // than the 277..577 travel.
        GUIQuadObj track = Quad(name, 427, y, 320, 40, parent, 5);
        Touchable(track);
        SoundButton sb = Add<SoundButton>(track.gameObject);
        sb.soundType = soundType;
        // The fill is 300 wide and centred at 427, so it spans exactly 277..577, the same ends as
        // locations.
        GUIQuadObj fill = Quad(name + "-Fill", 427, y, 300, 16, parent, 4);
        // The knob is placed at 577, the right end of the travel.
        GUIQuadObj knob = Quad(name + "-Knob", 577, y, 30, 30, parent, 3);
        sb.objs = new[] { fill, knob };
        // Left end, middle and right end of the travel, all centred on the track's 427.
        sb.points = new float[] { 277, 427, 577 };
        // The fill and knob stay on the track's own row; only x changes.
        sb.updateY = new float[] { y, y, y };
        sb.locations = new float[] { 277, 577 };
        return sb;
    }

    /// <summary>The two player slots with load / delete / rename / new, the name entry and the delete question.</summary>
    static void BuildUserMenus(UIMain ui)
    {
        GameObject user = Menu("User");
        Quad("UserBg", 427, 240, 560, 380, user, 6);
        ui.selectObj = Names(Quad("UserSelect", 427, 110, 200, 40, user, 5, false), "user-select-1", "user-select-2");
        ui.selectButtons = new MainMenu[2];
        ui.saves = new GUIQuadObj[2];
        for (int i = 0; i < 2; i++)
        {
            // The two slots are centred at x 327 and 527; teamNum numbers them from 1.
            Bcs slot = Button("Button-Player" + (i + 1), 327 + 200 * i, 200, 180, 110, "", user, 5);
            slot.mm.teamNum = i + 1;
            SetFrames(slot.mm, 2);          // 0 normal, 1 chosen
            ui.selectButtons[i] = slot.mm;
            // Each save picture sits on its slot's centre at depth 4, in front of the slot at
            // depth 5, and starts hidden.
            ui.saves[i] = Names(Quad("Save" + (i + 1), 327 + 200 * i, 200, 160, 90, user, 4, false), "save-empty", "save-used");
        }
        Bcs load = Button("Button-LoadUser[-User]", 287, 320, 120, 50, "ChangeUser", user, 5);
        load.runMMCommand = true;
        Bcs del = Button("Button-DeleteUser[+Delete]", 427, 320, 120, 50, "SetDeleteText", user, 5);
        del.runMMCommand = true;
        Bcs rename = Button("Button-ReName[+UserName]", 567, 320, 120, 50, "ReName", user, 5);
        // Load and delete run their MainMenu command; rename does not set runMMCommand.
        ui.clickButtons = new[] { load.mm, del.mm, rename.mm };
        // the scene's chosen slot until one is pressed (UIMain.Awake sets it again, except on the way back)
        ui.menuCtr.teams[0] = ui.selectButtons[0];
        Button("Button-NewUser[+UserName]", 427, 390, 160, 50, "", user, 5);
        Button("Button-CloseUser[-User]", 680, 80, 50, 50, "", user, 5);

        GameObject entry = Menu("UserName");
        Quad("NameBg", 427, 240, 420, 220, entry, 3);
        Quad("NameBox", 427, 210, 300, 50, entry, 2);
        // UIMain keeps the OK button's MainMenu so it can act on the name the entry receives.
        ui.userNameMM = Button("Button-NameOK", 347, 300, 120, 50, "UpdateUser", entry, 2).mm;
        Button("Button-NameCancel[-UserName]", 507, 300, 120, 50, "", entry, 2);

        GameObject deleteMenu = Menu("Delete");
        Quad("DeleteBg", 427, 240, 420, 220, deleteMenu, 3);
        ui.exitText = Names(Quad("DeleteText", 427, 210, 300, 50, deleteMenu, 2, false), "delete-text");
        // The delete question's text and OK button are kept on UIMain as exitText and exitOKMM.
        ui.exitOKMM = Button("Button-DeleteOK", 347, 300, 120, 50, "DeleteGameKey", deleteMenu, 2).mm;
        Button("Button-DeleteCancel[-Delete]", 507, 300, 120, 50, "", deleteMenu, 2);
    }

    /// <summary>
    /// The VIP panel as a non-member sees it (UIMain.VIPButtonInit switches it for a member): the join offer
    /// (VIPObjs[4], buys VIP through billing), the gift box and its roll (members), the gift countdowns.
    /// </summary>
    static void BuildVipMenu(UIMain ui)
    {
        GameObject vip = Menu("VIP");
        // the atlas frames the VIP scripts swap in (a member's gift box would otherwise shrink to nothing)
        Frame("vip-panel-gift", 600, 400);
        Frame("vip-gift-ready", 120, 60);
        Frame("vip-gift-roll", 100, 100);
        // Fifteen numbered gift frames, vip-gift-0 to vip-gift-14, the same names the roll gets
        // below.
        for (int i = 0; i < 15; i++) Frame("vip-gift-" + i, 100, 100);
        Frame("vip-gift-frame-open", 140, 140);
        // The panel has two looks: vip-panel for non-members and vip-panel-gift.
        GUIQuadObj panel = Names(Quad("VIPPanel", 427, 240, 600, 400, vip, 6), "vip-panel", "vip-panel-gift");
        GUIQuadObj vipTitle = Quad("VIPTitle", 587, 173, 200, 50, vip, 5);
        Bcs gift = Button("Button-GetGift", 408, 365, 120, 60, "GetGift", vip, 4);
        Names(gift.obj, "vip-gift-ready");
        gift.obj.animSize = new Vector2[1];
        Audio(gift.gameObject);
        // The gift button and the roll start inactive, as the panel starts in its non-member look.
        gift.gameObject.active = false;
        string[] rolls = new string[15];
        for (int i = 0; i < rolls.Length; i++) rolls[i] = "vip-gift-" + i;
        MainMenu roll = Framed("GiftRoll", 408, 250, 100, 100, 1, vip, 5);
        Names(roll.obj, "vip-gift-roll", rolls);
        Audio(roll.gameObject);
        roll.gameObject.active = false;
        Bcs join = Button("Button-BuyVIP", 403, 295, 200, 60, "BuyVIP", vip, 4);
        GUIQuadObj frame = Names(Quad("GiftFrame", 408, 250, 140, 140, vip, 5), "vip-gift-frame", "vip-gift-frame-open");
        // The order is fixed for UIMain: 0 panel, 1 title, 2 gift, 3 roll, 4 join offer, 5 frame.
        ui.VIPObjs = new[] { panel, vipTitle, gift.obj, roll.obj, join.obj, frame };
        ui.giftCloseButton = Button("Button-CloseVIP", 680, 80, 50, 50, "CloseVIP", vip, 4).obj;
        // countdown digits: [0..2] s/m/h of the free gift, [3],[4] its colons, [5..7] s/m/h on the panel
        ui.giftTimeMM = new MainMenu[8];
        string[] part = { "Sec", "Min", "Hour" };
        for (int i = 0; i < 3; i++)
        {
            // x = 480 - 50*i puts seconds at 480, minutes at 430 and hours at 380; the panel row
            // repeats those x at y 150.
            ui.giftTimeMM[i] = Digits("GiftTime" + part[i], 480 - 50 * i, 430, vip, 3);
            ui.giftTimeMM[i + 5] = Digits("PanelTime" + part[i], 480 - 50 * i, 150, vip, 3);
        }
        // The colons at 455 and 405 fall halfway between the seconds and minutes and between the
        // minutes and hours.
        ui.giftTimeMM[3] = Framed("GiftColon1", 455, 430, 8, 28, 1, vip, 3);
        ui.giftTimeMM[4] = Framed("GiftColon2", 405, 430, 8, 28, 1, vip, 3);
        // All eight countdown widgets start hidden and inactive, colons included.
        foreach (MainMenu mm in ui.giftTimeMM)
        {
            mm.obj.Visible = false;
            mm.gameObject.active = false;
        }
    }

    // ---- MainMenu_Level --------------------------------------------------------------------------------

    static void BuildLevel()
    {
        ScenesInit init = Common(true);
        Loading(init);
        // Kept in curLevel; the shared mgr serves as both the wave counter's and the medal
        // counter's manager.
        UILevel ul = Add<UILevel>(Obj("UILevel"));
        curLevel = ul;
        ul.thMgr = mgr;
        ul.moneyMgr = mgr;
        ul.mapMaterial = new Material(Shader.Find("Diffuse"));
        Quad("LevelBg", 427, 240, 854, 480, null, 100);
        Quad("MapPreview", 640, 420, 120, 70, null, 20);

        // One entry per map number 1..14; array index i holds map i + 1.
        int n = 14;
        ul.levelsMM = new MainMenu[n];
        ul.levelsLock = new GUIQuadObj[n];
        ul.levelsScore = new GUIQuadObj[n];
        ul.selecetObj = Quad("LevelSelect", 100, 200, 100, 90, null, 15);
        for (int i = 0; i < n; i++)
        {
            // maps 8-14 are this game's (play starts at 8, UILevel); 1-7 are kept for the tables' indexes, never shown
            int map = i + 1;
            bool shown = map >= 8;
            // All maps share row y 200, and i % 7 repeats x, so map 8 (i 7) sits at x 100 like map
            // 1, and map 14 (i 13) sits at 100 + 6*109 = 754.
            float x = 100 + (i % 7) * 109, y = 200;
            Bcs b = Button("Button-Map" + map, x, y, 90, 80, "ChangeLevel", null, 10, shown);
            b.levelIndex = map;
            b.gameObject.tag = "Untagged";          // UILevel tags the unlocked ones
            // A single frame; the lock and score quads give the map's state.
            SetFrames(b.mm, 1);
            ul.levelsMM[i] = b.mm;
            // only maps 11-14 can be bought with medals (UILevel's cost table); the others' lock is an image
            GUIQuadObj lk;
            if (map >= 11)
            {
                // The lock is itself a button here, carrying the map number so OpenUnLockMap knows
                // which map to offer in the pay menu.
                Bcs lb = Button("Lock-Map" + map + "[+PayMenu]", x, y, 44, 44, "OpenUnLockMap", null, 8);
                lb.levelIndex = map;
                lk = lb.obj;
            }
            else lk = Quad("Lock-Map" + map, x, y, 44, 44, null, 8, shown);
            ul.levelsLock[i] = lk;
            // The score badge sits 52 pixels below its map button and starts hidden for maps 1-7.
            ul.levelsScore[i] = Quad("Score-Map" + map, x, y + 52, 60, 20, null, 9, shown);
        }
        foreach (string f in scoreFrames) Frame(f, 60, 20);     // the score badges (atlas frames)
        // The wave digits sit under the map preview at x 640, y 420; medals are at the top right.
        ul.thMM = Digits("WaveDigits", 560, 420);
        ul.moneyMM = Digits("MedalDigits", 700, 40);

        Bcs easy = Button("Button-Easy", 200, 420, 120, 50, "ChangeDifficulty");
        // Both mode buttons share one spot; only Easy starts visible.
        Bcs hard = Button("Button-Hard", 200, 420, 120, 50, "ChangeDifficulty", null, 10, false);
        easy.difficulty = 0;
        hard.difficulty = 1;
        easy.difficultyBcs = hard;      // pressing the shown mode switches to the other one
        hard.difficultyBcs = easy;
        Button("Button-Back[MainMenu_Back]", 50, 40, 80, 50);
        Button("Button-Shop[MainMenu_Store]", 60, 420, 80, 50);
        Button("Button-Next[MainMenu_Ready]", 790, 420, 100, 60);

        GameObject pay = Menu("PayMenu");
        Quad("PayBg", 427, 240, 400, 260, pay, 6);
        // The pay text's three looks are pay-level, pay-level-0 and pay-level-ok.
        ul.payLevelObj = Names(Quad("PayText", 427, 200, 300, 60, pay, 5), "pay-level", "pay-level-0", "pay-level-ok");
        ul.okMM = Button("Button-PayOK", 347, 320, 120, 50, "CallPay", pay, 4).mm;
        ul.cancelObj = Button("Button-PayCancel[-PayMenu]", 507, 320, 120, 50, "", pay, 4).obj;
        // An empty array: this scene has no widgets for it.
        ul.dalibao = new GUIQuadObj[0];

        QuitDialog();
        Finish(init);
    }

    // ---- MainMenu_Ready --------------------------------------------------------------------------------

    /// <summary>
    /// A column that scrolls up and down (EasyTouchMove's default moveTar): a touch strip (EasyTouchMove) and the
    /// object it moves, list, which holds the column's widgets.
    /// </summary>
    static EasyTouchMove ScrollList(string area, float x, float y, int w, int h, string name, out GameObject list)
    {
        // Depth 50 puts the strip behind the list's widgets at depths 18 to 21, so touches between
        // widgets reach it.
        GUIQuadObj strip = Quad(area, x, y, w, h, null, 50);
        Touchable(strip);
        EasyTouchMove etm = Add<EasyTouchMove>(strip.gameObject);
        list = Obj(name);
        // The list object is the single page this strip moves.
        etm.pageParents = new[] { list };
        return etm;
    }

    /// <summary>
    /// Indexed by hero number 1..12, so entry 0 is never read; hero 6 costs 3 medals and hero 9
    /// costs 5.
    /// </summary>
    static readonly int[] heroMedals = { 0, 0, 0, 0, 0, 3, 1, 0, 3, 5, 3, 0, 5 };   // UIReady's hero prices

    static void BuildReady()
    {
        ScenesInit init = Common(true);
        UILoading loading = Loading(init);
        UIReady ur = Add<UIReady>(Obj("UIReady"));
        curReady = ur;
        ur.guiMgr = mgr;
        ur.textMgr = QuadMgr("TextMgr");
        ur.uiLoading = loading;
        Quad("ReadyBg", 427, 240, 854, 480, null, 100);

        // the hero list: a column at x 90 that scrolls (EasyTouchMove on the strip behind it)
        EasyTouchMove etm = ScrollList("HeroListArea", 130, 260, 240, 460, "HeroList", out GameObject list);
        int n = 12;
        ur.waitButtons = new GUIQuadObj[n];
        ur.waitMenus = new MainMenu[n];
        ur.lockButtons = new GUIQuadObj[n];
        for (int i = 0; i < n; i++)
        {
            int hero = i + 1;
            // Rows run from y 55 to 55 + 45*11 = 550, past the 480 screen, which is why the column
            // scrolls.
            float y = 55 + 45 * i;
            Bcs wb = Button("Button-Hero" + hero, 90, y, 140, 40, "ReadyHero", list, 20, false);
            wb.heroIndex = hero;
            wb.gameObject.tag = "Untagged";        // UIReady tags the bought ones
            ur.waitButtons[i] = wb.obj;
            // Each hero's picture takes two frames and lies just in front of its button, at depth
            // 19.
            ur.waitMenus[i] = Framed("Hero" + hero, 90, y, 130, 36, 2, list, 19, false);
            Bcs lb = Button("Lock-Hero" + hero + "[+PayMenu]", 90, y, 36, 36, "OpenUnLockHero", list, 18, false);
            lb.heroIndex = hero;
            lb.medalCount = heroMedals[hero];
            ur.lockButtons[i] = lb.obj;
        }
        // The first and last hero buttons are the ends the scroll checks against headPosition's y
        // 55 and 460.
        etm.headObjs = new[] { ur.waitButtons[0], ur.waitButtons[n - 1] };
        etm.headPosition = new[] { new Vector2(90, 55), new Vector2(90, 460) };
        ur.etm = etm;

        // the five places of the chosen heroes (a press sends the hero back)
        ur.readyMenus = new MainMenu[5];
        for (int k = 0; k < 5; k++)
        {
            Bcs rb = Button("Button-Ready" + (k + 1), 330 + 95 * k, 400, 80, 80, "UnReadyHero", null, 10, false);
            // Here heroIndex is the slot number 0..4, not a hero number as in the list above.
            rb.heroIndex = k;
            SetFrames(rb.mm, 12);       // frame = hero - 1
            ur.readyMenus[k] = rb.mm;
        }
        // the map's monsters
        ur.monsters = new MainMenu[18];
        for (int j = 0; j < 18; j++)
            ur.monsters[j] = Framed("Monster" + (j + 1), 330 + 55 * (j % 9), 90 + 55 * (j / 9), 50, 50, 1);
        // props the player owns (two digits each)
        ur.prop1Objs = new[] { Digits("Prop1-Tens", 410, 260), Digits("Prop1-Ones", 430, 260) };
        ur.prop2Objs = new[] { Digits("Prop2-Tens", 560, 260), Digits("Prop2-Ones", 580, 260) };
        ur.prop3Objs = new[] { Digits("Prop3-Tens", 710, 260), Digits("Prop3-Ones", 730, 260) };
        ur.moneyText = Digits("MedalDigits", 560, 40);
        ur.arowLight = Quad("ArrowLight", 700, 400, 60, 40, null, 9, false);
        // The start button and the arrow light start hidden.
        ur.startButton = Button("Button-Start", 790, 420, 110, 60, "StartGame", null, 10, false).obj;
        Button("Button-Back[MainMenu_Level]", 790, 40, 80, 50);
        // The shop button runs its own ToMainMenu command as well (runMMCommand).
        Bcs shop = Button("Button-Shop[MainMenu_Store]", 690, 40, 80, 50, "ToMainMenu");
        shop.runMMCommand = true;

        GameObject pay = Menu("PayMenu");
        Quad("PayBg", 427, 240, 400, 260, pay, 6);
        ur.medalText = Framed("PayMedals", 427, 200, 200, 60, 1, pay, 5);
        // Six looks for the medal price, pay-medal and pay-medal-1 to pay-medal-5.
        Names(ur.medalText.obj, "pay-medal", "pay-medal-1", "pay-medal-2", "pay-medal-3", "pay-medal-4", "pay-medal-5");
        Button("Button-PayOK", 347, 320, 120, 50, "CallPay", pay, 4);
        Button("Button-PayCancel[-PayMenu]", 507, 320, 120, 50, "", pay, 4);

        QuitDialog();
        Finish(init);
    }

    // ---- MainMenu_Store --------------------------------------------------------------------------------

    static void BuildStore()
    {
        ScenesInit init = Common(true);
        Loading(init);
        // The store scene's script is UIStory, kept in curStory.
        UIStory us = Add<UIStory>(Obj("UIStory"));
        curStory = us;
        us.guiMgr = mgr;
        us.propCost = new[] { 100, 150, 300, 500 };     // EP: grenade, mine, bombing; medal
        Quad("StoreBg", 427, 240, 854, 480, null, 100);

        // the goods: one scrolling column of rows (drag on the strip at the left)
        EasyTouchMove etm = ScrollList("ShopListArea", 427, 270, 760, 400, "ShopList", out GameObject list);
        // Rows are 70 apart from y 110: props at 110..320, packs 2..8 at 390..810, EP rows at
        // 880..1020.
        float y = 110;
        const float row = 70;
        us.propCounts = new MainMenu[4];
        us.propCosts = new MainMenu[4];
        Bcs first = null, last = null;
        for (int p = 1; p <= 4; p++, y += row)
        {
            Quad("Prop" + p, 150, y, 60, 60, list, 20);
            us.propCounts[p - 1] = Digits("PropCount" + p, 260, y, list, 19);
            us.propCosts[p - 1] = Digits("PropCost" + p, 460, y, list, 19);
            Bcs b = Button("Button-BuyProp" + p, 680, y, 140, 50, "BuyProp", list, 20);
            b.propIndex = p;
            // first is the buy button of prop 1; last is overwritten by every later row and
            // finally by the pay button.
            if (first == null) first = b;
            last = b;
        }
        // packs bought through billing (Bcs.BuyStoreProp: 2 mines+3, 3 grenades+3, 4 bombings+3, 5 medal+1, 6 medals+3, 7 all+5, 8 VIP)
        for (int p = 2; p <= 8; p++, y += row)
        {
            Quad("Pack" + p, 300, y, 200, 50, list, 20);
            Bcs b = Button("Button-Pack" + p, 680, y, 140, 50, "BuyStoreProp", list, 20);
            b.propIndex = p;
            last = b;
        }
        // EP packs: choose one, then pay (billing)
        us.epMenus = new GUIQuadObj[3];
        us.EPCount = new MainMenu[3];
        us.DollarCount = new MainMenu[3];
        us.DollarCount9 = new MainMenu[6];
        float epTop = y;
        // After this loop y is 1090, one row past the third EP row.
        for (int e = 1; e <= 3; e++, y += row)
        {
            Bcs b = Button("Button-EP" + e, 350, y, 300, 50, "ChangeEP", list, 20);
            b.epIndex = e;
            us.epMenus[e - 1] = b.obj;
            us.EPCount[e - 1] = Digits("EPCount" + e, 300, y, list, 19);
            us.DollarCount[e - 1] = Digits("DollarCount" + e, 440, y, list, 19);
            // DollarCount9 holds two digits per EP row: indexes 0..2 at x 480 and indexes 3..5 at
            // x 500.
            us.DollarCount9[e - 1] = Digits("DollarCount9-" + e, 480, y, list, 19);
            us.DollarCount9[e + 2] = Digits("DollarCount9-" + (e + 3), 500, y, list, 19);
        }
        // The selection mark starts on the first EP row (epTop 880) and is drawn in front at depth
        // 21.
        us.epSelectMenu = Quad("EPSelect", 350, epTop, 310, 60, list, 21);
        // y - row puts the pay button on the third EP row, at y 1020.
        last = Button("Button-PayEP", 680, y - row, 140, 50, "PayForEP", list, 20);
        etm.headObjs = new[] { first.obj, last.obj };
        // The list's top end is the first buy button's own place (680, 110); its bottom end is at
        // y 440.
        etm.headPosition = new[] { first.obj.Location, new Vector2(last.obj.Location.x, 440) };
        us.etm = etm;

        us.moneyText = Digits("EPDigits", 560, 40);
        us.buttons = new[]
        {
            Button("Button-Achievement[MainMenu_Achievement]", 330, 40, 80, 50).obj,
            Button("Button-Field[MainMenu_Field]", 430, 40, 80, 50).obj,
        };
        Button("Button-Back[MainMenu_Back]", 50, 40, 80, 50, "UpdateTarget");

        QuitDialog();
        Finish(init);
    }

    // ---- MainMenu_Achievement ---------------------------------------------------------------------------

    const string AchievedFrame = "biaodan-wenzi-achievwment";
    /// <summary>
    /// Atlas frames for the score badges; BuildLevel registers them at 60x20.
    /// </summary>
    static readonly string[] scoreFrames = { "mapkuang-jingxin", "mapkuang-yinxin", "mapkuang-tongxin", "mapkuang-huixin" };
    static readonly string[] scoreNames = { "gold", "silver", "bronze", "grey" };

    static void BuildAchievement()
    {
        ScenesInit init = Common(true);
        Loading(init);
        UIAchievement ua = Add<UIAchievement>(Obj("UIAchievement"));
        Quad("AchievementBg", 427, 240, 854, 480, null, 100);
        // Both looks of a slot are registered at the slot's 500x60 size.
        Frame(AchievedFrame, 500, 60);          // the two looks of a slot (atlas frames)
        Frame(AchievedFrame + "-h", 500, 60);
        ua.achievementMenus = new GUIQuadObj[5];
        for (int i = 0; i < 5; i++)
            ua.achievementMenus[i] = Quad("Achievement" + (i + 1), 427, 110 + 70 * i, 500, 60, null, 20);
        Button("Button-Back[MainMenu_Back]", 50, 40, 80, 50, "UpdateTarget");
        Button("Button-Shop[MainMenu_Store]", 790, 40, 80, 50);
        Button("Button-Field[MainMenu_Field]", 700, 40, 80, 50);
        QuitDialog();
        Finish(init);
    }

    // ---- MainMenu_Field ----------------------------------------------------------------------------------

    const int guardPages = 12, enemyPages = 18;

    static void BuildField()
    {
        ScenesInit init = Common(true);
        Loading(init);
        Quad("FieldBg", 427, 240, 854, 480, null, 100);
        // the page ring: five page widgets; a swipe on the strip behind them turns it (MovePage)
        GUIQuadObj strip = Quad("FieldPages", 427, 250, 854, 260, null, 50);
        Touchable(strip);
        MovePage mp = Add<MovePage>(strip.gameObject);
        curPage = mp;
        mp.operationTar = 0;
        // The hero guide has 12 pages and the enemy guide has 18.
        mp.maxIndexs = new[] { guardPages, enemyPages };
        mp.pageObjs = new GUIQuadObj[5];
        mp.pageMaterials = new Material[5];
        for (int k = 0; k < 5; k++)
        {
            // Five pages at x 127 to 727, 150 apart, all on row y 250.
            mp.pageObjs[k] = Quad("Page" + (k + 1), 127 + 150 * k, 250, 130, 180, null, 20);
            // Each page widget gets its own material, so the five can show different pictures at
            // once.
            mp.pageMaterials[k] = new Material(Shader.Find("Diffuse"));
        }
        mp.fieldMaterials = new[] { new Material(Shader.Find("Diffuse")) };
        Quad("FieldDetail", 427, 430, 500, 80, null, 20);
        // the numbered page pictures MovePage indexes ("0".."n-1")
        for (int i = 0; i < guardPages; i++) Resources.Register("Others/GuardIMG/" + i, Texture("" + i));
        // The picture lists are registered under Others/GuardIMG and Others/EnemyIMG with index
        // names, for example "Others/EnemyIMG/17" for the last enemy page.
        for (int i = 0; i < enemyPages; i++) Resources.Register("Others/EnemyIMG/" + i, Texture("" + i));

        Button("Button-HeroField", 330, 40, 120, 50, "OpenHeroField");
        Button("Button-EnemyField", 470, 40, 120, 50, "OpenMonsterField");
        Button("Button-Back[MainMenu_Back]", 50, 40, 80, 50, "UpdateTarget");
        Button("Button-Shop[MainMenu_Store]", 790, 40, 80, 50);
        // the guide opens on the heroes' pages: ScenesInit's first message to its own object
        Bcs opener = Add<Bcs>(init.gameObject);
        opener.mp = mp;
        init.sendMsg = "OpenHeroField";
        QuitDialog();
        Finish(init);
    }

    /// <summary>
    /// Creates a 1x1 texture carrying the given name, for the resources registered above.
    /// </summary>
    static Texture2D Texture(string name)
    {
        Texture2D t = new Texture2D(1, 1);
        t.name = name;
        return t;
    }

    // ---- Help ----------------------------------------------------------------------------------------------

    static void BuildHelp()
    {
        ScenesInit init = Common(false);
        GameObject go = Obj("UIHelp");
        UIHelp uh = Add<UIHelp>(go);
        // The help pages get a quad manager of their own, separate from the scene's mgr.
        uh.helpMgr = QuadMgr("HelpMgr");
        uh.helpMaterial = new Material(Shader.Find("Diffuse"));
        uh.helpMesh = Add<MeshRenderer>(Obj("HelpMesh"));
        // HelpControl sits on the same object as UIHelp and is linked to it through help.
        HelpControl hc = Add<HelpControl>(go);
        hc.help = uh;
        HelpPages(uh);
        Finish(init);
    }

    /// <summary>The four help pages UIHelp shows (child menus -Help1..-Help4), drawn by its own quad manager.</summary>
    static void HelpPages(UIHelp uh)
    {
        // The shared mgr is swapped for the help manager, so Quad draws the pages into uh.helpMgr,
        // and put back afterwards so later builders use the scene's manager again.
        GUIQuadMgr keep = mgr;
        mgr = uh.helpMgr;
        for (int i = 1; i <= 4; i++)
            Quad("HelpPage" + i, 427, 240, 854, 480, Menu("-Help" + i), 5);
        mgr = keep;
    }

    // ---- GameOver ------------------------------------------------------------------------------------------

    static void BuildGameOver()
    {
        ScenesInit init = Common(false);
        UIOver uo = Add<UIOver>(Obj("UIOver"));
        GameObject music = Obj("EasySound");
        // The sound player lives on its own EasySound object, which also gets the audio set up by
        // Audio.
        uo.esaySound = Add<EasySound>(music);
        Audio(music);
        Quad("OverBg", 427, 240, 854, 480, null, 100);
        // The head and hand each take six frames, with the hand just in front at depth 19.
        uo.headMM = Framed("OverHead", 427, 200, 200, 200, 6, null, 20);
        uo.handMM = Framed("OverHand", 427, 340, 120, 80, 6, null, 19);
        Finish(init);
    }
}
