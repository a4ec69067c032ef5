/*
 * Drags and flings every GUIQuadObj under pageParents as one page, collected once by
 * InitPageMenus. onGUIMoved shifts all of them by the touch delta, x added and y subtracted, and
 * onGUIUp coasts them on from the release delta. Every step is scaled per axis by moveTar and
 * clamped by GetMoveDis against the two head objects, and onGUIDown sets isNewTouch, which stops a
 * running coast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EasyTouchMove : MonoBehaviour {
	public bool isMove = false;
	
	bool isNewTouch = false;
	
	public GameObject[] pageParents;
	
	public List<GUIQuadObj> pageMenus = new List<GUIQuadObj>();
	
	public Vector2 moveTar = new Vector2(0,1);
	
	public Vector2[] headPosition = new Vector2[2];
	
	public GUIQuadObj[] headObjs = new GUIQuadObj[2];
	
	// Use this for initialization
	void Start ()
	{
		InitPageMenus();
	}
	
	//for page move
	public void InitPageMenus()
	{
		foreach(GameObject go in pageParents)
		{
			foreach(GUIQuadObj obj in go.GetComponentsInChildren(typeof(GUIQuadObj)))
		    {
		    	pageMenus.Add(obj as GUIQuadObj);
		    }
		}
	}
	
	void onGUIDown()
	{
		isNewTouch = true;
	}
	
	void onGUIMoved(Touch touch)
	{	
		Vector2 moveDis = GetMoveDis(touch);
		
		foreach(GUIQuadObj temp in pageMenus)
		{
			isMove = true;
			temp.Location = new Vector2(temp.Location.x + moveDis.x, temp.Location.y - moveDis.y);
		} 
	}
	
	IEnumerator onGUIUp(Touch touch)
	{
		isNewTouch = false;
		
		// Coasting shrinks the step to 92% every 0.02 s, e.g. 50, 46, 42.32; a clamp that leaves
		// zero motion, or a new press, ends it.
		Vector2 moveDis = new Vector2(touch.deltaPosition.x * moveTar.x, touch.deltaPosition.y * moveTar.y);
		while(moveDis != Vector2.zero) 
	    {
			isMove = true;
			
			moveDis = GetMoveDis(moveDis);
			
			if(moveDis == Vector2.zero || isNewTouch)
			    break;
			
			foreach(GUIQuadObj temp in pageMenus)
			{
				temp.Location = new Vector2(temp.Location.x + moveDis.x, temp.Location.y - moveDis.y);
			}
			
			yield return new WaitForSeconds(0.02f);
			moveDis = new Vector2(moveDis.x * 0.92f, moveDis.y * 0.92f);
	    }		
		
	    this.isMove = false;
	}
	
	Vector2 GetMoveDis(Touch touch)
	{
		Vector2 moveDis = new Vector2(touch.deltaPosition.x * moveTar.x, touch.deltaPosition.y * moveTar.y);
		// headObjs[0] may not rise above headPosition[0] on either axis; a step that would is
		// replaced by the exact step that lands it on that bound, e.g. Location.x 90, bound 100,
		// step 20 becomes 10.
		if(headObjs[0].Location.x + moveDis.x > headPosition[0].x || headObjs[0].Location.y - moveDis.y > headPosition[0].y)
		{
			moveDis = new Vector2(headPosition[0].x - headObjs[0].Location.x, headObjs[0].Location.y - headPosition[0].y);
		}
		
		// headObjs[1] gets the mirror lower bound; it is checked second, so its step wins when
		// both trip.
		if(headObjs[1].Location.x + moveDis.x < headPosition[1].x || headObjs[1].Location.y - moveDis.y < headPosition[1].y)
		{
			moveDis = new Vector2(headPosition[1].x - headObjs[1].Location.x, headObjs[1].Location.y - headPosition[1].y);
		}
		
		return moveDis;
	}
	
	Vector2 GetMoveDis(Vector2 moveDis)
	{
		if(headObjs[0].Location.x + moveDis.x > headPosition[0].x || headObjs[0].Location.y - moveDis.y > headPosition[0].y)
		{
			moveDis = new Vector2(headPosition[0].x - headObjs[0].Location.x, headObjs[0].Location.y - headPosition[0].y);
		}
		
		if(headObjs[1].Location.x + moveDis.x < headPosition[1].x || headObjs[1].Location.y - moveDis.y < headPosition[1].y)
		{
			moveDis = new Vector2(headPosition[1].x - headObjs[1].Location.x, headObjs[1].Location.y - headPosition[1].y);
		}
		
		return moveDis;
	}
}
