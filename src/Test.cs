/*
 * Debug overlay and layout tool. Update writes average FPS and level values to gs.guiText.text
 * every updateInterval of game time, and while boo is set, a left click places the build, mine or
 * bomb prefab chosen by setType at the clicked x and z, under par, numbered from id. OnGUI adds
 * Lose and Win buttons that start GameOver.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test : MonoBehaviour {
	public GameRef gr;
	public GameObject gs;
	public static List<MonsterProperty> monsters;
	int count = 1;
	
	public float accum = 0.0f ;
	
	public int frames = 0 ;
	
	public float timeleft;
	
	float updateInterval = 0.5F;
	
	public string testStr;
	
	string gameSpeed = "1";
	string monsterCount = "50";
	
	string lastSpeed = "1";
	
	public GameObject mapBuild;
	
	public GameObject mineBuild;
	
	public GameObject bombBuild;
	
	public Transform par;
	
	public TouchBuild[] tb;
	
	public Transform tr;
	
	public int id;
	public bool boo;
	
	static string mapIndex = "1";
	static string spawnerIndex = "0";
	
	public const float originalRoadWidth = 0.88f;
	
	void  Awake ()
	{
	}
	
	void Update()
    {
		timeleft -= Time.deltaTime;
        // Each frame adds timeScale / deltaTime, 60 at 60 fps and scale 1, so accum / frames is
        // the mean rate over the interval.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
		
		// While timeleft starts at its default 0, the first frame already writes the text; later
		// writes come every 0.5 of scaled time.
		if (timeleft <= 0.0) {
            gs.guiText.text = "ver: 1.2(980)"
	            + " | FPS : " + (accum/frames)
				+ " mon count: " + gr.gameCtr.monsterCount + "\n"
				+ " level: " + gr.gameCtr.nowLevel + "/" + gr.gameCtr.totalLevel 
				+ " money: " + gr.gameCtr.totalMoney;
                timeleft = updateInterval;
			
			
            accum = 0.0F;
			
            frames = 0;
        }
		
		if(Input.GetMouseButtonDown(0) && boo && setType == SetPosType.BuildPos)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
		
		    print(pos);
			
			GameObject go = Instantiate(mapBuild, new Vector3(pos.x, 1.0f, pos.z), Quaternion.identity) as GameObject;
			//根据英雄缩放插入的点击挡板的大小
			float scaleT = gr.warTDNode.GetScaleByHeroZ(go.transform.position.z);
		    (go.collider as BoxCollider).size = new Vector3(scaleT, 0.1f, scaleT);
			
			// Each kind goes on its own layer: builds 29, mines 26, bombs 25.
			go.layer = 29;
			go.transform.parent = par;
			TouchBuild touchBuild = go.GetComponent(typeof(TouchBuild)) as TouchBuild;
			// One id counter serves all three kinds, so ids follow click order across them, e.g.
			// build 4, mine 5, bomb 6.
			touchBuild.BtnStandForID = id;
			touchBuild.btnType = TouchBuild.BtnType.BuildPos;
			touchBuild.gr = gr;
			id++;
		}
		else if(Input.GetMouseButtonDown(0) && boo && setType == SetPosType.MinePos)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
		
		    print(pos);
			
			GameObject mineGo = Instantiate(mineBuild, new Vector3(pos.x, 1.0f, pos.z), Quaternion.identity) as GameObject;
			//根据英雄缩放插入的点击挡板的大小
			float scaleT = gr.warTDNode.GetScaleByHeroZ(mineGo.transform.position.z);
		    (mineGo.collider as BoxCollider).size = new Vector3(scaleT, 0.1f, scaleT);
			mineGo.transform.parent = par;
			mineGo.layer = 26;
			MineRef mf = mineGo.GetComponent(typeof(MineRef)) as MineRef;
			mf.gr = gr;
			mf.posID = id;
			id++;
		}
		else if(Input.GetMouseButtonDown(0) && boo && setType == SetPosType.BombPos)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
			
			GameObject bombGo = Instantiate(bombBuild, new Vector3(pos.x, 1.0f, pos.z), Quaternion.identity) as GameObject;
			float scaleT = gr.warTDNode.GetScaleByHeroZ(bombGo.transform.position.z);
			bombGo.transform.parent = par;
			bombGo.layer = 25;
			// Bombs carry their id only in the name, e.g. Bomb(Clone)6 for a prefab named Bomb.
			bombGo.name = bombGo.name + id;
			id++;
		}
	}
	
	/// <summary>
	/// None places nothing; each other value picks the prefab a click places.
	/// </summary>
	public enum SetPosType
	{
		None=0,
		BuildPos=1,
		MinePos=2,
		BombPos=3
	}
	
	public SetPosType setType;
	
	public void  OnGUI ()
	{		
		if (GUI.Button (new Rect (100,180,100,40), "Lose")) 
		{
			StartCoroutine(gr.gameCtr.GameOver(false));
		}
		
		if (GUI.Button (new Rect (300,180,100,40), "Win")) {
			StartCoroutine(gr.gameCtr.GameOver(true));
		}
	} 
}
