using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The line blast of HeroLineAOEAI: a box laid from the target back toward the hero. While its
/// collider is on, every monster inside is hurt once, at cAOERate of the hero's attack.
/// </summary>
public class BombCollision : MonoBehaviour {
	public Transform thisT;
	public Collider thisC;
	public HeroAI hero;
	
	[HideInInspector] public float cAOERate = 1f;
	[HideInInspector] public List<Collider> monsters = new List<Collider>();
	
	void Awake() {
		if(thisT == null)
			thisT = transform;
		if(thisC == null)
			thisC = collider;
		if(hero == null && thisT.parent != null)
			hero = thisT.parent.GetComponent<HeroAI>();
	}
	
	void Update() {
		if(!thisC.enabled) return;
		foreach(MonsterAI mai in hero.gr.monstersAI) {
			if(mai == null || mai.mp.hp <= 0) continue;
			Collider c = mai.collider;
			if(monsters.Contains(c) || !Inside(mai.thisTransform.position)) continue;
			monsters.Add(c);
			mai.GetHurt(hero, cAOERate);
		}
	}
	
	/// <summary>
	/// The engine's boxes ignore rotation, so the box is tested here along the LookAt line: its
	/// long z side runs from the blast centre toward the hero.
	/// </summary>
	bool Inside(Vector3 pos) {
		Vector3 size = (thisC as BoxCollider).size;
		Vector3 scale = hero.thisT.localScale;
		Vector3 dir = hero.thisT.position - thisT.position;
		dir.y = 0;
		dir = dir.sqrMagnitude > 0f ? dir.normalized : new Vector3(0f, 0f, 1f);
		Vector3 dis = pos - thisT.position;
		dis.y = 0;
		float along = dis.x * dir.x + dis.z * dir.z;
		float side = (dis - dir * along).magnitude;
		return Mathf.Abs(along) <= size.z * scale.z / 2f && side <= size.x * scale.x / 2f;
	}
}
