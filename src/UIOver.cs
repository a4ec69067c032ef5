using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the head and hand frame animations, allows a touch to leave the scene after 2 seconds, and
/// leaves by itself 3 seconds later if no touch came first.
/// </summary>
public class UIOver : MonoBehaviour {
	public EasySound esaySound;
	public MainMenu headMM;
	public MainMenu handMM;
	
	private bool isOver;
	private IEnumerator Start () {
		InitAni();
		yield return new WaitForSeconds(2);
		isOver=true;
		yield return new WaitForSeconds(3);
		if(isOver)
			StartCoroutine(ToOtherScene());
	}
	
	private void Update(){
		if(isOver && Input.touchCount>0){
			StartCoroutine(ToOtherScene());
		}
	}
	
	private IEnumerator ToOtherScene(){
		// isOver is cleared first, so Update's touch check and the timed exit in Start cannot
		// start the transition a second time.
		isOver=false;
		SceneEffects.hide=false;
		if(esaySound){
			StartCoroutine(esaySound.StopMusic());
		}
		yield return StartCoroutine(ScenesInit.scene_Effects.EndScenesEffects());
		print(".............................................................................========================================");
		Application.LoadLevelAsync("MainMenu");
	}
	
	private void InitAni(){
		StartCoroutine(headMM.FPSAni(0.1f));
		StartCoroutine(handMM.FPSAniReverces(0.1f));
	}
}
