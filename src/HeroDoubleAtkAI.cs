/*
 * Gives a hero a two-hit attack. Each attack interval it turns toward its current target, hurts it
 * at once, then after cWaitForSecondAtk seconds hurts one random monster from its list, which may
 * be the same target. When the target collider is gone after a wait, control returns to
 * UpdateState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroDoubleAtkAI: HeroAI {
	public float cWaitForSecondAtk = 0.2f;	
	
	public override IEnumerator Attack(Collider monster){
		tarMonster = monster;
		while(tarMonster) {
			int monIndex = int.Parse(tarMonster.name);
			if(gr.monstersAI[monIndex] 
				&&gr.monstersAI[monIndex].thisTransform) {
				AttackTowards(gr.monstersAI[monIndex].thisTransform);
				StartCoroutine(CastDoubleAttack(monIndex));
			}
			yield return new WaitForSeconds(heroPro.attackIntval);
			if(!tarMonster) {
				UpdateState();
				yield break;
			}
		}
	}
	
	public IEnumerator CastDoubleAttack(int monIndex) {
		gr.monstersAI[monIndex].GetHurt(this);
		yield return new WaitForSeconds(cWaitForSecondAtk);
		if(monsters.Count>0) {
			// The integer form of Random.Range excludes the upper bound, so ran always indexes an
			// existing entry from 0 to Count-1.
			int ran = Random.Range(0, monsters.Count);
			int monsterIndex = int.Parse(monsters[ran].name);
			if(gr.monstersAI[monsterIndex]) {
				gr.monstersAI[monsterIndex].GetHurt(this);
			}
		}
	}
}
