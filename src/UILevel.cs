/*
 * Runs the map selection screen. On Start it reads the stored LevelIndex, unlocks and scores the
 * map buttons up to it, and selects the current map. It then shows that map's texture, its total
 * from MonsterControl and the player's medals. The static lockIndex names the one map that can be
 * bought next: CanLock checks the price against the cached medal count, and UnLockMap saves the
 * purchase and deducts the medals.
 */
using UnityEngine;

public class UILevel : MonoBehaviour
{
    public static int lockIndex = 0;
    public GUIQuadMgr thMgr;
    public GUIQuadMgr moneyMgr;
    public GUIQuadObj payLevelObj;
    public MainMenu okMM;
    public GUIQuadObj cancelObj;
    public GUIQuadObj[] dalibao;
    
    private int medal = 100;
    public MainMenu thMM;
    public MainMenu moneyMM;
    public MainMenu[] levelsMM;
    public GUIQuadObj[] levelsLock;
    public GUIQuadObj[] levelsScore;
    private int[] levelParams = new int[] {8,14};
    /// <summary>
    /// Computed once when the component is created, and indexed directly by mapIndex rather than
    /// mapIndex − 1.
    /// </summary>
    private int[] levelTH = MonsterControl.GetTotalLevel();
    public Material mapMaterial;
    public GUIQuadObj selecetObj;
    public string levelMapPath = "Others/map-map-";
    private GameObject[] parentObjs = new GameObject[2];
    void Start()
    {
        InitLevel();
    }

    private void InitLevel()
    {
        // Reset here before InitLevelInfo, which raises it only when the stored level is between 8
        // and 13.
        lockIndex = 8;
        InitLevelInfo();
        ChangeLevel(GameControl.mapIndex, levelsMM[GameControl.mapIndex - 1].obj.Location);
        LoadLevelTH();
        UpdateGameMoney();
        LoadMipMap();
        GameControl.gameMode = GameControl.GameMode.easy;
    }

    public void InitLevelInfo()
    {
        // No stored level means map 8. For example, a stored 10 sets mapIndex to 10 and lockIndex
        // to 11, and unlocks buttons 1 to 10.
        int index = PlayerPrefs.HasKey(DataDictionary.gameKey + "_LevelIndex") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_LevelIndex") : 8;
        GameControl.mapIndex = index;
        int prevResult = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Level" + (index - 1) + "Result") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Level" + (index - 1) + "Result") : 0;
        if (index >= levelParams[0] && index < levelParams[1])
        {
            lockIndex = index + 1;
        }
        Debug.Log("LevelIndex: " + PlayerPrefs.GetInt("Player1_LevelIndex") + "  Result: " + PlayerPrefs.GetInt("Player1_LevelIndex_Level8Result") + PlayerPrefs.GetInt("Player1_LevelIndex_Level9Result") + PlayerPrefs.GetInt("Player1_LevelIndex_Level10Result") + PlayerPrefs.GetInt("Player1_LevelIndex_Level11Result") + PlayerPrefs.GetInt("Player1_LevelIndex_Level12Result") + PlayerPrefs.GetInt("Player1_LevelIndex_Level13Result"));
        for (int i = 1; i <= levelsMM.Length; i++)
        {
            // Each full unlock calls ChangeLevel, so mapIndex and the selection end on the last
            // unlocked map. The map just past index gets unlocked art but keeps its lock and tag,
            // and only when the stored Result for level index − 1 is 1.
            if (i <= index)
            {
                UnLockLevel(i, true);//已经解锁
                LoadLevelScore(i);
            }
            else if (prevResult == 1 && (i - index) == 1)
            {
                UnLockLevel(i, false);//解锁但未胜利                
                LoadLevelScore(i);
            }
        }
    }

    private void LoadLevelScore(int index)
    {
        int score = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Map" + index + "Score") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Map" + index + "Score") : 0;
        // A score of 0 or a missing key leaves the frame as it is. Ranks 1 to 4 each pick a frame
        // sprite, and any other value passes an empty key.
        if (score != 0)
        {
            string xmlKey = string.Empty;
            switch (score)
            {
                case 1:
                    xmlKey = "mapkuang-jingxin";
                    break;
                case 2:
                    xmlKey = "mapkuang-yinxin";
                    break;
                case 3:
                    xmlKey = "mapkuang-tongxin";
                    break;
                case 4:
                    xmlKey = "mapkuang-huixin";
                    break;
            }
            Command.UpdateMenusByXml(levelsScore[index - 1], xmlKey);
        }
    }

    public void UnLockMap()
    {
        // Prices by map: 11 costs 1 medal, 12 costs 3, and 13 and 14 cost 5 each. This method
        // expects CanLock to have passed, and it saves lockIndex as the new LevelIndex without
        // advancing lockIndex.
        int[] cost = { 1, 3, 5, 5 };
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_LevelIndex", lockIndex);
        UnLockLevel(lockIndex, true);
        Debug.Log("lockIndex:" + lockIndex);
        PlayerPrefs.SetInt(DataDictionary.gameKey + "_Medal", PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal") - cost[lockIndex - 11]);
        UpdateGameMoney();
        print("[GameMap]:关卡" + lockIndex + "已被解锁..");
    }

    public bool CanLock(int index, out string menuName)
    {
        int[] cost = { 1, 3, 5, 5 };
        Debug.Log("lockIndex:" + lockIndex + " levelIndex: " + index);
        // Only the next locked map can be bought, and only from map 11, the first with a price;
        // medal is the cached count from UpdateGameMoney.
        if (lockIndex == index && index >= 11 && medal >= cost[index - 11])
        {
            // The menu to open is returned through menuName, and the price is shown on
            // payLevelObj. For example, lockIndex 12 with 4 medals passes at a cost of 3.
            menuName = "+PayMenu";
            Command.UpdateMenusByXml(payLevelObj, cost[index - 11].ToString());
            return true;
        }
        menuName = string.Empty;
        return false;
    }

    private void UnLockLevel(int levelIndex,bool isUnLock)
    {
        // The button's art is always reset. Only a full unlock also hides the lock, sets the tag
        // to MainMenu and selects the map.
        levelsMM[levelIndex - 1].UpdateUV(0);
        if (isUnLock)
        {
            levelsMM[levelIndex - 1].tag = "MainMenu";
            levelsLock[levelIndex - 1].Visible = false;
            ChangeLevel(levelIndex, levelsMM[levelIndex - 1].obj.Location);
        }
    }

    private void UnLockLevel(int levelIndex)
    {
        levelsLock[levelIndex - 1].Visible = false;
    }

    public void UpdateGameMoney()
    {
        DestroyParent(0);
        // Caches the medal count for CanLock, then rebuilds the digits in slot 0.
        medal = PlayerPrefs.HasKey(DataDictionary.gameKey + "_Medal") ? PlayerPrefs.GetInt(DataDictionary.gameKey + "_Medal") : 0;
        parentObjs[0] = Command.InitMultiObj(moneyMgr, moneyMM, medal, 30);
    }

    private void DestroyParent(int index)
    {
        if (parentObjs[index] != null)
        {
            Component[] objs = parentObjs[index].GetComponentsInChildren(typeof(GUIQuadObj));
            foreach (var obj in objs)
            {
                (obj as GUIQuadObj).Visible = false;
            }
            Destroy(parentObjs[index]);
            parentObjs[index] = null;
        }

    }

    private void LoadLevelTH()
    {
        DestroyParent(1);
        parentObjs[1] = Command.InitMultiObj(moneyMgr, thMM, levelTH[GameControl.mapIndex], 40);
    }

    public void ChangeLevel(int levelIndex, Vector2 location)
    {
        // Moves the selection marker, then reloads the map texture and the total digits for the
        // new mapIndex.
        selecetObj.Location = location;
        GameControl.mapIndex = levelIndex;
        LoadMipMap();
        LoadLevelTH();
    }

    private void LoadMipMap()
    {
        mapMaterial.mainTexture = Resources.Load(levelMapPath + GameControl.mapIndex.ToString(), typeof(Texture2D)) as Texture2D;
    }
}
