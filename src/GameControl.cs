/*
 * Runs the in-game flow every frame: it pushes pending money changes to the UI, advances or ends
 * the level, and handles camera dragging and cancelling a build when the finger lifts. LevelCheck
 * starts each wave through the monster controller's SpawnMonsters coroutine and starts the
 * GameOver coroutine on a win or a loss. GameOver records progress in PlayerPrefs, plays the
 * ending music, shows the result UI and wipes the in-game save. The static fields carry settings
 * and status across scenes, and saves are keyed by GetStringKeyByMode.
 */
using UnityEngine;
using System.Collections;

public class GameControl : MonoBehaviour {
	/*
	 * 此类是游戏中的控制类。处理了游戏关卡推进和结束时的资源显示。此外，还有界面UI等判定。每帧都进行判定。
	 *  */
	#region Var
	
	public GameRef gr;
	
	//Spawn setting
	[System.NonSerialized]public int totalLevel=15;
	[System.NonSerialized]public float spawnTime=2.5f;
	[System.NonSerialized]public int nowLevel;
	[System.NonSerialized]public int monsterCount;
	/// <summary>
	/// LevelCheck only acts while this is true; the win and loss branches clear it before starting
	/// GameOver, so the coroutine is not started again on later frames.
	/// </summary>
	[System.NonSerialized]public bool isDuringLevel;//Is the level during make monster
	[System.NonSerialized]public int nowLife;
	[System.NonSerialized]public int totalMoney;
	
	public bool moneyChanged;//Compare the money data
	
	public const float cWaitForGameOver=3.0f;
	
	public static float audio_Volume=1f;
	public static float music_Volume=1f;
	public static int gameSpeed=1;
	public static bool isNoSound;
	public static int mapIndex=8;
	public static bool isWin;
	public static GameMode gameMode;//0 easy;1 hard;2 endless
	public enum GameMode{easy,hard,endless}
	
	//GameStatus
	public static int gameStatus=0;//1是启动游戏。3是游戏结束并在GameControl脚本中的GameOver方法中设为3.4是游戏回到Main场景。
	public static bool isResumed;

	#endregion
	
	#region 基础方法
	
	void Update(){
		
		if(gameStatus==4){
			gr.overMusic.volume=0;
		}
		
		UpdateGameUI();
		
		LevelCheck();
		
		CheckTouch();
	}
	
	public void InitLevel(){
		gameStatus=1;
		
		gr.monsterCtr.StartCoroutine("SpawnMonsters");
	}
	
	
	/// <summary>
	/// Loss is checked first: life at zero ends the game even when the wave is also cleared.
	/// </summary>
	void LevelCheck(){
		//Level Check
		if(nowLife<=0&&isDuringLevel){
			
			isDuringLevel=false;
			
			StartCoroutine(GameOver(false));
		}else if(nowLevel<totalLevel&&isDuringLevel&&monsterCount<=0&&nowLife>0){
			gr.monsterCtr.StartCoroutine("SpawnMonsters");
		}else if(nowLevel==totalLevel&&isDuringLevel&&monsterCount<=0&&nowLife>0){
			isDuringLevel=false;
			print("Win");
			StartCoroutine(GameOver(true));
		}
	}
	

	
	public IEnumerator GameOver(bool win){
		TouchBuild.CancelBuild();

		gr.heroCtr.HeroPlayGameOver(win);
		
		gr.overMusic.volume=music_Volume;
		if(win){//The status of win
			//>Start the over music
			gr.bgMusic.Stop();
			gr.overMusic.clip=gr.overClips[0];
			gr.overMusic.Play();
			
			// First-clear reward. With no stored index the default is 8, so for mapIndex 9 the
			// check 10 > 8 stores 10 and adds one medal; replaying map 9 afterwards gives nothing,
			// since 10 > 10 is false.
			if(mapIndex<10){
				//>Data management
				int levelIndex;//关卡index
				if(PlayerPrefs.HasKey (DataDictionary.gameKey+"_LevelIndex")){
					levelIndex=PlayerPrefs.GetInt (DataDictionary.gameKey+"_LevelIndex");
				}else{
					levelIndex=8;
				}
				if(mapIndex+1>levelIndex){//如果这个关卡是刚治好的，为了奖励就追加点数。
					PlayerPrefs.SetInt (DataDictionary.gameKey+"_LevelIndex",mapIndex+1);
					print("Map "+mapIndex+"首次通关奖励");
					PlayerPrefs.SetInt (DataDictionary.gameKey+"_Medal",(PlayerPrefs.GetInt (DataDictionary.gameKey+"_Medal")+1));
				}
				print("关卡"+(mapIndex+1)+"已解锁。。");
				
			}
			PlayerPrefs.SetInt (DataDictionary.gameKey+"_Level"+mapIndex+1+"Result",1); //保存结果1胜利

		}
		
		// The first ending clip plays during this wait, before the assets are unloaded and the
		// result screen appears.
		yield return new WaitForSeconds(cWaitForGameOver);//Time the over music is playing
		
		if(win){
			//Destory the sprite manager(This is not in the ground mesh)
			Destroy(gr.monSpriteManager[1].gameObject);
			Destroy(gr.monSpriteManager[2].gameObject);
			Destroy(gr.monSpriteManager[3].gameObject);
			Destroy(gr.weaponSpriteManager.gameObject);
		}
		
		yield return Resources.UnloadUnusedAssets();
		
		isWin=win;
		
		// OnApplicationQuit and OnApplicationPause skip saving once the status is 3, so a finished
		// game is not written back after DeleteDataInGame.
		gameStatus=3;//World asign
		
		gr.bgMusic.Stop();
		gr.overMusic.clip=win? gr.overClips[1]:gr.overClips[2];
		gr.overMusic.Play();
		
		gr.uiGame.DisableWhenGameOver();
		
		//>Enable result ui,make the result
		gr.uiGame.GameResult();
		
		DeleteDataInGame();

	}
	
	
	
	/// <summary>
	/// Dragging only moves the camera while the game is running and no build target is held.
	/// </summary>
	public void CheckTouch(){

		//移动画面。。
		if(Input.touchCount==1&&gameStatus==1
			&&TouchBuild.touchId==-1
			&&(!TouchBuild.target)
				&&(!TouchBuild.wTarget)
				&&(!TouchBuild.rTarget)
		){
			gr.t_mainCam.Translate(0,0,Input.GetTouch(0).deltaPosition.y*100000);
			// X and y are reset to 0 and 10 and z is clamped to [-1,1]. With the large delta
			// factor, a vertical swipe usually pushes the camera straight to one end.
			gr.t_mainCam.position=new Vector3(0,10,Mathf.Clamp(gr.t_mainCam.position.z,-1,1));//这里使用TransformPoint反而会有问题。。
		}
		
		//如果没点中触摸面板,但是处于建造状态，
		if(TouchBuild.target&&Input.touchCount==0){
			TouchBuild.CancelBuild();
			gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
			TouchBuild.showHeroPlace=false;
			
			gr.oneTB.SetBtnsTintAlpha(true,0);
		}else if(TouchBuild.wTarget&&Input.touchCount==0){
			TouchBuild.CancelBuild();
			gr.currentBuildMap.BroadcastMessage("HideMinePlace");
		}else if(TouchBuild.rTarget&&Input.touchCount==0){
			TouchBuild.CancelBuild();
		}
		
	}
	
	
	#endregion
	
	
	#region UI

	/// <summary>
	/// The UI is not updated here; the flag defers that to the next UpdateGameUI call, so several
	/// changes in one frame cause a single refresh.
	/// </summary>
	public void ModifyMoney(int moneyChange){
		totalMoney+=moneyChange;
		moneyChanged=true;
	}
	
	public void UpdateGameUI(){
		if(moneyChanged){
			gr.uiGame.UpdateMoney();
			moneyChanged=false;
		}
	}
	

	#endregion
	
	
	#region iphone auxiliary	

	
	void OnApplicationQuit() {
		
		if(gr!=null&&gameStatus!=0&&gameStatus!=3&&gameStatus!=4){
		SaveDataInGame();//this function need your GameRef
		}
		
  	}
	
	void OnApplicationPause(bool pause) { 
        if (pause) { 
			// Status 0, 3 or 4 means no game is in progress, so nothing is saved.
			if(gr!=null&&gameStatus!=0&&gameStatus!=3&&gameStatus!=4){
			SaveDataInGame();//this function need your GameRef
			}
        } else { 
            if (!Application.isEditor) { 
				
				// When the app comes back outside the editor with the options panel showing, a
				// default Touch is passed to its onGUIDown.
				if(gameStatus!=4&&gr.gameOption&&gr.gameOption.gameObject.active){//the game must in Playing status
					gr.gameOption.onGUIDown(new Touch());
				}
				
            } 
        } 
    }
	#endregion
	
	
	#region Save System
	
	/// <summary>
	/// Removing HasSave along with the data keys leaves this mode with no save to resume.
	/// </summary>
	public void DeleteDataInGame(){ 
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_GameData");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_HasSave");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_HeroCtr");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_Mines");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_Monsters");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_PickHeros");
		PlayerPrefs.DeleteKey(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_Spawn");
	}
	
	public void SaveDataInGame(){
		
		PlayerPrefs.SetInt(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_HasSave",1);
		PlayerPrefs.SetString("Language",Multilingual.Language);//Save the language choose
		
		SaveGameDatas();
		gr.heroCtr.SaveHeroBuild();
		gr.skillCtr.SaveMineBuild();
		gr.monsterCtr.SaveMonsterInfoNormal();

	}
	
	public static string GetStringKeyByMode (){ //Easy Hard Endless
		// Easy and hard share the "Normal" keys, so a save in one replaces a save in the other.
		if(gameMode==GameMode.endless){
			return "Endless";
		}else{
			return "Normal";
		}
	}
	#endregion
	
	#region
	public void PauseGame(){
		// The run button takes the "play1" UV and size before time is frozen.
		UIProperty runUi=(UIList.uiList["play1"] as UIProperty);//GUIQuadObj使用的是它自己内部的x,y,以及uv width height
		ModifyUVWH(gr.uiGame.RunObj,runUi);
		
		Time.timeScale=0;
	}
	
	private void SaveGameDatas(){
		
		// Field order is money|level|life|map|duringLevel as 0/1|mode as int. For example, 120
		// money, level 3, 10 lives, map 2, mid-wave and easy give "120|3|10|2|1|0".
		string gameSettingData=
			totalMoney+ "|"
			+ nowLevel+ "|"
			+ nowLife+ "|" 
			+ mapIndex+ "|"
			+ (isDuringLevel?1:0)+ "|"
			+ (int)gameMode;
		
		print(gameSettingData+" "+isDuringLevel+" "+(int)gameMode);
		
		PlayerPrefs.SetString(DataDictionary.gameKey+"_"+GetStringKeyByMode()+"_GameData",gameSettingData);
		
	}
	
	int UnlockHeroByMap(){
		// Maps 1–6 map to a hero id; any other index is logged and returns 0.
		switch(mapIndex){
		default :print("Invalid mapIndex: "+mapIndex);return 0;
		case 1:return 3;
		case 2:return 4;
		case 3:return 7;
		case 4:return 6;
		case 5:return 8;
		case 6:return 5;
		}
	}

	public void ModifyUVWH(GUIQuadObj obj,UIProperty ui){
		obj.UV=ui.uv;
		obj.Width=ui.width;
		obj.Height=ui.height;
	}
	#endregion
}
