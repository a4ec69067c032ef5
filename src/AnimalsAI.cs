using UnityEngine;

/// <summary>
/// The companion sprite that travels with monsters 2 and 4; when its monster falls it goes into
/// (ToEnter) or comes out of (ToExit) the station.
/// </summary>
public class AnimalsAI : MonoBehaviour {
	public PackedSprite ps;
	
	public void AddSpriteManager(SpriteManager sm) {
		SkillControl.AddSprite(ps, sm);
	}
	
	public void ToEnter() {
		ps.Hide(false);
		ps.PlayAnim(1);
	}
	
	public void ToExit() {
		ps.Hide(false);
		ps.PlayAnim(2);
	}
}
