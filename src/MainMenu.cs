using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A menu button beside its GUIQuadObj: a press runs commandScirptName on the object's scripts, or reads the
/// bracket in the object's name (AnalysisMenu); also the frame list (menu_uvs/menu_wds) of the widget.
/// </summary>
public class MainMenu : MonoBehaviour {
	public GUIQuadObj obj;
	public string commandScirptName=string.Empty;
	public Rect[] menu_uvs=new Rect[0];
	public Vector2[] menu_wds=new Vector2[0];
	[HideInInspector]
	public Rect[] initMenuUvs=new Rect[0];
	public int defaultUv;
	public bool isOpen=true;
	public int teamNum;
	
	//all menu input
	public static bool isRun=true;
	//a child menu was opened by the touch still down
	public static bool isNewMenus;
	public static bool isOpenChildMenu;
	//open child menus, last one on top
	public static List<string> openMenus=new List<string>();
	
	void Awake(){
		if(!obj){
			obj=GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
		}
		// Frames not set in the scene are read from the atlas list: xmlName first, then animNames.
		if((menu_uvs==null || menu_uvs.Length==0) && obj && !string.IsNullOrEmpty(obj.xmlName)){
			ChangeMenusByXml(0,obj.xmlName);
			for(int i=0;i<obj.animNames.Length;i++){
				ChangeMenusByXml(i+1,obj.animNames[i]);
			}
		}
		initMenuUvs=(Rect[])menu_uvs.Clone();
	}
	
	void Start(){
		if(defaultUv<menu_uvs.Length){
			UpdateUV(defaultUv);
		}
	}
	
	void Update(){
		// The touch that opened a menu must not press a button of it; any frame without a new touch ends that.
		if(isNewMenus && !TouchBegan()){
			isNewMenus=false;
		}
	}
	
	static bool TouchBegan(){
		for(int i=0;i<Input.touchCount;i++){
			if(Input.GetTouch(i).phase==TouchPhase.Began){
				return true;
			}
		}
		return false;
	}
	
	public void onGUIDown(Touch touch){
		if(!isRun || isNewMenus || tag!="MainMenu"){
			return;
		}
		if(isOpenChildMenu && !InMenu(transform,TopMenu())){
			return;
		}
		isOpen=!isOpen;
		if(teamNum>0){
			Cmd_ChooseControl();
		}
		if(!string.IsNullOrEmpty(commandScirptName)){
			gameObject.SendMessage(commandScirptName);
			Bcs bcs=GetComponent(typeof(Bcs)) as Bcs;
			if(!bcs || !bcs.runMMCommand){
				return;
			}
		}
		AnalysisMenu(name);
	}
	
	/// <summary>
	/// The child menu opened last (the one on top), or null.
	/// </summary>
	public static GameObject TopMenu(){
		if(openMenus.Count==0 || !ScenesInit.myCmd){
			return null;
		}
		return ScenesInit.myCmd.FindMenu(openMenus[openMenus.Count-1]);
	}
	
	/// <summary>
	/// t is menu or one of its children (false when there is no menu).
	/// </summary>
	public static bool InMenu(Transform t,GameObject menu){
		if(!menu){
			return false;
		}
		for(;t!=null;t=t.parent){
			if(t==menu.transform){
				return true;
			}
		}
		return false;
	}
	
	public void ChangeIsOpen(bool isOpen){
		this.isOpen=isOpen;
	}
	
	/// <summary>
	/// X[Scene] loads Scene through the loading screen, X[+Menu] opens child menu Menu, X[-Menu] closes it
	/// (X[-] the top one).
	/// </summary>
	public void AnalysisMenu(string menuName){
		int start=menuName.IndexOf('[');
		int end=menuName.IndexOf(']',start+1);
		if(start<0 || end<0){
			return;
		}
		string tar=menuName.Substring(start+1,end-start-1);
		if(tar.StartsWith("+")){
			OpenMenu(tar.Substring(1));
		}else if(tar.StartsWith("-")){
			HideMenu(tar.Substring(1));
		}else if(tar!=string.Empty){
			StartCoroutine(LoadScene(tar));
		}
	}
	
	IEnumerator LoadScene(string levelName){
		isRun=false;
		UILoading.levelName=levelName;
		if(ScenesInit.scene_Effects){
			yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
		}
		if(ScenesInit.scene_Loading){
			ScenesInit.scene_Loading.SendMessage("RunLoading");
		}else{
			Application.LoadLevelAsync(levelName);
		}
	}
	
	void OpenMenu(string menuName){
		openMenus.Remove(menuName);
		openMenus.Add(menuName);
		ScenesInit.myCmd.LoadMenu(menuName,true);
		isOpenChildMenu=true;
		isNewMenus=true;
	}
	
	void HideMenu(string menuName){
		if(menuName==string.Empty && openMenus.Count>0){
			menuName=openMenus[openMenus.Count-1];
		}
		if(menuName!=string.Empty){
			openMenus.Remove(menuName);
			ScenesInit.myCmd.LoadMenu(menuName,false);
		}
		isOpenChildMenu=openMenus.Count>0;
		isNewMenus=false;
		isRun=true;
	}
	
	/// <summary>
	/// Closes the open child menu at the next frame (input waits till then) and gives input back.
	/// </summary>
	public IEnumerator CloseMenu(){
		isRun=false;
		yield return 0;
		HideMenu(string.Empty);
	}
	
	public void UpdateUV(int index){
		if(!obj.Visible){
			return;
		}
		obj.UV=menu_uvs[index];
		obj.Width=(int)menu_wds[index].x;
		obj.Height=(int)menu_wds[index].y;
	}
	
	public IEnumerator FPSAni(float time){
		if(menu_uvs.Length==0){
			yield break;
		}
		yield return StartCoroutine(FPSAni(time,menu_uvs.Length-1,0));
	}
	
	public IEnumerator FPSAni(float time,int endIndex){
		yield return StartCoroutine(FPSAni(time,endIndex,0));
	}
	
	/// <summary>
	/// Shows the frames from startIndex to endIndex (either way), one every time seconds.
	/// </summary>
	public IEnumerator FPSAni(float time,int endIndex,int startIndex){
		int step=endIndex>=startIndex?1:-1;
		for(int i=startIndex;i!=endIndex+step;i+=step){
			UpdateUV(i);
			yield return new WaitForSeconds(time);
		}
	}
	
	public IEnumerator FPSAniReverces(float time){
		if(menu_uvs.Length==0){
			yield break;
		}
		yield return StartCoroutine(FPSAni(time,0,menu_uvs.Length-1));
	}
	
	/// <summary>
	/// Frame index takes the atlas frame frameName.
	/// </summary>
	public void ChangeMenusByXml(int index,string frameName){
		if(index>=menu_uvs.Length){
			System.Array.Resize(ref menu_uvs,index+1);
		}
		if(index>=menu_wds.Length){
			System.Array.Resize(ref menu_wds,index+1);
		}
		UIProperty ui=UIList.uiList[frameName] as UIProperty;
		menu_uvs[index]=ui.uv;
		menu_wds[index]=new Vector2(ui.width,ui.height);
	}
	
	public void UpdateMenusByXml(string frameName){
		Command.UpdateMenusByXml(obj,frameName);
	}
	
	/// <summary>
	/// This slot button becomes the chosen one of the team (frame 1), the one chosen before goes back to frame 0.
	/// </summary>
	public void Cmd_ChooseControl(){
		MenuControl mc=ScenesInit.menu_Control;
		if(mc.teams[0] && mc.teams[0]!=this){
			mc.teams[0].UpdateUV(0);
		}
		mc.teams[0]=this;
		UpdateUV(1);
	}
	
	public void Cmd_InitChooseControl(){
		MenuControl mc=ScenesInit.menu_Control;
		if(mc.teams[0]==this){
			mc.teams[0]=null;
		}
		UpdateUV(0);
	}
}
