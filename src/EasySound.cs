using UnityEngine;
using System.Collections;

/// <summary>
/// A music source that fades out and stops (StopMusic as a coroutine, EndMusic by message).
/// </summary>
public class EasySound : MonoBehaviour {
	public float fadeTime=0.5f;
	
	public IEnumerator StopMusic(){
		yield return StartCoroutine(FadeOut(GetComponent(typeof(AudioSource)) as AudioSource,fadeTime));
	}
	
	public void EndMusic(){
		StartCoroutine(StopMusic());
	}
	
	public static IEnumerator FadeOut(AudioSource a,float time){
		if(!a){
			yield break;
		}
		float volume=a.volume;
		for(float t=0;t<time;t+=Time.deltaTime){
			a.volume=volume*(1-t/time);
			yield return 0;
		}
		a.volume=0;
		a.Stop();
	}
}
