/*
 * Sets up a game scene either fresh or from a saved game, then starts its music and first-play
 * help. Awake picks the path: AwakeGame builds the chosen map with default money and lives.
 * ResumeGameAwake rebuilds the map and state from a pipe-separated PlayerPrefs string, falling
 * back to AwakeGame when the save is missing or short. Both paths read the static
 * GameControl.mapIndex and the static hero list. Start runs after Awake, so the music clip is
 * already assigned when StartInit plays it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameInit : MonoBehaviour {
    public GameRef gr;
    /// <summary>
    /// Hero ids chosen for this game; each id indexes heroSpriteManager and is the number in the
    /// hero texture name.
    /// </summary>
    public static List<int> heros = new List<int>();

    void Awake() {
        Screen.sleepTimeout = 300;
        GameControl.gameStatus = 0;

        if (GameControl.isResumed)
        {
            // StartCoroutine runs the resume code up to its first yield before returning, so the
            // map is loaded before the hero loop below runs.
            StartCoroutine(ResumeGameAwake());

        }
        else
        {
            AwakeGame();
        }
        foreach (int i in heros) {
            gr.heroSpriteManager[i].gameObject.active = true;
        }
    }
    void Start() {
        StartInit();
    }

    public void AwakeGame() {
        gr.gameCtr.totalMoney = 200;
        // Easy mode starts with 10 lives, any other mode with 5; the UI maximum mirrors this.
        gr.gameCtr.nowLife = GameControl.gameMode == GameControl.GameMode.easy ? 10 : 5;
        gr.uiGame.maxLifeCount = gr.gameCtr.nowLife;

        gr.warTDNode.SetMapIndex(GameControl.mapIndex);
        // The level count is the gap between this map's entry and the next one, e.g. entries 0 and
        // 20 give 20 levels; the table needs an entry at mapIndex + 1.
        gr.gameCtr.totalLevel = MonsterControl._monByMapIndex[GameControl.mapIndex + 1] - MonsterControl._monByMapIndex[GameControl.mapIndex];
        gr.buildPosByMap[GameControl.mapIndex].SetActiveRecursively(true);
        gr.currentBuildMap = gr.buildPosByMap[GameControl.mapIndex];

        //UI----
        gr.uiGame.Init();
        //UI----

        gr.bgMusic.clip = Resources.Load("Sound/Map" + GameControl.mapIndex, typeof(AudioClip)) as AudioClip;




        GameObject.Instantiate(Resources.Load("Maps/Map-" + GameControl.mapIndex, typeof(GameObject)) as GameObject);
        // Button slots are filled from index 1, so heros {3, 5} give button 1 id 3 and button 2 id
        // 5.
        int count = 1;
        foreach (int i in heros) {
            gr.heroSpriteManager[i].renderer.material.mainTexture = Resources.Load("Hero/Hero" + i) as Texture2D;
            gr.s_heroBtnObjs[count].SendMessage("SetBtnID", i);


            count++;
        }

        // Runs last, after the map, UI and hero buttons exist.
        gr.gameCtr.InitLevel();
    }
    public void StartInit() {
        if (GameObject.FindWithTag("MenuSound")) {
            Destroy(GameObject.FindWithTag("MenuSound"));
        }
        gr.bgMusic.Play();
        // The flag is written before the help opens, so help shows only on the first play per game
        // key.
        if (!PlayerPrefs.HasKey(DataDictionary.gameKey+"_FirstPlay")) {
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_FirstPlay", 1);
            gr.uiGame.inactiveWhenGameover[1].SendMessage("InitHelp");
        }
    }
    public IEnumerator ResumeGameAwake() {
        // Cleared first so a later scene load starts fresh unless the flag is set again.
        GameControl.isResumed = false;
        if (!PlayerPrefs.HasKey(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_GameData")){
            GameControl.isResumed = false;
            AwakeGame();
            yield break;}
        
        string data = PlayerPrefs.GetString(DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_GameData");
        // Expected fields are money, level, life, map index, in-level flag ("1" for true) and
        // mode; int.Parse throws on a non-numeric field, since only the field count is checked.
        string[] subStr = data.Split('|');
        if (subStr.Length < 6) {
            GameControl.isResumed = false;
            AwakeGame();
            yield break;
        }
        gr.gameCtr.totalMoney = int.Parse(subStr[0]);
        gr.gameCtr.nowLevel = int.Parse(subStr[1]);
        gr.gameCtr.nowLife = int.Parse(subStr[2]);
        GameControl.mapIndex = int.Parse(subStr[3]);
        gr.gameCtr.isDuringLevel = subStr[4] == "1";
        GameControl.gameMode =(GameControl.GameMode) (int.Parse(subStr[5]));
        // The life maximum comes from the saved mode, not from the saved life count.
        gr.uiGame.maxLifeCount = GameControl.gameMode==GameControl.GameMode.easy?10:5;

        gr.warTDNode.SetMapIndex(GameControl.mapIndex);
        gr.gameCtr.totalLevel = MonsterControl._monByMapIndex[GameControl.mapIndex + 1] - MonsterControl._monByMapIndex[GameControl.mapIndex];
        gr.buildPosByMap[GameControl.mapIndex].SetActiveRecursively(true);
        gr.currentBuildMap = gr.buildPosByMap[GameControl.mapIndex];

        gr.bgMusic.clip = Resources.Load("Sound/Map" + GameControl.mapIndex, typeof(AudioClip)) as AudioClip;
        GameObject.Instantiate(Resources.Load("Maps/Map-" + GameControl.mapIndex, typeof(GameObject)) as GameObject);
        
        gr.heroCtr.LoadHeroBuild();
        gr.uiGame.Init();
        gr.skillCtr.LoadMineBuild();

        gr.monsterCtr.ResumeMonster();
        // Monsters resumed above get this short delay before the game is paused.
        yield return new WaitForSeconds(0.05f);

        gr.uiGame.RunObj.SendMessage("ChangeIsOpen", false);
        gr.gameCtr.PauseGame();
        gr.gameCtr.DeleteDataInGame();
    }

    /// <summary>
    /// Copies the UV rectangle and size from a UI property onto a quad object.
    /// </summary>
    public void ModifyUVWH(GUIQuadObj obj, UIProperty ui) {
        obj.UV = ui.uv;
        obj.Width = ui.width;
        obj.Height = ui.height;
    }
}
