using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A hero on a build spot: keeps the monsters inside its range trigger (road), locks the one
/// furthest along its path and hits it every attackIntval while it stays in range.
/// </summary>
public class HeroAI : MonoBehaviour {
	public enum HeroState {
		Wait,
		Attack
	}
	
	public GameRef gr;
	public HeroProperty heroPro;
	public Transform thisT;
	public PackedSprite heroSprite;
	public PackedSprite shadowSprite;
	public Transform shadowT;
	public RoadCollision road;
	
	[HideInInspector] public List<Collider> monsters = new List<Collider>();
	[HideInInspector] public Collider tarMonster;
	[HideInInspector] public bool built;
	[HideInInspector] public HeroState heroState = HeroState.Wait;
	[HideInInspector] public bool attackUp;
	// Last facing index (0 down .. 4 up), so the idle pose keeps the attack direction.
	int faceIndex;
	
	void Awake() {
		if(gr == null)
			gr = GameObject.Find("GameRef").GetComponent<GameRef>();
		if(thisT == null)
			thisT = transform;
		if(heroPro == null)
			heroPro = GetComponent<HeroProperty>();
	}
	
	public void InitHero(int id) {
		heroPro.Init(id);
		AddSprite(heroSprite, gr.heroSpriteManager[id]);
		if(shadowSprite) {
			AddSprite(shadowSprite, gr.heroSpriteManager[0]);
			shadowSprite.Hide(true);
		}
		heroSprite.PlayAnim(0);
		built = false;
		heroState = HeroState.Wait;
	}
	
	void AddSprite(PackedSprite ps, SpriteManager sm) {
		if(ps == null || sm == null) return;
		SkillControl.AddSprite(ps, sm);
	}
	
	void Update() {
		GetMonsters();
		// A monster already in range when the hero is set down never enters again, so a waiting
		// hero looks at its list every frame.
		if(built && heroState == HeroState.Wait && monsters.Count > 0) {
			UpdateState();
		}
	}
	
	// Sent by RoadCollision.
	void MonsterEnter(Collider c) {
		MonsterAI mai = c.GetComponent<MonsterAI>();
		if(mai.mp.monType == MonsterProperty.MonType.air && heroPro.airAttack == 0)
			return;
		if(!monsters.Contains(c))
			monsters.Add(c);
	}
	
	void MonsterExit(Collider c) {
		monsters.Remove(c);
		if(c == tarMonster)
			tarMonster = null;
	}
	
	static bool IsAlive(Collider c) {
		if(c == null) return false;
		MonsterAI mai = c.GetComponent<MonsterAI>();
		return mai != null && mai.mp.hp > 0;
	}
	
	/// <summary>
	/// Drops dead and destroyed monsters (no exit message comes for them) and sorts the rest so
	/// the one furthest along its path comes first.
	/// </summary>
	public void GetMonsters() {
		monsters.RemoveAll(c => !IsAlive(c));
		if(tarMonster && !IsAlive(tarMonster))
			tarMonster = null;
		monsters.Sort((a, b) => b.GetComponent<MonsterAI>().af.moveMagnitude.CompareTo(a.GetComponent<MonsterAI>().af.moveMagnitude));
	}
	
	public virtual void UpdateState() {
		if(built && monsters.Count > 0) {
			ToBeAttack();
		} else {
			ToWaitState();
		}
	}
	
	public virtual void ToBeAttack() {
		heroState = HeroState.Attack;
		GetMonsters();
		if(monsters.Count > 0) {
			StartCoroutine(Attack(monsters[0]));
		} else {
			ToWaitState();
		}
	}
	
	public void ToWaitState() {
		heroState = HeroState.Wait;
		tarMonster = null;
		heroSprite.PlayAnim(faceIndex);
	}
	
	public virtual IEnumerator Attack(Collider monster) {
		tarMonster = monster;
		while(tarMonster) {
			int monIndex = int.Parse(tarMonster.name);
			if(gr.monstersAI[monIndex] && gr.monstersAI[monIndex].thisTransform) {
				AttackTowards(gr.monstersAI[monIndex].thisTransform);
				gr.monstersAI[monIndex].GetHurt(this);
			}
			yield return new WaitForSeconds(heroPro.attackIntval);
			if(!tarMonster) {
				UpdateState();
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Mirrors the hero when the target is on its left and plays the attack animation of the
	/// nearest 45-degree direction: 5 facing down (-z) to 9 facing up.
	/// </summary>
	public void AttackTowards(Transform target) {
		Vector3 dis = target.position - thisT.position;
		dis.y = 0;
		if(dis.x < 0f) {
			thisT.eulerAngles = new Vector3(0f, 0f, 180f);
		} else {
			thisT.eulerAngles = Vector3.zero;
		}
		faceIndex = Mathf.RoundToInt(Vector3.Angle(new Vector3(0f, 0f, -1f), dis) / HeroProperty.cDegPerIdx);
		heroSprite.PlayAnim(faceIndex + 5);
	}
	
	// Sent by TouchBuild and BuildRef when hero 11 is set down.
	public void StartPlayAnim() {
		heroSprite.PlayAnim(faceIndex);
	}
	
	/// <summary>
	/// Told by the monster this hero killed; the attack loop picks a new target after its wait.
	/// </summary>
	public void MonsterDead() {
		GetMonsters();
	}
	
	public void HeroAddAtk(float rate) {
		attackUp = true;
		heroPro.landAttack = (int)(heroPro.landAttackList[heroPro.heroID] * (1 + rate));
		heroPro.airAttack = (int)(heroPro.airAttackList[heroPro.heroID] * (1 + rate));
	}
	
	public void StopAttackUpAnim() {
		attackUp = false;
		heroPro.landAttack = heroPro.landAttackList[heroPro.heroID];
		heroPro.airAttack = heroPro.airAttackList[heroPro.heroID];
	}
	
	/// <summary>
	/// Stops attacking; the spot's TouchBuild enables the hero again after 3 s.
	/// </summary>
	public void HeroGetStun() {
		StopAllCoroutines();
		heroState = HeroState.Wait;
		tarMonster = null;
		heroSprite.StopAnim();
		if(gr.stunPS) {
			GameObject stun = (GameObject)Instantiate(gr.stunPS, thisT.position + new Vector3(0f, 0.1f, 0.3f), Quaternion.identity);
			StartCoroutine(DestroyLater(stun, 3f));
		}
		enabled = false;
	}
	
	IEnumerator DestroyLater(GameObject go, float t) {
		yield return new WaitForSeconds(t);
		Destroy(go);
	}
	
	public void Victory() {
		GameOver(0);
	}
	
	public void Defeat() {
		GameOver(1);
	}
	
	void GameOver(int anim) {
		StopAllCoroutines();
		enabled = false;
		heroState = HeroState.Wait;
		tarMonster = null;
		AddSprite(heroSprite, gr.heroEndSpriteManager[heroPro.heroID]);
		heroSprite.PlayAnim(anim);
	}
}
