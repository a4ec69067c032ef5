using UnityEngine;
using System.Collections;

/// <summary>
/// Menu helpers: atlas frames, digit widgets, names with a bracketed target; the scene's instance
/// (ScenesInit.myCmd) shows and hides its child menus.
/// </summary>
public class Command : MonoBehaviour {
	//child menu roots of the scene, inactive until opened
	public GameObject[] menus=new GameObject[0];
	
	public GameObject FindMenu(string menuName){
		foreach(GameObject menu in menus){
			if(menu && menu.name==menuName){
				return menu;
			}
		}
		return null;
	}
	
	public void LoadMenu(string menuName,bool isShow){
		GameObject menu=FindMenu(menuName);
		if(menu){
			menu.active=isShow;
		}else{
			Debug.LogWarning("[Command]:no menu "+menuName);
		}
	}
	
	public static void UpdateMenusByXml(GUIQuadObj obj,string frameName){
		UIProperty ui=UIList.uiList[frameName] as UIProperty;
		obj.UV=ui.uv;
		obj.Width=ui.width;
		obj.Height=ui.height;
	}
	
	public static GameObject InitMultiObj(GUIQuadMgr mgr,MainMenu mm,int number,float space){
		return InitMulti(mgr,mm,number.ToString(),space,false,0);
	}
	
	public static GameObject InitMultiObj(GUIQuadMgr mgr,MainMenu mm,int number,float space,float depth){
		return InitMulti(mgr,mm,number.ToString(),space,true,depth);
	}
	
	/// <summary>
	/// Like InitMultiObj, the number zero-padded to length digits (5 -> "05").
	/// </summary>
	public static GameObject InitMultiObjByLength(GUIQuadMgr mgr,MainMenu mm,int number,float space,int length){
		return InitMulti(mgr,mm,number.ToString().PadLeft(length,'0'),space,false,0);
	}
	
	/// <summary>
	/// One copy of the digit widget mm per character, space apart from mm's place, under a new parent
	/// "PriceObjs"; mm itself stops being drawn.
	/// </summary>
	static GameObject InitMulti(GUIQuadMgr mgr,MainMenu mm,string numStr,float space,bool setDepth,float depth){
		GameObject priceObjs=new GameObject();
		priceObjs.name="PriceObjs";
		priceObjs.transform.parent=mm.transform.parent;
		priceObjs.transform.localPosition=Vector3.zero;
		GUIQuadObj menu=mm.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
		for(int i=0;i<numStr.Length;i++){
			GameObject singleObj=GameObject.Instantiate(mm.gameObject) as GameObject;
			singleObj.transform.parent=priceObjs.transform;
			MainMenu singleMn=singleObj.GetComponent(typeof(MainMenu)) as MainMenu;
			singleMn.defaultUv=int.Parse(numStr[i].ToString());
			GUIQuadObj singleMq=singleObj.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
			singleMq.InitQuad(mgr);
			singleMq.Location=new Vector2(menu.Location.x+space*i,menu.Location.y);
			if(setDepth){
				singleMq.Depth=depth;
			}
		}
		mgr.RemoveFromActiveList(menu.mpGUISprite);
		return priceObjs;
	}
	
	/// <summary>
	/// Puts target between the brackets of go's name ("Btn[x]" -> "Btn[target]"), or appends "[target]".
	/// </summary>
	public static void CheckAnalysisMenuName(string target,GameObject go){
		string newName;
		if(ChangeStrings(new string[]{"[","]"},go.name,target,out newName)){
			go.name=newName;
		}else{
			go.name=go.name+"["+target+"]";
		}
	}
	
	/// <summary>
	/// Replaces the text between marks[0] and the next marks[1] in str with newStr; false (str unchanged)
	/// when the marks are not both there.
	/// </summary>
	public static bool ChangeStrings(string[] marks,string str,string newStr,out string result){
		result=str;
		int start=str.IndexOf(marks[0]);
		if(start<0){
			return false;
		}
		start+=marks[0].Length;
		int end=str.IndexOf(marks[1],start);
		if(end<0){
			return false;
		}
		result=str.Substring(0,start)+newStr+str.Substring(end);
		return true;
	}
}
