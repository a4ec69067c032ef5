/*
 * Gives a hero a line-shaped splash. Each attack interval it hurts the target directly and enables
 * a shared BombCollision box at the target for cAOEDura seconds. Afterward the box is disabled and
 * its collected monsters are cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroLineAOEAI: HeroAI {
	public BombCollision bomb;
	/// <summary>
	/// The box is 4 units long on its local z axis, which LookAt points at the hero. The blast
	/// therefore stretches 2 units each way along the line between target and hero.
	/// </summary>
	private Vector3 bombRange = new Vector3(0.5f, 0.05f, 4f);
	private float cAOEDura = 0.3f;
	
	public override IEnumerator Attack(Collider monster){
		tarMonster = monster;
		while(tarMonster) {
			int monIndex = int.Parse(tarMonster.name);
			if(gr.monstersAI[monIndex] 
				&&gr.monstersAI[monIndex].thisTransform) {
				AttackTowards(gr.monstersAI[monIndex].thisTransform);
				gr.monstersAI[monIndex].GetHurt(this);
				StartCoroutine(BombAOE(monIndex));
			}
			yield return new WaitForSeconds(heroPro.attackIntval);
			if(!tarMonster) {
				UpdateState();
				yield break;
			}
		}
	}
	
	public IEnumerator BombAOE(int monIndex) {
		bomb.thisT.position = gr.monstersAI[monIndex].thisTransform.position;
		bomb.thisT.LookAt(thisT);
		bomb.thisC.enabled = true;
		(bomb.thisC as BoxCollider).size = bombRange;
		
		bomb.cAOERate = 1f;
		
		yield return new WaitForSeconds(cAOEDura);
		
		bomb.thisT.localPosition = Vector3.zero;
		bomb.thisC.enabled = false;
		bomb.monsters.Clear();
	}
}
