using UnityEngine;
using System;

/// <summary>
/// Escape or Menu opens the quit menu once; the static flag blocks reopening, and time is paused
/// only in MainGame.
/// </summary>
public class UIQuit : MonoBehaviour {
	public GameRef gr;
	public MainMenu mm;
	public static bool enabled;
	
	private void Update () {
		if(!enabled){
			if(Input.GetKeyDown(KeyCode.Escape)|| Input.GetKeyDown(KeyCode.Menu)){
				mm.AnalysisMenu("QuitBg[+Quit]");
				MainMenu.isNewMenus=false;
				enabled=true;
				if(Application.loadedLevelName.Equals("MainGame")){
					Time.timeScale=0f;
				}
			}
		}
	}
}
