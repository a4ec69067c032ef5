/*
 * Debug helper: while the left mouse button is held, a ray from the main camera records each new
 * hit point within 100 units into outPrint, and the Print button logs the stored points as Vector3
 * initializers. The end and KillAll buttons start MonsterDead on every non-null entry of
 * gr.monstersAI, and the end buttons first set gr.gameCtr.nowLevel to totalLevel. In the editor,
 * Awake and Start also seed props, time scale, map index and level values.
 */
using UnityEngine;

public class MouseGetPoint : MonoBehaviour
{
	public GameRef gr;
	public int index;
	public Vector3 last;
	public Mesh ms;
	private AsyncOperation ao;

	public int spawn;
	public int nowLevel;
	public Vector3[] outPrint = new Vector3[20];
	
	public int mpIndex = 1;
	
	int istest = 1;
	
	public float gameTimeScale = 1.0f;
	
	void  OnGUI ()
	{			
		if (GUI.Button (new Rect (0,0,100,50), "Print")) {
			string strOut = string.Empty;
			for(int i=0; i<outPrint.Length; i++)
			{
				// Points with x exactly 0 are skipped, so unused slots and a real hit at x 0 alike
				// stay out of the log.
				if(outPrint[i].x!=0)
				{
					// Each component is cut two digits past the decimal point, e.g. 3.14159
					// becomes "3.14"; "F6" always gives a "." and six digits after it.
					strOut += "new Vector3( "
						+ outPrint[i].x.ToString("F6").Substring(0, outPrint[i].x.ToString("F6").IndexOf(".") + 3) + "f , "
						+ outPrint[i].y.ToString("F6").Substring(0, outPrint[i].y.ToString("F6").IndexOf(".") + 3) + "f , "
						+ outPrint[i].z.ToString("F6").Substring(0, outPrint[i].z.ToString("F6").IndexOf(".") + 3) + "f ),\n";
				}
			}
			if(strOut.Length>0)
			{
				Debug.Log(strOut);
			}
		}
		
		if(GUI.Button (new Rect (0,200,100,50), "Perfect End"))
		{
			gr.gameCtr.nowLevel = gr.gameCtr.totalLevel;
			foreach (MonsterAI target in gr.monstersAI) 
            {
                if (target != null) StartCoroutine( target.MonsterDead());
            }
		}
		
		if(GUI.Button (new Rect (0,300,100,50), "Normal End"))
		{
			// Differs from Perfect End only by first setting nowLife to 1.
			gr.gameCtr.nowLife = 1;
			gr.gameCtr.nowLevel = gr.gameCtr.totalLevel;
			foreach (MonsterAI target in gr.monstersAI) 
            {
                if (target != null) StartCoroutine( target.MonsterDead());
            }
		}
		
		if(GUI.Button (new Rect (0,100,100,50), "KillAll"))
		{
			foreach (MonsterAI target in gr.monstersAI) 
            {
                if (target != null) StartCoroutine( target.MonsterDead());
            }
		}
	}
	
	void Awake ()
	{
		// Runs in every build, not only in the editor; the shared list gets hero 3 at most once.
		if(!GameInit.heros.Contains(3))
			GameInit.heros.Add(3);
		
		if(Application.isEditor)
		{
			gr = GameObject.Find( "GameRef").GetComponent<GameRef>();
		
			PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop1", 99);
			PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop2", 99);
			PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop3", 99);
		
			// Only a time scale still at 1 is replaced, so one already changed elsewhere is kept.
			if (Time.timeScale == 1.0f)
			   Time.timeScale = gameTimeScale;
		
			if(istest==1)
			{
				GameControl.mapIndex = mpIndex;
				gr.monsterCtr.Tmp = mpIndex;
				if (spawn == 0)
			        gr.monsterCtr.DisposeMonsters();
			}
	    }
	}
	
	void Start ()
	{
		if(Application.isEditor && istest==1)
		{
			gr.gameCtr.nowLevel = nowLevel;
		    gr.gameCtr.totalMoney = 10000;
		    gr.gameCtr.nowLife = 10;
		}
	}
	
	void  Update ()
	{
		if (ao != null) print (ao.progress);
		if (!Input.GetMouseButton (0)) 
            return;
		
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hitInfo;
		if(Physics.Raycast(ray ,out hitInfo, 100) ) 
		{
			Debug.DrawLine(ray.origin, hitInfo.point );
		} 
		else 
		{
			return;
		}
		// Holding still hits the same point frame after frame; a repeat of the last point is
		// stored once.
		if (hitInfo.point == last) return;
		last = hitInfo.point;
		outPrint[index] = hitInfo.point;
		index ++;
		
		// Doubles the array once the last slot fills, so outPrint[index] stays writable: after the
		// twentieth point, 20 slots become 40.
		if(index >= outPrint.Length)
		{
			Vector3[] newArray = new Vector3[outPrint.Length*2];
			System.Array.Copy(outPrint,newArray,outPrint.Length);
			outPrint = newArray;
		}
		
		print("new Vector3( " + hitInfo.point.x + "f , " + hitInfo.point.y + "f , " + hitInfo.point.z + "f )"); 
	}
}
