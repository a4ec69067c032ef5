/*
 * Represents one mine placement spot. On Awake it registers its sprite with the shared build
 * manager. While its collider is enabled the spot is free and can show a half-transparent marker.
 * PlaceMine shows the full-color sprite and disables the collider, which stops both the marker and
 * hiding. ResumeMineBuild recreates a saved mine on this spot and sizes its collision area by
 * depth and attack distance.
 */
using UnityEngine;

public class MineRef : MonoBehaviour {

    public GameRef gr {
        get {
            // Looks up the object named "GameRef" only while the static is null, then caches it
            // for every caller.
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
            subPS.SetColor(new Color(1, 1, 1, 0.5f));
        }
    }



    public void PlaceMine() {
        print("PlacedMine2");
        subPS.Hide(false);
        subPS.SetColor(Color.white);
        subPS.PlayAnim(0);
        // Disabling the collider marks the spot as taken, which turns ShowWhereCanPlace and
        // HideMinePlace into no-ops.
        collider.enabled = false;
    }

    public void HideMinePlace() {
        if (subPS && collider.enabled) {
            subPS.Hide(true);
            
       }
    }

    public void ResumeMineBuild() {
        WeaponAI mine = gr.skillCtr.SpawnWeapon(2);
        mine.thisT.position = transform.position;
        mine.builtOnRef = this;
        mine.ps.Hide(true);
        subPS.hideAtStart = false;

        subPS.Hide(false);
        PlaceMine();
        // Scale depends on depth, e.g. 0.8 shrinks the mine and its range together; the collision
        // area is then pushed back and widened by attackDis times that scale, with a flat 0.05
        // height.
        float scaleNum = gr.warTDNode.GetScaleByHeroZ(mine.thisT.position.z);
        mine.thisT.localScale = new Vector3(scaleNum, scaleNum, scaleNum);
        mine.CollisionT.localPosition -= new Vector3(0, 0, scaleNum * WarTDNode.cHeroRangeOffsetZRate*mine.wp.attackDis);
        scaleNum *= mine.wp.attackDis * WarTDNode.cRangeByRate;
        mine.CollisionT.localScale = new Vector3(scaleNum, 0.05f, scaleNum);
        mine.mineC.enabled = true;
        mine.built = true;
        
    }
}
