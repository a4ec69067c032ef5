using UnityEngine;

/// <summary>
/// Player data in PlayerPrefs: every key starts with the player's key (gameKey, e.g. "Player1"); the two
/// player slots hold their keys in "Game1_Key" and "Game2_Key".
/// </summary>
public class DataDictionary {
	public static string gameKey="Player1";
	
	private static string[] dataKeys=new string[]{"_UserName","_EP","_Prop1","_Prop2","_Prop3","_Medal","_LevelIndex","_Heros",
		"_BuyHeros","_UIReadyHeros","_isVIP","_GetGiftTime","_GetGiftAmount","_FirstPlay"};
	private static string[] saveKeys=new string[]{"_GameData","_HasSave","_HeroCtr","_Mines","_Monsters","_PickHeros","_Spawn"};
	
	/// <summary>
	/// "Player" + the lowest number no slot holds.
	/// </summary>
	public static string NewKey(){
		for(int i=1;;i++){
			string key="Player"+i;
			if(key!=PlayerPrefs.GetString("Game1_Key") && key!=PlayerPrefs.GetString("Game2_Key")){
				return key;
			}
		}
	}
	
	public static void InitData(string key,string userName){
		PlayerPrefs.SetString(key+"_UserName",userName);
		UpdateDataTeam(0);
	}
	
	/// <summary>
	/// Deletes everything stored under key.
	/// </summary>
	public static void DestroyData(string key){
		foreach(string k in dataKeys){
			PlayerPrefs.DeleteKey(key+k);
		}
		foreach(string mode in new string[]{"_Normal","_Endless"}){
			foreach(string k in saveKeys){
				PlayerPrefs.DeleteKey(key+mode+k);
			}
		}
		for(int i=1;i<=15;i++){
			PlayerPrefs.DeleteKey(key+"_Map"+i+"Score");
			PlayerPrefs.DeleteKey(key+"_Level"+i+"Result");
			PlayerPrefs.DeleteKey(key+"_Level"+i+"1Result");
			PlayerPrefs.DeleteKey(key+"_Achievement"+i);
		}
	}
	
	/// <summary>
	/// Empties slot index (1 or 2; 0 none), then reads both slots' names back into UIMain.
	/// </summary>
	public static void UpdateDataTeam(int index){
		if(index>0){
			PlayerPrefs.DeleteKey("Game"+index+"_Key");
		}
		for(int i=1;i<3;i++){
			string key=PlayerPrefs.GetString("Game"+i+"_Key");
			string userName=key!=string.Empty?PlayerPrefs.GetString(key+"_UserName"):string.Empty;
			UIMain.userNames[i-1]=userName;
			UIMain.userEnabled[i-1]=userName!=string.Empty;
		}
	}
}
