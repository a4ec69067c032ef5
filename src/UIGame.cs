/*
 * Drives the in-game HUD and the end-of-map result screen. Money, life and prop counts are digit
 * objects built by Command.InitMultiObj and kept in digitParentObjs, so each redraw destroys the
 * old set first. On game over, GameResult (or GameOver for a win on map 14) shows the over menus.
 * On a win, LoadGameResult saves the map rank, checks achievements, adds EP and animates the
 * reward. A two-minute demo timer pauses play and asks the billing object to charge until
 * PayGameResult reports success.
 */
using UnityEngine;
using System.Collections;

public class UIGame : MonoBehaviour 
{
    /// <summary>
    /// Static, so once the game is paid the demo timer stays off for later loads of this scene in
    /// the same run.
    /// </summary>
    public static bool payGame = false;
    public static int EPReward = 0;
    private float demoTime = 120;

    public GameRef gr;
    public UILoading uiLoading;

    public int maxLifeCount;
    public UIList[] overLists;
    public GUIQuadMgr[] overMgrs;
    public GUIQuadObj[] overMenus;
    public GUIQuadObj[] overButtons;      //重新开始 进入商店 生永久升级

    public GUIQuadObj starObj;
    public GUIQuadObj[] rewardObjs;       //获得摩尔
    public GUIQuadObj[] rewardCounts;

    public GUIQuadObj lifeObj;
    public GUIQuadObj progressObj;
    public float[] progressLocations;   //起始点和终点 横坐标

    public GUIQuadObj[] heroMenus;
    public GUIQuadObj RunObj;

    public MainMenu gameMoney, gameLife;
    public GUIQuadObj[] propBg;
    public GUIQuadObj[] propX;
    public MainMenu[] propCount;
    public GUIQuadMgr moneyMgr;
    private GameObject[] digitParentObjs = new GameObject[7];

    public Material[] otherMenus;  //不需要的场景UI          
    public GameObject[] inactiveWhenGameover;   //不需要或者有碰撞交互的对象

    private float gameStartTime;
    private bool isOver;

    void Start()
    {
        gameStartTime = Time.time;
        // Update sets PlayGameDemo when the demo time runs out, so an unpaid restart freezes at
        // once. The billing answer comes back through PayGameResult on this object.
        if (!payGame && PlayerPrefs.HasKey("PlayGameDemo"))
        {
            Time.timeScale = 0;
            DXCmBillingAndroid.Instance.DoBillingFast(gameObject.name, "PayGameResult", 1);
        }
    }

    public void Init()
    {
        UpdateMoney();
        UpdateLife();
        UpdateHeroUI();
        UpdatePropCount();
    }

    private void UpdateHeroUI()
    {
        // Heroes without a menu slot are skipped. A hero is enabled only when totalMoney covers
        // its cost from HeroProperty.costList; otherwise it shows the "a" sprite variant.
        for (int i = 0; i < GameInit.heros.Count; i++)
        {
            if (i < heroMenus.Length&&heroMenus[i])
            {
                heroMenus[i].Visible = true;
                string suffix = gr.gameCtr.totalMoney >= HeroProperty.costList[GameInit.heros[i]] ? "" : "a";
                Command.UpdateMenusByXml(heroMenus[i], "game-bing-" + GameInit.heros[i] + suffix);
                heroMenus[i].Enabled = suffix == "";
            }
        }
    }

    private void InitOverUI()
    {
        foreach (var item in overMgrs)
        {
            item.ReInitMgr();
        }
    }

    public void UpdateMoney()
    {
        DestroyParentObj(0);
        // Slot 0 of digitParentObjs holds money digits, slot 1 life, slots 3 onward props
        // (propIndex + 2); the array holds 7.
        digitParentObjs[0] = Command.InitMultiObj(moneyMgr, gameMoney, gr.gameCtr.totalMoney,20);
        // Whether each hero is affordable depends on money, so the hero buttons are refreshed
        // here.
        UpdateHeroUI();
    }

    public void UpdateLife()
    {
        DestroyParentObj(1);
        digitParentObjs[1] = Command.InitMultiObj(moneyMgr, gameLife, gr.gameCtr.nowLife, 20);
        // Scales the bar by the life left and moves it left by half the lost width. With
        // maxLifeCount 10, nowLife 4 and InitWidth 200, Scale.x becomes 0.4 and Location.x moves
        // 200 × 0.6 / 2 = 60 to the left.
        float beiPer = gr.gameCtr.nowLife / (float)maxLifeCount;
        lifeObj.Scale = new Vector2(beiPer, 1);
        float dValue = lifeObj.InitWidth * (1 - beiPer) / 2;
        lifeObj.Location = new Vector2(lifeObj.InitLocation.x - dValue,lifeObj.InitLocation.y);
    }

    public void ShowBuyPropUI(int propIndex)
    {

    }

    public int GetPropCount(int propIndex)
    {
        return PlayerPrefs.HasKey(DataDictionary.gameKey + "_Prop" + propIndex) ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex) : 0;
    }

    //根据不同index更新道具名 和 数量
    public void UpdatePropCount(int propIndex)
    {
        // propIndex is 1-based: propCount uses propIndex - 1, while propX and propBg are indexed
        // by propIndex directly, so those two arrays need one entry past propCount's last. The old
        // digits are always removed first, so a count that drops to zero leaves none behind.
        DestroyParentObj(propIndex+2);
        int amt = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Prop" + propIndex) ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex) : 0;
        if (amt <= 0)
        {
            // With no props, the x mark and the count are hidden, and the background takes the UV
            // of its first animation frame instead of its xml sprite.
            propX[propIndex].Visible = false;

            UIProperty ui = UIList.uiList[propBg[propIndex].animNames[0]] as UIProperty;
            gr.gameCtr.ModifyUVWH(propBg[propIndex], ui);
            propCount[propIndex - 1].obj.Visible = false;
        }
        else
        {
            propX[propIndex].Visible = true;

            UIProperty ui = UIList.uiList[propBg[propIndex].xmlName] as UIProperty;
            gr.gameCtr.ModifyUVWH(propBg[propIndex], ui);

            digitParentObjs[propIndex + 2] = Command.InitMultiObj(moneyMgr, propCount[propIndex - 1], amt,20);
        }
    }

    //更新所有道具数量
    public void UpdatePropCount()
    {
        for (int i = 0; i < propCount.Length; i++)
		{
            UpdatePropCount(i+1);
		}
    }

   
    public void UpdateGameProgress(int index,int maxCount)
    {
        // Moves the marker from progressLocations[1] toward progressLocations[0] as index rises.
        // With 100 and 500, index 1 of 4 gives 500 − 0.25 × 400 = 400, and an index equal to
        // maxCount lands on 100.
        float location = progressLocations[1] - ((float)index / (float)maxCount) * (progressLocations[1] - progressLocations[0]);
        progressObj.Location = new Vector2(location,progressObj.Location.y);
    }

    //game over时调用
    public void GameResult()
    {
        UnLoadOtherMenu();
        overLists[1].fileName = GameControl.isWin ? "over-shengli-BG" : "over-shibai-BG";
        // A win on map 14 takes the GameOver path, which hides every button and leaves the scene
        // on its own.
        if (GameControl.isWin && GameControl.mapIndex == 14) //boss-2
        {
            StartCoroutine(GameOver());
            return;
        }

        foreach (var item in overMenus)
        {
            item.active = GameControl.isWin;
        }
        InitOverUI();

        // On a loss, the first two buttons shift right by 40 and 80 from their initial spots; on a
        // win they go back to those spots.
        overButtons[0].Location = GameControl.isWin ? overButtons[0].InitLocation : new Vector2(overButtons[0].InitLocation.x + 40, overButtons[0].InitLocation.y);
        overButtons[1].Location = GameControl.isWin ? overButtons[1].InitLocation : new Vector2(overButtons[1].InitLocation.x + 80, overButtons[0].InitLocation.y);

        ScenesInit.menu_Effects.InitMenus(1);
        StartCoroutine(ScenesInit.menu_Effects.StartMenuEffects(true));

        if (GameControl.isWin)
        {
            StartCoroutine(LoadGameResult());
        }
    }

    private IEnumerator GameOver()
    {
        isOver = false;
        foreach (var button in overButtons)
	    {
            button.active = false;
	    }
        InitOverUI();
        ScenesInit.menu_Effects.InitMenus(1);
        StartCoroutine(ScenesInit.menu_Effects.StartMenuEffects(true));
        if (GameControl.isWin)
        {
            StartCoroutine(LoadGameResult());
        }
        // Once isOver is true, either a touch seen in Update or the three-second timeout below
        // calls ToOverScene. That call clears isOver first, so whichever comes second finds it
        // false and does nothing.
        isOver = true;
        yield return new WaitForSeconds(3);
        if (isOver)
        {
            StartCoroutine(ToOverScene());
        }
    }


    public void ShowGameOverMenu()
    {
        GameResult();
    }

    void Update()
    {
        if (!payGame)
        {
            if (Time.time-gameStartTime > demoTime)
            {
                // Pushing the start time to float.MaxValue makes Time.time − gameStartTime
                // negative from now on, so this branch fires only once. The saved PlayGameDemo
                // flag makes Start pause again on the next load.
                gameStartTime = float.MaxValue;
                Time.timeScale = 0;
                PlayerPrefs.SetInt("PlayGameDemo", 1);
                DXCmBillingAndroid.Instance.DoBillingFast(gameObject.name, "PayGameResult", 1);
            }
        }
        if(isOver) 
        {
            if (Input.touchCount > 0)
            {
                StartCoroutine(ToOverScene());
            }
        }
    }

    public void PayGameResult(string result)
    {
        // Results "1" and "3" resume at GameControl.gameSpeed and mark the game paid. Result "2"
        // wipes this run's data and returns to MainMenu at normal time. Any other string leaves
        // the game paused.
        if (result == "1" || result == "3")
        {
            Time.timeScale = GameControl.gameSpeed;
            payGame = true;
        }
        else if (result == "2")
        {
            gr.gameCtr.DeleteDataInGame();
            Time.timeScale = 1;
            Application.LoadLevel("MainMenu");
        }
    }

    private IEnumerator ToOverScene()
    {
        isOver = false;
        SceneEffects.hide = false;
        // Time.timeScale is global and survives scene loads, so it is reset to 1 before the end
        // effects and the GameOver scene.
        Time.timeScale = 1;
        yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
        Application.LoadLevelAsync("GameOver");
    }

    public void DisableWhenGameOver()
    {
        foreach (var obj in inactiveWhenGameover)
        {
            obj.SetActiveRecursively(false);
        }
    }

    private IEnumerator LoadGameResult()
    {
        string medalSprite = string.Empty;
        int storedRank = 4;
        switch (GameControl.gameMode)
        {
            case GameControl.GameMode.easy:
                medalSprite = "over-ton";
                // A lower rank is better, and a missing score reads as 5, so any first result is
                // saved. An easy clear earns rank 3, which is written only over a worse stored
                // rank.
                storedRank = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score") : 5;
                if (3 < storedRank)
                {
                    PlayerPrefs.SetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score", 3);
                }
                break;
            case GameControl.GameMode.hard:
                // More than 5 lives left in hard mode switches gameMode to easy and restarts this
                // coroutine, so the map is graded and rewarded as an easy clear. The mode change
                // stays in GameControl afterwards.
                if (gr.gameCtr.nowLife > 5)
                {
                    GameControl.gameMode = GameControl.GameMode.easy;
                    StartCoroutine(LoadGameResult());
                    yield break;
                }
                medalSprite = gr.gameCtr.nowLife < maxLifeCount ? "over-yin" : "over-jin";
                storedRank = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score") : 5;
                // Full life (nowLife not below maxLifeCount) earns rank 1 and anything less earns
                // rank 2. The stored rank is only ever improved.
                int newRank = gr.gameCtr.nowLife < maxLifeCount ? 2 : 1;
                if (newRank < storedRank)
                {
                    PlayerPrefs.SetInt(DataDictionary.gameKey + "_Map" + GameControl.mapIndex + "Score",newRank);
                }
                break;
        }

        // The achievement checks read the map scores saved just above, so they must run after the
        // switch. Achievements 1 and 2 are checked on every win; the others depend on the rank.
        UIAchievement.CheckedAndUnlockAchievement(1);
        UIAchievement.CheckedAndUnlockAchievement(2);
        if (medalSprite == "over-yin")//成就更替 和 奖励摩尔兑换
        {
            UIAchievement.CheckedAndUnlockAchievement(4);
            // Rewards grow with each map past 7. Rank 2 on map 10 gives 150 + 3 × 50 = 300 EP,
            // which is added to the stored _EP total.
            EPReward = 150 + (GameControl.mapIndex-7)*50;
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + EPReward);
        }
        else if(medalSprite == "over-ton")//成就更替 和 奖励摩尔兑换
        {
            EPReward = 100 + (GameControl.mapIndex - 7) * 20;
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + EPReward);
        }
        else if (medalSprite == "over-jin")
        {
            UIAchievement.CheckedAndUnlockAchievement(3);
            UIAchievement.CheckedAndUnlockAchievement(4);
            UIAchievement.CheckedAndUnlockAchievement(5);
            EPReward =  250 + (GameControl.mapIndex - 7) * 100;
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_EP", PlayerPrefs.GetInt(DataDictionary.gameKey + "_EP") + EPReward);
        }

        Command.UpdateMenusByXml(starObj, medalSprite);

        yield return new WaitForSeconds(1f);
        // Each reward piece tweens over 0.2 s to white at full scale, and each is followed by a
        // camera shake of growing magnitude: 1, then 1.3, then 2.
        gr.uiGame.rewardObjs[0].AnimateTo(.2f, null, "", null, "Tint", Color.white, "Scale", Vector2.one, "easing", Ani.AnimationEasingType.LinearEasing);
        gr.uiGame.rewardObjs[0].StartAnimation(Ani.Animate.OneShot);
        yield return new WaitForSeconds(.2f);
        gr.ce.cMagnitude = 1;
        gr.ce.CameraEarthQuake(0.08f, 0.08f);
        yield return new WaitForSeconds(.3f);
        gr.uiGame.rewardObjs[1].AnimateTo(.2f, null, "", null, "Tint", Color.white, "Scale", Vector2.one, "easing", Ani.AnimationEasingType.LinearEasing);
        gr.uiGame.rewardObjs[1].StartAnimation(Ani.Animate.OneShot);
        yield return new WaitForSeconds(.2f);
        gr.ce.cMagnitude = 1.3f;
        gr.ce.CameraEarthQuake(0.12f, 0.12f);
        yield return new WaitForSeconds(.1f);
        gr.uiGame.rewardObjs[2].AnimateTo(.2f, null, "", null, "Tint", Color.white, "Scale", Vector2.one, "easing", Ani.AnimationEasingType.LinearEasing);
        gr.uiGame.rewardObjs[2].StartAnimation(Ani.Animate.OneShot);
        for (var i = 0; i < 3; i++)
        {
            // Slot i shows the 10^i digit, so only the lowest three digits appear; 950 gives 0, 5
            // and 9. Digit d uses frame animNames[d − 1], and a 0 leaves the slot's current UV as
            // it is.
            int digit = (int)(EPReward / System.Math.Pow(10, i)) % 10;
            print("EPReward: "+EPReward+" index: "+i+" num: "+digit);
            if (digit > 0)
            {
                UIProperty ui = UIList.uiList[rewardCounts[i].animNames[digit - 1]] as UIProperty;
                gr.gameCtr.ModifyUVWH(rewardCounts[i], ui);
            }
            rewardCounts[i].AnimateTo(.2f, null, "", null, "Tint", Color.white, "Scale", Vector2.one, "easing", Ani.AnimationEasingType.LinearEasing);
            rewardCounts[i].StartAnimation(Ani.Animate.OneShot);
        }
        yield return new WaitForSeconds(.2f);
        gr.ce.cMagnitude = 2;
        gr.ce.CameraEarthQuake(0.16f, 0.12f);
        yield return new WaitForSeconds(.1f);

    }

    public void UnLoadOtherMenu()
    {
        // Clearing the texture references lets Resources.UnloadUnusedAssets free them, since it
        // only unloads assets that nothing refers to.
        foreach (var mat in otherMenus)
        {
            mat.mainTexture = null;
        }
        Resources.UnloadUnusedAssets();
    }

    private void DestroyParentObj(int index)
    {
        if (digitParentObjs[index] != null)
        {
            // Children are hidden before Destroy, which only takes effect at the end of the frame.
            // An empty slot is left alone.
            Component[] objs = digitParentObjs[index].GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (var obj in objs)
            {
                (obj as GUIQuadObj).Visible = false;
            }
            Destroy(digitParentObjs[index]);
            digitParentObjs[index] = null;
        }
    }
}
