/*
 * Holds the scene's shared references: prefabs, cameras, audio, controllers and sprite managers.
 * Other components reach them through one instance. The static gr is that shared instance; MineRef
 * fills it on first use.
 */
using UnityEngine;

public class GameRef : MonoBehaviour {
    public static GameRef gr;
    public GameObject[] monPrfb, heroPrfb,weaponPrfb;
    public GameObject removePrfb;
    public Camera mainCam;
    /// <summary>
    /// One build-position root per map index; GameInit activates the current map's root and stores
    /// it in currentBuildMap.
    /// </summary>
    public GameObject[] buildPosByMap;
    public GameObject currentBuildMap;
    public Transform t_mainCam;
    public AudioSource bgMusic,overMusic;
    public AudioClip[] overClips;
    public GameControl gameCtr;
    public GameInit gameInit;
    public MonsterControl monsterCtr;
    public HeroControl heroCtr;
    public SkillControl skillCtr;
    public EffectControl effectCtr;
    public WarTDNode warTDNode;
    public UIGame uiGame;
    public BombingManager bm;
     
    #region 游戏元素
    public GameObject[] monsters;
    public MonsterAI[] monstersAI;
    public GUIQuadObj[] s_heroBtnObjs;
    public TouchBuild oneTB;
    public GUIQuadObj s_removeObj; 
    public GUIQuadObj[] s_weaponObjs;
#endregion

    #region 精灵对象
    public SpriteManager[] monSpriteManager;
    /// <summary>
    /// Indexed by hero id from GameInit.heros; GameInit swaps each one's texture and activates it.
    /// </summary>
    public SpriteManager[] heroSpriteManager;
    public SpriteManager[] heroEndSpriteManager;
    public SpriteManager weaponSpriteManager;
    public SpriteManager buildManager; 
    public Sprite lastWavePrompt;
    public CameraEffect ce;
    public GameObject stunPS;

    public MainMenu gameOption;




#endregion
}
