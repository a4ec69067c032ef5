/*
 * Runs the store screen. It shows the EP balance, the stocks of three items and the medal count as
 * digit rows. It spends EP on items or on a medal, and asks an Android billing plugin to sell EP
 * packs. Start draws the balance, counts and prices, then disables two buttons when the screen was
 * not opened from the main menu. The ep field caches the stored EP balance: InitMoney reloads it,
 * BuyProp spends it and writes it back, and isPayEP blocks a second pack purchase until PayResult
 * gets an answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStory : MonoBehaviour
{
    public GUIQuadMgr guiMgr;

    /// <summary>
    /// 道具素材
    /// </summary>
    public MainMenu[] propCounts;

    /// <summary>
    /// 价格素材
    /// </summary>
    public MainMenu[] propCosts;

    /// <summary>
    /// 获得金币
    /// </summary>
    public MainMenu[] EPCount;

    /// <summary>
    /// 价格
    /// </summary>
    public MainMenu[] DollarCount;

    /// <summary>
    /// 价格9
    /// </summary>
    public MainMenu[] DollarCount9;

    /// <summary>
    /// 金币素材
    /// </summary>
    public MainMenu moneyText;

    /// <summary>
    /// 道具价格
    /// </summary>
    public int[] propCost;

    /// <summary>
    /// 金币选择素材
    /// </summary>
    public GUIQuadObj[] epMenus;

    public GUIQuadObj epSelectMenu;

    /// <summary>
    /// 被选择的金币索引
    /// </summary>
    public int epID = 1;

    /// <summary>
    /// 道具的parent
    /// </summary>
    private GameObject[] propParentObjs = new GameObject[4];

    /// <summary>
    /// buttons[0] and buttons[1] are the two buttons that InitButtons disables.
    /// </summary>
    public GUIQuadObj[] buttons;

    public EasyTouchMove etm;

    /// <summary>
    /// 上个场景清单
    /// </summary>
    public static string prevScene = "MainMenu_Back";

    /// <summary>
    /// UIReady选择页面初始英雄
    /// </summary>
    [UnityEngine.HideInInspector]
    public string _UIReadyHeros = String.Empty;

    private GameObject moneyParentObj;

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void Start()
    {
        this.InitMoney();
        this.UpdatePropCount();
        this.InitPropCost();
        this.InitButtons();
    }

    /// <summary>
    /// 不是从主菜单进入时禁用部分按钮
    /// </summary>
    private void InitButtons()
    {
        // 不是从主菜单进入时初始化
        if (UIStory.prevScene != "MainMenu_Back")
        {
            // The saved ready-hero list is moved out of preferences into _UIReadyHeros, so it no
            // longer sits under that key.
            if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_UIReadyHeros"))
            {
                _UIReadyHeros = PlayerPrefs.GetString(DataDictionary.gameKey + "_UIReadyHeros");
                PlayerPrefs.DeleteKey(DataDictionary.gameKey + "_UIReadyHeros");
            }

            Command.UpdateMenusByXml(buttons[0], "achievement-3");
            buttons[0].Enabled = false;
            Command.UpdateMenusByXml(buttons[1], "field-guide-3");
            buttons[1].Enabled = false;
            print("[Store]:按钮禁用完毕！");
        }
    }

    /// <summary>
    /// 初始化道具的价格
    /// </summary>
    public void InitPropCost() {
        for(int i=0;i<propCosts.Length;i++) {
            // Each price comes from propCost at the same index, so propCost needs at least as many
            // entries as propCosts.
            Command.InitMultiObj(guiMgr, propCosts[i], propCost[i], 15);
        }
    }

    /// <summary>
    /// EP granted by packs 1-3. Pack numbers are 1-based, so pack 2 grants GetEP[1] = 2200.
    /// </summary>
    public static int[] GetEP = { 1000, 2200, 6500 };

    /// <summary>
    /// CostDollar[3], which is 9, is shown in every pack's pair of DollarCount9 labels.
    /// </summary>
    public static int[] CostDollar = { 0, 1, 4, 9 };

    /// <summary>
    /// 初始化金币购买的数量与价格
    /// </summary>
    public void InitBuyEP() {
        for(int i=0;i<epMenus.Length;i++) {
            Command.InitMultiObj(guiMgr, EPCount[i], GetEP[i], 30);
            Command.InitMultiObj(guiMgr, DollarCount[i], CostDollar[i], 30);
            // DollarCount9 holds two labels per pack, at i and i + 3, so it needs twice as many
            // entries as epMenus; GetEP limits epMenus to three.
            Command.InitMultiObj(guiMgr, DollarCount9[i], CostDollar[3], 30);
            Command.InitMultiObj(guiMgr, DollarCount9[i + 3], CostDollar[3], 30);
        }
    }

    /// <summary>
    /// propIndex is 1-based. Item 4 turns EP into one medal and has no stock limit. Items 1-3 add
    /// one to _Prop{n} while the stock is under 99. Otherwise an error sound plays and no EP is
    /// spent. For example, with ep 500 and a price of 300, buying item 1 leaves 200 EP.
    /// </summary>
    public void BuyProp(int propIndex)
    {
        int prop = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex);

        if (propIndex == 4 && ep >= propCost[propIndex - 1])
        {
            ep -= propCost[propIndex - 1];
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", ep);
            int medal = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal");
            medal += 1;
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Medal", medal);
            UpdatePropCount(propIndex, medal);
            this.InitMoney();
        }
        else if (ep >= propCost[propIndex - 1] && prop < 99)
        {
            ep -= propCost[propIndex - 1];
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", ep);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + propIndex, ++prop);
            UpdatePropCount(propIndex, prop);
            this.InitMoney();

            Sounds.GameSound[7].Play();
        }
        else
        {
            Sounds.GameSound[0].Play();
            print("[商城]:道具" + propIndex + " 购买失败！");
        }
    }

    private System.Collections.IEnumerator InitEasyTouchMovePage()
    {
        // The page menus are cleared, then rebuilt one physics step later, after the new digit
        // clones have been set up.
        etm.pageMenus.Clear();

        yield return new WaitForFixedUpdate();

        etm.InitPageMenus();
    }

    /// <summary>
    /// 更改选择对象
    /// </summary>
    /// <param name="epIndex">选择元素索引</param>
    public void ChangeEPSelect(int epIndex)
    {
        // epIndex is 1-based. The highlight moves over that pack, and epID remembers the pack for
        // PayForEP.
        epSelectMenu.Location = epMenus[epIndex - 1].Location;
        epID = epIndex;
    }

    /// <summary>
    /// 付款获得元素
    /// </summary>
    public void PayForEP()
    {
        // Only one billing request runs at a time, and MainMenu.isRun stays off until PayResult
        // resets it. The plugin gets this object's name and the method name PayResult to call
        // back, plus the pack number.
        if (!isPayEP)
        {
            isPayEP = true;
            payEpIndex = epID;
            MainMenu.isRun = false;
            DXCmBillingAndroid.Instance.DoBillingFast(gameObject.name, "PayResult", payEpIndex);
        }
    }

    private bool isPayEP;

    private int payEpIndex;

    /// <summary>
    /// 付费结果
    /// </summary>
    /// <param name="resultStr">值是1代表成功，2代表失败</param>
    public void PayResult(string resultStr)
    {
        // A result of 1 adds the pack's EP to the stored balance, starting from 0 when no key
        // exists; for example, 500 plus pack 1 gives 1500. A result of 2 only ends the request,
        // and both results turn MainMenu.isRun back on.
        int result = int.Parse(resultStr);
        if (isPayEP)
        {
            if (result == 1)
            {
                print("付款成功，您购买的商品为 :  " + GetEP[payEpIndex - 1] + " EP ！");

                if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_EP"))
                {
                    int oldNum = PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP");
                    PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", oldNum + GetEP[payEpIndex - 1]);
                }
                else
                {
                    PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", GetEP[payEpIndex - 1]);
                }

                print("您当前的EP为 " + PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));
                InitMoney();
                isPayEP = false;
                MainMenu.isRun = true;
            }
            else if (result == 2)
            {
                print("付款失败，您想购买的商品为 :  " + GetEP[payEpIndex - 1] + " EP ！");
                isPayEP = false;
                MainMenu.isRun = true;
            }
        }
    }

    /// <summary>
    /// 初始化道具数量显示
    /// </summary>
    public void UpdatePropCount()
    {
        int propCount = 0;
        // Slots 1-3 show _Prop1 to _Prop3 and slot 4 shows the medal count. Each slot's old digit
        // row is destroyed before its new one is built.
        for (int i = 1; i <= propCounts.Length; i++)
        {
            if (i <= 3)
            {
                propCount = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + i);
            }
            else
            {
                propCount = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal");
            }

            // A negative value is drawn as 0, and _Prop{i} is set to 0.
            if (propCount < 0)
            {
                propCount = 0;
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + i, 0);
            }

            DestroyProp(i - 1);
            propParentObjs[i - 1] = Command.InitMultiObj(guiMgr, propCounts[i - 1], propCount, 20);
        }

        StartCoroutine(InitEasyTouchMovePage());
    }

    /// <summary>
    /// Redraws one slot only; for example, UpdatePropCount(4, 6) shows 6 medals in the fourth slot.
    /// </summary>
    public void UpdatePropCount(int propIndex, int count)
    {
        DestroyProp(propIndex - 1);
        propParentObjs[propIndex - 1] = Command.InitMultiObj(guiMgr, propCounts[propIndex - 1], count, 20);

        // MainMenu加载XML后，才带有名字
        StartCoroutine(InitEasyTouchMovePage());
    }

    /// <summary>
    /// 初始化金币
    /// </summary>
    private void InitMoney()
    {
        DestroyMoney();

        if (PlayerPrefs.HasKey(DataDictionary.gameKey + "_EP"))
        {
            print("玩家总EP：(UI)" + PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP"));
        }
        // ep is reloaded from preferences on each call, so after PayResult writes a new balance
        // the cached value matches it.
        ep = PlayerPrefs.HasKey(DataDictionary.gameKey + "_EP") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") : 0;
        moneyParentObj = Command.InitMultiObj(guiMgr, moneyText, ep, 30, -11);
    }

    private int ep;

    /// <summary>
    /// 删除道具素材
    /// </summary>
    /// <param name="index">对应道具对象索引</param>
    private void DestroyProp(int index)
    {
        if (propParentObjs[index] != null)
        {
            // The quads are hidden before the parent is destroyed, because Unity's Destroy only
            // takes effect at the end of the frame.
            Component[] quads = propParentObjs[index].GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (GUIQuadObj quad in quads)
            {
                quad.Visible = false;
            }
            GameObject.Destroy(propParentObjs[index]);
            propParentObjs[index] = null;
        }
    }

    /// <summary>
    /// 删除金币素材
    /// </summary>
    private void DestroyMoney()
    {
        if (moneyParentObj != null)
        {
            Component[] quads = moneyParentObj.GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (GUIQuadObj quad in quads)
            {
                quad.Visible = false;
            }
            GameObject.Destroy(moneyParentObj);
            moneyParentObj = null;
        }
    }
}
