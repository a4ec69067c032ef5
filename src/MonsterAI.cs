/*
 * Runs one enemy unit. It sets up the unit's sprites and health from an id and the current map and
 * mode, then starts it along its path through the follower component af. It takes damage from
 * heroes and weapons and plays its death, slow, trap and skill effects. Each damage method
 * subtracts from mp.hp and then either starts the MonsterDead coroutine or, while the skill is
 * unused, starts the escape, cure or wild coroutine. Slow and trap share mp.slowDownPer and
 * mp.slowDownTime, and most places recompute speed as mp.speed × (1 + mp.wildPer) × (1 −
 * mp.slowDownPer), so the modifiers combine. SetMonsterProperty is expected before ReadyGo, and
 * gr, found in Awake, is used by nearly every method.
 */
using UnityEngine;
using System.Collections;
public class MonsterAI : MonoBehaviour {
	public GameRef gr;
	public PackedSprite monSprite;
	public MonsterProperty mp;
	public WarTDAIFollow af;
	public int monsterID;
	[HideInInspector] public bool usedSkill;
	public AudioSource thisAS;
	public PackedSprite[] xls;
	public Transform[] xlsTran;
	public Transform thisTransform;
	public Transform xltran;
	public bool canKill;
	public AnimalsAI aai;
	/// <summary>
	/// Seconds of normal movement that the escape leap covers, so the leap distance is mp.speed ×
	/// escTime.
	/// </summary>
	[HideInInspector]public float escTime=4;
	/// <summary>
	/// Fraction of totalHp healed by a cure: 0.25 the first time, 0.15 the second, then 0.
	/// </summary>
	[HideInInspector]public float zsHpPer = 0.25f;
	/// <summary>
	/// The cure fires once hp/totalHp drops to this ratio: 0.5, then 0.4, and 0 after the second
	/// cure, which also marks the skill as used.
	/// </summary>
	[HideInInspector]public float zsHp=0.5f;
	[HideInInspector]public float eTime=10;  //飞毛狼释放时间
	[HideInInspector]public float hpPer=0.5f;//飞毛狼血量释放百分比
	/// <summary>
	/// Set by both ReadyGo overloads once the unit has started moving.
	/// </summary>
	[HideInInspector]public bool isGo;
	public PackedSprite slowDownEffect;
	public Transform slowDownTf;
	public PackedSprite trappedEffect;
	public Transform trappedTr;
	[HideInInspector]public int runInLine;
	/// <summary>
	/// Skill phase marker: 1 before any skill, 3 while a skill is running, 2 after it ends.
	/// ResumeForCheckedAndUseSkill only retries a skill in phase 3.
	/// </summary>
	[HideInInspector]public int usedSkillProcess=1;
	/// <summary>
	/// Guards MonsterDead so a unit hit by several sources pays its reward and starts its fade only
	/// once.
	/// </summary>
	private bool isDead; 
	private float lastShowBloodTime;
	private int lastShowBlood;
	/// <summary>
	/// Looks up the scene's GameRef object by name. Every later method dereferences gr, so that
	/// object must exist before this unit wakes.
	/// </summary>
	void Awake() {
		gr=GameObject.Find("GameRef").GetComponent<GameRef>();
		thisTransform=transform;
		if(thisAS){
			thisAS.volume=GameControl.audio_Volume;
		}
	}
	/// <summary>
	/// Registers the main sprite with a sprite manager, rendered by the main camera. If an
	/// AnimalsAI companion is attached, its sprites are registered with the same manager.
	/// </summary>
	public void AddSpriteManager(SpriteManager sm){
		monSprite.managed=true;
		monSprite.manager=sm;
		monSprite.renderCamera=Camera.main;
		sm.AddSprite(monSprite);
		if(aai)
			aai.AddSpriteManager(sm);
	}
	/// <summary>
	/// Registers any extra sprite, such as an alternate form in af.pss, with the given manager.
	/// </summary>
	public void AddSpriteManager(SpriteManager sm,PackedSprite tmpps){
		tmpps.managed=true;
		tmpps.manager=sm;
		tmpps.renderCamera=Camera.main;
		sm.AddSprite(tmpps);
	}
	/// <summary>
	/// Registers extra form sprites for some ids, loads base stats through mp.SetProperty, then
	/// scales health. Id 12 loads an effect texture into slot 2 of the monster materials, registers
	/// pss[2] with manager 3 and starts it hidden. The other listed ids share the manager that
	/// already owns pss[1], and ids 9 and 10 also register pss[0].
	/// </summary>
	public void SetMonsterProperty(int id){
		switch(id){
			case 12:
				gr.monsterCtr.monMat[2].mainTexture=Resources.Load("monsters/monster_"+id+"_effect") as Texture2D;
				AddSpriteManager(gr.monSpriteManager[3],af.pss[2]);
				af.pss[2].Hide(true);
				break;
			case 13:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				break;
			case 6:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				break;
			case 18:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				break; 
			case 7:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				break;
			case 9:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				AddSpriteManager(af.pss[1].manager,af.pss[0]);
				break;
			case 10:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				AddSpriteManager(af.pss[1].manager,af.pss[0]);
			break;	
			case 11:
				AddSpriteManager(af.pss[1].manager,af.pss[2]);
				break;
		}
		monsterID=id;
		mp.SetProperty(id);
		// Because && binds tighter than ||, this reads (11..13) or 16. Health for these ids grows
		// linearly with the map index past 8. On map 10 in easy mode it adds 2×1000 = 2000, and in
		// any other mode 2×1500 = 3000. Every other id goes through the per-map multiplier table.
		if(id>=11 && id<=13 || id==16){
			switch(GameControl.gameMode){
				case GameControl.GameMode.easy:
				mp.totalHp+=(GameControl.mapIndex-8)*1000;
				break;
				default:
				mp.totalHp+=(GameControl.mapIndex-8)*1500;
				break;
			}
			mp.hp=mp.totalHp;
		}else{
			SetTotalHpByMap();
		}
	}
	/// <summary>
	/// Builds a "current/total" digit display from clones of a template object. A total with n
	/// digits needs 2n+1 sprites: n digits for current hp, frame 10 as the separator at index n,
	/// and n digits for the total. For example, totalHp 1200 gives 9 sprites with midSz 4, and hp
	/// 85 shows as 0085.
	/// </summary>
	IEnumerator ShowBloodBar(){
		GameObject tpbar=GameObject.Find("___0");
		string totalHpStr=mp.totalHp.ToString();
		int totalHpStrLength=totalHpStr.Length;
		xls=new PackedSprite[totalHpStrLength*2+1];
		xlsTran=new Transform[xls.Length];
		int midSz=xls.Length/2;
		GameObject tp1=new GameObject("xls");
		xltran=tp1.transform;
		xltran.position=thisTransform.position;
		xltran.parent=thisTransform;
		for(int i=0;i<xls.Length;i++){
			GameObject tp=Instantiate(tpbar) as GameObject;
			xlsTran[i]=tp.transform;
			// Sprites are spaced 0.116 apart and centred on the unit, so index midSz sits exactly
			// at its x. z+1 places them one unit further along z than the unit.
			xlsTran[i].position=new Vector3(thisTransform.position.x+(i-midSz)*0.116f,thisTransform.position.y,thisTransform.position.z+1);
			xlsTran[i].parent=xltran;
			xls[i]=tp.GetComponent<PackedSprite>();
		}
		xltran.localScale=Vector3.one;
		// Redraws every frame. The rotation is reset at the end of each pass so the digits stay
		// level while the parent turns.
		while(true){
			yield return 0;
			lastShowBlood=mp.hp;
			lastShowBloodTime=Time.time;
			for(int i=0;i<xls.Length;i++){
				// Negative hp shows as 0. The string is padded with leading zeros to the total's
				// length so digit i lines up with sprite i.
				string nowHpStr=mp.hp>=0?mp.hp.ToString():"0";
				while(totalHpStrLength-nowHpStr.Length>0){
					nowHpStr="0"+nowHpStr;
				}
				PackedSprite tpps=xls[i];
				tpps.Hide(false);
				if(i<midSz){
					tpps.PlayAnim(0,int.Parse(nowHpStr.Substring(i,1)));
				}else if(i>midSz){
					tpps.PlayAnim(0,int.Parse(totalHpStr.Substring(i-midSz-1,1)));
				}else{
					tpps.PlayAnim(0,10);
				}
			}
			xltran.eulerAngles=Vector3.zero;
		}
	}
	/// <summary>
	/// Only maps 9 and above have lanes, and air units and lane 0 keep the default path. The node
	/// set is assigned before the lane is chosen.
	/// </summary>
	public void SetMonsterRunLine(int i){
		if(GameControl.mapIndex<9 || i==0 || mp.monType==MonsterProperty.MonType.air)return;
		af.wNode=gr.warTDNode;
		runInLine=i;
		af.SetMonsterRunLine(i);
	}
	public IEnumerator MonsterDead(){
		if(!isDead){
			isDead=true;
			// The reward is paid at the moment of death, before the 2.6 s fade, so it does not
			// depend on the object surviving.
			gr.gameCtr.ModifyMoney(mp.dropMoney);
			thisAS.Play();
			af.Stop();
			// Moving to the default layer 0 removes the body from any layer-masked query that used
			// to find it.
			gameObject.layer=0;
			// Ids 2 and 4 hand their exit to the AnimalsAI companion. Ids 6, 7, 9, 10 and 11 spawn
			// a death effect just in front and play the death frame of whichever form is shown. Id
			// 12 swaps back to form 1 before playing it.
			switch(monsterID){
				case 2://进站
				aai.ToEnter();
				monSprite.PlayAnim(1);
				break;
				case 4://出站
				aai.ToExit();
				monSprite.PlayAnim(1);
				break;
				case 6:
				case 7:
				case 9:
				case 10:
				case 11:
				if(monsterID==9)
					af.pss[0].Hide(true);
				else if(monsterID==10)
					af.pss[0].Hide(true);
				Transform effectTransform=null;
				PackedSprite effectSprite=gr.effectCtr.CreateEffect(out effectTransform);
				effectSprite.Hide(false);
				effectSprite.PlayAnim(3);
				effectTransform.localScale=new Vector3(0.85f,0.85f,0.85f);
				effectTransform.position=thisTransform.position+new Vector3(0,0.005f,0.3f);
				effectTransform.eulerAngles=Vector3.zero;
				af.pss[af.playMonsterIndex].PlayAnim(1);
				break;
				case 12:
					if(af.playMonsterIndex!=1){
						af.pss[af.playMonsterIndex].Hide(true);
						af.playMonsterIndex=1;
						af.pss[af.playMonsterIndex].Hide(false);
						af.pss[af.playMonsterIndex].PlayAnim(1);
					}else{
						monSprite.PlayAnim(1);
					}
				break;
				default:
				monSprite.PlayAnim(1);
				break;
			}
			// A unit with the aoestun skill stuns nearby heroes as it dies.
			if(mp.monSkill==MonsterProperty.MonSkill.aoestun)
				AOEStun();
			thisTransform.position-=new Vector3(0,0.0001f,0);
			// Fade-out: after 1.8 s, alpha steps through 0.8, 0.6, 0.4 and 0.2 every 0.2 s, so the
			// object is destroyed 2.6 s after death.
			yield return new WaitForSeconds(1.8f);
			monSprite.SetColor(new Color(1,1,1,0.8f));
			yield return new WaitForSeconds(0.2f);
			monSprite.SetColor(new Color(1,1,1,0.6f));
			yield return new WaitForSeconds(0.2f);
			monSprite.SetColor(new Color(1,1,1,0.4f));
			yield return new WaitForSeconds(0.2f);
			monSprite.SetColor(new Color(1,1,1,0.2f));
			yield return new WaitForSeconds(0.2f);
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Runs on every removal path: death, SelfDestroy or scene teardown. It returns any slow or
	/// trap effect still parented here to the effect controller, and keeps the live monster count
	/// in step.
	/// </summary>
	void OnDestroy(){
		if(slowDownTf!=null)
			gr.effectCtr.RecoverSlowEffect(slowDownEffect,slowDownTf);
		if(trappedTr!=null)
			gr.effectCtr.RecoverTrappedEffect(trappedEffect,trappedTr);
		gr.gameCtr.monsterCount--;
	}
	/// <summary>
	/// Called when the unit reaches the end. It costs one life, clamped at 0, and pays no reward.
	/// </summary>
	public void SelfDestroy(){
		gr.gameCtr.nowLife=gr.gameCtr.nowLife>0?gr.gameCtr.nowLife-1:0;
		gr.uiGame.UpdateLife();
		Destroy(gameObject);
	}
	/// <summary>
	/// Starts the unit from the beginning of its path. On maps above 3, ids 9 and 10 fly a
	/// two-point path instead: from the map's air spawn point to the last ground waypoint raised to
	/// y 2.5.
	/// </summary>
	public void ReadyGo(){
		isGo=true;
		af.speed=mp.speed;
		af.wNode=gr.warTDNode;
		if(GameControl.mapIndex>3 && monsterID>8 && monsterID<11){
			Vector3[] totalP=new Vector3[2];
			totalP[0]=gr.warTDNode.mapAirPoints[GameControl.mapIndex];
			totalP[1]=new Vector3(gr.warTDNode.points[gr.warTDNode.points.Length-1].x,2.5f,gr.warTDNode.points[gr.warTDNode.points.Length-1].z);
			Vector3 flyDir=totalP[1]-totalP[0];
			// The sprite's frame and offset are chosen from the flight direction. Frame 1 is used
			// when moving toward +z and frame 0 otherwise, and the sprite is flipped 180° about z
			// when the angle from +x exceeds 90°. Example: flyDir (−3,0,2) has z > 0 and an angle
			// of about 146°, so it flips with offset (0.2,0,−1.9) and frame 1.
			float angleFromX=Vector3.Angle(new Vector3(1,0,0),flyDir);
			bool flip=true;
			if(flyDir.z>0){
				if(angleFromX>90){
					flip=true;
					af.pss[0].offset=new Vector3(0.2f,0,-1.9f);
					af.pss[0].PlayAnim(1);
				}else{
					flip=false;
					af.pss[0].offset=new Vector3(-0.2f,0,-1.9f);
					af.pss[0].PlayAnim(1);
				}
			}else{
				if(angleFromX>90){
					flip=true;
					af.pss[0].offset=new Vector3(-0.7f,0,-1.9f);
					af.pss[0].PlayAnim(0);
				}else{
					flip=false;
					af.pss[0].offset=new Vector3(-0.2f,0,-1.9f);
					af.pss[0].PlayAnim(0);
				}
			}
			af.pss[0].transform.eulerAngles=flip?new Vector3(0,0,180):Vector3.zero;
			
			af.PathCompleteAndMoveToFirst(totalP);
		}else{
			af.PathCompleteAndMoveToFirst();
		}	
		// Land weapons ignore the unit until this is set, so it cannot be bombed before it starts
		// moving.
		canKill=true;
	}
	/// <summary>
	/// Same setup, but resumes at waypoint index curpoint. The flyer frame is stored as defaultAnim
	/// with playAnimOnStart instead of being played at once, and CheckAndResetAnim then re-syncs
	/// the facing.
	/// </summary>
	public void ReadyGo(int curpoint){
		isGo=true;
		af.speed=mp.speed;
		af.wNode=gr.warTDNode;
		if(GameControl.mapIndex>3 && monsterID>8 && monsterID<11){
			Vector3[] totalP=new Vector3[2];
			totalP[0]=gr.warTDNode.mapAirPoints[GameControl.mapIndex];
			totalP[1]=new Vector3(gr.warTDNode.points[gr.warTDNode.points.Length-1].x,2.5f,gr.warTDNode.points[gr.warTDNode.points.Length-1].z);
			Vector3 flyDir=totalP[1]-totalP[0];
			float angleFromX=Vector3.Angle(new Vector3(1,0,0),flyDir);
			bool flip=true;
			if(flyDir.z>0){
				if(angleFromX>90){
					flip=true;
					af.pss[0].offset=new Vector3(0.2f,0,-1.9f);
					af.pss[0].defaultAnim=1;
					af.pss[0].playAnimOnStart=true;
				}else{
					flip=false;
					af.pss[0].offset=new Vector3(-0.2f,0,-1.9f);
					af.pss[0].defaultAnim=1;
					af.pss[0].playAnimOnStart=true;
				}
			}else{
				if(angleFromX>90){
					flip=true;
					af.pss[0].offset=new Vector3(-0.7f,0,-1.9f);
					af.pss[0].defaultAnim=0;
					af.pss[0].playAnimOnStart=true;
				}else{
					flip=false;
					af.pss[0].offset=new Vector3(-0.2f,0,-1.9f);
					af.pss[0].defaultAnim=0;
					af.pss[0].playAnimOnStart=true;
				}
			}
			af.pss[0].transform.eulerAngles=flip?new Vector3(0,0,180):Vector3.zero;
			
			af.PathComplete(totalP,curpoint);
		}else{
			af.PathComplete(curpoint);
		}
		af.CheckAndResetAnim();	
		canKill=true;
	}
	/// <summary>
	/// Hero damage uses the hero's land or air attack, depending on the unit's type. A unit of any
	/// other type takes nothing. MonsterDead's isDead flag keeps the reward to one payout.
	/// </summary>
	public void GetHurt(HeroAI ha){
		if(mp.monType==MonsterProperty.MonType.land)
			mp.hp-=ha.heroPro.landAttack;
		else if(mp.monType==MonsterProperty.MonType.air)
			mp.hp-=ha.heroPro.airAttack;
		if(mp.hp<=0){
			StartCoroutine(MonsterDead());
			ha.MonsterDead();
		}else{
			// Heroes 2 and 5–8 spawn a hit effect on ids 6, 7, 9, 10 and 11, offset 0.3–0.8 to the
			// right at random.
			if(ha.heroPro.heroID==2 || (ha.heroPro.heroID>=5 && ha.heroPro.heroID<=8)){
				if((monsterID==6) || (monsterID==7) || (monsterID==9) || (monsterID==10) || (monsterID==11)){
				Transform effectTransform=null;
				PackedSprite effectSprite=gr.effectCtr.CreateEffect(out effectTransform);
				effectSprite.Hide(false);
				effectSprite.PlayAnim(0);
				effectTransform.localScale=Vector3.one;
				effectTransform.position=thisTransform.position+new Vector3(Random.Range(0.3f,0.8f),0.1f,0);
				effectTransform.eulerAngles=Vector3.zero;
				}
			}
			// A surviving hit can trigger the unused skill. Escape fires on any such hit. Cure and
			// wild wait for the hp ratio: with totalHp 1000 and hp 480, 0.48 ≤ zsHp 0.5 starts a
			// cure.
			if(mp.monSkill!=MonsterProperty.MonSkill.none && !usedSkill){
				switch(mp.monSkill){
					case MonsterProperty.MonSkill.escape:
						StartCoroutine(GetEscape());
					break;
					case MonsterProperty.MonSkill.cure:
						if((float)mp.hp/(float)mp.totalHp<=zsHp)
							StartCoroutine(GetCure());
					break;
					case MonsterProperty.MonSkill.wild:
						if((float)mp.hp/(float)mp.totalHp<=hpPer)
							StartCoroutine(GetWild(1.5f));
					break;
				}
			}
		}
	}
	/// <summary>
	/// Fixed-damage land hit. It is ignored for air units, units not yet killable or mid-cure, and
	/// units already at 0 hp, so a corpse is never counted twice. Each kill raises the static
	/// BombingManager tally.
	/// </summary>
	public void GetLandWeaponHurt(int dmg){
		if(mp.monType==MonsterProperty.MonType.air || !canKill || mp.hp<=0)	return;
		mp.hp-=dmg;
		if(mp.hp<=0){
			StartCoroutine(MonsterDead());
			BombingManager.killEnemyCount++;
		}else{
			if(mp.monSkill!=MonsterProperty.MonSkill.none && !usedSkill){
				switch(mp.monSkill){
					case MonsterProperty.MonSkill.escape:
						StartCoroutine(GetEscape());
					break;
					case MonsterProperty.MonSkill.cure:
						if((float)mp.hp/(float)mp.totalHp<=zsHp)
							StartCoroutine(GetCure());
					break;
					case MonsterProperty.MonSkill.wild:
						if((float)mp.hp/(float)mp.totalHp<=hpPer)
							StartCoroutine(GetWild(1.5f));
					break;
				}
			}
		}
	}
	/// <summary>
	/// Each weapon counts its own kills. The tag decides the achievement: 4 kills from a mine
	/// unlock achievement 9, and 9 kills from a grenade unlock achievement 10.
	/// </summary>
	public void GetLandWeaponHurt(WeaponAI wa){
		if(mp.monType==MonsterProperty.MonType.air || !canKill || mp.hp<=0)	return;
		mp.hp-=wa.wp.attack;
		if(mp.hp<=0){
			StartCoroutine(MonsterDead());
			wa.killEnemyCount++;
			if(wa.tag=="mine" && wa.killEnemyCount>=4){
				
				UIAchievement.CheckedAndUnlockAchievement(9);
			}else if(wa.tag=="grenade" && wa.killEnemyCount>=9){
				UIAchievement.CheckedAndUnlockAchievement(10);
			}
		}else{
			if(mp.monSkill!=MonsterProperty.MonSkill.none && !usedSkill){
				switch(mp.monSkill){
					case MonsterProperty.MonSkill.escape:
						StartCoroutine(GetEscape());
					break;
					case MonsterProperty.MonSkill.cure:
						if((float)mp.hp/(float)mp.totalHp<=zsHp)
							StartCoroutine(GetCure());
					break;
					case MonsterProperty.MonSkill.wild:
						if((float)mp.hp/(float)mp.totalHp<=hpPer)
							StartCoroutine(GetWild(1.5f));
					break;
				}
			}
		}
	}	
	/// <summary>
	/// Scaled hero hit. The cast truncates, so a landAttack of 35 at rate 0.5 deals 17.
	/// </summary>
	public void GetHurt(HeroAI ha,float rate){
		if(mp.monType==MonsterProperty.MonType.land)
			mp.hp-=(int)(ha.heroPro.landAttack*rate);
		else if(mp.monType==MonsterProperty.MonType.air)
			mp.hp-=(int)(ha.heroPro.airAttack*rate);
		if(mp.hp<=0){
			StartCoroutine(MonsterDead());
			ha.MonsterDead();
		}else{
			if(mp.monSkill!=MonsterProperty.MonSkill.none && !usedSkill){
				switch(mp.monSkill){
					case MonsterProperty.MonSkill.escape:
						StartCoroutine(GetEscape());
					break;
					case MonsterProperty.MonSkill.cure:
						if((float)mp.hp/(float)mp.totalHp<=zsHp)
							StartCoroutine(GetCure());
					break;
					case MonsterProperty.MonSkill.wild:
						if((float)mp.hp/(float)mp.totalHp<=hpPer)
							StartCoroutine(GetWild(1.5f));
					break;
				}
			}
		}
	}
	/// <summary>
	/// Tints the current form blue and places the slow effect relative to the unit with a per-id
	/// offset. Offsets differ depending on whether the sprite is reversed, which callers pass as a
	/// z rotation of 90° or more. Ids outside 1–15 keep the effect where it is.
	/// </summary>
	public void CheckEffectPos(bool isReverse){
		if(slowDownEffect==null)
			return;
		af.pss[af.playMonsterIndex].SetColor(new Color(0.141f, 0.682f, 0.859f,1));
		if(isReverse){
			switch(monsterID){
				case 1:
					slowDownTf.position=thisTransform.position+new Vector3(-0.2f,0,0.15f);
				break;
				case 2:
					slowDownTf.position=thisTransform.position+new Vector3(-0.3f,0,0.1f);
				break;
				case 3:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.1f);
				break;
				case 4:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.25f);
				break;
				case 5:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.25f);
				break;
				case 6:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 7:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 8:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 9:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 10:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 11:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 12:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.35f);
				break;
				case 13:
					slowDownTf.position=thisTransform.position+new Vector3(-0.2f,0,0.15f);
				break;
				case 14:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 15:
					slowDownTf.position=thisTransform.position+new Vector3(-0.15f,0,0.15f);
				break;
			}
		}else{
			switch(monsterID){
				case 1:
					slowDownTf.position=thisTransform.position+new Vector3(-0.17f,0,0.15f);
				break;
				case 2:
					slowDownTf.position=thisTransform.position+new Vector3(-0.12f,0,0.1f);
				break;
				case 3:
					slowDownTf.position=thisTransform.position+new Vector3(-0.2f,0,0.1f);
				break;
				case 4:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.25f);
				break;
				case 5:
					slowDownTf.position=thisTransform.position+new Vector3(-0.05f,0,0.25f);
				break;
				case 6:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 7:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 8:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 9:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 10:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 11:
					slowDownTf.position=thisTransform.position+new Vector3(-0.1f,0,0.15f);
				break;
				case 12:
					slowDownTf.position=thisTransform.position+new Vector3(-0.19f,0,0.35f);
				break;
				case 13:
					slowDownTf.position=thisTransform.position+new Vector3(-0.15f,0,0.15f);
				break;
				case 14:
					slowDownTf.position=thisTransform.position+new Vector3(-0.25f,0,0.15f);
				break;
				case 15:
					slowDownTf.position=thisTransform.position+new Vector3(-0.05f,0,0.15f);
				break;
			}
		}
	}
	/// <summary>
	/// Tints the current form grey and keeps the trap effect one unit along z from the unit.
	/// </summary>
	public void CheckTrappedPos(bool isReverse){
		if(trappedEffect==null)
			return;
		af.pss[af.playMonsterIndex].SetColor(new Color(0.4f, 0.4f, 0.4f,1));
		if(isReverse){
			trappedTr.position=thisTransform.position+new Vector3(0,0,1f);
		}else{
			trappedTr.position=thisTransform.position+new Vector3(0,0,1);
		}
	}	
	/// <summary>
	/// Applies a slow of per (a 0–1 fraction) for sltime seconds, creating and parenting the effect
	/// the first time. A weaker slow than the current one is ignored. A stronger one lowers speed,
	/// and any equal or stronger slow refreshes the timer. Example: speed 2, per 0.3, no wild gives
	/// 2 × 0.7 = 1.4.
	/// </summary>
	public void GetSlowDown(float per,float sltime){
		if(mp.hp>0 && sltime>0){
			if(slowDownEffect==null && gr!=null){
				slowDownEffect=gr.effectCtr.CreateSlowEffect(out slowDownTf);
				slowDownEffect.Hide(false);
				slowDownEffect.PlayAnim(4);
				slowDownTf.localScale=thisTransform.localScale;
				slowDownTf.parent=thisTransform;
				CheckEffectPos(af.spriteTransform.eulerAngles.z>=90);
			}
			// Slow and trap share the slowDownPer/slowDownTime pair. While one is running, a call
			// to the other only updates the pair and does not start a second countdown.
			if(mp.slowDownPer<=per){
				if(mp.slowDownTime<=0){
				af.pss[af.playMonsterIndex].SetColor(new Color(0.141f, 0.682f, 0.859f,1));
					mp.slowDownPer=per;
					mp.slowDownTime=sltime;
					af.speed=mp.speed*(1-per)*(1+mp.wildPer);
					StartCoroutine("SlowDown");
				}else{
					if(mp.slowDownPer<per){
						af.speed=mp.speed*(1-per)*(1+mp.wildPer);
						mp.slowDownPer=per;
					}
					mp.slowDownTime=sltime;
				}
			}
		}
	}	
	/// <summary>
	/// Same stacking rules as GetSlowDown, but with the trap effect, a grey tint and the
	/// TrappedDown countdown.
	/// </summary>
	public void GetTrapped(float per,float sltime){
		if(mp.hp>0 && sltime>0){
			if(trappedEffect==null && gr!=null){
				trappedEffect=gr.effectCtr.CreateTrappedEffect(out trappedTr);
				trappedEffect.Hide(false);
				trappedEffect.StopAnim();
				trappedEffect.PlayAnim(5);
				trappedTr.localScale=thisTransform.localScale;
				trappedTr.parent=thisTransform;
				CheckTrappedPos(af.spriteTransform.eulerAngles.z>=90);
			}
			if(mp.slowDownPer<=per){
				if(mp.slowDownTime<=0){
				af.pss[af.playMonsterIndex].SetColor(new Color(0.4f, 0.4f, 0.4f,1));
					mp.slowDownPer=per;
					mp.slowDownTime=sltime;
					af.speed=mp.speed*(1-per)*(1+mp.wildPer);
					StartCoroutine("TrappedDown");
				}else{
					if(mp.slowDownPer<per){
						af.speed=mp.speed*(1-per)*(1+mp.wildPer);
						mp.slowDownPer=per;
					}
					mp.slowDownTime=sltime;
				}
			}
		}
	}
	/// <summary>
	/// Counts down in 0.5 s ticks, so sltime 2 ends after four ticks. Each tick re-places the
	/// effect as the unit turns and recomputes speed in case wild changed. The countdown also ends
	/// early on death.
	/// </summary>
	IEnumerator SlowDown(){
		while(mp.slowDownTime>0 && mp.hp>0){
			yield return new WaitForSeconds(0.5f);
			CheckEffectPos(af.spriteTransform.eulerAngles.z>=90);
			mp.slowDownTime-=0.5f;
			af.speed=mp.speed*(1+mp.wildPer)*(1-mp.slowDownPer);
		}
		StopSlowDown();
	}
	IEnumerator TrappedDown(){
		while(mp.slowDownTime>0 && mp.hp>0){
			yield return new WaitForSeconds(0.5f);
			CheckTrappedPos(af.spriteTransform.eulerAngles.z>=90);
			mp.slowDownTime-=0.5f;
			af.speed=mp.speed*(1+mp.wildPer)*(1-mp.slowDownPer);
		}
		StopTrappedDown();
	}
	/// <summary>
	/// Returns the effect to the pool and restores white on every form sprite. If time was left,
	/// the coroutine is stopped by name. It then clears the shared slow state and restores speed
	/// with only the wild bonus.
	/// </summary>
	void StopSlowDown(){
		gr.effectCtr.RecoverSlowEffect(slowDownEffect,slowDownTf);
		foreach(PackedSprite p in af.pss){
			if(p!=null)
				p.SetColor(new Color(1,1,1,1));	
		}
		slowDownTf=null;
		slowDownEffect=null;
		if(mp.slowDownTime>0){
			StopCoroutine("SlowDown");
		}
		mp.slowDownTime=0;
		mp.slowDownPer=0;
		if(mp.hp>0)
			af.speed=mp.speed*(1+mp.wildPer);
	}
	/// <summary>
	/// Mirror of StopSlowDown for the trap effect and its countdown.
	/// </summary>
	void StopTrappedDown(){
		gr.effectCtr.RecoverTrappedEffect(trappedEffect,trappedTr);
		foreach(PackedSprite p in af.pss){
			if(p!=null)
				p.SetColor(new Color(1,1,1,1));	
		}
		trappedTr=null;
		trappedEffect=null;
		if(mp.slowDownTime>0){
			StopCoroutine("TrappedDown");
		}
		mp.slowDownTime=0;
		mp.slowDownPer=0;
		if(mp.hp>0)
			af.speed=mp.speed*(1+mp.wildPer);
	}
	/// <summary>
	/// Re-applies any running slow by clearing the pair and calling GetSlowDown with the saved
	/// values, which takes its start branch. A skill still marked in progress (phase 3) is then
	/// retried, and escape only fires if the unit has lost hp.
	/// </summary>
	public void ResumeForCheckedAndUseSkill(){
		if(mp.slowDownTime>0 && mp.slowDownPer!=0){
			float tempTime=mp.slowDownTime;
			float tempPer=mp.slowDownPer;
			mp.slowDownPer=0;
			mp.slowDownTime=0;
			GetSlowDown(tempPer,tempTime);
		}
		if(mp.monSkill!=MonsterProperty.MonSkill.none && !usedSkill && usedSkillProcess==3){
			switch(mp.monSkill){
				case MonsterProperty.MonSkill.escape:
					if(mp.hp!=mp.totalHp)
						StartCoroutine(GetEscape());
				break;
				case MonsterProperty.MonSkill.cure:
					if((float)mp.hp/(float)mp.totalHp<=zsHp)
						StartCoroutine(GetCure());
				break;
				case MonsterProperty.MonSkill.wild:
					if((float)mp.hp/(float)mp.totalHp<=hpPer)
						StartCoroutine(GetWild(1.5f));
				break;
			}
		}
	}
	/// <summary>
	/// External wild buff. If one is already running, only its duration is refreshed. Otherwise
	/// speed rises by per and the Wild countdown starts.
	/// </summary>
	public void GetWild(float per,float wtime){
		usedSkillProcess=3;
		if(mp.hp>0){
			if(mp.wildTime>0)
				mp.wildTime=wtime;
			else{
				mp.wildTime=wtime;
				af.speed=mp.speed*(1+per)*(1-mp.slowDownPer);
				StartCoroutine("Wild");
			}
			mp.wildPer=per;
		}
	}
	/// <summary>
	/// Counts the buff down in 0.5 s steps, recomputing speed with the current slow, until it
	/// expires or the unit dies.
	/// </summary>
	IEnumerator Wild(){
		while(mp.hp>0 && mp.wildTime>0){
			yield return new WaitForSeconds(0.5f);
			mp.wildTime-=0.5f;
			af.speed=mp.speed*(1+mp.wildPer)*(1-mp.slowDownPer);
		}
		StopWild();
	}
	/// <summary>
	/// Clears the buff and restores speed with only the slow applied. The skill phase is set to
	/// finished.
	/// </summary>
	void StopWild(){
		usedSkillProcess=2;
		if(mp.wildTime>0){
			StopCoroutine("Wild");
		}
		mp.wildPer=0;
		mp.wildTime=0;
		if(mp.hp>0)
			af.speed=mp.speed*(1-mp.slowDownPer);
	}
	/// <summary>
	/// One-shot leap. The skill is cleared first so it cannot fire again. The unit stops, drops to
	/// layer 0 and plays frame 2 for 0.7 s, then jumps ahead along the path by mp.speed × escTime,
	/// measured on the xz plane.
	/// </summary>
	IEnumerator GetEscape(){
		mp.monSkill=MonsterProperty.MonSkill.none;
		af.Stop();
		usedSkillProcess=3;
		int tempOldLayer=gameObject.layer;
		gameObject.layer=0;
		monSprite.PlayAnim(2);
		yield return new WaitForSeconds(0.7f);
		int nextCur=af.Curpoint;		
		// Fraction of the current segment still to run, taken as the square root of Curpoint minus
		// af.moveMagnitude.
		float reMovePer=Mathf.Sqrt(nextCur-af.moveMagnitude);
		float movePer=1-reMovePer;
		float moveLeng=mp.speed*escTime;
		bool stillMoving=true;
		// Walks segments until the leap distance is used up. Example: leap 4, current segment 3
		// long with 0.5 left consumes 1.5 and leaves 2.5. A next segment 5 long gives leapShare
		// 0.5 and bili 0.5, landing at its midpoint. Running past the last point clamps to the
		// final waypoint.
		while(stillMoving){ 
			Vector3 mLength=af.Points[nextCur-1]-af.Points[nextCur];
			mLength.y=0;
			float jl=mLength.magnitude;
			float tempLeng=jl*reMovePer;

			if(tempLeng>=moveLeng){
				stillMoving=false;
				float leapShare=moveLeng/jl;
				float bili=leapShare+1-reMovePer;
				thisTransform.position=Vector3.Lerp(af.Points[nextCur-1],af.Points[nextCur],bili);
			}else{
				moveLeng-=tempLeng;
				reMovePer=1f;
				nextCur++;
				if(nextCur>=af.Points.Length){
					stillMoving=false;
					nextCur=af.Points.Length-1;
					thisTransform.position=af.Points[nextCur];
				}
			}
		}
		usedSkillProcess=2;
		af.Curpoint=nextCur;
		monSprite.PlayAnim(3);
		// Rescales the unit for its new depth, then after 0.7 s restores its layer and movement if
		// it is still alive.
		float scale=af.wNode.GetScaleByHeroZ(thisTransform.position.z);
		thisTransform.localScale=new Vector3(scale,scale,scale);
		usedSkill=true;
		yield return new WaitForSeconds(0.7f);
		if(mp.hp>0){
			monSprite.PlayAnim(0);
			af.CheckAndResetAnim();
			gameObject.layer=tempOldLayer;
			af.ResumeMove();
		}
	}
	/// <summary>
	/// The unit stops, switches to form 2, ignores land weapons and leaves its layer while healing
	/// ceil(totalHp × zsHpPer). With totalHp 1000 and hp 450, the first cure adds 250. The
	/// thresholds then move to 0.4 and 15%, and the second cure sets both to 0 and marks the skill
	/// used.
	/// </summary>
	IEnumerator GetCure(){
		canKill=false;
		af.Stop();
		usedSkillProcess=3;
		af.pss[2].defaultAnim=2;
		af.pss[1].Hide(true);
		af.pss[2].Hide(false);
		af.pss[2].PlayAnim(0);
		int tempOldLayer=gameObject.layer;
		gameObject.layer=0;
		mp.hp+=Mathf.CeilToInt(mp.totalHp*(zsHpPer));
		zsHpPer=zsHpPer==0.25f?0.15f:0;
		zsHp=zsHp==0.5f?0.4f:0;
		if(zsHp==0)
			usedSkill=true;
		usedSkillProcess=2;
		// The cure lasts about 4.65 s in total, with the form-2 default frame switched to 1
		// partway through.
		yield return new WaitForSeconds(2.5f);
		af.pss[2].defaultAnim=1;
		yield return new WaitForSeconds(2.15f);
		if(mp.hp>0){
			af.pss[2].Hide(true);
			af.pss[1].Hide(false);
			af.pss[1].PlayAnim(0);
			gameObject.layer=tempOldLayer;
			canKill=true;
			af.ResumeMove();
		}
	}
	/// <summary>
	/// Multiplies base speed by bli (callers pass 1.5) and swaps to form sprite 2, copying the
	/// form-1 rotation. After a 1.6 s transformation the unit moves again, then counts eTime down
	/// in 0.5 s steps. If it is still alive it swaps back and restores the saved base speed.
	/// </summary>
	IEnumerator GetWild(float bli){
		usedSkillProcess=3;
		usedSkill=true;
		float tSpeed=mp.speed;
		mp.speed=mp.speed*bli;
		af.speed=mp.speed*(1+mp.wildPer)*(1-mp.slowDownPer);
		af.Stop();
		af.pss[af.playMonsterIndex].Hide(true);
		af.playMonsterIndex=2;
		af.pss[af.playMonsterIndex].transform.eulerAngles=af.pss[1].transform.eulerAngles;
		af.pss[af.playMonsterIndex].Hide(false);
		af.pss[af.playMonsterIndex].PlayAnim(1);

		yield return new WaitForSeconds(1.6f);
		af.pss[af.playMonsterIndex].PlayAnim(0);
		af.ResumeMove();

		while(eTime>0 && mp.hp>0){
			yield return new WaitForSeconds(0.5f);
			eTime-=0.5f;
		}
		usedSkillProcess=2;
		if(mp.hp>0){
			af.pss[af.playMonsterIndex].Hide(true);
			af.playMonsterIndex=1;
			af.pss[af.playMonsterIndex].Hide(false);
			af.pss[af.playMonsterIndex].transform.eulerAngles=af.pss[2].transform.eulerAngles;
			af.pss[af.playMonsterIndex].PlayAnim(0);
			mp.speed=tSpeed;
			af.speed=mp.speed*(1+mp.wildPer)*(1-mp.slowDownPer);
		}
		// eTime is zeroed so a second call to this coroutine skips the countdown.
		eTime=0;
	}
	void AOEStun(){
		// Finds colliders on layer 28 within 1 unit and sends each one HeroGetStun, tolerating
		// objects with no receiver.
		Collider[] cos=Physics.OverlapSphere(thisTransform.position,1f,1<<28);
		foreach(Collider c in cos){
			c.SendMessage("HeroGetStun",SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Scales base health by a + b × nowLevel for the current map, with separate tables for easy
	/// and every other mode, and rounds up. Example: easy mode, map 4, level 3 gives 0.6 + 0.6 =
	/// 1.2, so base 500 becomes 600. Maps outside 1–14 keep the health from SetProperty.
	/// </summary>
	void SetTotalHpByMap(){
		switch(GameControl.gameMode){
			case GameControl.GameMode.easy:
				switch(GameControl.mapIndex){
					case 1:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.15f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 2:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.16f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 3:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.15f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 4:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.6f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 5:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 6:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.4f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 7:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.33f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 8:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.36f+0.16f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 9:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.3f+0.15f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 10:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.3f+0.08f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 11:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.4f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 12:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.4f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 13:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.45f+0.25f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 14:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.45f+0.25f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
				}
			break;
			default:
				switch(GameControl.mapIndex){
					case 1:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 2:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 3:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.2f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 4:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.6f+0.26f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 5:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.27f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 6:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.4f+0.25f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 7:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.4f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 8:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.38f+0.18f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 9:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.35f+0.18f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 10:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.3f+0.1f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 11:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.425f+0.225f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 12:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.45f+0.25f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 13:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.475f+0.275f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
					case 14:
						mp.totalHp=Mathf.CeilToInt(mp.totalHp*(0.5f+0.3f*gr.gameCtr.nowLevel));
						mp.hp=mp.totalHp;
					break;
				}
			break;
		}
	}
}
