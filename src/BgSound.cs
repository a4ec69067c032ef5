using UnityEngine;
using System.Collections;

/// <summary>
/// The menu music: plays at the music volume, fades out and stops on StopMusic.
/// </summary>
public class BgSound : MonoBehaviour {
	public static BgSound instance;
	public float fadeTime=0.5f;
	
	void Awake(){
		instance=this;
	}
	
	void Start(){
		AudioSource a=GetComponent(typeof(AudioSource)) as AudioSource;
		if(a){
			a.volume=GameControl.music_Volume;
			a.Play();
		}
	}
	
	public IEnumerator StopMusic(){
		yield return StartCoroutine(EasySound.FadeOut(GetComponent(typeof(AudioSource)) as AudioSource,fadeTime));
	}
}
