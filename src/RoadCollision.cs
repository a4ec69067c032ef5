using UnityEngine;

/// <summary>
/// A range trigger (a hero's attack range, a mine's blast area): passes the monsters that enter
/// and leave it on to its owner as MonsterEnter/MonsterExit.
/// </summary>
public class RoadCollision : MonoBehaviour {
	public Transform thisT;
	public GameObject owner;
	
	void Awake() {
		if(thisT == null)
			thisT = transform;
		if(owner == null && thisT.parent != null)
			owner = thisT.parent.gameObject;
	}
	
	void OnTriggerEnter(Collider other) {
		if(owner && other.GetComponent<MonsterAI>() != null)
			owner.SendMessage("MonsterEnter", other, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider other) {
		if(owner && other.GetComponent<MonsterAI>() != null)
			owner.SendMessage("MonsterExit", other, SendMessageOptions.DontRequireReceiver);
	}
}
