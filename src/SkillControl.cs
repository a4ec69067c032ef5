using UnityEngine;

/// <summary>
/// Makes the props the player drags out (grenade, mine, the sell tool) and saves the placed mines
/// with the battle under "_Mines".
/// </summary>
public class SkillControl : MonoBehaviour {
	public GameRef gr;
	// Props are made out of sight and moved under the finger by TouchBuild.
	private Vector3 originalPos = new Vector3(-10, 6, 0);
	
	public WeaponAI SpawnWeapon(int id) {
		GameObject go = (GameObject)Instantiate(gr.weaponPrfb[id], originalPos, Quaternion.identity);
		WeaponAI wa = go.GetComponent<WeaponAI>();
		wa.wp.Init(id);
		AddSprite(wa.ps, gr.weaponSpriteManager);
		wa.ps.Hide(false);
		wa.ps.SetColor(Color.white);
		wa.ps.PlayAnim(0);
		if(wa.mineC)
			wa.mineC.enabled = false;
		return wa;
	}
	
	public RemoveAI SpawnRemove() {
		GameObject go = (GameObject)Instantiate(gr.removePrfb, originalPos, Quaternion.identity);
		RemoveAI ra = go.GetComponent<RemoveAI>();
		AddSprite(ra.ps, gr.weaponSpriteManager);
		ra.ps.Hide(false);
		return ra;
	}
	
	/// <summary>
	/// Puts ps in sm's batch, drawn by the main camera, as MonsterAI.AddSpriteManager does for monsters.
	/// </summary>
	public static void AddSprite(PackedSprite ps, SpriteManager sm) {
		ps.managed = true;
		ps.manager = sm;
		ps.renderCamera = Camera.main;
		sm.AddSprite(ps);
	}
	
	string MinesKey() {
		return DataDictionary.gameKey + "_" + GameControl.GetStringKeyByMode() + "_Mines";
	}
	
	/// <summary>
	/// A spot holds a mine while its collider is off. Saved as the spots' posIDs, e.g. "3|7|".
	/// </summary>
	public void SaveMineBuild() {
		string data = string.Empty;
		foreach(MineRef mine in gr.currentBuildMap.GetComponentsInChildren<MineRef>()) {
			if(!mine.collider.enabled) {
				data += mine.posID + "|";
			}
		}
		PlayerPrefs.SetString(MinesKey(), data);
	}
	
	public void LoadMineBuild() {
		if(!PlayerPrefs.HasKey(MinesKey())) return;
		string[] ids = PlayerPrefs.GetString(MinesKey()).Split('|');
		foreach(MineRef mine in gr.currentBuildMap.GetComponentsInChildren<MineRef>()) {
			// Length-1 skips the empty string after the trailing "|".
			for(int i = 0; i < ids.Length - 1; i++) {
				if(int.Parse(ids[i]) == mine.posID) {
					mine.ResumeMineBuild();
					break;
				}
			}
		}
	}
}
