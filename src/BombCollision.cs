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
	
	// The box is a trigger turned by LookAt; each monster it meets while on is hurt once.
	void OnTriggerEnter(Collider other) {
		MonsterAI mai = other.GetComponent<MonsterAI>();
		if(mai == null || mai.mp.hp <= 0 || monsters.Contains(other)) return;
		monsters.Add(other);
		mai.GetHurt(hero, cAOERate);
	}
}
