/*
 * Spreads slow-down across a hero's monster list. Each interval it picks the first monster whose
 * slowDownPer is below heroSkillParamList[0], then slows it with heroSkillParamList[0] and [1] and
 * hurts it. If no monster qualifies, it only re-applies the slow to the first monster, without
 * damage. After each wait, an empty list ends the loop through UpdateState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroSlowAI: HeroAI {

	public override void ToBeAttack() {
		heroState = HeroState.Attack;
		GetMonsters();
		if(monsters.Count>0) {
			StartCoroutine(AttackOneByOne());
		} else {
			ToWaitState();
		}
	}
	
	public IEnumerator AttackOneByOne() {
		while(monsters.Count>0) {
			bool gotTar = false;
			for(int i=0; i<monsters.Count; i++) {
				int monIndex = int.Parse(monsters[i].name);
				if(gr.monstersAI[monIndex] 
				&&gr.monstersAI[monIndex].thisTransform
				&& gr.monstersAI[monIndex].mp.slowDownPer<heroPro.heroSkillParamList[0]) {
					AttackTowards(gr.monstersAI[monIndex].thisTransform);
					gr.monstersAI[monIndex].GetSlowDown(heroPro.heroSkillParamList[0],
						heroPro.heroSkillParamList[1]);
					gr.monstersAI[monIndex].GetHurt(this);
					gotTar = true;
					// Only one monster is slowed and hurt per interval. The next interval moves on
					// to the next monster still below the threshold.
					break;
				}
			}
			if(!gotTar) {
				int monIndex = int.Parse(monsters[0].name);
				if(gr.monstersAI[monIndex] 
				&&gr.monstersAI[monIndex].thisTransform) {
					AttackTowards(gr.monstersAI[monIndex].thisTransform);
					gr.monstersAI[monIndex].GetSlowDown(heroPro.heroSkillParamList[0],
							heroPro.heroSkillParamList[1]);
				}
			}
			
			yield return new WaitForSeconds(heroPro.attackIntval);
			if(monsters.Count == 0) {
				UpdateState();
				yield break;
			}
		}
	}
	
	public override void UpdateState() {
		if(built && monsters.Count>0) {
			ToBeAttack();
		} else {
			ToWaitState();
		}
	}
}
