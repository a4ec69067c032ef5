/*
 * Carousel of GUI quads that turns one slot per swipe along x (operationTar 0) or y (1). Init
 * records each quad's coordinate on that axis in points, styles each quad by its distance from the
 * middle point, and saves the styled tint, scale, location and depth as per-slot targets, while
 * index maps each quad to its current slot. A swipe shifts every index by one with wraparound and
 * animates each quad to its slot's targets; isOverAni, called by the last quad's animation,
 * unlocks the next swipe. For field pages, imgIndex in 1..maxIndex picks the textures shown.
 */
using UnityEngine;
using System.Collections;

public class MovePage : MonoBehaviour {
	public bool isUsed = true;
	
	public int operationTar;
	
	public float[] points;
	
	GUIQuadObj[] amtObjs;
	
	public Color[] tints;
	public Vector2[] locations;
	public Vector2[] scales;
	public float[] depths;
	
	public int[] maxIndexs;
	public int maxIndex = 0;
	
	public int imgIndex = 1;
	public Object[] objs;
	Texture2D[] imgs;
	public bool isHeroField;
	
	public Material[] fieldMaterials;
	public Material[] pageMaterials;
	
	int[] index;
	
	bool isOver = true;
	
	void Start()
	{
		Init();
	}
	
	void Init()
	{	
		amtObjs = pageObjs;
		
		points = new float[amtObjs.Length];

		
		tints = new Color[amtObjs.Length];
		locations = new Vector2[amtObjs.Length];
		scales = new Vector2[amtObjs.Length];
		depths = new float[amtObjs.Length];
		
		
		
		index = new int[amtObjs.Length];
		
		for(int i=0; i<amtObjs.Length; i++)
		{
			points[i] = operationTar == 0 ? amtObjs[i].Location.x : amtObjs[i].Location.y;
		}
		
		// Runs after points is complete because ResetSize reads its middle entry.
		for(int i=0; i<amtObjs.Length; i++)
		{
			ResetSize(amtObjs[i], operationTar);
            tints[i] = amtObjs[i].Tint;
			locations[i] = amtObjs[i].Location;
			scales[i] = amtObjs[i].Scale;
			depths[i] = amtObjs[i].Depth;
			
			index[i] = i;
		}
	}
	
	#region for field page
	
	public void InitFieldMenu()
	{
		imgIndex = 1;
		
		maxIndex = isHeroField ? maxIndexs[0] : maxIndexs[1];
		
		LoadResources();
		ReSetButtons();
		UpdateFieldIMG();
	}
	
	void LoadResources()
	{
		string folder = "Others/";
		int imgCount = 0;
		
		if(isHeroField)
		{
			folder += "GuardIMG";
			imgCount = maxIndexs[0];
		}
		else
		{
			folder += "EnemyIMG";
			imgCount = maxIndexs[1];
		}
		
		imgs = new Texture2D[imgCount];
		
		objs = Resources.LoadAll(folder, typeof(Texture2D));
		foreach (Object obj in objs) 
		{
			// Each texture name must parse as an integer below imgCount and lands at that index,
			// so texture "0" holds image 1, since image n is read from imgs[n - 1].
			imgs[int.Parse(obj.name)] = obj as Texture2D;
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	public GUIQuadObj[] pageObjs;
	
	public void ReSetButtons()
	{
		for(int i=0; i<amtObjs.Length; i++)
		{
			bool wasHidden = false;
			if(!amtObjs[i].Visible)	
			{
				amtObjs[i].Visible = true;
				wasHidden = true;
			}
			
			// Puts every quad back in its own slot at InitLocation, restyled by its offset, with
			// its visibility left as it was.
			index[i] = i;
			amtObjs[i].StopAnimation();
			amtObjs[i].Location = amtObjs[i].InitLocation;
			ResetSize(amtObjs[i], operationTar);
			
			if(wasHidden)
				amtObjs[i].Visible = false;
		}
	}
	
	#endregion
	
	Touch updateTouch;
	
	void Update()
	{
		// Caches the latest touch while held and passes it to onGUIUp once no touches remain.
		if (touchDown && UnityEngine.Input.touchCount > 0)
            this.updateTouch = UnityEngine.Input.GetTouch(0);
		
		
        if (touchDown && UnityEngine.Input.touchCount == 0)
            this.onGUIUp(this.updateTouch);		
	}
	
	bool touchDown;
	
	public void onGUIDown(Touch touch)
	{
		if(!isUsed)		return;
		
		touchDown = true;
	}
	
	public void onGUIMoved(Touch touch)
	{
		// A swipe needs a delta over 10 on the active axis and no animation in flight; isOver
		// stays false until the last quad's 0.2 s animation ends.
		if(!isOver || !isUsed)		return;
		
		//translate
		if((operationTar==0 && Mathf.Abs(touch.deltaPosition.x)>10) 
		   || (operationTar == 1 && Mathf.Abs(touch.deltaPosition.y)>10))
		{
			#region 切换时的声音
			
			
			Sounds.GameSound[3].Play();
			
			
			#endregion
			
			if(operationTar == 0)
			    swipeDir = touch.deltaPosition.x > 0 ? 1 : -1;
			else if(operationTar == 1)
			    swipeDir = touch.deltaPosition.y > 0 ? 1 : -1;
			
			// Wraps within 1..maxIndex: with maxIndex 5, 5 + 1 becomes 1 and 1 - 1 becomes 5.
			imgIndex += swipeDir;
			imgIndex = imgIndex > maxIndex ? 1 : imgIndex;
			imgIndex = imgIndex < 1 ? maxIndex : imgIndex;
				
			for(int i=0; i<pageObjs.Length; i++)
			{
				isOver = false;
				if(swipeDir == -1)
				{
					// A negative swipe moves each quad one slot up, the last slot wrapping to 0; a
					// positive one moves it down, 0 wrapping to the last.
					index[i] = index[i] + 1 > pageObjs.Length - 1 ? 0 : index[i] + 1;
				}
				else 
				{
					index[i] = index[i] - 1 < 0 ? pageObjs.Length - 1 : index[i] - 1;
				}

				// Only quads landing on either end slot get a new texture, swapped after 0.1 s.
				if(index[i] == 0 || index[i] == pageObjs.Length - 1)
				{
					StartCoroutine(UpdateFieldIMG(pageMaterials[i], index[i]));
				}
				
				string animationName = i == pageObjs.Length - 1 ? "isOverAni" : string.Empty;
				pageObjs[i].AnimateTo(0.2f, this.gameObject, animationName, null, 
				                      new object[] {"Tint", tints[index[i]], 
							          "Scale", scales[index[i]], 
							          "Location", locations[index[i]], 
				                      "Depth", depths[index[i]], 
							          "easing", Ani.AnimationEasingType.LinearEasing});
			    pageObjs[i].StartAnimation(Ani.Animate.OneShot, null, null, null);			
			}
		}
	}
	
	void isOverAni()
	{
		isOver = true;
		
		UpdateFieldDetailIMG();
	}
	
	public void onGUIUp(Touch touch)
	{
		if(!isUsed || !touchDown)	return;
		
		touchDown = false;
	}
	
	IEnumerator UpdateFieldIMG(Material fieldMaterial, int tar)
	{
		yield return new WaitForSeconds(0.1f);
		
		// Slot 0 shows the image (pageObjs.Length - 1) / 2 before imgIndex and the last slot the
		// one as far after; with 5 quads, imgIndex 1 and maxIndex 8, slot 0 gets 1 - 2 = -1,
		// wrapped to 7.
		int index = tar == 0 ? imgIndex - (pageObjs.Length - 1) / 2 : imgIndex + (pageObjs.Length - 1) / 2;
			
		index = index > maxIndex ? index - maxIndex : index;
        index = index < 1 ? maxIndex + index : index;
				
		print("当前图片编号：" + imgIndex + " , 改变的边缘编号：" + index);
		fieldMaterial.mainTexture = imgs[index - 1];
	}
	
	void UpdateFieldIMG()
	{
		// Counts down from imgIndex left of the middle material and up to its right, wrapping
		// within 1..maxIndex: 5 materials, imgIndex 2 and maxIndex 8 give 8, 1, 2, 3, 4.
		for(int i=(pageMaterials.Length - 1) / 2 - 1; i>=0; i--)
		{
			int index = (pageMaterials.Length - 1) / 2 - i;
			
			int amt = imgIndex - index > 0 ? imgIndex - index : maxIndex - (index - imgIndex);
			pageMaterials[i].mainTexture = imgs[amt - 1];
		}
		
		pageMaterials[((pageMaterials.Length - 1) / 2)].mainTexture = imgs[imgIndex - 1];
		
		print("amt index is " + imgIndex);
		
		for(int i=(pageMaterials.Length - 1) / 2 + 1; i<pageMaterials.Length; i++)
		{
			int index = i - ((pageMaterials.Length - 1) / 2);
			
			int amt = imgIndex + index <= maxIndex ? imgIndex + index : imgIndex + index - maxIndex;
			
			pageMaterials[i].mainTexture = imgs[amt - 1];	
		}		
	}
	
	public void UpdateFieldDetailIMG()
	{
		string pageName = isHeroField ? "Guard-" + Multilingual.Language : "Enemy-" + Multilingual.Language;
		string picName = isHeroField ? "faleld-guard-" : "faleld-enemy-";
		fieldMaterials[0].mainTexture = Resources.Load("Others/" + pageName + "/" + picName + imgIndex, typeof(Texture2D)) as Texture2D;
	}
	#region for field page
	//for normal page
	void ResetSize(GUIQuadObj obj, int tar)
	{
		// Offset is the distance from the middle recorded point on the active axis; 50 units gives
		// alpha 0.5, scale 0.9 and depth 0.05.
		float offset = operationTar == 0 ? obj.Location.x - points[(points.Length - 1) / 2]
		                                          : obj.Location.y - points[(points.Length - 1) / 2];
		
		obj.Tint = new Color(obj.Tint.r, obj.Tint.g, obj.Tint.b, 1.0f - Mathf.Abs(offset) * 0.01f);
		
		obj.Scale = new Vector2(1 - Mathf.Abs(offset) * 0.002f, 1 - Mathf.Abs(offset) * 0.002f);
		
		obj.Depth = Mathf.Abs(offset) * 0.001f;
	}
	
	int swipeDir;
	
	#endregion
}
