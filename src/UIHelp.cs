/*
 * Pages through the help menus -Help1 to -Help4, one page per tap. InitHelp opens them during play
 * and pauses the game, while InitHelpInHelpScene opens them in the Help scene. ShowHelp swaps
 * pages; after the last one it closes the overlay, restores the time scale and frees the help
 * texture, or in the Help scene it loads MainMenu.
 */
using UnityEngine;

public class UIHelp : MonoBehaviour {
	public GameRef gr;
	private string menuName = "-Help";
	public float lastClick;
	private bool isOpen;
	public GUIQuadMgr helpMgr;
	public Material helpMaterial;
	public MeshRenderer helpMesh;
	private int maxCount = 4;
	private int index = 1;
	private int prevIndex = -1;
	void Update()
	{
		if (!isOpen)
		{
			enabled = false;
		}
		// Taps must be at least a second apart, except in MainGame, where InitHelp sets timeScale
		// to 0 and Time.time stops advancing.
		if (Time.time - lastClick > 1 || Application.loadedLevelName == "MainGame")
		{
			if(Input.touchCount>0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					lastClick = Time.time;
					index++;
					ShowHelp(index);
				}
			}
		}
	}

	public void InitHelp()
	{
		index = 1;
		ShowHelp(index);
		isOpen = true;
		enabled = true;
		Time.timeScale = 0;
		
		UIProperty ui = UIList.uiList["stop"] as UIProperty;
		ModifyUVWH(gr.uiGame.RunObj, ui);

		helpMesh.enabled = true;
		helpMgr.ReInitMgr();
	}

	public void InitHelpInHelpScene()
	{
		lastClick = Time.time;
		index = 1;
		ShowHelp(index);
		print(prevIndex);
		isOpen = true;
		enabled = true;
		helpMgr.ReInitMgr();
	}

	private void ShowHelp(int nowIndex)
	{
		if (Application.loadedLevelName == "Help" && nowIndex > maxCount)
		{
			print(".............................................................................========================================");
            Application.LoadLevelAsync("MainMenu");
		}
		// Past the last page (for example, page 5 with maxCount 4) the index becomes -1, which
		// closes the help.
		nowIndex = (nowIndex > maxCount) ? -1 : nowIndex;
		if (nowIndex != -1)
		{
			MainMenu.isRun = false;
			if (prevIndex != -1)
			{
				ScenesInit.myCmd.LoadMenu(menuName+prevIndex,false);
			}
			ScenesInit.myCmd.LoadMenu(menuName+nowIndex, true);
			prevIndex = nowIndex;
		}
		else
		{
			if (prevIndex != -1)
			{
				ScenesInit.myCmd.LoadMenu(menuName+prevIndex,false);
			}
			
			MainMenu.isRun = true;
			prevIndex = -1;
			Time.timeScale = GameControl.gameSpeed;
			isOpen = false;
			helpMesh.enabled = false;
			helpMaterial.mainTexture = null;
			Resources.UnloadUnusedAssets();
		}

	}

	public void ModifyUVWH(GUIQuadObj obj, UIProperty ui)
	{
		obj.UV = ui.uv;
		obj.Width = ui.width;
		obj.Height = ui.height;
	}
}
