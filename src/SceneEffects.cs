using UnityEngine;
using System.Collections;

/// <summary>
/// Scene change curtain: fades out when the scene starts (unless hide) and fades in before the scene is left
/// (unless useSceneEffects is off).
/// </summary>
public class SceneEffects : MonoBehaviour {
	//the next scene starts without its opening fade
	public static bool hide;
	public bool useSceneEffects=true;
	public GUIQuadObj curtain;
	public float effectTime=0.3f;
	
	void Start(){
		if(!curtain){
			return;
		}
		if(hide || !useSceneEffects){
			curtain.Visible=false;
			return;
		}
		curtain.Visible=true;
		curtain.Tint=new Color(0,0,0,1);
		curtain.AnimateTo(effectTime,gameObject,"HideCurtain",null,"Tint",new Color(0,0,0,0),"easing",Ani.AnimationEasingType.LinearEasing);
		curtain.StartAnimation(Ani.Animate.OneShot);
	}
	
	void HideCurtain(){
		curtain.Visible=false;
	}
	
	public IEnumerator EndScenesEffects(){
		if(!useSceneEffects){
			yield break;
		}
		if(curtain){
			curtain.Visible=true;
			curtain.Tint=new Color(0,0,0,0);
			curtain.AnimateTo(effectTime,null,"",null,"Tint",new Color(0,0,0,1),"easing",Ani.AnimationEasingType.LinearEasing);
			curtain.StartAnimation(Ani.Animate.OneShot);
		}
		yield return new WaitForSeconds(effectTime);
	}
}
