using UnityEngine;

/// <summary>
/// A mine build spot; its collider stays enabled while the spot is free and is switched off once a
/// mine is placed.
/// </summary>
public class MineRef : MonoBehaviour {

    /// <summary>
    /// Looks up the GameRef object by name only when the static reference is still null.
    /// </summary>
    public GameRef gr {
        get {
            if (GameRef.gr == null) {
                GameRef.gr = GameObject.Find("GameRef").GetComponent<GameRef>();
            }
            return GameRef.gr;
        } set {
            GameRef.gr = value;
        }
    }

    public PackedSprite subPS;
    public int posID;
	// Use this for initialization
	void Awake () {
        subPS.manager = gr.buildManager;
        subPS.manager.AddSprite(subPS);
	}
	public void ShowWhereCanPlace(){
        if (collider.enabled && subPS != null) {
            subPS.Hide(false);
            // Free spots are shown at half opacity; placed spots are left unchanged because their
            // collider is off.
            subPS.SetColor(new Color(1, 1, 1, 0.5f));
        }
    }



    public void PlaceMine() {
        print("PlacedMine2");
        subPS.Hide(false);
        subPS.SetColor(Color.white);
        subPS.PlayAnim(0);
        collider.enabled = false;
    }

    public void HideMinePlace() {
        if (subPS && collider.enabled) {
            subPS.Hide(true);
            
       }
    }

    public void ResumeMineBuild() {
        WeaponAI tempMineAI = gr.skillCtr.SpawnWeapon(2);
        tempMineAI.thisT.position = transform.position;
        tempMineAI.builtOnRef = this;
        // The spawned weapon sprite is hidden, so the spot's own sprite shows the placed mine.
        tempMineAI.ps.Hide(true);
        subPS.hideAtStart = false;

        subPS.Hide(false);
        PlaceMine();
        float scaleNum = gr.warTDNode.GetScaleByHeroZ(tempMineAI.thisT.position.z);
        tempMineAI.thisT.localScale = new Vector3(scaleNum, scaleNum, scaleNum);
        // Scales the trigger with depth and attack range, for example a scale of 1 and attackDis 2
        // gives a width of 16.8.
        tempMineAI.CollisionT.localPosition -= new Vector3(0, 0, scaleNum * 0.1f*tempMineAI.wp.attackDis);
        scaleNum *= tempMineAI.wp.attackDis * 8.4f;
        tempMineAI.CollisionT.localScale = new Vector3(scaleNum, 0.05f, scaleNum);
        tempMineAI.mineC.enabled = true;
        tempMineAI.built = true;
        
    }
}
