/*
 * Runs the loading transition to the scene named by the static levelName. RunLoading starts the
 * asynchronous load first, then stops the music and plays a sound. It then optionally destroys the
 * listed objects and frees their textures, reveals the hidden loading quads and starts their
 * animation.
 */
using UnityEngine;
using System.Collections;

public class UILoading : MonoBehaviour 
{
    public static string levelName = string.Empty;
    public bool autoDestroyOthers;
    public EasySound destroyMusic;
    public Material[] destroyMaterials;
    public GameObject[] destroyObjs;

    public GUIQuadMgr loadingMgr;
    public GUIQuadObj[] hideObjs;
    public MainMenu chickMM,lineMM;
    public GUIQuadObj leiObj;
    public MainMenu bounsMM;
    public MainMenu chickBlackMM;
    public GameObject eggParent;
    public Material loadMaterial;

    private GUIQuadObj[] eggObjs;
    public float[] runParams;

    public IEnumerator RunLoading()
    {
        ToOtherScene();
        if (destroyMusic)
        {
            StartCoroutine(destroyMusic.StopMusic());
        }
        if (BgSound.instance)
        {
            // DontRequireReceiver keeps SendMessage from logging an error when nothing handles
            // StopMusic.
            BgSound.instance.SendMessage("StopMusic", SendMessageOptions.DontRequireReceiver);
        }
        Sounds.GameSound[8].Play();
        if (autoDestroyOthers)
        {
            DestroyOtherMenus();
        }
        ShowMenus();
        yield return StartCoroutine(InitLoadingMenu());
        print("[Loading]:准备跳转场景！");
    }

    private void DestroyOtherMenus()//包括背景图 和 游戏中的立体物 UI
    {
        foreach (var obj in destroyObjs)
	    {
		    Destroy(obj);
	    }
        foreach (var mat in destroyMaterials)
        {
            mat.mainTexture = null;
        }
        // The textures are cleared first so UnloadUnusedAssets can release them.
        Resources.UnloadUnusedAssets();
    }

    private void ShowMenus()
    {
        foreach (var obj in hideObjs)
        {
            obj.Visible = true;
        }
    }

    private void ToOtherScene()
    {
        print("[Loading]:当前跳转场景目标" + levelName);
		print(".............................................................................========================================");
        // An empty levelName skips the load, so the loading menus play without leaving the scene.
        if (levelName != string.Empty)
        {
            Application.LoadLevelAsync(levelName);
        }
    }

    private IEnumerator InitLoadingMenu()
    {
        GameControl.gameStatus = 4;
        loadingMgr.ReInitMgr();
        StartCoroutine(chickMM.FPSAni(0.052f));
        // Waits one frame after starting the loading animation, which keeps running in its own
        // coroutine.
        yield return 0;
    }
    public void ModifyUVWH(GUIQuadObj obj, UIProperty ui)
    {
        obj.UV = ui.uv;
        obj.Width = ui.width;
        obj.Height = ui.height;
    }

}
