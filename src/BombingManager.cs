using UnityEngine;
using System.Collections;

/// <summary>
/// Prop 3, the air raid: one use hits every ground monster on the field, then the button waits
/// out a cooldown (cd).
/// </summary>
public class BombingManager : MonoBehaviour {
	public static bool cd;
	/// <summary>
	/// Kills of the current raid, counted by MonsterAI.GetLandWeaponHurt(int).
	/// </summary>
	public static int killEnemyCount;
	
	public GameRef gr;
	public WeaponProperty wp;
	public float cdTime = 10f;
	// The bombs land this long after the button is pressed.
	public float dropTime = 0.5f;
	
	void Awake() {
		if(gr == null)
			gr = GameObject.Find("GameRef").GetComponent<GameRef>();
		if(wp == null)
			wp = GetComponent<WeaponProperty>();
		wp.Init(3);
	}
	
	public IEnumerator StartBombing() {
		cd = true;
		killEnemyCount = 0;
		WeaponAI.CostAWeapon(3);
		gr.uiGame.UpdatePropCount(3);
		yield return new WaitForSeconds(dropTime);
		foreach(MonsterAI mai in gr.monstersAI) {
			if(mai != null)
				mai.GetLandWeaponHurt(wp.attack);
		}
		print("Bombing killed " + killEnemyCount);
		yield return new WaitForSeconds(cdTime);
		cd = false;
	}
}
