using UnityEngine;
using System.Collections;

/// <summary>
/// One per scene: when the scene starts it hands out its menu parts through the statics, gives menu input
/// back, reads the language and the player slots; once started it sends sendMsg (set by a menu script).
/// </summary>
public class ScenesInit : MonoBehaviour {
	public static MenuControl menu_Control;
	public static MenuEffects menu_Effects;
	public static SceneEffects scene_Effects;
	public static Command myCmd;
	public static UILoading scene_Loading;
	
	public MenuControl menuControl;
	public MenuEffects menuEffects;
	public SceneEffects sceneEffects;
	public Command cmd;
	public UILoading uiLoading;
	public string sendMsg=string.Empty;
	
	void Awake(){
		menu_Control=menuControl?menuControl:GetComponent(typeof(MenuControl)) as MenuControl;
		menu_Effects=menuEffects?menuEffects:GetComponent(typeof(MenuEffects)) as MenuEffects;
		scene_Effects=sceneEffects?sceneEffects:GetComponent(typeof(SceneEffects)) as SceneEffects;
		myCmd=cmd?cmd:GetComponent(typeof(Command)) as Command;
		scene_Loading=uiLoading;
		
		MainMenu.isRun=true;
		MainMenu.isNewMenus=false;
		MainMenu.isOpenChildMenu=false;
		MainMenu.openMenus.Clear();
		Multilingual.LoadLanguage();
		DataDictionary.UpdateDataTeam(0);
	}
	
	void Update(){
		if(sendMsg!=string.Empty){
			string msg=sendMsg;
			sendMsg=string.Empty;
			SendMessage(msg,SendMessageOptions.DontRequireReceiver);
		}
	}
}
