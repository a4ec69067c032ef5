/*
 * Volume slider: touch x, scaled by 854 / Screen.width and clamped to locations[0..1], places the
 * knob objs[1] on the line through points and updateY. Its fraction along points sizes the bar
 * objs[0] and sets and saves the music (soundType 0) or sound (1) volume, and LoadOptions feeds
 * the stored volume back through the same path.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {
	public int soundType = 0;
	
	public GUIQuadObj[] objs = null;
	
	public float[] points;
	
	public float[] updateY;
	
	public float[] locations;
	
	
	
	// Opening the options shows the knob at the stored volume.
	void OnEnable()
	{
		LoadOptions();
	}
	
	public void onGUIDown(Touch iTouch) 
	{
		print(iTouch.position.x / Screen.width * 854);
		ChangeSetting(iTouch.position.x / Screen.width * 854);
	}
	
	public void onGUIMoved(Touch iTouch) 
	{
		ChangeSetting(iTouch.position.x / Screen.width * 854);
	}
	
	float amtTouchX;
	
	
	void ChangeSetting(float positionX)
	{
		//水平方向
		amtTouchX = positionX <= locations[0] ? locations[0] : positionX;
		amtTouchX = amtTouchX >= locations[1] ? locations[1] : amtTouchX;
		
		if(amtTouchX >= locations[0] && amtTouchX <= locations[1])
		{
			//高度
			int amtWantIndex = 0;
			// Takes the last segment holding x; points must ascend, and an x that falls in none
			// uses segment 0.
			for(int i=0; i<points.Length; i++)
			{
				if(i < points.Length - 1 && amtTouchX >= points[i] && amtTouchX <= points[i+1])
				{
					amtWantIndex = i;
				}
			}
		
			// Linear: points 100 and 200 with updateY 10 and 30 put x 150 at y 20.
			float Kt = points[amtWantIndex + 1] - points[amtWantIndex];
			float Kq = updateY[amtWantIndex + 1] - updateY[amtWantIndex];
			float feedKt = (amtTouchX - points[amtWantIndex]) / Kt;
			float feedKq = feedKt * Kq;
			float amtY = updateY[amtWantIndex] + feedKq;
			
			objs[1].Location = new Vector2(amtTouchX, amtY);
			
			float amt = (objs[1].Location.x - points[0]) / (points[points.Length - 1] - points[0]);
			// The bar keeps its left edge: InitWidth 200 and amt 0.5 give width 100, centred 50
			// left of InitLocation.
			int amtZ = objs[0].InitWidth / 2;
			int amtQ = (int)(amtZ * amt);
			objs[0].Width = amtQ * 2;
			objs[0].Location = new Vector2(objs[0].InitLocation.x - amtZ + amtQ, objs[0].Location.y);
			
			if(soundType == 0)
			{
				GameControl.music_Volume = amt;
				PlayerPrefs.SetFloat("Music_Volume", amt);
			}
			if(soundType == 1)
			{
				GameControl.audio_Volume = amt;
				PlayerPrefs.SetFloat("Sound_Volume", amt);
			}
			Sounds.UpdateVolume();
		}
	}
	
	public void LoadOptions()
	{
		float loadData = soundType == 0 ? GameControl.music_Volume : GameControl.audio_Volume;
		
		float dataWidth = (points[points.Length - 1] - points[0]) * loadData;
        dataWidth += points[0];
		
		ChangeSetting(dataWidth);
	}
}
