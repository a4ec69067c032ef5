using UnityEngine;
using System.Collections;

/// <summary>
/// Slides a group of menu widgets in from above the screen or back out (the result screen is group 1 in the
/// game scene).
/// </summary>
public class MenuEffects : MonoBehaviour {
	public GameObject[] menus=new GameObject[0];
	public float effectTime=0.3f;
	
	GUIQuadObj[] objs=new GUIQuadObj[0];
	Vector2[] locations=new Vector2[0];
	
	/// <summary>
	/// Group index becomes the one to move; its widgets wait above the screen.
	/// </summary>
	public void InitMenus(int index){
		Component[] coms=menus[index].GetComponentsInChildren(typeof(GUIQuadObj));
		objs=new GUIQuadObj[coms.Length];
		locations=new Vector2[coms.Length];
		for(int i=0;i<coms.Length;i++){
			objs[i]=coms[i] as GUIQuadObj;
			locations[i]=objs[i].Location;
			objs[i].Location=Above(locations[i]);
		}
	}
	
	public IEnumerator StartMenuEffects(bool isOpen){
		for(int i=0;i<objs.Length;i++){
			Vector2 tar=isOpen?locations[i]:Above(locations[i]);
			objs[i].AnimateTo(effectTime,null,"",null,"Location",tar,"easing",Ani.AnimationEasingType.SinusoidalEasing);
			objs[i].StartAnimation(Ani.Animate.OneShot);
		}
		yield return new WaitForSeconds(effectTime);
	}
	
	//the same place one screen height up, out of sight
	static Vector2 Above(Vector2 p){
		return new Vector2(p.x,p.y-480);
	}
}
