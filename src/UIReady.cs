/*
 * Runs the hero-selection screen before a battle. It lays out the hero buttons from two
 * "|"-separated preference lists, one of available heroes and one of bought heroes. Up to five
 * heroes can be put into ready slots and taken out again. Medal and item counts are drawn as rows
 * of digit sprites. Start fills the button positions first, then builds the medal row, hero
 * buttons, monster icons, any saved ready heroes and item counts. A hero's number travels as the
 * length of its wait menu's animNames array, readyHeros and menuHeros change together, and
 * SendGameParams hands readyHeros to GameInit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIReady : MonoBehaviour
{
    /// <summary>
    /// Quad manager that InitMultiObj registers the cloned medal digits with; the template digit's
    /// own sprite is also removed from it.
    /// </summary>
    public GUIQuadMgr guiMgr;

    /// <summary>
    /// Quad manager for the digit clones built by the three-argument InitMultiObj.
    /// </summary>
    public GUIQuadMgr textMgr;

    public UILoading uiLoading;

    /// <summary>
    /// 向右的箭头点亮
    /// </summary>
    public GUIQuadObj arowLight;

    /// <summary>
    /// Template digit that InitMoney clones once for each digit of the medal balance.
    /// </summary>
    public MainMenu moneyText;

    public MainMenu medalText;

    public GameObject medalObj;

    /// <summary>
    /// Parent of the current medal digit clones. DestroyMoney removes it before InitMoney builds a
    /// new one, so only one row exists at a time.
    /// </summary>
    private GameObject moneyParentObj;

    /// <summary>
    /// 开始处于锁定状态的按钮
    /// </summary>
    public GUIQuadObj startButton;

    /// <summary>
    /// 等待按钮
    /// </summary>
    public GUIQuadObj[] waitButtons;

    /// <summary>
    /// 等待图片
    /// </summary>
    public MainMenu[] waitMenus;

    /// <summary>
    /// 按钮锁
    /// </summary>
    public GUIQuadObj[] lockButtons;

    /// <summary>
    /// 英雄准备中的图标素材
    /// </summary>
    public MainMenu[] readyMenus;

    /// <summary>
    /// 怪物图标素材
    /// </summary>
    public MainMenu[] monsters;

    /// <summary>
    /// 被玩家准备的英雄编号
    /// </summary>
    [UnityEngine.HideInInspector]
    public List<int> readyHeros = new List<int>();

    /// <summary>
    /// 桌面上的英雄索引
    /// </summary>
    public int[] menuHeros = { -1, -1, -1, -1, -1 };

    /// <summary>
    /// 将要解锁的英雄索引
    /// </summary>
    [UnityEngine.HideInInspector]
    public int unLockHeroIndex;

    /// <summary>
    /// 当前可出战最大英雄数
    /// </summary>
    private int maxCount = 5;

    /// <summary>
    /// 英雄价格
    /// </summary>
    private int[] heroPrice = { 0, 0, 0, 0, 0, 3, 1, 0, 3, 5, 3, 0, 5 };

    /// <summary>
    /// 默认的英雄列表
    /// </summary>
    private string defaultHeros = "1|2|3|4|5|6|7|8|9|10|12";

    /// <summary>
    /// 已购买的英雄列表
    /// </summary>
    private string buyHeros = "1|2|3|4|7";

    /// <summary>
    /// 关卡怪物列表
    /// </summary>
    private string[] levelMonsters = { "5|2|3|4|12|12", "1|2|3|4|5", "3|4|5|6", "4|5|6|7", "5|2|3|4", "1|2|3|4|5", "3|4|5|6", "4|5|6|7" };

    /// <summary>
    /// 英雄道具1
    /// </summary>
    public MainMenu[] prop1Objs;

    /// <summary>
    /// 英雄道具2
    /// </summary>
    public MainMenu[] prop2Objs;

    /// <summary>
    /// 英雄道具3
    /// </summary>
    public MainMenu[] prop3Objs;

    /// <summary>
    /// 英雄按钮的位置
    /// </summary>
    private Vector2[] buyHerosPos;

    /// <summary>
    /// Touch-scroll helper; InitHeros stores the button placed in layout slot 10 as its
    /// headObjs[1].
    /// </summary>
    public EasyTouchMove etm;

    /// <summary>
    /// 出战技能初始化
    /// </summary>
    void Start()
    {
        // 找回英雄选择页面其他英雄位置
        buyHerosPos = new Vector2[12];
        // Slot i takes the position of editor button i, so buyHerosPos holds the screen places in
        // display order. It must be filled before InitHeros moves buttons into it, and waitButtons
        // may have at most 12 entries.
        for (int i = 0; i < waitButtons.Length; i++)
        {
            buyHerosPos[i] = waitButtons[i].Location;
        }
        // Slot 10 is set by hand and overrides the value the loop wrote there.
        buyHerosPos[10] = new Vector2(90, 505);

        // Order matters here. InitHeros writes each wait menu's animNames, and LoadReadyHeros
        // reads them to find a hero's button, so heroes can only be restored after InitHeros.
        InitMoney();
        InitHeros();
        InitMonsters();
        LoadReadyHeros();
        InitProp();
    }

    /// <summary>
    /// 初始化萨摩2道具数据
    /// </summary>
    private void InitProp()
    {
        // Item counts for _Prop1 to _Prop3 are drawn as two digits, tens in objs[0] and ones in
        // objs[1], and are capped at 99.
        for (int i = 1; i <= 3; i++)
        {
            int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + i);

            if (count > 99)
            {
                count = 99;
            }

            MainMenu[] objs;
            if (i == 1)
            {
                objs = prop1Objs;
            }
            else if (i == 2)
            {
                objs = prop2Objs;
            }
            else
            {
                objs = prop3Objs;
            }

            // A single digit is moved to the midpoint of the two digit slots and the ones slot is
            // hidden; for example, 7 shows sprite 7 in objs[0] at that midpoint.
            if (count < 10)
            {
                Vector2 location = (objs[0].obj.Location + objs[1].obj.Location) / 2;
                objs[1].obj.Visible = false;
                objs[0].obj.Location = location;

                print(count + " " + objs[0].menu_wds.Length + " " + i);

                // A negative count still gets the centred layout, but objs[0] keeps its current
                // sprite.
                if (count < 0)
                {
                    continue;
                }

                objs[0].obj.Width = (int)objs[0].menu_wds[count].x;
                objs[0].obj.Height = (int)objs[0].menu_wds[count].y;
                objs[0].obj.UV = objs[0].menu_uvs[count];
            }
            else
            {
                // Integer division splits the two digits: 42 gives shi 4 and ge 2. Each digit
                // indexes that slot's size and UV tables, so menu_wds and menu_uvs need at least
                // ten entries.
                int shi = count / 10;
                int ge = count - shi * 10;

                objs[0].obj.Width = (int)objs[0].menu_wds[shi].x;
                objs[0].obj.Height = (int)objs[0].menu_wds[shi].y;
                objs[0].obj.UV = objs[0].menu_uvs[shi];

                objs[1].obj.Width = (int)objs[1].menu_wds[ge].x;
                objs[1].obj.Height = (int)objs[1].menu_wds[ge].y;
                objs[1].obj.UV = objs[1].menu_uvs[ge];
            }
        }
    }

    /// <summary>
    /// 加载英雄选择页面刚建立时保存的出战英雄数据
    /// </summary>
    private void LoadReadyHeros()
    {
        // The key is read once and then deleted, so saved ready heroes are restored only on the
        // first Start after they were written.
        if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_UIReadyHeros"))
        {
            string heroStrs = PlayerPrefs.GetString(DataDictionary.gameKey + "_UIReadyHeros");
            PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_UIReadyHeros");

            // The last piece of the comma split is skipped, so the stored string is expected to
            // end with a comma: "3,7," restores heroes 3 and 7.
            string[] heros = heroStrs.Split(',');
            for (int i = 0; i < heros.Length - 1; i++)
            {
                this.LoadReayHero(int.Parse(heros[i]));
            }
        }
    }

    /// <summary>
    /// 发送出战的英雄数据
    /// </summary>
    public void SendGameParams()
    {
        // Passes the list reference itself, so later changes to readyHeros on this screen are
        // visible through GameInit.heros.
        GameInit.heros = readyHeros;
    }

    /// <summary>
    /// 怪物初始化
    /// </summary>
    public void InitMonsters()
    {
        MonsterControl.GeneralLevel level = new MonsterControl.GeneralLevel();
        // MonsterControl supplies the monster numbers for the current map, and each one fills
        // monsters[i] in order, so monsters must be at least as long as the returned array.
        int[] monsterIndice = level.GetMonsterByMapIndex(GameControl.mapIndex);

        for (int i = 0; i < monsterIndice.Length; i++)
        {
            this.monsters[i].UpdateMenusByXml("ren-guai-" + monsterIndice[i]);
        }
    }

    /// <summary>
    /// 加载技能页面英雄数据
    /// </summary>
    public void InitHeros()
    {
        #region 获取是否是第一次进入游戏，如果不是则获取上次配置的记录数据
        // On first run the default available list and the starting bought list are written to
        // preferences; on later runs the stored lists are used.
        if (!PlayerPrefs.HasKey(DataDictionary.gameKey + "_Heros"))
        {
            PlayerPrefs.SetString(DataDictionary.gameKey + "_Heros", defaultHeros);
        }

        if (!PlayerPrefs.HasKey(DataDictionary.gameKey + "_BuyHeros"))
        {
            PlayerPrefs.SetString(DataDictionary.gameKey + "_BuyHeros", buyHeros);
        }

        // Each entry is a 1-based hero number, and index - 1 picks that hero's button, wait menu
        // and lock overlay.
        string[] heros = PlayerPrefs.GetString(DataDictionary.gameKey + "_Heros").Split('|');
        string buyHeroStr = PlayerPrefs.GetString(DataDictionary.gameKey + "_BuyHeros");
        for (int i = 0; i < heros.Length; i++)
        {
            int index = int.Parse(heros[i]);

            // Bought heroes get the MainMenu tag, hide their lock and use the plain sprite as
            // frame 0 with the "a" variant as frame 1. Locked heroes swap the two sprites and show
            // the lock.
            if (buyHeroStr.Contains(heros[i]))
            {
                waitButtons[index - 1].tag = "MainMenu";
                waitButtons[index - 1].Visible = true;
                waitMenus[index - 1].obj.Visible = true;
                waitMenus[index - 1].obj.xmlName = "ren-wo-" + index;
                waitMenus[index - 1].ChangeMenusByXml(0, "ren-wo-" + index);
                waitMenus[index - 1].UpdateUV(0);
                // The array's length stores the hero number, not its contents. ReadyHero,
                // LoadReayHero and UpdateHeroButtons find a hero by comparing animNames.Length.
                waitMenus[index - 1].obj.animNames = new string[index];
                waitMenus[index - 1].ChangeMenusByXml(1, "ren-wo-" + index + "a");
                lockButtons[index - 1].Visible = false;
            }
            else
            {
                waitButtons[index - 1].Visible = true;
                waitMenus[index - 1].obj.Visible = true;
                waitMenus[index - 1].obj.xmlName = "ren-wo-" + index;
                waitMenus[index - 1].ChangeMenusByXml(0, "ren-wo-" + index + "a");
                waitMenus[index - 1].UpdateUV(0);
                waitMenus[index - 1].obj.animNames = new string[index];
                waitMenus[index - 1].ChangeMenusByXml(1, "ren-wo-" + index);
                lockButtons[index - 1].Visible = true;
            }
        }
        #endregion

        // Bought heroes take the first layout slots in the order of _BuyHeros, so the order in
        // which heroes were unlocked sets their positions.
        string[] playerBuyHeros = buyHeroStr.Split('|');
        for (int i = 0; i < playerBuyHeros.Length; i++)
        {
            int locationIndex = int.Parse(playerBuyHeros[i]);
            waitButtons[locationIndex - 1].Location = buyHerosPos[i];
            waitMenus[locationIndex - 1].obj.Location = buyHerosPos[i];
            lockButtons[locationIndex - 1].Location = buyHerosPos[i];
        }

        // Locked heroes follow in the order of the available list. With the defaults, the five
        // bought heroes fill slots 0-4, and heroes 5, 6, 8, 9, 10 and 12 fill slots 5-10, which
        // puts hero 12 at (90, 505).
        int lockedCount = 0;
        for (int i = 0; i < heros.Length; i++)
        {
            int locationIndex = int.Parse(heros[i]);

            if (!buyHeroStr.Contains(heros[i]))
            {
                lockedCount++;
                waitButtons[locationIndex - 1].Location = buyHerosPos[playerBuyHeros.Length + lockedCount - 1];
                waitMenus[locationIndex - 1].obj.Location = buyHerosPos[playerBuyHeros.Length + lockedCount - 1];
                lockButtons[locationIndex - 1].Location = buyHerosPos[playerBuyHeros.Length + lockedCount - 1];

                // The locked hero that lands in slot 10 becomes etm.headObjs[1].
                if (lockedCount + playerBuyHeros.Length == 11)
                {
                    Debug.Log(locationIndex);
                    etm.headObjs[1] = waitButtons[locationIndex - 1];
                }
            }
        }

        // Clearing every ready slot makes any hero already readied selectable again. On the first
        // Start all slots hold -1, so nothing happens, but after UnLockHero this empties the
        // table.
        for (int i = 0; i < maxCount; i++)
        {
            UnReadyHero(i);
        }
    }

    /// <summary>
    /// 英雄出场
    /// </summary>
    /// <param name="menuIndex">PC MainMenu index</param>
    public void ReadyHero(int menuIndex)
    {
        // menuIndex is a 1-based button number. While menuHeros keeps five slots and stays in step
        // with readyHeros, passing this check means a -1 slot exists below.
        if (readyHeros.Count < maxCount)
        {
            LoadStartButton();
            StartCoroutine(LightArowMenu());

            // The hero number is the wait menu's animNames length, which InitHeros set.
            int heroIndex = waitMenus[menuIndex - 1].obj.animNames.Length;
            waitMenus[menuIndex - 1].UpdateUV(1);
            // The tag stays Untagged while the hero is in a ready slot; UpdateHeroButtons sets it
            // back to MainMenu.
            waitButtons[menuIndex - 1].tag = "Untagged";

            // The first empty slot is used, so taking out a middle hero leaves a gap that the next
            // readied hero fills.
            int emptyIndex = 0;
            for (int i = 0; i < menuHeros.Length; i++)
            {
                if (menuHeros[i] == -1)
                {
                    emptyIndex = i;
                    break;
                }
            }
            readyMenus[emptyIndex].obj.Visible = true;
            // Ready icons are indexed by hero number minus one; for example, hero 7 shows frame 6.
            readyMenus[emptyIndex].UpdateUV(heroIndex - 1);
            menuHeros[emptyIndex] = heroIndex;
            readyHeros.Add(heroIndex);

            Sounds.GameSound[9].Play();

            print("当前出战的英雄编号：" + heroIndex + " , 出战的位置：" + emptyIndex);
        }
    }

    /// <summary>
    /// Restores a saved hero by hero number rather than button number, searching for the wait menu
    /// whose animNames length matches. Unlike ReadyHero, it plays no sound and does not flash the
    /// arrow.
    /// </summary>
    public void LoadReayHero(int heroIndex)
    {
        if (readyHeros.Count < maxCount)
        {
            LoadStartButton();

            int locationIndex = -1;
            for (int i = 0; i < waitMenus.Length; i++)
            {
                if (waitMenus[i].obj.animNames.Length == heroIndex)
                {
                    locationIndex = i;
                    break;
                }
            }

            waitMenus[locationIndex].UpdateUV(1);
            waitButtons[locationIndex].tag = "Untagged";

            int emptyIndex = 0;
            for (int i = 0; i < menuHeros.Length; i++)
            {
                if (menuHeros[i] == -1)
                {
                    emptyIndex = i;
                    break;
                }
            }
            readyMenus[emptyIndex].obj.Visible = true;
            readyMenus[emptyIndex].UpdateUV(heroIndex - 1);
            menuHeros[emptyIndex] = heroIndex;
            readyHeros.Add(heroIndex);
        }
    }

    /// <summary>
    /// Shows the arrow highlight for a tenth of a second.
    /// </summary>
    private System.Collections.IEnumerator LightArowMenu()
    {
        arowLight.Visible = true;

        yield return new WaitForSeconds(0.1f);

        arowLight.Visible = false;
    }

    /// <summary>
    /// 调出开始按钮
    /// </summary>
    private void LoadStartButton()
    {
        if (!startButton.Visible)
        {
            startButton.Visible = true;
        }
    }

    /// <summary>
    /// 回收开始按钮
    /// </summary>
    private void UnLoadStartButton()
    {
        if (startButton.Visible)
        {
            startButton.Visible = false;
        }
    }

    /// <summary>
    /// 英雄入场
    /// </summary>
    /// <param name="menuIndex">PC MainMenu index</param>
    public void UnReadyHero(int menuIndex)
    {
        // menuIndex is a ready slot from 0 to 4. An empty slot is ignored, so InitHeros can call
        // this on every slot.
        if (menuHeros[menuIndex] != -1)
        {
            readyMenus[menuIndex].obj.Visible = false;
            // Remove drops the first matching hero number. The button is reset before the slot
            // goes back to -1, because both steps read menuHeros[menuIndex].
            readyHeros.Remove(menuHeros[menuIndex]);
            UpdateHeroButtons(menuHeros[menuIndex]);
            print("移除英雄" + menuHeros[menuIndex] + " , 当前剩余英雄" + readyHeros.Count);
            menuHeros[menuIndex] = -1;

            // The start button is hidden once no hero is left.
            if (readyHeros.Count == 0)
            {
                UnLoadStartButton();
            }

            Sounds.GameSound[6].Play();
        }
    }

    /// <summary>
    /// 恢复英雄按钮为可选状态
    /// </summary>
    /// <param name="heroIndex">英雄编号</param>
    private void UpdateHeroButtons(int heroIndex)
    {
        // Finds the button by hero number the same way LoadReayHero does, then sets frame 0 and
        // the MainMenu tag so the hero can be picked again.
        int locationIndex = -1;
        for (int i = 0; i < waitMenus.Length; i++)
        {
            if (waitMenus[i].obj.animNames.Length == heroIndex)
            {
                locationIndex = i;
                break;
            }
        }

        waitMenus[locationIndex].UpdateUV(0);
        waitButtons[locationIndex].tag = "MainMenu";
    }

    /// <summary>
    /// 检验是否可购买道具
    /// </summary>
    /// <param name="index">索引</param>
    /// <param name="medalCount">英雄面价</param>
    /// <param name="menuName">按钮名字</param>
    /// <returns>是否可购买该道具</returns>
    public bool CanLock(int index, int medalCount, out string menuName)
    {
        // Reads the medal balance, with a missing key counted as 0, and compares it with
        // medalCount. For example, 3 medals against a price of 3 succeeds and sets "+PayMenu",
        // while 2 medals fails with an empty name.
        int medals;

        if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_Medal"))
        {
            medals = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal");
        }
        else
        {
            medals = 0;
        }

        if (medals >= medalCount)
        {
            menuName = "+PayMenu";
            return true;
        }
        else
        {
            menuName = String.Empty;
            return false;
        }
    }

    /// <summary>
    /// 解锁英雄
    /// </summary>
    public void UnLockHero()
    {
        Debug.Log("解锁英雄编号:" + unLockHeroIndex);
        // heroPrice is indexed by hero number; hero 6 costs 1, so 4 medals become 3.
        int money = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal");
        money = money - heroPrice[unLockHeroIndex];
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Medal", money);

        // The new hero is appended after the stored list, so when InitHeros lays the buttons out
        // again it takes the next bought slot.
        this.buyHeros = PlayerPrefs.GetString(DataDictionary.gameKey + "_BuyHeros") + "|" + unLockHeroIndex;
        PlayerPrefs.SetString(DataDictionary.gameKey + "_BuyHeros", buyHeros);
        this.InitHeros();
        InitMoney();
    }

    /// <summary>
    /// 初始化金币2
    /// </summary>
    public void InitMoney()
    {
        // The previous digit row is removed first, so repeated calls never leave two rows. The
        // balance shown is _Medal, or 0 when the key is absent.
        DestroyMoney();

        if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_Medal"))
        {
            print("玩家总Medal：(UI)" + PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal"));
        }
        int money = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Medal") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal") : 0;
        moneyParentObj = InitMultiObj(moneyText, money);
    }

    /// <summary>
    /// 删除金币
    /// </summary>
    public void DestroyMoney()
    {
        if (moneyParentObj != null)
        {
            // Each digit quad is hidden before the parent is destroyed, because Unity's Destroy
            // only takes effect at the end of the frame.
            Component[] quads = moneyParentObj.GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (GUIQuadObj quad in quads)
            {
                quad.Visible = false;
            }
            GameObject.Destroy(moneyParentObj);
            moneyParentObj = null;
        }
    }

    /// <summary>
    /// 初始化数字对象 (双击EP调用)
    /// </summary>
    /// <param name="mm">数字素材</param>
    /// <param name="number">金额</param>
    /// <returns></returns>
    public GameObject InitMultiObj(MainMenu mm, int number)
    {
        // Builds one clone of the template digit for each character of the number, under a new
        // PriceObjs object that shares the template's parent.
        string numStr = number.ToString();

        GameObject priceObjs = new GameObject();
        priceObjs.name = "PriceObjs";
        priceObjs.transform.parent = mm.transform.parent;

        float x;
        // The parent is shifted left to centre the row: 4 digits give -(2 - 1) * 20 - 10 = -30, 3
        // digits give -20, and one digit gives 0.
        if (numStr.Length % 2 == 0)
        {
            x = -(numStr.Length / 2 - 1) * 20 - 10;
        }
        else
        {
            x = -(numStr.Length / 2) * 20;
        }

        priceObjs.transform.localPosition = new Vector3(x, 0, 0);
        GUIQuadObj menu = mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;

        for (int i = 0; i < numStr.Length; i++)
        {
            GameObject singleObj = GameObject.Instantiate(mm.gameObject) as GameObject;
            singleObj.transform.parent = priceObjs.transform;
            MainMenu singleMn = singleObj.GetComponent(typeof(MainMenu)) as MainMenu;
            // The frame index equals the digit's value; for example, '7' uses frame 7.
            singleMn.defaultUv = int.Parse(numStr[i].ToString());
            GUIQuadObj singleMq = singleObj.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;

            singleMq.InitQuad(guiMgr);
            // Digits sit 30 units apart, starting from the template's location. On a screen 320
            // pixels high, y is reduced by 20.
            if (Screen.height == 320)
            {
                singleMq.Location = new Vector2(menu.Location.x + 30 * i, menu.Location.y - 20);
            }
            else
            {
                singleMq.Location = new Vector2(menu.Location.x + 30 * i, menu.Location.y);
            }
        }

        // The template's own sprite is removed from guiMgr's active list, leaving the clones to
        // show the number.
        guiMgr.RemoveFromActiveList((mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj).mpGUISprite);

        return priceObjs;
    }

    /// <summary>
    /// 初始化数字对象 (获得EP调用)
    /// </summary>
    /// <param name="mm">数字素材</param>
    /// <param name="number">金额</param>
    /// <param name="depth">深度</param>
    /// <returns></returns>
    public GameObject InitMultiObj(MainMenu mm, int number, int depth)
    {
        // Variant with no centring. Clones go to textMgr with the given depth, and the new parent
        // is stored in medalObj.
        string numStr = number.ToString();

        GameObject priceObjs = new GameObject();
        priceObjs.name = "PriceObjs";
        priceObjs.transform.parent = mm.transform.parent;

        priceObjs.transform.localPosition = new Vector3(0, 0, 0);
        GUIQuadObj menu = mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
        this.medalObj = priceObjs;
        for (int i = 0; i < numStr.Length; i++)
        {
            GameObject singleObj = GameObject.Instantiate(mm.gameObject) as GameObject;
            singleObj.transform.parent = priceObjs.transform;
            MainMenu singleMn = singleObj.GetComponent(typeof(MainMenu)) as MainMenu;
            singleMn.defaultUv = int.Parse(numStr[i].ToString());
            GUIQuadObj singleMq = singleObj.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;

            singleMq.InitQuad(textMgr);

            singleMq.Location = new Vector2(menu.Location.x + 30 * i, menu.Location.y);
            singleMq.Depth = depth;
        }

        guiMgr.RemoveFromActiveList((mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj).mpGUISprite);

        return priceObjs;
    }
}
