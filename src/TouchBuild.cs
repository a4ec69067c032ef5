/*
 * Drives touch-based building in a level. Hero buttons, weapon buttons, a remove button, the
 * background and each map build point all carry this component, told apart by btnType. A press on
 * a button records the finger, the button and an id in static fields shared by every instance. The
 * item is then either dragged onto the background (buildType 0) or, after a tap on the button,
 * placed by touching the background (buildType 1); moves spawn a preview and raycast for a valid
 * spot, and the release on the background confirms or cancels it. Build points keep their own
 * heroStandOn and receive SendMessage calls for boosts, stuns and removal, while purchase
 * callbacks top up prop counts in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class TouchBuild : MonoBehaviour
{
    /// <summary>
    /// Role of the object carrying this component; every touch handler switches on it, and BuildPos
    /// takes no touch action, only the messages sent to build points.
    /// </summary>
    public enum BtnType
    {
        Hero,
        Weapon,
        Bg,
        Remove,
        BuildPos
    }

    public GameRef gr;

    /// <summary>
    /// Id of what the button stands for, as the handlers read it: 1 to 12 picks a hero, 31 and 32
    /// the two placeable weapons, 33 the bombing, -1 removal; weapon ids minus 30 give the prop
    /// number.
    /// </summary>
    public int BtnStandForID;

    public TouchBuild.BtnType btnType;

    /// <summary>
    /// This object's GUIQuadObj, cached in Start and compared with touchObj to tell whether a
    /// release lands on the button that started the selection.
    /// </summary>
    private GUIQuadObj obj;

    /// <summary>
    /// Static selection state shared by all instances: the button that began the current selection,
    /// or null.
    /// </summary>
    public static GUIQuadObj touchObj = null;

    /// <summary>
    /// Id of the selected item, copied from BtnStandForID; 0 means nothing is selected.
    /// </summary>
    public static int buildId = 0;

    /// <summary>
    /// 0 while idle or dragging from a button, 1 after a tap on a button selected an item to be
    /// placed by touching the background, and 2 only briefly while a dragged hero is confirmed.
    /// </summary>
    public static int buildType = 0;

    /// <summary>
    /// Per instance: set to 1 on the background object that spawned a preview in tap mode, so only
    /// that instance moves and confirms it.
    /// </summary>
    private int buildState = 0;

    /// <summary>
    /// Hero preview being placed; hitT is the free build point under the finger from the last
    /// raycast, or null.
    /// </summary>
    public static HeroAI target;

    public static Transform hitT;

    /// <summary>
    /// Weapon preview and, for id 32, the spot under it found by the layer 26 raycast (mask
    /// 67108864).
    /// </summary>
    public static WeaponAI wTarget;

    public static Transform wHitT;

    /// <summary>
    /// Removal marker and the occupied build point under it.
    /// </summary>
    public static RemoveAI rTarget;

    public static Transform rHitT;

    /// <summary>
    /// On a build point, the hero built there; set by SetHeroBuiltOn and cleared by RemoveHero.
    /// ConfirmBuildHero refuses a point whose heroStandOn is set.
    /// </summary>
    public HeroAI heroStandOn;

    /// <summary>
    /// Finger id of the touch that started the current press, or -1 when none; the button and
    /// background release handlers reset it.
    /// </summary>
    public static int touchId = -1;

    /// <summary>
    /// Mirrors the remove button's highlighted state and is written only through EnableRemove.
    /// </summary>
    public static bool readyToRemove = false;

    /// <summary>
    /// True while build points show their placement animation; cleared together with a
    /// HideBuiltPoint broadcast.
    /// </summary>
    public static bool showHeroPlace = false;

    /// <summary>
    /// True while mine spots are shown through ShowWhereCanPlace; a later press outside tap mode or
    /// a background release that finds it set hides them.
    /// </summary>
    public static bool showMinePlace = false;

    /// <summary>
    /// Callback names handed to the billing call, indexed by the prop index given to BuyStoreProp;
    /// the weapon buttons use indexes 2, 3 and 4.
    /// </summary>
    private string[] propCompleteMethodName = new string[]
	{
		"BuyProp1Complete",
		"BuyProp1Complete",
		"BuyProp2Complete",
		"BuyProp3Complete",
		"BuyProp4Complete",
		"BuyProp5Complete",
		"BuyProp6Complete",
		"BuyProp7Complete",
		"BuyProp8Complete"
	};

    /// <summary>
    /// Resets the bombing cooldown flag, caches the GUI quad, makes the HeroBtn_Bg collider a
    /// trigger and clears the shared selection through Init. Because Init writes static fields,
    /// each instance that starts also resets the selection.
    /// </summary>
    private void Start()
    {
        BombingManager.cd = false;
        this.obj = (base.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj);
        if (base.name == "HeroBtn_Bg")
        {
            base.collider.isTrigger = true;
        }
        this.Init();
    }

    /// <summary>
    /// Press handler: starts a selection on a button, or, in tap mode, spawns the selected preview
    /// where the background is touched. Like the move and release handlers it does nothing while
    /// MainMenu.isRun is false or gameStatus is 2 or 3.
    /// </summary>
    private void onGUIDown(Touch iTouch)
    {
        if (!MainMenu.isRun || GameControl.gameStatus == 3 || GameControl.gameStatus == 2)
        {
            return;
        }
        // A press outside tap mode hides shown mine spots and discards an unplaced weapon; in tap
        // mode they stay, so the next background touch can still place the mine.
        if (TouchBuild.showMinePlace && TouchBuild.buildType != 1)
        {
            TouchBuild.showMinePlace = false;
            this.gr.currentBuildMap.BroadcastMessage("HideMinePlace");
            if (TouchBuild.wTarget)
            {
                TouchBuild.CancelBuild();
            }
        }
        switch (this.btnType)
        {
            case TouchBuild.BtnType.Hero:
                // ResetBtnStatus runs CancelBuild, which sets touchId to -1 and buildType to 0, so
                // the press starts from a cleared selection and other buttons lose their
                // highlight.
                this.ResetBtnStatus();
                TouchBuild.showMinePlace = false;
                // Records the pressing finger, this button and its id, and dims every other hero
                // button to alpha 0.3 through SetBtnsTintAlpha.
                if (TouchBuild.touchId == -1 && TouchBuild.buildType == 0 && this.BtnStandForID > 0)
                {
                    TouchBuild.touchId = iTouch.fingerId;
                    TouchBuild.touchObj = this.obj;
                    TouchBuild.buildId = this.BtnStandForID;
                    this.SetBtnsTintAlpha(false, TouchBuild.buildId);
                    print("it's new build ~ buildId : " + TouchBuild.buildId);
                }
                else if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.touchObj != this.obj && this.BtnStandForID > 0)
                {
                    TouchBuild.buildType = 0;
                    this.buildState = 0;
                    TouchBuild.touchId = iTouch.fingerId;
                    TouchBuild.touchObj = this.obj;
                    TouchBuild.buildId = this.BtnStandForID;
                }
                // Shows the build-point animation once; showHeroPlace keeps repeated presses from
                // broadcasting it again.
                if (!TouchBuild.showHeroPlace)
                {
                    this.gr.currentBuildMap.BroadcastMessage("DisplayBuidAnim");
                    TouchBuild.showHeroPlace = true;
                }
                break;
            case TouchBuild.BtnType.Weapon:
                this.ResetBtnStatus();
                // Prop counts are stored under gameKey + "_Prop" + (id - 30), so ids 31, 32 and 33
                // read props 1, 2 and 3. With none left, a store purchase starts instead of a
                // selection.
                if (PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + (this.BtnStandForID - 30)) <= 0)
                {
                    // Purchase indexes map back to the same prop: index 4 calls BuyProp4Complete,
                    // which credits prop 3 (id 33); index 2 credits prop 2 (id 32); index 3
                    // credits prop 1 (id 31).
                    if (this.BtnStandForID == 33)
                    {
                        BuyStoreProp(4);
                    }
                    else if (this.BtnStandForID == 32)
                    {
                        BuyStoreProp(2);
                    }
                    else if (this.BtnStandForID == 31)
                    {
                        BuyStoreProp(3);
                    }
                }
                else
                {
                    // Id 33 starts the bombing coroutine at once unless BombingManager.cd is set;
                    // id 32 shows the mine spots before any drag begins.
                    if (this.BtnStandForID == 33 && !BombingManager.cd)
                    {
                        base.StartCoroutine(this.gr.bm.StartBombing());
                    }
                    else if (this.BtnStandForID == 32 && !TouchBuild.showMinePlace)
                    {
                        this.gr.currentBuildMap.BroadcastMessage("ShowWhereCanPlace");
                        TouchBuild.showMinePlace = true;
                    }
                    // Same selection as for heroes, but the weapon button is switched to its
                    // active image through EnableWeapon.
                    if (TouchBuild.touchId == -1 && TouchBuild.buildType == 0 && this.BtnStandForID > 0)
                    {
                        TouchBuild.touchId = iTouch.fingerId;
                        TouchBuild.touchObj = this.obj;
                        TouchBuild.buildId = this.BtnStandForID;
                        this.EnableWeapon(true, TouchBuild.buildId);
                        print("it's new build ~ buildId : " + TouchBuild.buildId);
                    }
                    else if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.touchObj != this.obj && this.BtnStandForID > 0)
                    {
                        this.EnableWeapon(false, TouchBuild.buildId);
                        TouchBuild.buildType = 0;
                        this.buildState = 0;
                        TouchBuild.touchId = iTouch.fingerId;
                        TouchBuild.touchObj = this.obj;
                        TouchBuild.buildId = this.BtnStandForID;
                    }
                }
                break;
            case TouchBuild.BtnType.Bg:
                // Tap mode: a background press with an item already selected spawns its preview
                // under the finger and marks this background instance with buildState 1. Each
                // branch matches one id range: hero 1 to 12, weapon 31 or 32, removal -1.
                if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.buildId <= 12 && TouchBuild.buildId > 0)
                {
                    print("build-1 state .." + TouchBuild.buildId);
                    TouchBuild.touchId = iTouch.fingerId;
                    this.buildState = 1;
                    TouchBuild.target = this.gr.heroCtr.SpawnHero(TouchBuild.buildId);
                    this.TouchHeroMoving(iTouch);
                }
                else if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.buildId == 31)
                {
                    print("build-1 state .." + TouchBuild.buildId);
                    TouchBuild.touchId = iTouch.fingerId;
                    this.buildState = 1;
                    // SpawnWeapon takes 1 for id 31 and 2 for id 32, as in the move handler.
                    TouchBuild.wTarget = this.gr.skillCtr.SpawnWeapon(1);
                    this.TouchWeaponMoving(iTouch);
                }
                else if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.buildId == 32)
                {
                    print("build-1 state .." + TouchBuild.buildId);
                    TouchBuild.touchId = iTouch.fingerId;
                    this.buildState = 1;
                    TouchBuild.wTarget = this.gr.skillCtr.SpawnWeapon(2);
                    this.TouchWeaponMoving(iTouch);
                }
                else if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.buildId == -1)
                {
                    print("build-1 state .." + TouchBuild.buildId);
                    TouchBuild.touchId = iTouch.fingerId;
                    this.buildState = 1;
                    TouchBuild.rTarget = this.gr.skillCtr.SpawnRemove();
                    this.TouchRemoveMoving(iTouch);
                }
                break;
            case TouchBuild.BtnType.Remove:
                this.ResetBtnStatus();
                if (TouchBuild.touchId == -1 && TouchBuild.buildType == 0 && this.BtnStandForID == -1)
                {
                    TouchBuild.touchId = iTouch.fingerId;
                    TouchBuild.touchObj = this.obj;
                    TouchBuild.buildId = this.BtnStandForID;
                    this.EnableRemove(true);
                    print("it's new build ~ buildId : " + TouchBuild.buildId);
                }
                else if (TouchBuild.touchId == -1 && TouchBuild.buildType == 1 && TouchBuild.touchObj != this.obj && this.BtnStandForID == -1)
                {
                    TouchBuild.buildType = 0;
                    this.buildState = 0;
                    TouchBuild.touchId = iTouch.fingerId;
                    TouchBuild.touchObj = this.obj;
                    TouchBuild.buildId = this.BtnStandForID;
                }
                break;
            case TouchBuild.BtnType.BuildPos:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Move handler; only the background acts. In drag mode the first reported move spawns the
    /// preview and later moves position it; in tap mode it moves the preview spawned by onGUIDown.
    /// </summary>
    private void onGUIMoved(Touch iTouch)
    {
        if (!MainMenu.isRun || GameControl.gameStatus == 3 || GameControl.gameStatus == 2)
        {
            return;
        }
        switch (this.btnType)
        {
            case TouchBuild.BtnType.Hero:
                break;
            case TouchBuild.BtnType.Weapon:
                break;
            case TouchBuild.BtnType.Bg:
                // A tracked touch counts when it is finger 0 or the only touch on screen.
                if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1))
                {
                    if (TouchBuild.buildType == 0)
                    {
                        // For a hero the first move only spawns, so the preview is positioned from
                        // the second move on; the removal marker is spawned and moved in the same
                        // call.
                        if (!TouchBuild.target && TouchBuild.buildId <= 12 && TouchBuild.buildId > 0)
                        {
                            TouchBuild.target = this.gr.heroCtr.SpawnHero(TouchBuild.buildId);
                        }
                        else if (TouchBuild.buildId <= 12 && TouchBuild.buildId > 0)
                        {
                            this.TouchHeroMoving(iTouch);
                        }
                        else if (!TouchBuild.wTarget && TouchBuild.buildId == 31)
                        {
                            TouchBuild.wTarget = this.gr.skillCtr.SpawnWeapon(1);
                        }
                        else if (!TouchBuild.wTarget && TouchBuild.buildId == 32)
                        {
                            TouchBuild.wTarget = this.gr.skillCtr.SpawnWeapon(2);
                            this.gr.currentBuildMap.BroadcastMessage("ShowWhereCanPlace");
                            TouchBuild.showMinePlace = true;
                        }
                        else if (TouchBuild.buildId > 30)
                        {
                            // For 31 and 32 this is reached once wTarget exists, since the
                            // branches above spawn it first. Id 33 spawns nothing, so
                            // TouchWeaponMoving stops at its null check.
                            this.TouchWeaponMoving(iTouch);
                        }
                        else if (TouchBuild.buildId == -1)
                        {
                            if (!TouchBuild.rTarget)
                            {
                                TouchBuild.rTarget = this.gr.skillCtr.SpawnRemove();
                            }
                            this.TouchRemoveMoving(iTouch);
                        }
                        // Drag mode ends here; the block below handles only buildType 1.
                        return;
                    }
                }
                // Only the background instance that spawned the preview (buildState 1) moves it.
                if (TouchBuild.buildType == 1 && this.buildState == 1)
                {
                    print("I'm build-1 moving and wait to build...");
                    if (TouchBuild.target && TouchBuild.buildId <= 12)
                    {
                        this.TouchHeroMoving(iTouch);
                    }
                    else if (TouchBuild.wTarget && TouchBuild.buildId > 30)
                    {
                        print("weapon moving");
                        this.TouchWeaponMoving(iTouch);
                    }
                    else if (TouchBuild.rTarget && TouchBuild.buildId == -1)
                    {
                        this.TouchRemoveMoving(iTouch);
                    }
                }
                break;
            case TouchBuild.BtnType.Remove:
                break;
            case TouchBuild.BtnType.BuildPos:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves the hero preview under the finger and tints it by whether a free build point lies
    /// below. A touch count other than 1 cancels the whole build and hides the build points;
    /// CancelBuild nulls target, so the method then returns.
    /// </summary>
    private void TouchHeroMoving(Touch iTouch)
    {
        if (Input.touchCount != 1)
        {
            TouchBuild.CancelBuild();
            this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
            TouchBuild.showHeroPlace = false;
        }
        if (!TouchBuild.target)
        {
            return;
        }
        // The screen point is turned into world space with the game camera, and the preview is
        // pinned at height 6, keeping only x and z.
        Vector3 worldPos = this.gr.mainCam.ScreenToWorldPoint(new Vector3(iTouch.position.x, iTouch.position.y, 0f));
        TouchBuild.target.thisT.position = new Vector3(worldPos.x, 6f, worldPos.z);
        // Size follows depth: GetScaleByHeroZ gives the scale for the preview's z, the same call
        // used when the hero is finally built.
        float scale = this.gr.warTDNode.GetScaleByHeroZ(TouchBuild.target.thisT.position.z);
        TouchBuild.target.thisT.localScale = new Vector3(scale, scale, scale);
        Ray ray = Camera.main.ScreenPointToRay(iTouch.position);
        RaycastHit raycastHit;
        // Mask 536870912 selects layer 29, the layer RemoveHero gives a freed build point, so only
        // free points within 15 units are hit. hitT is what onGUIUp later confirms on, and the red
        // tint marks an invalid spot.
        if (TouchBuild.target && Physics.Raycast(ray, out raycastHit, 15f, 536870912))
        {
            TouchBuild.hitT = raycastHit.transform;
            this.SetSpriteColor(TouchBuild.target.heroSprite, Color.white);
        }
        else
        {
            TouchBuild.hitT = null;
            this.SetSpriteColor(TouchBuild.target.heroSprite, Color.red);
        }
    }

    /// <summary>
    /// Same tracking for weapons, with the touch point shifted 40 pixels up the screen before
    /// conversion. Only id 32 is checked against placeable spots (mask 67108864, layer 26); id 31
    /// needs no spot and keeps its tint.
    /// </summary>
    private void TouchWeaponMoving(Touch iTouch)
    {
        if (Input.touchCount != 1)
        {
            TouchBuild.CancelBuild();
            this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
        }
        if (!TouchBuild.wTarget)
        {
            return;
        }
        Vector3 worldPos = this.gr.mainCam.ScreenToWorldPoint(new Vector3(iTouch.position.x, iTouch.position.y + 40f, 0f));
        TouchBuild.wTarget.thisT.position = new Vector3(worldPos.x, 6f, worldPos.z);
        float scale = this.gr.warTDNode.GetScaleByHeroZ(TouchBuild.wTarget.thisT.position.z);
        TouchBuild.wTarget.thisT.localScale = new Vector3(scale, scale, scale);
        if (TouchBuild.buildId == 32)
        {
            Ray ray = Camera.main.ScreenPointToRay(iTouch.position);
            RaycastHit raycastHit;
            if (TouchBuild.wTarget && Physics.Raycast(ray, out raycastHit, 15f, 67108864))
            {
                TouchBuild.wHitT = raycastHit.transform;
                this.SetSpriteColor(TouchBuild.wTarget.ps, Color.white);
            }
            else
            {
                TouchBuild.wHitT = null;
                this.SetSpriteColor(TouchBuild.wTarget.ps, Color.red);
            }
        }
    }

    /// <summary>
    /// Tracks the removal marker. Mask 268435456 selects layer 28, which ConfirmBuildHero gives an
    /// occupied build point, so rHitT is set only over a built hero.
    /// </summary>
    private void TouchRemoveMoving(Touch iTouch)
    {
        if (Input.touchCount != 1)
        {
            TouchBuild.CancelBuild();
        }
        if (!TouchBuild.rTarget)
        {
            return;
        }
        Vector3 worldPos = this.gr.mainCam.ScreenToWorldPoint(new Vector3(iTouch.position.x, iTouch.position.y, 0f));
        TouchBuild.rTarget.thisT.position = new Vector3(worldPos.x, 6f, worldPos.z);
        float scale = this.gr.warTDNode.GetScaleByHeroZ(TouchBuild.rTarget.thisT.position.z);
        TouchBuild.rTarget.thisT.localScale = new Vector3(scale, scale, scale);
        Ray ray = Camera.main.ScreenPointToRay(iTouch.position);
        RaycastHit raycastHit;
        if (TouchBuild.rTarget && Physics.Raycast(ray, out raycastHit, 15f, 268435456))
        {
            TouchBuild.rHitT = raycastHit.transform;
            this.SetSpriteColor(TouchBuild.rTarget.ps, Color.white);
        }
        else
        {
            TouchBuild.rHitT = null;
            this.SetSpriteColor(TouchBuild.rTarget.ps, Color.red);
        }
    }

    /// <summary>
    /// Release handler. On a button, a release by the tracked finger on the same button with
    /// nothing spawned switches to tap mode (buildType 1); otherwise Init clears the selection. On
    /// the background it confirms or cancels what was dragged or placed, then hides any placement
    /// overlays.
    /// </summary>
    private void onGUIUp(Touch iTouch)
    {
        if (!MainMenu.isRun || GameControl.gameStatus == 3 || GameControl.gameStatus == 2)
        {
            return;
        }
        switch (this.btnType)
        {
            case TouchBuild.BtnType.Hero:
                // target is still null only if the finger never dragged a preview onto the
                // background, which is how a tap is told from a drag.
                if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.touchObj == this.obj && !TouchBuild.target)
                {
                    TouchBuild.buildType = 1;
                    this.SetBtnsTintAlpha(false, TouchBuild.buildId);
                    print("it's build-1 init");
                }
                else if (TouchBuild.target)
                {
                    // A dragged-out hero is handled by the background release, so here the hero
                    // buttons are only restored to full opacity.
                    this.SetBtnsTintAlpha(true, 0);
                }
                // Tap mode keeps the selection alive for the next background press; anything else
                // clears it.
                if (TouchBuild.buildType != 1)
                {
                    this.Init();
                }
                TouchBuild.touchId = -1;
                break;
            case TouchBuild.BtnType.Weapon:
                if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1))
                {
                    if (TouchBuild.touchObj == this.obj && !TouchBuild.wTarget)
                    {
                        TouchBuild.buildType = 1;
                        this.EnableWeapon(true, TouchBuild.buildId);
                        print("it's build-1 init");
                    }
                }
                if (TouchBuild.target)
                {
                    this.SetBtnsTintAlpha(true, 0);
                }
                if (TouchBuild.buildType != 1)
                {
                    this.Init();
                }
                TouchBuild.touchId = -1;
                break;
            case TouchBuild.BtnType.Bg:
                // Restores button visuals for the selected category first: the remove button, the
                // hero buttons or the weapon button.
                if (TouchBuild.buildId == -1)
                {
                    this.EnableRemove(false);
                }
                else if (TouchBuild.buildId > 0 && TouchBuild.buildId <= 12)
                {
                    this.SetBtnsTintAlpha(true, TouchBuild.buildId);
                }
                else if (TouchBuild.buildId > 30)
                {
                    this.EnableWeapon(false, TouchBuild.buildId);
                }
                // Drag release of a hero. buildType is 2 only inside this block, and whether the
                // hero is confirmed or cancelled it ends at 0, so Init runs below.
                if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 0 && TouchBuild.target)
                {
                    TouchBuild.buildType = 2;
                    print("I'm build-2 building! ~ buildId : " + TouchBuild.buildId);
                    // Builds only if the last move found a free point; otherwise the preview is
                    // destroyed and the points are hidden.
                    if (TouchBuild.hitT)
                    {
                        this.ConfirmBuildHero();
                    }
                    else
                    {
                        TouchBuild.CancelBuild();
                        this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
                        TouchBuild.showHeroPlace = false;
                    }
                    TouchBuild.buildType = 0;
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 1 && this.buildState == 1 && TouchBuild.target)
                {
                    // Tap-mode release of a hero on the background instance that spawned it; same
                    // confirm-or-cancel rule as the drag case.
                    print("I'm build-1 building! ~ buildId : " + TouchBuild.buildId);
                    if (TouchBuild.hitT)
                    {
                        this.ConfirmBuildHero();
                    }
                    else
                    {
                        TouchBuild.CancelBuild();
                        this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
                        TouchBuild.showHeroPlace = false;
                    }
                    TouchBuild.buildType = 0;
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 0 && TouchBuild.buildId == 31 && TouchBuild.wTarget)
                {
                    // Id 31 needs no spot: the release makes the weapon explode where it stands.
                    // Its button image was already reset at the top of this case.
                    TouchBuild.buildId = 0;
                    TouchBuild.wTarget.WeaponExplosion();
                    TouchBuild.wTarget = null;
                    this.EnableWeapon(false, TouchBuild.buildId);
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 1 && this.buildState == 1 && TouchBuild.buildId == 31 && TouchBuild.wTarget)
                {
                    TouchBuild.buildId = 0;
                    TouchBuild.wTarget.WeaponExplosion();
                    TouchBuild.wTarget = null;
                    this.EnableWeapon(false, TouchBuild.buildId);
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 0 && TouchBuild.buildId == 32 && TouchBuild.wTarget)
                {
                    // Drag release of a mine uses the spot from the last move; the spot's MineRef
                    // becomes builtOnRef, which ConfirmBuildMine needs.
                    if (TouchBuild.wHitT)
                    {
                        TouchBuild.wTarget.builtOnRef = TouchBuild.wHitT.gameObject.GetComponent(typeof(MineRef)) as MineRef;
                        this.ConfirmBuildMine();
                    }
                    else
                    {
                        TouchBuild.CancelBuild();
                        this.gr.currentBuildMap.BroadcastMessage("HideMinePlace");
                    }
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 1 && this.buildState == 1 && TouchBuild.buildId == 32 && TouchBuild.wTarget)
                {
                    // In tap mode the spot is raycast again at the release point instead of
                    // reusing wHitT.
                    Ray ray = Camera.main.ScreenPointToRay(iTouch.position);
                    RaycastHit raycastHit;
                    if (Physics.Raycast(ray, out raycastHit, 15f, 67108864))
                    {
                        TouchBuild.wHitT = raycastHit.transform;
                        TouchBuild.wTarget.builtOnRef = TouchBuild.wHitT.gameObject.GetComponent(typeof(MineRef)) as MineRef;
                        this.ConfirmBuildMine();
                    }
                    else
                    {
                        TouchBuild.CancelBuild();
                        this.gr.currentBuildMap.BroadcastMessage("HideMinePlace");
                    }
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 0 && TouchBuild.buildId == -1 && TouchBuild.rTarget)
                {
                    // Removal runs as a coroutine so the marker's animation can play before the
                    // hero is taken off.
                    if (TouchBuild.rHitT)
                    {
                        base.StartCoroutine(this.Removing());
                    }
                    else
                    {
                        TouchBuild.CancelBuild();
                    }
                }
                else if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1) && TouchBuild.buildType == 1 && this.buildState == 1 && TouchBuild.buildId == -1 && TouchBuild.rTarget)
                {
                    if (TouchBuild.rHitT)
                    {
                        base.StartCoroutine(this.Removing());
                    }
                    else
                    {
                        TouchBuild.CancelBuild();
                    }
                }
                // While tap mode is still set, the selection waits for another background press;
                // otherwise the shared selection is cleared.
                if (TouchBuild.buildType != 1)
                {
                    this.Init();
                }
                TouchBuild.touchId = -1;
                // Any leftover hero placement overlay is hidden, and a preview that is still held
                // is destroyed.
                if (TouchBuild.showHeroPlace)
                {
                    TouchBuild.showHeroPlace = false;
                    this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
                    if (TouchBuild.target)
                    {
                        TouchBuild.CancelBuild();
                    }
                }
                // ConfirmBuildMine sets wTarget to null, so this CancelBuild only destroys a mine
                // that was not placed. showMinePlace is reset here because ConfirmBuildMine only
                // broadcasts the hide.
                if (TouchBuild.showMinePlace)
                {
                    TouchBuild.showMinePlace = false;
                    this.gr.currentBuildMap.BroadcastMessage("HideMinePlace");
                    if (TouchBuild.wTarget)
                    {
                        TouchBuild.CancelBuild();
                    }
                }
                break;
            case TouchBuild.BtnType.Remove:
                // Same tap-or-reset rule as the hero and weapon buttons; tap mode also keeps the
                // remove button highlighted.
                if (TouchBuild.touchId != -1 && (TouchBuild.touchId == 0 || Input.touchCount == 1))
                {
                    if (TouchBuild.touchObj == this.obj && !TouchBuild.rTarget)
                    {
                        TouchBuild.buildType = 1;
                        this.EnableRemove(true);
                        print("it's build-1 init");
                    }
                }
                if (TouchBuild.target)
                {
                    this.SetBtnsTintAlpha(true, 0);
                }
                if (TouchBuild.buildType != 1)
                {
                    this.Init();
                }
                TouchBuild.touchId = -1;
                break;
            case TouchBuild.BtnType.BuildPos:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the selection fields and this instance's buildState and hides build points. It leaves
    /// wTarget, rTarget and touchId alone and nulls target without destroying the object;
    /// DontRequireReceiver lets the broadcast pass when no object handles it.
    /// </summary>
    public void Init()
    {
        this.buildState = 0;
        TouchBuild.buildType = 0;
        TouchBuild.touchObj = null;
        TouchBuild.buildId = 0;
        TouchBuild.target = null;
        this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Tints the sprite only if it exists; Unity's null check also skips a destroyed sprite.
    /// </summary>
    private void SetSpriteColor(PackedSprite ps, Color c)
    {
        if (ps)
        {
            ps.SetColor(c);
        }
    }

    /// <summary>
    /// Places the mine and expects wTarget, its builtOnRef and wHitT to be set by onGUIUp. It hides
    /// the drag sprite, tells the spot's MineRef to take the mine, drops it to height 0.1 on the
    /// spot and sizes its collision area from the depth scale and attackDis. The area is shifted
    /// back in z by scale × cHeroRangeOffsetZRate × attackDis and scaled to scale × attackDis ×
    /// cRangeByRate in x and z, with a thickness of 0.05 in y. One mine is then spent, prop 2's
    /// count is refreshed and the mine collider is enabled.
    /// </summary>
    private void ConfirmBuildMine()
    {
        TouchBuild.wTarget.ps.Hide(true);
        TouchBuild.wTarget.builtOnRef.PlaceMine();
        this.gr.currentBuildMap.BroadcastMessage("HideMinePlace");
        TouchBuild.wTarget.thisT.position = new Vector3(TouchBuild.wHitT.position.x, 0.1f, TouchBuild.wHitT.position.z);
        float scale = this.gr.warTDNode.GetScaleByHeroZ(TouchBuild.wTarget.thisT.position.z);
        TouchBuild.wTarget.thisT.localScale = new Vector3(scale, scale, scale);
        print("PlacedMine");
        TouchBuild.wTarget.CollisionT.localPosition -= new Vector3(0f, 0f, scale * WarTDNode.cHeroRangeOffsetZRate * TouchBuild.wTarget.wp.attackDis);
        scale *= TouchBuild.wTarget.wp.attackDis * WarTDNode.cRangeByRate;
        TouchBuild.wTarget.CollisionT.localScale = new Vector3(scale, 0.05f, scale);
        WeaponAI.CostAWeapon(2);
        this.gr.uiGame.UpdatePropCount(2);
        TouchBuild.wTarget.mineC.enabled = true;
        TouchBuild.wTarget.built = true;
        TouchBuild.wTarget = null;
    }

    /// <summary>
    /// Builds the previewed hero on hitT. A point without a BuildRef, or whose TouchBuild already
    /// holds a hero, is refused and nothing changes.
    /// </summary>
    private void ConfirmBuildHero()
    {
        BuildRef buildRef = TouchBuild.hitT.GetComponent<BuildRef>();
        if (buildRef == null || (buildRef.thisTB.heroStandOn != null))
        {
            return;
        }
        TouchBuild.target.thisT.position = TouchBuild.hitT.position;
        this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
        TouchBuild.showHeroPlace = false;
        float scale = this.gr.warTDNode.GetScaleByHeroZ(TouchBuild.target.thisT.position.z);
        TouchBuild.target.thisT.localScale = new Vector3(scale, scale, scale);
        // The range marker is moved back in z and scaled by attackDis. For example, a depth scale
        // of 0.8 and attackDis 3 move it by 2.4 × cHeroRangeOffsetZRate and give an x and y scale
        // of 2.4 × cRangeByRate, with 0.05 in z.
        TouchBuild.target.road.thisT.localPosition -= new Vector3(0f, 0f, scale * WarTDNode.cHeroRangeOffsetZRate * TouchBuild.target.heroPro.attackDis);
        scale *= TouchBuild.target.heroPro.attackDis * WarTDNode.cRangeByRate;
        TouchBuild.target.road.thisT.localScale = new Vector3(scale, scale, 0.05f);
        // Charges the hero's cost, marks it built, shows its shadow and detaches the shadow
        // transform, which RemoveHero reattaches.
        this.gr.gameCtr.ModifyMoney(-TouchBuild.target.heroPro.cost);
        TouchBuild.target.built = true;
        TouchBuild.target.shadowSprite.Hide(false);
        TouchBuild.target.shadowT.parent = null;
        this.gr.heroCtr.heros.Add(TouchBuild.target);
        // Layer 28 takes the point out of the free-point raycast (layer 29) and into the removal
        // raycast. The point is renamed after the hero, which the Hero5 name check below relies
        // on, and its TouchBuild records the hero through SetHeroBuiltOn.
        TouchBuild.hitT.gameObject.layer = 28;
        TouchBuild.hitT.name = TouchBuild.target.name;
        TouchBuild.hitT.SendMessage("SetHeroBuiltOn", TouchBuild.target, SendMessageOptions.RequireReceiver);
        if (TouchBuild.target.heroPro.heroID == 11)
        {
            TouchBuild.target.SendMessage("StartPlayAnim", SendMessageOptions.DontRequireReceiver);
        }
        // Hero id 5 boosts neighbours: each occupied point within radius 2 gets HeroAddAtk, which
        // that point's TouchBuild forwards as +0.5 to its hero. Any other hero looks for an
        // occupied point in range whose name starts with Hero5 and takes one +0.5 boost at most,
        // stopping at the first.
        if (TouchBuild.target.heroPro.heroID == 5)
        {
            foreach (Collider collider in Physics.OverlapSphere(TouchBuild.target.thisT.position, 2f, 268435456))
            {
                collider.SendMessage("HeroAddAtk", SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            foreach (Collider collider in Physics.OverlapSphere(TouchBuild.target.thisT.position, 2f, 268435456))
            {
                if (collider.name.Substring(0, 5) == "Hero5")
                {
                    TouchBuild.target.HeroAddAtk(0.5f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the hero on rHitT. The point is copied into t first, since the static rHitT may
    /// change during the wait. While the game runs, the marker is flagged, moved onto the point and
    /// animated for one second; WaitForSeconds counts scaled time and would not end at timeScale 0,
    /// so when paused the marker is destroyed at once. Either way RemoveHero is then sent to the
    /// point.
    /// </summary>
    public IEnumerator Removing()
    {
        if (TouchBuild.rTarget && TouchBuild.rHitT)
        {
            Transform t = TouchBuild.rHitT;
            if (Time.timeScale > 0f)
            {
                RemoveAI ra = TouchBuild.rTarget;
                ra.confirmRemove = true;
                ra.thisT.position = t.position;
                ra.ps.PlayAnim(0);
                yield return new WaitForSeconds(1f);
            }
            else
            {
                Destroy(TouchBuild.rTarget.gameObject);
            }
            t.SendMessage("RemoveHero");
        }
    }

    /// <summary>
    /// Drops the current selection: destroys a hero or weapon preview, asks the removal marker to
    /// cancel itself, and resets the selection fields and touchId.
    /// </summary>
    public static void CancelBuild()
    {
        if (TouchBuild.target)
        {
            Destroy(TouchBuild.target.gameObject);
        }
        if (TouchBuild.wTarget)
        {
            Destroy(TouchBuild.wTarget.gameObject);
        }
        if (TouchBuild.rTarget)
        {
            TouchBuild.rTarget.CancelTarget();
        }
        TouchBuild.buildType = 0;
        TouchBuild.touchObj = null;
        TouchBuild.buildId = 0;
        TouchBuild.target = null;
        TouchBuild.touchId = -1;
    }

    /// <summary>
    /// Hero button i, counted from 1, matches GameInit.heros[i - 1]. Visible true makes all buttons
    /// white; false dims to alpha 0.3 every button except the one whose hero id equals exceptID.
    /// With heros [3, 7, 9] and exceptID 7, buttons 1 and 3 dim and button 2 stays white.
    /// </summary>
    public void SetBtnsTintAlpha(bool Visible, int exceptID)
    {
        for (int i = 1; i <= GameInit.heros.Count; i++)
        {
            if (Visible)
            {
                this.gr.s_heroBtnObjs[i].Tint = Color.white;
            }
            else if (!Visible && GameInit.heros[i - 1] != exceptID)
            {
                this.gr.s_heroBtnObjs[i].Tint = ((!Visible) ? new Color(1f, 1f, 1f, 0.3f) : Color.white);
            }
            else if (!Visible && GameInit.heros[i - 1] == exceptID)
            {
                this.gr.s_heroBtnObjs[i].Tint = Color.white;
            }
        }
    }

    private void SetBtnsToNormal()
    {
    }

    public void SetBtnID(int id)
    {
        this.BtnStandForID = id;
    }

    /// <summary>
    /// Receives the SetHeroBuiltOn message that ConfirmBuildHero sends to a build point.
    /// </summary>
    public void SetHeroBuiltOn(HeroAI ha)
    {
        this.heroStandOn = ha;
    }

    /// <summary>
    /// Receives HeroAddAtk sent to build points in range of a hero 5; a point without a hero
    /// ignores it.
    /// </summary>
    public void HeroAddAtk()
    {
        if (this.heroStandOn != null)
        {
            this.heroStandOn.HeroAddAtk(0.5f);
        }
    }

    /// <summary>
    /// Stuns the hero on this point and greys it, then after three seconds re-enables it, plays
    /// animation 5, restores its colour and calls ToBeAttack. heroStandOn is checked again after
    /// the wait because RemoveHero may have cleared it in the meantime.
    /// </summary>
    public IEnumerator HeroGetStun()
    {
        if (this.heroStandOn != null)
        {
            this.heroStandOn.HeroGetStun();
            this.heroStandOn.heroSprite.SetColor(Color.gray);
            yield return new WaitForSeconds(3f);
            if (this.heroStandOn != null)
            {
                this.heroStandOn.enabled = true;
                this.heroStandOn.heroSprite.PlayAnim(5);
                this.heroStandOn.heroSprite.SetColor(Color.white);
                this.heroStandOn.ToBeAttack();
            }
        }
    }

    /// <summary>
    /// Forwards the StopAttackUpAnim message that RemoveHero sends to the neighbours of a hero 5.
    /// </summary>
    public void StopAttackUpAnim()
    {
        if (this.heroStandOn != null)
        {
            this.heroStandOn.StopAttackUpAnim();
        }
    }

    /// <summary>
    /// Sells the hero on this point and frees the point. Neighbours of a hero 5 first get
    /// StopAttackUpAnim. The refund is cSellRate × cost truncated to an int: a rate of 0.5 on a
    /// cost of 75 gives 37.
    /// </summary>
    public void RemoveHero()
    {
        if (this.heroStandOn != null)
        {
            if (this.heroStandOn.heroPro.heroID == 5)
            {
                foreach (Collider collider in Physics.OverlapSphere(this.heroStandOn.thisT.position, 2f, 268435456))
                {
                    collider.SendMessage("StopAttackUpAnim", SendMessageOptions.DontRequireReceiver);
                }
            }
            this.heroStandOn.shadowT.parent = this.heroStandOn.thisT;
            this.EnableRemove(false);
            this.gr.gameCtr.ModifyMoney((int)(HeroProperty.cSellRate * this.heroStandOn.heroPro.cost));
            this.heroStandOn.heroSprite.Delete();
            this.gr.heroCtr.heros.Remove(this.heroStandOn);
            // After a hero 5 leaves, each remaining hero 5 sends HeroAddAtk to its neighbours
            // again, so points still in another hero 5's range get their boost back after the
            // StopAttackUpAnim above.
            if (this.heroStandOn.heroPro.heroID == 5)
            {
                foreach (HeroAI hero in this.gr.heroCtr.heros)
                {
                    if (hero != null)
                    {
                        if (hero.heroPro.heroID == 5)
                        {
                            foreach (Collider collider in Physics.OverlapSphere(hero.thisT.position, 2f, 268435456))
                            {
                                collider.SendMessage("HeroAddAtk", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                }
            }
            Destroy(this.heroStandOn.gameObject);
            // Layer 29 and the name MapBuild(Clone) make the point a free build point again for
            // the hero raycast and the Hero5 name check.
            this.gameObject.layer = 29;
            this.gameObject.name = "MapBuild(Clone)";
            this.heroStandOn = null;
        }
    }

    /// <summary>
    /// Full reset before a new button press: cancels any build, hides build points, restores all
    /// hero buttons and turns the remove button and both weapon buttons to their idle images.
    /// </summary>
    public void ResetBtnStatus()
    {
        TouchBuild.CancelBuild();
        this.gr.currentBuildMap.BroadcastMessage("HideBuiltPoint");
        TouchBuild.showHeroPlace = false;
        this.SetBtnsTintAlpha(true, 0);
        this.EnableRemove(false);
        this.EnableWeapon(false, 31);
        this.EnableWeapon(false, 32);
    }

    /// <summary>
    /// Swaps a weapon button's image. Ids 31 and 32 index s_weaponObjs at 1 and 2; disabled uses
    /// the UIList entry named by xmlName, enabled the first animNames entry. Other ids, such as 33
    /// or 0, change nothing.
    /// </summary>
    public void EnableWeapon(bool enable, int id)
    {
        UIProperty ui;
        if (!enable && id > 30 && id < 33)
        {
            ui = (UIList.uiList[this.gr.s_weaponObjs[id - 30].xmlName] as UIProperty);
            this.ModifyUVWH(this.gr.s_weaponObjs[id - 30], ui);
        }
        else if (enable && id > 30 && id < 33)
        {
            ui = (UIList.uiList[this.gr.s_weaponObjs[id - 30].animNames[0]] as UIProperty);
            this.ModifyUVWH(this.gr.s_weaponObjs[id - 30], ui);
        }
    }

    /// <summary>
    /// Sets readyToRemove and shows the remove button in the matching image, looked up in UIList
    /// the same way as in EnableWeapon.
    /// </summary>
    public void EnableRemove(bool enable)
    {
        TouchBuild.readyToRemove = enable;
        UIProperty ui;
        if (!TouchBuild.readyToRemove)
        {
            ui = (UIList.uiList[this.gr.s_removeObj.xmlName] as UIProperty);
        }
        else
        {
            ui = (UIList.uiList[this.gr.s_removeObj.animNames[0]] as UIProperty);
        }
        this.ModifyUVWH(this.gr.s_removeObj, ui);
    }

    /// <summary>
    /// Copies the UV rectangle, width and height from the UI entry onto the quad.
    /// </summary>
    public void ModifyUVWH(GUIQuadObj obj, UIProperty ui)
    {
        obj.UV = ui.uv;
        obj.Width = ui.width;
        obj.Height = ui.height;
    }

    //商店购买道具
    public void BuyStoreProp(int propIndex)
    {
        // Starts a store purchase, passing this object's name, the callback name for propIndex
        // from propCompleteMethodName and the index; the BuyPropNComplete methods below take the
        // result string.
        DXCmBillingAndroid.Instance.DoBillingFast(this.gameObject.name, propCompleteMethodName[propIndex], propIndex);
    }
    //商店是否购买成功
    public void BuyProp2Complete(string result)
    {
        // Only a result of "1" is acted on: three of prop 2 are added in PlayerPrefs and the
        // in-game count is refreshed. Any other result changes nothing.
        if (result == "1")
        {
            int propIndex = 2;
            int num = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + propIndex, num + 3);
            this.gr.uiGame.UpdatePropCount(propIndex);
        }
    }
    public void BuyProp3Complete(string result)
    {
        // Named for purchase index 3, this credits three of prop 1, the count read for weapon id
        // 31.
        if (result == "1")
        {
            int propIndex = 1;
            int num = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + propIndex, num + 3);
            this.gr.uiGame.UpdatePropCount(propIndex);
        }
    }
    public void BuyProp4Complete(string result)
    {
        // Named for purchase index 4, this credits three of prop 3, the count read for id 33.
        if (result == "1")
        {
            int propIndex = 3;
            int num = PlayerPrefs.GetInt(DataDictionary.gameKey + "_Prop" + propIndex);
            PlayerPrefs.SetInt(DataDictionary.gameKey + "_Prop" + propIndex, num + 3);
            this.gr.uiGame.UpdatePropCount(propIndex);
        }
    }
}
