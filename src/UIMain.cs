/*
 * Drives the main menu screen: on Start it makes sure a game key exists, seeds default item counts
 * for "Player1" when that key is not yet stored, and greys out the load button when no save flag
 * is set. Depending on isBack it then either bounces the menu objects back into place or plays the
 * click-menu intro animation, and afterwards sets up the VIP panel. While the player is VIP,
 * Update rebuilds the gift countdown digits each time a base-60 field of the shared static
 * getGiftTime changes. The select-button, user-name and bounce-animation helpers work on the
 * static per-player arrays and on object arrays assigned in the Inspector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMain : MonoBehaviour {
	public Color nameColor=new Color(247f/255f,182f/255f,25f/255f,255f/255f);
	public GUIManager gui;
	public ScenesInit scenesInit;
	public MenuControl menuCtr;
	public GUIQuadObj[] languageObjs;
	public static int gameIndex=1;
	public static string[] userNames=new string[2];
	/// <summary>
	/// Indexed 0 and 1 for players 1 and 2; CheckSelect and UpdateSelectButtons read it to decide
	/// whether each select button is active or blanked.
	/// </summary>
	public static bool[] userEnabled=new bool[2];
	public static GUITextObj[] textObjs=new  GUITextObj[2];
	/// <summary>
	/// One-based player slot; InitMenus uses selectIndex-1 to pick the first team entry and only
	/// does so when the value is 1 to 3.
	/// </summary>
	public static int selectIndex=1;
	public static int usedIndex=1;
	public static string newUserName=string.Empty;
	public static string saveStr="_Normal_HasSave";
	public static bool isVIP=false;
	public bool isBack;
	public GUIQuadObj[] boundObjs;
	public MainMenu[] clickMenus;
	public float[] movePramas;
	public float[] boundPramas;
	public float clickPramas;
	//用户名
	public static GUITextObj nameObj;
	public Font nameFont;
	//角色选择按钮
	public MainMenu[] selectButtons;
	public MainMenu[] clickButtons;
	public static bool isLoad;
	public static bool isEditorName;
	public GUIQuadObj selectObj;
	public MainMenu userNameMM;
	public MainMenu exitOKMM;
	public MainMenu VIPmm;
	public GUIQuadObj exitText;
	public GUIQuadObj[] saves;
	public GUIQuadObj[] VIPObjs;
	public GameObject[] giftTimeObjs=new GameObject[6];
	public GUIQuadObj giftCloseButton;
	public MainMenu[] giftTimeMM;
	public bool readyForGift;
	/// <summary>
	/// Last digit value drawn in each of the six countdown slots; -1 never equals a computed field
	/// value, so the first update always builds its digits.
	/// </summary>
	public int[] lastTime=new int[]{-1,-1,-1,-1,-1,-1};
	public bool updateTime=true;
	
	private void Awake() {
		if(!isBack){
			InitMenus();
		}
	}

	/// <summary>
	/// Runs as a coroutine so that, in back mode, VIPButtonInit only runs after the bounce-back
	/// animation has finished; in the normal path LoadMenus is started without waiting.
	/// </summary>
	private System.Collections.IEnumerator Start() {
		if(PlayerPrefs.GetString("Game_Key")!="Player1"){
			LoadDefaultSettings("Player1");
		}
		LoadGameKey();
		LoadLanguageButtons();
		// The save flag counts only when the key exists and equals 1; boundObjs[6] is then white
		// and clickable, otherwise grey and disabled, and in back mode boundObjs[8] copies that
		// tint.
		bool isHasSave=PlayerPrefs.HasKey(DataDictionary.gameKey+saveStr)&&PlayerPrefs.GetInt(DataDictionary.gameKey+saveStr)==1;
		boundObjs[6].Tint=isHasSave?Color.white:new Color(112f/255f,122f/255f,128f/255f);
		boundObjs[6].Enabled=isHasSave;
		if(isBack){
			boundObjs[8].Tint=boundObjs[6].Tint;
			yield return StartCoroutine(LoadBackMenus());
		}else{
			StartCoroutine(LoadMenus());
		}
		VIPButtonInit();
	}
	
	private void Update(){
		if(!isVIP){
			return;
		}
		// Once the countdown reaches zero while the panel is shown, the gift-ready art is swapped
		// in a single time; readyForGift keeps the UV swap from repeating on every frame.
		if(VIPObjs[0].Visible && getGiftTime<=0){
			VIPObjs[2].Visible=true;
			if(!readyForGift){
				UIProperty ui=UIList.uiList[VIPObjs[3].animNames[0]] as UIProperty;
				ModifyUVWH(VIPObjs[3],ui);
				ui=UIList.uiList[VIPObjs[2].xmlName] as UIProperty;
				ModifyUVWH(VIPObjs[2],ui);
				readyForGift=true;
			}
		}else if(getGiftTime>0 &&MainMenu.isRun){
			// The first three slots always follow the countdown; the second set is only refreshed
			// while the panel is visible and updateTime is set.
			UpdateGiftTime(0);
			UpdateGiftTime(1);
			UpdateGiftTime(2);
			if(VIPObjs[0].Visible && updateTime){
				UpdateGiftTime2(0);
				UpdateGiftTime2(1);
				UpdateGiftTime2(2);
			}
		}
	}
	
	//免费
	public void UpdateGiftTime(int index){
		// Splits the countdown into base-60 fields: for getGiftTime 3725, index 0 gives 3725 % 60
		// = 5, index 1 gives 62 % 60 = 2, and index 2 gives 1 % 60 = 1. The digit objects are
		// rebuilt only when a field changes.
		int fieldValue=(int)getGiftTime/((int)Mathf.Pow(60,index))%60;
		if(lastTime[index]!=fieldValue){
			lastTime[index]=fieldValue;
			DestroyGiftTimeObj(index);
			giftTimeObjs[index]=Command.InitMultiObjByLength( giftTimeMM[index].obj.QuadManager, giftTimeMM[index],fieldValue,10f,2);
		}
	}
	
	//直接购买
	public void UpdateGiftTime2(int index){
		// Same field split as UpdateGiftTime, but stored in slots 3 to 5 and built from
		// giftTimeMM[5] to giftTimeMM[7], with every child quad then tinted white.
		int fieldValue=(int)getGiftTime/((int)Mathf.Pow(60,index))%60;
		if(lastTime[index+3]!=fieldValue){
			lastTime[index+3]=fieldValue;
			DestroyGiftTimeObj(index+3);
			giftTimeObjs[index+3]=Command.InitMultiObjByLength(giftTimeMM[index+5].obj.QuadManager,giftTimeMM[index+5],fieldValue,10f,2);
			foreach(GUIQuadObj obj in giftTimeObjs[index+3].GetComponentsInChildren(typeof(GUIQuadObj))){
				obj.Tint=Color.white;
			}
		}
	}
	
	public void DestroyGiftTimeObj(int index){
		if(giftTimeObjs[index]!=null){
			// Child quads are hidden before Destroy, so the digits stop drawing straight away and
			// do not stay on screen until the destroy takes effect.
			Component[] coms=giftTimeObjs[index].GetComponentsInChildren(typeof(GUIQuadObj));
			foreach (GUIQuadObj obj in coms)
			{
				obj.Visible=false;
			}
			Destroy(giftTimeObjs[index]);
		}
	}

	public void DestroyGiftTime2Objs(){
		for(int i=3;i<6;i++){
			if(giftTimeObjs[i]!=null){
				Destroy(giftTimeObjs[i]);
			}
		}
	}

	public void VIPButtonInit(){
		// VIP art is shown only after VIP has already been confirmed in this session; with a
		// stored flag but no confirmed status, the billing call is made and VipCheckedOver is
		// given as the method name for the result.
		if(PlayerPrefs.HasKey(DataDictionary.gameKey+"_isVIP") && (PlayerPrefs.GetInt(DataDictionary.gameKey+"_isVIP")==1) ){
			if(isVIP){
				isVIP=true;
				foreach(MainMenu mm in giftTimeMM){
					mm.gameObject.active=true;
				}
				giftTimeMM[3].obj.Visible=true;
				giftTimeMM[4].obj.Visible=true;
				VIPObjs[1].Location=new Vector2(593,102);
				UIProperty p=new UIProperty();
				ModifyUVWH(VIPObjs[2],p);
				VIPObjs[2].gameObject.active=true;
				VIPObjs[2].Location=new Vector2(408,365);
				VIPObjs[3].gameObject.active=true;
				VIPObjs[4].gameObject.active=false;
				
				UpdateGiftTime(0);
				UpdateGiftTime(1);
				UpdateGiftTime(2);
				VIPmm=boundObjs[16].GetComponent<MainMenu>();
				boundObjs[16].Visible=true;
				boundObjs[17].Visible=false;
			}else{
				DXCmBillingAndroid.Instance.DoBillingFast(this.gameObject.name,"VipCheckedOver",8);
			}
		}else{
			isVIP=false;
			VIPObjs[1].Location=new Vector2(587,173);
			// The non-VIP path hides every gift timer and moves the VIP button back to its normal
			// position; VIPmm then points at boundObjs[17] instead of boundObjs[16].
			VIPObjs[2].animSize[0]=Vector2.zero;
			VIPObjs[2].gameObject.active=false;
			VIPObjs[3].gameObject.active=false;
			VIPObjs[4].gameObject.active=true;
			VIPObjs[4].Location=new Vector2(403,295);
			foreach(MainMenu mm in giftTimeMM){
				mm.obj.Visible=false;
				mm.gameObject.active=false;
			}
			VIPmm=boundObjs[17].GetComponent<MainMenu>();
			boundObjs[17].Visible=true;
			boundObjs[16].Visible=false;
		}
	}
	
	public void VipCheckedOver(string result){
		// Only results "1" and "3" switch the panel to its VIP layout; any other result leaves the
		// screen as it is.
		if(result=="3" || result=="1"){
			isVIP=true;
			foreach(MainMenu mm in giftTimeMM){
				mm.gameObject.active=true;
			}
			giftTimeMM[3].obj.Visible=true;
			giftTimeMM[4].obj.Visible=true;
			VIPObjs[1].Location=new Vector2(593,102);
			UIProperty p=new UIProperty();
			ModifyUVWH(VIPObjs[2],p);
			VIPObjs[2].gameObject.active=true;
			VIPObjs[2].Location=new Vector2(408,365);
			VIPObjs[3].gameObject.active=true;
			VIPObjs[4].gameObject.active=false;
			
			UpdateGiftTime(0);
			UpdateGiftTime(1);
			UpdateGiftTime(2);
			VIPmm=boundObjs[16].GetComponent<MainMenu>();
			boundObjs[16].Visible=true;
			boundObjs[17].Visible=false;
		}
	}
	
	public void HideVipTimes(){
		DestroyGiftTimeObj(0);
		DestroyGiftTimeObj(1);
		DestroyGiftTimeObj(2);
		giftTimeMM[3].obj.Visible=false;
		giftTimeMM[4].obj.Visible=false;
	}
	
	private static float mGetGiftTime=0f;
	public static float getGiftTime{
		get {
			return mGetGiftTime;
		}
		set{ 
			mGetGiftTime=value;
		}
	}
	public static float lastGetGiftTime=0f;
	public void GetANewVIP(){
		MonoBehaviour.print("Get a new VIP ");
		// Clearing both the stored value and the in-memory countdown to 0 makes the next Update
		// treat the gift as ready.
		PlayerPrefs.SetFloat(DataDictionary.gameKey+"_GetGiftTime",0);
		getGiftTime=0;
	}
	
	//加载默认的数据
	public void LoadDefaultSettings (string key) {
		// Item counts and EP are only seeded when missing.
		if(!PlayerPrefs.HasKey(key+"_Prop1")){
			PlayerPrefs.SetInt(key+"_Prop1",3);
		}
		if(!PlayerPrefs.HasKey(key+"_Prop2")){
			PlayerPrefs.SetInt(key+"_Prop2",3);
		}
		if(!PlayerPrefs.HasKey(key+"_Prop3")){
			PlayerPrefs.SetInt(key+"_Prop3",1);
		}
		if(!PlayerPrefs.HasKey(key+"_EP")){
			PlayerPrefs.SetInt(key+"_EP",200);
		}
	}
	
	//加载语言按钮的状态
	private void LoadLanguageButtons () {
		// Index 1 is the English button and index 0 covers every other language; only the matching
		// button is made visible.
		int index=Multilingual.Language=="en"?1:0;
		languageObjs[index].Visible=true;
	}
	
	//检测GameKey
	private void LoadGameKey(){
		// The stored value is kept; "Player1" only when none is stored.
		string gameKey = (PlayerPrefs.HasKey("Game_Key")? PlayerPrefs.GetString("Game_Key"):string.Empty);
		if(gameKey==string.Empty){
			gameKey="Player1";
		}
		DataDictionary.gameKey =gameKey;
		
		// Writing the key back ensures "Game_Key" exists even on first run, before GetUsedIndex
		// compares it with the slot keys.
		PlayerPrefs.SetString("Game_Key",gameKey);
		GetUsedIndex();
	}
	
	private void GetUsedIndex(){
		// Checks "Game1_Key" and "Game2_Key"; if both match, slot 2 wins, and if neither matches,
		// usedIndex keeps its previous value.
		for(int i=1;i<3;i++){
			string gameKey = (PlayerPrefs.HasKey("Game"+i+"_Key")? PlayerPrefs.GetString("Game"+i+"_Key"):string.Empty);
			if(gameKey==DataDictionary.gameKey){
				usedIndex=i;
			}
		}
	}
	
	//设置所有玩家按钮背景为关闭或开启
	public void CloseAllSelect(){
		foreach(MainMenu mm in selectButtons){
			// A hidden button is made visible only around UpdateUV(0), so every button ends on
			// frame 0 with its visibility unchanged.
			if(mm.obj.Visible){
				mm.UpdateUV(0);
			}else{
				mm.obj.Visible=true;
				mm.UpdateUV(0);
				mm.obj.Visible=false;
			}
		}
	}
	
	public void CheckSelect(int selectIndex){
		MonoBehaviour.print("玩家"+selectIndex+" 检查是否需要开启");
		// A positive index is one-based and acts on a single button; 0 or less refreshes both
		// buttons instead.
		if(selectIndex>0){
			if(userEnabled[selectIndex-1]){
				selectButtons[selectIndex-1].Cmd_ChooseControl();
			}else{
				selectButtons[selectIndex-1].Cmd_InitChooseControl();
			}
		}else{
			UpdateSelectButtons();
		}
	}
	
	//移除所有玩家按钮
	public void UnLoadSelect(){
		for(int i=0;i<2;i++){
			selectButtons[i].UpdateUV(0);
		}
		ScenesInit.menu_Control.teams[0]=null;
	}
	
	//加载可以点击的菜单
	public void UpateClickButtons(int index,bool isOpen){
		// The tint and the tag always change together: grey with "Untagged" when closed, white
		// with "MainMenu" when open.
		if(!isOpen){
			clickButtons[index].obj.Tint=new Color(0.5f,0.5f,0.5f,1);
			clickButtons[index].obj.tag="Untagged";
		}else{
			clickButtons[index].obj.Tint=new Color(1,1,1,1);
			clickButtons[index].obj.tag="MainMenu";
		}
	}

	public void ModifyUVWH(GUIQuadObj obj,UIProperty ui){
		// Only UV and width are copied; the height is left as it was.
		obj.UV=ui.uv;
		obj.Width=ui.width;
	}
	
	public void EnableUserUI(int userIndex,bool enable){
		saves[userIndex].Visible=true;
		// Save slots 0 and 1 switch between the enabled art (animNames[0]) and the disabled art
		// (xmlName); higher indices are only made visible.
		if(userIndex<2){
			if(enable){
				UIProperty ui2=UIList.uiList[saves[userIndex].animNames[0]] as UIProperty;
				ModifyUVWH(saves[userIndex],ui2);
			}else{
				UIProperty ui1=UIList.uiList[saves[userIndex].xmlName] as UIProperty;
				ModifyUVWH(saves[userIndex],ui1);
			}
		}
	}

	public void UpdateSelectButtons(){
		for(int i=0;i<2;i++){
			if(userEnabled[i]){
				bool wasClosed=false;
				if(!selectButtons[i].obj.Visible){
					selectButtons[i].obj.Visible=true;
					wasClosed=true;
				}
				MonoBehaviour.print("玩家"+i+" 为开启状态..");
				selectButtons[i].tag="MainMenu";
				selectButtons[i].obj.Tint=new Color(1,1,1,1);
				EnableUserUI(i,true);
			}else{
				bool wasClosed=false;
				if(!selectButtons[i].obj.Visible){
					selectButtons[i].obj.Visible=true;
					wasClosed=true;
				}
				MonoBehaviour.print("玩家"+i+" 为禁用状态..");
				selectButtons[i].tag="Untagged";
				// A disabled button is kept but drawn fully transparent, and it is hidden again if
				// it was hidden before, so its visibility is unchanged.
				selectButtons[i].obj.Tint=new Color(1,1,1,0f);
				EnableUserUI(i,false);
				if(wasClosed){
					selectButtons[i].obj.Visible=false;
				}
			}
		}
	}
	
	public void LoadUserName(){
		string userName=(PlayerPrefs.HasKey(DataDictionary.gameKey+"_UserName")?
		                 				PlayerPrefs.GetString(DataDictionary.gameKey+"_UserName"):string.Empty);
		selectObj.Visible=true;
		// A missing or empty stored name asks the scene to open the user-name menus through
		// sendMsg.
		if(userName==string.Empty){
			scenesInit.sendMsg="OpenUserMenus";
		}
	}
	
	//移除用户名称
	public void UnLoadUserName(){
		nameObj.Enabled=false;
	}

	public IEnumerator  LoadBackMenus(){
		yield return StartCoroutine(BoundMenu(false));
	}

	public IEnumerator LoadMenus(){
		yield return new WaitForSeconds(0.1f);
		foreach(MainMenu mm in clickMenus){
			StartCoroutine(mm.FPSAni(0.05f,3));
		}
	}

	public void InitMenus(){
		foreach(MainMenu mm in clickMenus){
			mm.defaultUv=3;	
		}
		if(selectIndex>0 && selectIndex<4){
			menuCtr.teams[0]=selectButtons[selectIndex-1];
		}
	}

	public IEnumerator ClickMenu(int index){
		StartCoroutine(clickMenus[index].FPSAni(clickPramas,6,1));
		yield return StartCoroutine(clickMenus[index+1].FPSAni(clickPramas,6,1));
	}

	public IEnumerator ClickMenuBack(int index){
		StartCoroutine(clickMenus[index].FPSAni(clickPramas,5));
		yield return StartCoroutine(clickMenus[index+1].FPSAni(clickPramas,5));
	}

	public IEnumerator BoundMenu(bool isOpen){
		Sounds.GameSound[2].Play();
		// direction is +1 to open and -1 to close. Every bound object first slides by
		// movePramas[1] over movePramas[0] seconds, then bounces; the final wait covers both
		// bounce halves.
		int direction=isOpen?1:-1;
		foreach(GUIQuadObj obj in boundObjs){
			StartCoroutine(MoveObj(obj,direction));
		}
		yield return new WaitForSeconds(movePramas[0]);
		foreach(GUIQuadObj obj in boundObjs){
			StartCoroutine(BoundObj(obj,direction));
		}
		yield return new WaitForSeconds(boundPramas[0]+boundPramas[1]);
	}

	public IEnumerator MoveObj(GUIQuadObj obj,int direction){
		obj.AnimateTo(movePramas[0], null, "", null, "Location", new Vector2(obj.Location.x , obj.Location.y+direction*movePramas[1]) ,"easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot);
		yield return new WaitForSeconds(movePramas[0]);
	}
	public IEnumerator MoveObj(GUITextObj obj,int direction){
		obj.AnimateTo(movePramas[0], null, "", null, "Location", new Vector2(obj.Location.x , obj.Location.y+direction*movePramas[1]) ,"easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot);
		yield return new WaitForSeconds(movePramas[0]);
	}

	//字
	public IEnumerator BoundObj(GUITextObj obj,int direction){
		obj.AnimateTo(boundPramas[0], null, "", null, "Location", new Vector2(obj.Location.x , obj.Location.y+direction*10) ,"easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot);
		yield return new WaitForSeconds(boundPramas[0]);
		// The return target is read from Location after the wait, so when the first leg has
		// completed the object ends where it started.
		obj.AnimateTo(boundPramas[1], null, "", null, "Location", new Vector2(obj.Location.x , obj.Location.y-direction*10) ,"easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot);
		yield return new WaitForSeconds(boundPramas[1]);
	}
	public IEnumerator BoundObj(GUIQuadObj obj,int direction){
		obj.AnimateTo(boundPramas[0], null, "", null, "Location", new Vector2(obj.Location.x , obj.Location.y+direction*10) ,"easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot);
		yield return new WaitForSeconds(boundPramas[0]);
		obj.AnimateTo(boundPramas[1], null, "", null, "Location", new Vector2(obj.Location.x , obj.Location.y-direction*10) ,"easing", Ani.AnimationEasingType.SinusoidalEasing);
		obj.StartAnimation(Ani.Animate.OneShot);
		yield return new WaitForSeconds(boundPramas[1]);
	}
}
