using UnityEngine;

/// <summary>
/// A hero build spot, beside its TouchBuild (thisTB): shows its marker while a hero is being
/// placed and rebuilds a saved hero on resume.
/// </summary>
public class BuildRef : MonoBehaviour {
	public GameRef gr {
		get {
			if (GameRef.gr == null) {
				GameRef.gr = GameObject.Find("GameRef").GetComponent<GameRef>();
			}
			return GameRef.gr;
		}
	}
	
	public TouchBuild thisTB;
	public PackedSprite buildPS;
	
	void Awake() {
		if(thisTB == null)
			thisTB = GetComponent<TouchBuild>();
		if(buildPS) {
			buildPS.manager = gr.buildManager;
			buildPS.manager.AddSprite(buildPS);
			buildPS.Hide(true);
		}
	}
	
	// Broadcast over the build map while a hero is picked: only free spots light up.
	public void DisplayBuidAnim() {
		if(buildPS && thisTB.heroStandOn == null) {
			buildPS.Hide(false);
			buildPS.PlayAnim(0);
		}
	}
	
	public void HideBuiltPoint() {
		if(buildPS)
			buildPS.Hide(true);
	}
	
	/// <summary>
	/// Sets hero id on this spot as TouchBuild.ConfirmBuildHero does, without paying for it.
	/// </summary>
	public void ResumeHeroBuild(int id) {
		HeroAI hero = gr.heroCtr.SpawnHero(id);
		hero.thisT.position = transform.position;
		float scale = gr.warTDNode.GetScaleByHeroZ(hero.thisT.position.z);
		hero.thisT.localScale = new Vector3(scale, scale, scale);
		hero.road.thisT.localPosition -= new Vector3(0f, 0f, scale * WarTDNode.cHeroRangeOffsetZRate * hero.heroPro.attackDis);
		scale *= hero.heroPro.attackDis * WarTDNode.cRangeByRate;
		hero.road.thisT.localScale = new Vector3(scale, scale, 0.05f);
		hero.built = true;
		hero.shadowSprite.Hide(false);
		hero.shadowT.parent = null;
		gr.heroCtr.heros.Add(hero);
		gameObject.layer = 28;
		gameObject.name = hero.name;
		thisTB.SetHeroBuiltOn(hero);
		if(hero.heroPro.heroID == 11) {
			hero.SendMessage("StartPlayAnim", SendMessageOptions.DontRequireReceiver);
		}
		// The attack aura of hero 5 reaches the spots within 2 units, whichever was rebuilt first.
		foreach(Collider c in Physics.OverlapSphere(hero.thisT.position, 2f, 1 << 28)) {
			if(hero.heroPro.heroID == 5) {
				c.SendMessage("HeroAddAtk", SendMessageOptions.DontRequireReceiver);
			} else if(c.name.Substring(0, 5) == "Hero5") {
				hero.HeroAddAtk(0.5f);
				break;
			}
		}
	}
}
