/*
 * Handles menu and in-game button clicks, one component per button, with per-button fields such as
 * propIndex, heroIndex or levelIndex telling the shared handlers what to act on. Most actions end
 * by passing the button's own object name to mm.AnalysisMenu, or first rewrite it through Command
 * helpers. Scene changes share one sequence: reset time scale, set the static UILoading.levelName,
 * wait for ScenesInit.scene_Effects.EndScenesEffects, then send RunLoading to a loading object.
 * Player progress lives in PlayerPrefs under keys prefixed with DataDictionary.gameKey, so
 * user-slot handlers must set that key before prop, medal, EP or VIP handlers touch data.
 * Purchases pass a handler name to DXCmBillingAndroid.DoBillingFast, and each handler grants goods
 * only when its result string is "1".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 大点击
/// </summary>
public class Bcs : MonoBehaviour
{
    /// <summary>
    /// Scene UI controllers reached from this button; each scene's buttons fill only the ones their
    /// handlers use, and a handler whose reference is unset fails when clicked.
    /// </summary>
    public UIMain uiMain;
    public UIStory uiStory;
    public UILevel uiLevel;
    public UIReady uiReady;
    public UIGame uiGame;
    public UILoading uiLoading;
    public MovePage mp;
    public GameRef gr;

    public MainMenu mm;
    public BgSound bgSound;
    public GUIQuadObj obj;
    /// <summary>
    /// The other difficulty button of a pair; ChangeDifficulty reads its difficulty value and shows
    /// its quad while hiding this one.
    /// </summary>
    public Bcs difficultyBcs;
	
    /// <summary>
    /// Per-button parameters set on each instance; for example propIndex selects both the billing
    /// handler name and the item code sent to DoBillingFast, and medalCount must be at least 1 for
    /// OpenUnLockHero.
    /// </summary>
    public int levelIndex;
    public int difficulty;
    public int heroIndex;
    public int epIndex;
    public int propIndex;
    public int medalCount;

    public bool runMMCommand;
	
    public GUIQuadObj[] languageObjs;

    /// <summary>
    /// Reset to false by ShowConfirmMenu; CallPay returns at once while it is true.
    /// </summary>
    private bool clicked;
    /// <summary>
    /// Guards GetGift so a second click cannot start a roll or a reset animation while one is still
    /// running.
    /// </summary>
    private bool isRollingGift;
	
    /// <summary>
    /// Handler names indexed by propIndex, so entries 0 and 1 both resolve to BuyProp1Complete and
    /// entry 8 to the VIP handler; renaming a handler means updating this table.
    /// </summary>
    string[] propCompleteMethodName = new string[]
    {
        "BuyProp1Complete",//无
        "BuyProp1Complete",
        "BuyProp2Complete",
        "BuyProp3Complete",
        "BuyProp4Complete",
        "BuyProp5Complete",
        "BuyProp6Complete",
        "BuyProp7Complete",
        "BuyProp8Complete",//贵族
    };
	
    void Start()       //此方法必须，否则当share 按钮对 gameobject 为可修改状态时，有写问题
    {
        if(Application.loadedLevelName!="MainMenu_Store"
            && Application.loadedLevelName!="MainMenu_Achievement"
            && Application.loadedLevelName!="MainMenu_Field")
        {
            // Records the scene to return to, skipping the store, achievement and field scenes so
            // that visiting them keeps the earlier origin; the main menu is recorded as
            // MainMenu_Back, which UpdateTarget treats specially.
            UIStory.prevScene = 
                   (Application.loadedLevelName == "MainMenu")?"MainMenu_Back": Application.loadedLevelName;
        }
    }
    public void OCLoad()      //此方法必须，否则当share 按钮对 gameobject 为可修改状态时，有写问题
    {

    }

    /// <summary>
    /// 载入ready 点击；進入下一關
    /// </summary>
    /// <returns></returns>
    public void LoadOverMenu()
    {
        // Other menus are unloaded and the result is computed before the menu named after this
        // button is analysed.
        uiGame.UnLoadOtherMenu();
        uiGame.GameResult();
        
        mm.AnalysisMenu(name);

    }
    /// <summary>
    /// Carries state between RandomTime calls; steps 0 to 2 reset it, so each gift roll restarts
    /// from 0.6 seconds.
    /// </summary>
    private float rollDelay = 1f;
    public IEnumerator ToNextLevel()
    {
        ResetGameSpeed();
        UILoading.levelName = "MainMenu_Level";
        // Waits for the exit effect to finish before starting the loader, so the loader never runs
        // under the transition.
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects()); //进度条
        uiGame.uiLoading.SendMessage("RunLoading");
    }
    
    /// <summary>
    /// 从MainGame 剧情线按鈕
    /// </summary>
    /// <returns></returns>
    public IEnumerator ResetGame()
    {
        // Monsters are disposed and the UV reset before the reload so no live monsters carry into
        // the fresh MainGame load.
        gr.monsterCtr.DisposeMonsters();
        mm.UpdateUV(1);
        ResetGameSpeed();
        UILoading.levelName = "MainGame";
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
        // Clearing isResumed makes the reloaded MainGame start fresh rather than from saved data.
        GameControl.isResumed = false;
        uiGame.uiLoading.SendMessage("RunLoading");
    }
    /// <summary>
    /// 开打载入界面
    /// </summary>
    public void OpenMenu()
    {
        ResetGameSpeed();
        // Speed is reset first because a paused or doubled time scale would otherwise persist into
        // the menu.
        Application.LoadLevelAsync("MainMenu");
    }
    /// <summary>
    /// 重置游戏速度
    /// </summary>
    public void ResetGameSpeed()
    {
        GameControl.gameSpeed = 1;
        Time.timeScale = 1;
    }
    public void OpenDestroy()
    {
    }
    public void OpenHelp()
    {
    }
    /// <summary>
    /// 快速游戏速度
    /// </summary>
    public void QuickGame()
    {
        // Sets double speed only when mm.isOpen is false; with the menu open the speed falls back
        // to 1.
        GameControl.gameSpeed = mm.isOpen?1:2;
        // A paused game stays paused (time scale 0); otherwise the new speed applies at once, e.g.
        // speed 2 gives time scale 2.
        Time.timeScale = Time.timeScale == 0?0: GameControl.gameSpeed;
    }
    /// <summary>
    /// 游戏执行动作
    /// </summary>
    public void RunGame()
    {
        // Toggles between paused (0) and the chosen speed depending on mm.isOpen, so the same
        // button both pauses and resumes.
        Time.timeScale = (mm.isOpen) ?  GameControl.gameSpeed : 0;
    }
    /// <summary>
    /// 回到主菜单
    /// </summary>
    /// <returns></returns>
    public IEnumerator BackToMainMenu()
    {
        ResetGameSpeed();
        UILoading.levelName="MainMenu";
        // gameStatus 4 is written before the exit effect starts, while the music is told to end.
        GameControl.gameStatus = 4;
        gr.bgMusic.SendMessage("EndMusic");
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
        uiGame.uiLoading.SendMessage("RunLoading");
    }

    public void ShowGameOverMenu()
    {
        uiGame.SendMessage("ShowGameOverMenu");
    }
    public void SaveGame()
    {
        // Saving and leaving happen only when a GameRef exists and gameStatus is neither 0 nor 3;
        // otherwise the click does nothing.
        if(gr!=null && GameControl.gameStatus!=0 && GameControl.gameStatus!=3 )
        {
            // Data is saved before monsters are disposed so the save still sees them.
            gr.gameCtr.SaveDataInGame();
            gr.monsterCtr.DisposeMonsters();
            mm.UpdateUV(1);
            StartCoroutine(BackToMainMenu());
        }
    }
   
    /// <summary>
    /// 游戏停止
    /// </summary>
    public void StopGame()
    {
        Time.timeScale = 0;
        // Pairs with BackGame, which sets gameStatus back to 1 and restores the time scale from
        // gameSpeed.
        GameControl.gameStatus = 2;
    }
    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void BackGame()
    {
        Time.timeScale = GameControl.gameSpeed;
        GameControl.gameStatus = 1;
        // Swaps the run button's image to the stop sprite from the shared UI table.
        UIProperty ui = UIList.uiList["stop"] as UIProperty;
        ModifyUVWH(gr.uiGame.RunObj, ui);
    }
    /// <summary>
    /// 購買道具   剧情线购买道具菜单打开点击
    /// </summary>
    public void BuyProp()
    {
        uiStory.BuyProp(propIndex);
    }
    /// <summary>
    ///   從商店購買道具
    /// </summary>
    /// <returns></returns>
    public void BuyStoreProp()
    {
        // Passes this object's name and the handler name chosen by propIndex, so the billing
        // result is expected back on this component.
        DXCmBillingAndroid.Instance.DoBillingFast(gameObject.name, propCompleteMethodName[propIndex], propIndex);
    }
    public void BuyProp2Complete(string result)
    {
        if (result == "1")
        {
            // Despite the name this is the prop slot number; a result of "1" adds 3 to "_Prop2",
            // e.g. 4 becomes 7, and the story UI shows the new count.
            int amount = 2;
            int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + amount);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + amount, count + 3);
            uiStory.UpdatePropCount(amount, count + 3);
        }
    }
    public void BuyProp3Complete(string result)
    {
        if (result == "1")
        {
            // This handler credits prop slot 1, not 3, adding 3 to its stored count.
            int amount = 1;
            int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + amount);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + amount, count + 3);
            uiStory.UpdatePropCount(amount, count + 3);
        }
    }
    public void BuyProp4Complete(string result)
    {
        if (result == "1")
        {
            // This handler credits prop slot 3, adding 3 to its stored count.
            int amount = 3;
            int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + amount);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + amount, count + 3);
            uiStory.UpdatePropCount(amount, count + 3);
        }
    }
    public void BuyProp5Complete(string result)//勳章
    {
        if (result == "1")
        {
            // Medals are kept in their own key but shown in the story UI's slot 4.
            int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal");
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Medal", count + 1);
            uiStory.UpdatePropCount(4, count + 1);
        }
    }
    public void BuyProp6Complete(string result)//勳章
    {
        if (result == "1")
        {
            int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal");
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Medal", count + 3);
            // Adds 3 medals, e.g. 2 becomes 5.
            uiStory.UpdatePropCount(4, count + 3);
        }
    }
    public void BuyProp7Complete(string result)//贴纸全包
    {
        if (result == "1")
        {
            // Covers prop slots 1 to 3 and adds 5 to each.
            for (int i = 1; i < 4; i++)
            {
                int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + i);
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + i, count + 5);
                uiStory.UpdatePropCount(i, count + 5);
            }
        }
    }
    public IEnumerator  BuyProp8Complete(string result)//VIP  開通貴賓會員
    {
        print(PlayerPrefs.HasKey(DataDictionary.gameKey + "_isVIP"));
        // VIP is granted once per user key; if "_isVIP" already exists the purchase result changes
        // nothing.
        if (result == "1" && !PlayerPrefs.HasKey(DataDictionary.gameKey + "_isVIP"))
        {
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_isVIP", 1);
            // uiMain is set only on the main menu, so a purchase from another scene just stores
            // the flag.
            if (uiMain != null)//非商店渠道購買VIP
            {
                uiMain.GetANewVIP();//显示领取贵族vip
                // The menu closes before the VIP buttons are rebuilt so they are set up after the
                // close animation.
                yield return StartCoroutine(mm.CloseMenu());
                uiMain.VIPButtonInit();
            }
        }

    }
    /// <summary>
    /// 改变EP 选择  剧情线选择充值类型的box打开点击
    /// </summary>
    public void ChangeEP()
    {
        uiStory.ChangeEPSelect(epIndex);
    }
    /// <summary>
    /// 为EP支付   剧情线付款点击确认
    /// </summary>
    public void PayForEP()
    {
        uiStory.PayForEP();
    }
    /// <summary>
    /// 直接解锁关卡
    /// </summary>
    public void UnLockMap()
    {
        uiLevel.UnLockMap();
        StartCoroutine(mm.CloseMenu());
    }
    /// <summary>
    ///  点击直接解锁关卡 选择关卡解锁
    /// </summary>
    public void OpenUnLockMap()
    {
        string analysisName = "+PayMenu";
        // CanLock decides and also supplies the menu name in analysisName, replacing the
        // "+PayMenu" default.
        if (uiLevel.CanLock(levelIndex, out analysisName))
        {
            // The button's menu target is rewritten from analysisName before AnalysisMenu reads it
            // through name.
            Command.CheckAnalysisMenuName(analysisName, gameObject);
            mm.AnalysisMenu(name);
            Sounds.GameSound[4].Play();
        }
        else
        {
            Debug.Log("Can't buy");
        }
    }
    /// <summary>
    /// 点击UI页面勋章购买解锁英雄    open+PayMenu
    /// </summary>
    public void OpenUnLockHero()
    {
        Debug.Log("使用勋章购买英雄…..");
        string analysisName="+PayMenu";

        if(uiReady.CanLock(heroIndex,medalCount,out analysisName))
        {
            // Stored so UnLockHero can act on this hero once the pay menu confirms.
            uiReady.unLockHeroIndex=heroIndex;
            Command.CheckAnalysisMenuName(analysisName, gameObject);
            mm.AnalysisMenu(name);
            // Picks the medal-count sprite by medalCount - 1, so a cost of 1 uses animNames[0].
            UIProperty ui = UIList.uiList[uiReady.medalText.obj.animNames[medalCount - 1]] as UIProperty;
            ModifyUVWH(uiReady.medalText.obj, ui);
            Sounds.GameSound[4].Play();
        }
        else
        {
            Debug.Log("Can't buy");
        }
    }
    /// <summary>
    /// 打开英雄图鉴//ui 部分只做图片资源替换，方框等不用调整
    /// </summary>
    public void OpenHeroField()
    {
        // The flag is set before InitFieldMenu and UpdateFieldDetailIMG so both build the hero
        // list; OpenMonsterField clears it for monsters.
        mp.isHeroField = true;
        mp.InitFieldMenu();
        mp.UpdateFieldDetailIMG();
    }
    /// <summary>
    /// 打开怪物图鉴//ui 部分只做图片资源替换，方框等不用调整
    /// </summary>
    public void OpenMonsterField()
    {
        mp.isHeroField = false;
        mp.InitFieldMenu();
        mp.UpdateFieldDetailIMG();
    }
    /// <summary>
    /// 取消选择英雄
    /// </summary>
    public void UnReadyHero()
    {
        uiReady.UnReadyHero(heroIndex);
    }
    /// <summary>
    /// 选择英雄
    /// </summary>
    public void ReadyHero()
    {
        uiReady.ReadyHero(heroIndex);
    }
    /// <summary>
    /// 载入用户
    /// </summary>
    public void LoadUser()
    {
        UIMain.isLoad = true;
    }
    /// <summary>
    /// 切换用户
    /// </summary>
    public void ChangeUser()
    {
        // selectIndex is 1-based and read from the first menu team's teamNum.
        GetSelectIndex();
        UIMain.usedIndex = UIMain.selectIndex;
        // Each user slot stores its data key under "Game{slot}_Key"; a slot with no key gives an
        // empty key.
        string key = PlayerPrefs.HasKey("Game"+UIMain.selectIndex+"_Key")?PlayerPrefs.GetString("Game"+UIMain.selectIndex+"_Key"):string.Empty;//重启APP后键值问题
        string userName = PlayerPrefs.HasKey(key + "_UserName") ? PlayerPrefs.GetString(key + "_UserName") : string.Empty;
        UIProperty ui;
        // Slot 1 uses the object's base xmlName sprite and any other slot uses its first animation
        // frame.
        if (UIMain.usedIndex == 1)
        {
            ui= UIList.uiList[uiMain.selectObj.xmlName] as UIProperty;
        }
        else
        {
            ui= UIList.uiList[uiMain.selectObj.animNames[0]] as UIProperty;
        }
        ModifyUVWH(uiMain.selectObj, ui);
        // Every later PlayerPrefs access uses this key as prefix, and "Game_Key" keeps the choice
        // for the next launch.
        DataDictionary.gameKey = key;

        //记录下选择的用户键值
        PlayerPrefs.SetString("Game_Key", key);
    }
    /// <summary>
    /// 载入输入法
    /// </summary>
    public void LoadInput()
    {
    }
    /// <summary>
    /// 重命名
    /// </summary>
    public void ReName()
    {
        // The target slot is captured before the edit flag is set so UpdateUser renames that slot.
        GetSelectIndex();
        UIMain.isEditorName=true;
        mm.AnalysisMenu(name);

    }
    /// <summary>
    /// 更新用户
    /// </summary>
    public void UpdateUser()
    {
        // isEditorName picks rename over create and is cleared right after use, so the next
        // confirm creates a user unless ReName runs again.
        if (UIMain.isEditorName)
        {
            ReNameUser();
            UIMain.isEditorName = false;
        }
        else
        {
            CreatUser();
        }
        StartCoroutine(mm.CloseMenu());
    }
    /// <summary>
    /// 重命名用户
    /// </summary>
    public void ReNameUser()
    {
        // An empty entry becomes "Player" plus a number from 0 to 9999, e.g. "Player4821".
        UIMain.newUserName = (UIMain.newUserName == string.Empty) ?
            "Player" + (UnityEngine.Random.Range(0, 10000).ToString()) : UIMain.newUserName;
        if (UIMain.newUserName != string.Empty)
        {
            // Writes the name under the selected slot's data key, leaving other data unchanged.
            string key = PlayerPrefs.GetString("Game" + UIMain.selectIndex + "_Key");
            PlayerPrefs.SetString(key + "_UserName", UIMain.newUserName);
        }
    }
    public void CreatUser()
    {
        UIMain.newUserName = (UIMain.newUserName == string.Empty) ? 
            "Player" + (UnityEngine.Random.Range(0, 10000).ToString()) : UIMain.newUserName;
        print(UIMain.newUserName + " " + UIMain.userNames[0]+" "+UIMain.userNames[1]);
        if (UIMain.newUserName != string.Empty)
        {
            // A new data key is made before the free slot is chosen; slot 1 is filled first, then
            // slot 2.
            string key = DataDictionary.NewKey();
            if(UIMain.userNames[0]==string.Empty)
            {
                UIMain.userEnabled[0] = true;
                PlayerPrefs.SetString("Game1_Key", key);
                DataDictionary.InitData(key, UIMain.newUserName);
                uiMain.UpdateSelectButtons();
                uiMain.CheckSelect(1);
                uiMain.LoadDefaultSettings(key);
            }
            else if(UIMain.userNames[1]==string.Empty)
            {
                UIMain.userEnabled[1] = true;
                PlayerPrefs.SetString("Game2_Key", key);
                DataDictionary.InitData(key, UIMain.newUserName);
                uiMain.UpdateSelectButtons();
                uiMain.CheckSelect(2);
                uiMain.LoadDefaultSettings(key);
            }
            else
            {
                print("警告！新建游戏key超过存储数量！请检查！..");
            } 
        }
        // Click buttons 0 and 2 are enabled on every call, whether or not a user was created.
        uiMain.UpateClickButtons(0, true);
        uiMain.UpateClickButtons(2, true);

    }
    /// <summary>
    /// 删除当前gamekey
    /// </summary>
    public void DeleteGameKey()
    {
        // Deletes the data under the selected slot's key, then lets DataDictionary renumber the
        // slot team.
        string selectedKey= PlayerPrefs.GetString("Game"+UIMain.selectIndex+"_Key");
        DataDictionary.DestroyData(selectedKey);
        DataDictionary.UpdateDataTeam(UIMain.selectIndex);
        // selectIndex is 1-based, so slot 2 clears userEnabled[1].
        UIMain.userEnabled[UIMain.selectIndex - 1] = false;
        uiMain.UpdateSelectButtons();
        // Only when the deleted user is the active one is click button 1 disabled.
        if (selectedKey == DataDictionary.gameKey)
        {
            uiMain.UpateClickButtons(1, false);
        }
        StartCoroutine(mm.CloseMenu());
    }
    public void GetSelectIndex()
    {
        UIMain.selectIndex = ScenesInit.menu_Control.teams[0].teamNum;
    }
    public void SetDeleteText()
    {
        UIProperty ui = UIList.uiList[uiMain.exitText.xmlName] as UIProperty;
        uiMain.exitText.Visible = true;
        ModifyUVWH(uiMain.exitText, ui);
        GetSelectIndex();
    }
    public IEnumerator ChangeLanguage()
    {
        // Switches between "en" and "zh-Hans" and saves the choice under the global "Language"
        // key.
        Multilingual.Language = Multilingual.Language == "en"?"zh-Hans":"en";
        PlayerPrefs.SetString("Language", Multilingual.Language);
        // MainMenu.isRun is left false since the main menu is reloaded at the end.
        MainMenu.isRun =false;
        // English turns the icons one way by 180 degrees and Chinese the other way, so repeated
        // switches do not keep spinning in one direction.
        float tarRotation = Multilingual.Language == "en" ? 180 : -180;
        // The old icon turns 180 degrees while fading to transparent.
        languageObjs[0].AnimateTo(0.5f, null,null,null, "Rotation", new Vector3(languageObjs[0].Rotation.x,languageObjs[0].Rotation.y,languageObjs[0].Rotation.z+tarRotation),
                                         "Tint", new Color(1,1,1,0), "easing", Ani.AnimationEasingType.BounceEasing);
        languageObjs[0].StartAnimation(Ani.Animate.OneShot, null, null, null);
        yield return new WaitForSeconds(0.3f);
        languageObjs[1].Visible = true;
        languageObjs[1].Tint = new Color(1, 1, 1, 0);
        // The new icon starts 180 degrees off and fully transparent, then turns back to its
        // resting angle while fading in, so it appears to flip in.
        languageObjs[1].Rotation = new Vector3(languageObjs[1].Rotation.x, languageObjs[1].Rotation.y, languageObjs[1].Rotation.z + tarRotation);
        languageObjs[1].AnimateTo(0.5f, null, null, null, "Rotation", new Vector3(languageObjs[1].Rotation.x, languageObjs[1].Rotation.y, languageObjs[1].Rotation.z - tarRotation),
                                       "Tint", new Color(1, 1, 1, 1), "easing", Ani.AnimationEasingType.BounceEasing);
        languageObjs[1].StartAnimation(Ani.Animate.OneShot, null, null, null);
        // Waits for the 0.5 second animation to finish before reloading the main menu in the new
        // language.
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevelAsync("MainMenu");
    }

    /// <summary>
    /// 改变游戏难度
    /// </summary>
    public void ChangeDifficulty()
    {
        // The difficulty comes from the paired button's value cast to GameMode, not from this
        // button's own field.
        GameControl.gameMode = (GameControl.GameMode)difficultyBcs.difficulty;
        print("[LevelMenu]:当前游戏难度：" + GameControl.gameMode);
        // The quad is looked up on this object only when the field is unset, then kept.
        obj = obj ? obj : GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
        difficultyBcs.obj.Visible = true;
        obj.Visible = false;
    }
    /// <summary>
    /// 改变游戏关卡
    /// </summary>
    public void ChangeLevel()
    {
        obj = obj ? obj : GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
        // The level index and this button's on-screen position are passed so the level UI can
        // place its selection.
        uiLevel.ChangeLevel(levelIndex, obj.Location);
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartGame()
    {
        // Game parameters are sent before loading starts; only the Ready scene sends any.
        SendGameParams();
        // The music fade runs alongside the exit effect instead of delaying it.
        StartCoroutine(StopMusic());
        UILoading.levelName = "MainGame";
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects()); //进度条
        uiReady.uiLoading.SendMessage("RunLoading");
    }
    private void SendGameParams()
    {
        switch(Application.loadedLevelName)
        {
            case "MainMenu_Ready":
            uiReady.SendGameParams();
            break;
        }
    }
    /// <summary>
    /// 回到主菜单
    /// </summary>
    /// <returns></returns>
    public void ToMainMenu()
    {
        // Only the shop button saves hero choices, so other ways back leave the saved list as it
        // is.
        if(name == "Button-Shop[MainMenu_Store]")
        {
            string tempStr = string.Empty;
            if (uiReady.readyHeros.Count > 0)
            {
                // Empty slots hold -1 and are skipped; menuHeros {2, -1, 5} is stored as "2,5,".
                foreach (int i in uiReady.menuHeros)
                {
                    if (i != -1)
                        tempStr += i + ",";
                }
                print(tempStr);
                if(tempStr!=string.Empty)
                    PlayerPrefs.SetString(DataDictionary.gameKey + "_UIReadyHeros", tempStr);
            }
        }
        SceneEffects.hide = false;
    }
    public void StartNewGame()
    {
        // Clears the save flag named by UIMain.saveStr for the current user, which LoadSaveMenus
        // checks against 1.
        PlayerPrefs.SetInt(DataDictionary.gameKey + UIMain.saveStr, 0);//刪除存檔
        GameControl.isResumed = false;
        mm.AnalysisMenu(name);
    }
    public IEnumerator ContinueLastGame()
    {
        GameControl.isResumed = true;
        // Sets SceneEffects.hide before loading, while ToMainMenu and NewGame reset it to false.
        SceneEffects.hide = true;
        UILoading.levelName = "MainGame";
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());//进度条
        uiLoading.SendMessage("RunLoading");
    }
    /// <summary>
    /// 开始新游戏
    /// </summary>
    /// <returns></returns>
    public IEnumerator NewGame()
    {
        // The button animation runs first, and the save key is set before StartNewGame clears it.
        yield return StartCoroutine(AniButton(0));
        SceneEffects.hide = false;
        GameControl.isResumed = false;
        GameControl.gameMode = GameControl.GameMode.easy;
        UIMain.saveStr = "_Normal_HasSave";//刪除存檔
        StartNewGame();
    }
    /// <summary>
    /// 开始无尽测试
    /// </summary>
    /// <returns></returns>
    public IEnumerator Endless()
    {
        yield break;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    private void LoadSaveMenus()
    {
        // A save counts only if the key exists and holds 1; StartNewGame writes 0 to it.
        bool hasSave = PlayerPrefs.HasKey(DataDictionary.gameKey + UIMain.saveStr)
            && PlayerPrefs.GetInt(DataDictionary.gameKey + UIMain.saveStr) == 1;
        string menuName = hasSave ? "+StartGame" : "MainMenu_Level";
        Command.CheckAnalysisMenuName(menuName,this.gameObject);
        mm.AnalysisMenu(name);
    }
    /// <summary>
    /// 选项设置
    /// </summary>
    /// <returns></returns>
    public IEnumerator Option()
    {
        yield return StartCoroutine(AniButton(4));
    }
    /// <summary>
    /// 关闭选项设置
    /// </summary>
    /// <returns></returns>
    public IEnumerator CloseOptions()
    {
        // The MainMenu reference is fetched from this object when unset.
        mm = mm ? mm : GetComponent(typeof(MainMenu)) as MainMenu;
        // isRun is false while the back animation plays and set to true before the menu is
        // analysed.
        MainMenu.isRun = false;
        yield return StartCoroutine(uiMain.ClickMenuBack(4));
        MainMenu.isRun = true;
        mm.AnalysisMenu(name);
    }
    /// <summary>
    /// 进入其他场景
    /// </summary>
    /// <returns></returns>
    public IEnumerator ToOtherScene()
    {
        mm = mm ? mm : GetComponent(typeof(MainMenu)) as MainMenu;
        MainMenu.isRun = false;
        uiMain.HideVipTimes();
        yield return StartCoroutine(uiMain.BoundMenu(true));//停止滚动前进度条缓动
        ScenesInit.scene_Effects.useSceneEffects=false;//不执行退出場景效果
        mm.AnalysisMenu(name);
    }
    /// <summary>
    /// 退出应用
    /// </summary>
    public void QuitGame()
    {
        print("Quit game");
        Application.Quit();
    }
    /// <summary>
    /// 更新目标
    /// </summary>
    public void UpdateTarget()
    {
        string tempStr = string.Empty;
        if (Command.ChangeStrings(new string[] { "[", "]" }, name, UIStory.prevScene,out tempStr))
        {
            name = tempStr;
        }
        if (UIStory.prevScene != "MainMenu_Back")
        {
            PlayerPrefs.SetString(DataDictionary.gameKey + "_UIReadyHeros", uiStory._UIReadyHeros);
            SceneEffects.hide = false;
        }
        mm.AnalysisMenu(name);
    }
    /// <summary>
    /// 点击按钮动画
    /// </summary>
    /// <returns></returns>
    public IEnumerator AniButton(int index)
    {
        // Same pattern for a forward click: isRun is false while uiMain.ClickMenu plays and true
        // before the menu named after this button is analysed.
        mm = mm ? mm : GetComponent(typeof(MainMenu)) as MainMenu;
        MainMenu.isRun = false;
        yield return StartCoroutine(uiMain.ClickMenu(index));
        MainMenu.isRun = true;
        mm.AnalysisMenu(name);
    }
    /// <summary>
    /// 停止音乐
    /// </summary>
    /// <returns></returns>
    public IEnumerator StopMusic()
    {
        // Sounds.music is cleared before the fade is awaited, so a second call during the fade
        // does nothing.
        if (Sounds.music)
        {
            bgSound = (Sounds.music.GetComponent(typeof(BgSound)) as BgSound);
            Sounds.music = null;

            yield return StartCoroutine(bgSound.StopMusic());

        }
    }
    /// <summary>
    /// Loads the help.
    /// </summary>
    public void LoadHelp()
    {
        Application.LoadLevel("Help");
    }
    public void ShowConfirmMenu()
    {
        uiLevel.payLevelObj.Visible = true;
		
        UIProperty ui = UIList.uiList[uiLevel.payLevelObj.xmlName] as UIProperty;
        ModifyUVWH(uiLevel.payLevelObj, ui);
		
        // The OK button is rewired to CallDianXin and moved left to sit next to cancel; GetDianXin
        // later rewires it to GetPresent and moves it right.
        uiLevel.okMM.commandScirptName = "CallDianXin";
        uiLevel.cancelObj.Visible = true;
        uiLevel.okMM.obj.Location = new Vector2(285, 340);

        // Re-enables CallPay for this confirm dialog.
        clicked = false;
    }

    /// <summary>
    /// 修改物体的UV值
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="ui"></param>
    public void ModifyUVWH(GUIQuadObj obj, UIProperty ui)
    {
        // Only UV and size are changed; position, tint and visibility stay as they were.
        obj.UV = ui.uv;
        obj.Width = ui.width;
        obj.Height = ui.height;
    }
    public IEnumerator GoToMoreGame()
    {
        // The back animation finishes before the external page opens.
        yield return StartCoroutine(uiMain.ClickMenuBack(6));
        Application.OpenURL("http://wapgame.189.cn/hd/yx?CAF=YOUR_CHANNEL_ID");
    }
    /// <summary>
    /// 调用支付
    /// </summary>
    public void CallPay()
    {
        if(clicked) return;
      
        Debug.Log(" 在此请求付费 .......... ");
		
        // The menu close is started but not awaited, and the unlock that follows depends on the
        // scene: a map on the level scene, a hero on the ready scene, and nothing elsewhere.
        base.StartCoroutine(mm.CloseMenu());
        if(Application.loadedLevelName == "MainMenu_Level" )
        {
            UnLockMap();
        }else if (Application.loadedLevelName == "MainMenu_Ready" )
        {
            UnLockHero();
        }
    }
    public void UnLockHero()
    {
        uiReady.UnLockHero();
    }
    //============================================贵宾礼包==============================
    /// <summary>
    /// 切换VIP界面
    /// </summary>
    public void ChangeVIPPannel()
    {
        // The panel opens only for VIP users.
        if(UIMain.isVIP == false ) return;
        UIProperty ui = UIList.uiList[uiMain.VIPObjs[0].animNames[0]] as UIProperty;
        uiMain.VIPObjs[0].Visible = true;
        ModifyUVWH(uiMain.VIPObjs[0], ui);
        // Slots 3 to 5 of lastTime are set to -1 before the gift timers update.
        uiMain.lastTime[3]=-1;
        uiMain.lastTime[4]=-1;
        uiMain.lastTime[5]=-1;
        // With no cooldown left, all three gift-time displays are refreshed at once.
        if(UIMain.getGiftTime==0)
        {
            uiMain.UpdateGiftTime2(0);
            uiMain.UpdateGiftTime2(1);
            uiMain.UpdateGiftTime2(2);
        }
        uiMain.updateTime=true;
        uiMain.VIPObjs[3].Visible=true;
    }
    /// <summary>
    /// 购买VIP
    /// </summary>
    public void BuyVIP()
    {
        // Fixed to 8 so the VIP handler and item code are used whatever this button's propIndex
        // was.
        propIndex = 8;
        DXCmBillingAndroid.Instance.DoBillingFast(gameObject.name, propCompleteMethodName[propIndex], propIndex);
    }
    public void CloseVIP()
    {
        uiMain.updateTime=false;
        StartCoroutine(mm.CloseMenu());
    }
    /// <summary>
    /// 领取礼包
    /// </summary>
    public IEnumerator GetGift()
    {
        if(isRollingGift)
        {
            yield break;
        }
        // The close button is enabled before the state check and disabled only for a roll, so a
        // click that does not start a roll never leaves it disabled.
        uiMain.giftCloseButton.collider.enabled=true;//防止超级快速点击 导致打不开 礼包
        if (uiMain.readyForGift == true)//领取
        {
            uiMain.giftCloseButton.collider.enabled = false;
            isRollingGift = true;
            uiMain.VIPObjs[2].Enabled = false;
            int index = 0;
            int shownIndex = 0;//前一次转动的内容
            // Runs exactly 100 steps, index 0 to 99, with each step's delay from RandomTime.
            while (index < 100)
            {
                //转动文字需要转动内容不一样不可以与上次转动内容在文字内容一样；图片的话上次下次可以一样
                int ran = Random.Range(1, 15);
                // Random.Range with ints excludes the maximum, so ran is 1 to 14 and the first
                // step always takes ran since shownIndex starts at 0.
                if (ran == shownIndex)//随机数等 上次文字随机数 =>不等即可--为了文字不能与上次相同
                {
                    // A repeat is shifted to a neighbour, e.g. ran 14 after 14 gives 13 and ran 5
                    // after 5 gives 6, so shownIndex stays within 1 to 14 and the text changes on
                    // every step.
                    shownIndex = (ran == 14) ? shownIndex - 1 : shownIndex + 1;//以防索引越界ran 偶尔为14
                }
                else
                {
                    shownIndex = ran;
                }

                UIProperty ui = UIList.uiList[uiMain.VIPObjs[3].animNames[shownIndex]] as UIProperty;
                ModifyUVWH(uiMain.VIPObjs[3], ui);
                // Stopping before playing restarts the tick sound on each step.
                uiMain.VIPObjs[3].audio.Stop();
                uiMain.VIPObjs[3].audio.Play();

                yield return new WaitForSeconds(this.RandomTime(index));
                index++;
            }
            //====决定礼包内容
            UIProperty ui2 = UIList.uiList[uiMain.VIPObjs[5].animNames[0]] as UIProperty;
            ModifyUVWH(uiMain.VIPObjs[5], ui2);
            // The last frame shown is the gift awarded, so the visible result and the reward
            // match.
            GetGiftByIndex(shownIndex);
            //===修改领取数
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_GetGiftAmount", PlayerPrefs.GetInt(DataDictionary.gameKey + "_GetGiftAmount") + 1);
            //===更新时间
            UIMain.getGiftTime = Mathf.Min(PlayerPrefs.GetInt(DataDictionary.gameKey + "_GetGiftAmount") * 300, 3600);
            PlayerPrefs.SetFloat(DataDictionary.gameKey + "_GetGiftTime", UIMain.getGiftTime);
            UIMain.lastGetGiftTime = Time.time;

            uiMain.readyForGift = false;
            uiMain.VIPObjs[2].Enabled = true;
            isRollingGift = false;
        }
        else//条件不符合
        {//领取过、冷却中
            // The reset runs only if the rolling text no longer shows its first menu UV; otherwise
            // the click does nothing.
            if(uiMain.VIPObjs[3].UV != uiMain.VIPObjs[3].GetComponent<MainMenu>().initMenuUvs[0])//不在界面初始状态
            {
                isRollingGift = true;
                uiMain.VIPObjs[2].audio.Play();

                uiMain.VIPObjs[3].AnimateTo(0.2f, null, string.Empty, null
                , "Tint", new Color(1, 1, 1, 0)
                ,"Scale",new Vector2(2,2)
                , "easing", Ani.AnimationEasingType.BounceEasing);//渐变透明过程不能有动作（目前max ScalingMethod）;否则恢复次要图片字样位置的目的达不到；
                uiMain.VIPObjs[3].StartAnimation(Ani.Animate.OneShot, null, null, null);

                uiMain.VIPObjs[5].AnimateTo(0.2f, null, string.Empty, null
               , "Tint", new Color(1, 1, 1, 0)
               , "Scale", new Vector2(2.8f,2.8f)
               , "easing", Ani.AnimationEasingType.BounceEasing);//渐变透明过程不能有动作（目前max ScalingMethod）;
                uiMain.VIPObjs[5].StartAnimation(Ani.Animate.OneShot, null, null, null);
                // Waits the same 0.2 seconds as the animations, then sets scale and tint back by
                // hand so a cut-short animation leaves no leftover values.
                yield return new WaitForSeconds(0.2f);
                //防止协程未执行完，中断结束执行语句；手动恢复节
                uiMain.VIPObjs[3].Scale = Vector2.one;
                uiMain.VIPObjs[3].Tint = Color.white;
                uiMain.VIPObjs[5].Scale = new Vector2(1.4f, 1.4f);
                uiMain.VIPObjs[5].Tint = Color.white;

                //恢复之前方框图片
                UIProperty ui = new UIProperty();
                ModifyUVWH(uiMain.VIPObjs[5], ui);
                ModifyUVWH(uiMain.VIPObjs[2], ui);
                uiMain.VIPObjs[2].Enabled = false;
                //恢复之前次要图片
                 ui = UIList.uiList[uiMain.VIPObjs[3].xmlName] as UIProperty;
                ModifyUVWH(uiMain.VIPObjs[3], ui);
                isRollingGift = false;
                }
        }
    }
    /// <summary>
    /// 快慢停思路，前2次快后慢 最后快
    /// </summary>
    /// <param name="step"></param>
    /// <returns></returns>
    public float  RandomTime(int step)
    {
         //step=0-100;
        if(step<3)//转动的时间越来最慢
        {
            // Timing per step: 0.6 seconds for steps 0 to 2, then 0.4 and 0.2, then 0.02 less per
            // step from 0.18 down to the 0.02 floor reached at step 13.
            rollDelay = 0.6f;
        }
        else if(step>=3 && step<5)
        {
            rollDelay -= 0.2f;
        }else if(step<= 93)
        {
            rollDelay -= 0.02f;
            rollDelay = Mathf.Max(rollDelay, 0.02f);
         }
        else
        {
            // Steps 94 to 99 slow down by 0.1 each, from about 0.12 to 0.62 seconds, so the roll
            // eases to a stop.
            rollDelay += 0.1f;
        }
        return rollDelay;
    }
    public void GetGiftByIndex(int giftNum)
    {
        // Gift numbers match the roll's range: 1 to 4 give 50 to 200 EP, 5 to 13 give 1 to 3 of
        // props 1, 2 or 3, and 14 gives a medal; any other value grants nothing.
        switch (giftNum)
        {
            case 1:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + 50);
                break;
            case 2:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + 100);
                break;
            case 3:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + 150);
                break;
            case 4:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + 200);
                break;
            case 5:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop1", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop1") + 1);
                break;
            case 6:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop1", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop1") + 2);
                break;
            case 7:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop1", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop1") + 3);
                break;
            case 8:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop2", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop2") + 1);
                break;
            case 9:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop2", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop2") + 2);
                break;
            case 10:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop2", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop2") + 3);
                break;
            case 11:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop3", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop3") + 1);
                break;
            case 12:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop3", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop3") + 2);
                break;
            case 13:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop3", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop3") + 3);
                break;
            case 14:
                PlayerPrefs.SetInt(DataDictionary.gameKey + "_Medal", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal") + 1);
                break;

        }
    }
    public void GetDianXin(string result)
    {
        // The unlock flag is global, not under the user's gameKey, and is set whatever the result
        // string holds.
        PlayerPrefs.SetInt("Dianxin_Unlock", 1);
        UIProperty ui = UIList.uiList[uiLevel.payLevelObj.animNames[1]] as UIProperty;
        uiLevel.payLevelObj.Visible = true;
        ModifyUVWH(uiLevel.payLevelObj, ui);
        uiLevel.cancelObj.Visible = false;
        // The OK button is rewired to GetPresent and moved right, while cancel is hidden.
        uiLevel.okMM.commandScirptName = "GetPresent";
        uiLevel.okMM.obj.Location = new Vector2(427, 340);
        Debug.Log(" 发送成功 ");
        uiLevel.InitLevelInfo();
    }
    public void CancelQuit()
    {
        UIQuit.enabled = false;
        MainMenu.isOpenChildMenu = false;
        if (Application.loadedLevelName == "MainGame")
        {
            // Only MainGame resumes, and at time scale 1 whatever gameSpeed was.
            Time.timeScale = 1.0f;
        }  
    }
    public void CloseShowDianxin()
    {
        StartCoroutine(mm.CloseMenu());
    }
    public IEnumerator GetPresent()//一鍵迷人禮包
    {
        // The menu closes while the props are added: 3 of prop 1, 3 of prop 2 and 2 of prop 3.
        StartCoroutine(mm.CloseMenu());
        int count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop1");
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop1", count + 3);
        count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop2");
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop2", count + 3);
        count = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop3");
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop3", count + 2);
        yield return new WaitForSeconds(0.4f);
        // Waits 0.4 seconds so the close can run before the present menu opens.
        uiLevel.okMM.AnalysisMenu("[+Present]");
    }
    public void GoToLogo()
    {
        Application.LoadLevelAsync("Logo");
    }
}
