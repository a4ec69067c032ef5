using UnityEngine;
using System.Collections;

/// <summary>
/// The sell tool dragged onto a built hero. Once TouchBuild confirms the sale (confirmRemove) it
/// stays on the hero while its animation plays, then goes away; dropped anywhere else it is
/// cancelled.
/// </summary>
public class RemoveAI : MonoBehaviour {
	public const float cRemoveDura = 1f;
	
	public Transform thisT;
	public PackedSprite ps;
	
	[HideInInspector] public bool confirmRemove;
	bool removing;
	
	void Awake() {
		if(thisT == null)
			thisT = transform;
	}
	
	void Update() {
		if(confirmRemove && !removing) {
			removing = true;
			StartCoroutine(RemoveLater());
		}
	}
	
	IEnumerator RemoveLater() {
		// TouchBuild.Removing sends RemoveHero to the spot after the same wait.
		yield return new WaitForSeconds(cRemoveDura);
		yield return 0;
		Destroy(gameObject);
	}
	
	public void CancelTarget() {
		if(!confirmRemove)
			Destroy(gameObject);
		TouchBuild.rTarget = null;
	}
}
