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
		Fade(1,0,gameObject,"HideCurtain");
	}
	
	/// <summary>
	/// Shows the black curtain at alpha from and tweens it to alpha to, then sends callback to target.
	/// </summary>
	void Fade(float from,float to,GameObject target,string callback){
		curtain.Visible=true;
		curtain.Tint=new Color(0,0,0,from);
		curtain.AnimateTo(effectTime,target,callback,null,"Tint",new Color(0,0,0,to),"easing",Ani.AnimationEasingType.LinearEasing);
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
			Fade(0,1,null,"");
		}
		yield return new WaitForSeconds(effectTime);
	}
}
