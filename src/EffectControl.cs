using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pools the effect sprites monsters show: hit and death blasts (handed back by themselves once
/// played), and the slow and trap marks a monster carries until it gives them back.
/// </summary>
public class EffectControl : MonoBehaviour {
	public const float cEffectDura = 0.8f;
	
	public GameRef gr;
	/// <summary>
	/// One PackedSprite object holding every effect animation: 0 hit, 3 death blast, 4 slow, 5 trap.
	/// </summary>
	public GameObject effectPrfb;
	
	private List<PackedSprite> effects = new List<PackedSprite>();
	private List<PackedSprite> slows = new List<PackedSprite>();
	private List<PackedSprite> traps = new List<PackedSprite>();
	
	PackedSprite Take(List<PackedSprite> pool, out Transform t) {
		PackedSprite ps = null;
		// A mark can be destroyed together with the monster it was parented to.
		while(pool.Count > 0 && ps == null) {
			ps = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		if(ps == null) {
			GameObject go = (GameObject)Instantiate(effectPrfb, transform.position, Quaternion.identity);
			ps = go.GetComponent<PackedSprite>();
			SkillControl.AddSprite(ps, gr.weaponSpriteManager);
		}
		ps.SetColor(Color.white);
		t = ps.transform;
		return ps;
	}
	
	void Give(List<PackedSprite> pool, PackedSprite ps, Transform t) {
		if(ps == null) return;
		ps.StopAnim();
		ps.Hide(true);
		t.parent = transform;
		t.localPosition = Vector3.zero;
		if(!pool.Contains(ps))
			pool.Add(ps);
	}
	
	public PackedSprite CreateEffect(out Transform t) {
		PackedSprite ps = Take(effects, out t);
		StartCoroutine(RecoverEffect(ps, t));
		return ps;
	}
	
	IEnumerator RecoverEffect(PackedSprite ps, Transform t) {
		yield return new WaitForSeconds(cEffectDura);
		Give(effects, ps, t);
	}
	
	public PackedSprite CreateSlowEffect(out Transform t) {
		return Take(slows, out t);
	}
	
	public PackedSprite CreateTrappedEffect(out Transform t) {
		return Take(traps, out t);
	}
	
	public void RecoverSlowEffect(PackedSprite ps, Transform t) {
		Give(slows, ps, t);
	}
	
	public void RecoverTrappedEffect(PackedSprite ps, Transform t) {
		Give(traps, ps, t);
	}
}
