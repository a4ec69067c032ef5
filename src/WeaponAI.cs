using UnityEngine;
using System.Collections;

/// <summary>
/// A placed prop. Weapon 1, the grenade, explodes where it is dropped; weapon 2, the mine, sits on
/// a MineRef spot and explodes when a ground monster walks into its trigger (mineC). The blast
/// hurts every ground monster within wp.attackDis, scaled by depth.
/// </summary>
public class WeaponAI : MonoBehaviour {
	public const float cExplodeDura = 1f;
	
	public GameRef gr;
	public Transform thisT;
	public PackedSprite ps;
	public Transform CollisionT;
	public Collider mineC;
	public WeaponProperty wp;
	
	[HideInInspector] public bool built;
	[HideInInspector] public MineRef builtOnRef;
	[HideInInspector] public int killEnemyCount;
	bool exploded;
	
	void Awake() {
		if(gr == null)
			gr = GameObject.Find("GameRef").GetComponent<GameRef>();
		if(thisT == null)
			thisT = transform;
		if(wp == null)
			wp = GetComponent<WeaponProperty>();
	}
	
	/// <summary>
	/// Spends one of prop n (1 grenade, 2 mine, 3 bombing) of the current player.
	/// </summary>
	public static void CostAWeapon(int prop) {
		string key = DataDictionary.gameKey + "_Prop" + prop;
		int count = PlayerPrefs.GetInt(key);
		if(count > 0)
			PlayerPrefs.SetInt(key, count - 1);
	}
	
	// Sent by the RoadCollision on CollisionT.
	void MonsterEnter(Collider c) {
		if(!built || exploded) return;
		MonsterAI mai = c.GetComponent<MonsterAI>();
		if(mai.mp.monType == MonsterProperty.MonType.land && mai.mp.hp > 0 && mai.canKill) {
			WeaponExplosion();
		}
	}
	
	public void WeaponExplosion() {
		if(exploded) return;
		exploded = true;
		if(wp.weaponID == 1) {
			// The grenade is paid for when it goes off; the mine was paid for when it was set.
			CostAWeapon(1);
			gr.uiGame.UpdatePropCount(1);
		}
		if(mineC)
			mineC.enabled = false;
		if(builtOnRef) {
			// The spot is free for another mine.
			builtOnRef.collider.enabled = true;
			builtOnRef.subPS.Hide(true);
			builtOnRef = null;
		}
		ps.Hide(false);
		ps.SetColor(Color.white);
		ps.PlayAnim(1);
		float range = wp.attackDis * thisT.localScale.x;
		foreach(MonsterAI mai in gr.monstersAI) {
			if(mai == null) continue;
			Vector3 dis = mai.thisTransform.position - thisT.position;
			dis.y = 0;
			if(dis.magnitude <= range)
				mai.GetLandWeaponHurt(this);
		}
		StartCoroutine(DestroyLater());
	}
	
	IEnumerator DestroyLater() {
		yield return new WaitForSeconds(cExplodeDura);
		Destroy(gameObject);
	}
}
