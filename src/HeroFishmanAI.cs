/*
 * Adds a timed trap skill to a hero. UpdateState re-arms the skill once more than
 * heroSkillParamList[15] seconds have passed since the last trap. ToBeAttack picks a target and
 * either traps it with SkillTrapMonster or falls back to the inherited Attack. SkillTrapMonster
 * disarms the skill, faces and animates toward the target, traps it after 0.6 seconds, and calls
 * UpdateState after one attack interval, which closes the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroFishmanAI: HeroAI {
	public float lastTrapTime = 0f;
	public bool canUseSkill = true;
	
	public override void UpdateState() {
		if(Time.time-lastTrapTime>heroPro.heroSkillParamList[15]
			&&!canUseSkill) {
			canUseSkill = true;
		}
		if(built && monsters.Count>0) {
			ToBeAttack();
		} else {
			ToWaitState();
		}
	}
	
	public override void ToBeAttack() {
		heroState = HeroState.Attack;
		GetMonsters();
		if(monsters.Count>0) {	
			Collider tarMon = monsters[0];
			int tarMonIndex = int.Parse(tarMon.name);
			// A hero that can hit air switches from a land pick to an air monster. Otherwise a
			// monster of the same type replaces the pick only if it is faster: a land pick with
			// moveMagnitude 2 gives way to a land monster with 3.
			foreach (Collider mon in monsters) {
				if(mon == null) continue;
				int mIndex = int.Parse(mon.name);
				if(heroPro.airAttack != 0
					&& gr.monstersAI[mIndex].mp.monType == 
					MonsterProperty.MonType.air
					&& MonsterProperty.MonType.land ==
					gr.monstersAI[tarMonIndex].mp.monType) {
					tarMon = mon;
					tarMonIndex = mIndex;
				} else if(gr.monstersAI[mIndex].af.moveMagnitude>
					gr.monstersAI[tarMonIndex].af.moveMagnitude
					&& gr.monstersAI[mIndex].mp.monType ==
					gr.monstersAI[tarMonIndex].mp.monType) {
					tarMon = mon;
					tarMonIndex = mIndex;
				}
			}
			if(canUseSkill) {
				StartCoroutine(SkillTrapMonster(tarMon));
			} else {
				StartCoroutine(Attack(tarMon));
			}
		} else {
			ToWaitState();
		}
	}
	
	public IEnumerator SkillTrapMonster(Collider monster) {
		canUseSkill=false;
		lastTrapTime = Time.time;
		tarMonster = monster;
		int monIndex = int.Parse(tarMonster.name);
		if(gr.monstersAI[monIndex] 
			&&gr.monstersAI[monIndex].thisTransform) {
			Vector3 dis= gr.monstersAI[monIndex].thisTransform.position-thisT.position;
			if(dis.x<0f) {
				thisT.eulerAngles = new Vector3(0f, 0f, 180f);
			} else {
				thisT.eulerAngles = Vector3.zero;
			}
			// The angle between -z and the direction to the target lies between 0 and 180 degrees.
			// Dividing it by cDegPerIdx and rounding gives a direction bucket that selects the
			// skill animation.
			int index = Mathf.RoundToInt(Vector3.Angle(new Vector3(0f, 0f, -1), dis) / HeroProperty.cDegPerIdx);
			heroSprite.StopAnim();
			heroSprite.PlayAnim(index+5);
			yield return new WaitForSeconds(0.6f);
			gr.monstersAI[monIndex].GetTrapped(0.99f, heroPro.heroSkillParamList[16]);
			yield return new WaitForSeconds(heroPro.attackIntval);
			UpdateState();
		} else {
			UpdateState();
		}
	}
}
