/*
 * Makes the scene's sound sources reachable through the statics and applies the saved volumes.
 * Awake copies Music_Volume and Sound_Volume from PlayerPrefs into GameControl when they are
 * saved. Start then runs UpdateVolume, which sets each non-null GameSound source and the music's
 * AudioSource. UpdateVolume can be called again after a volume changes.
 */
using UnityEngine;

/// <summary>
/// The menu sounds (GameSound[0..9]) and the music object, with the player's volumes applied.
/// </summary>
public class Sounds : MonoBehaviour {
	public static AudioSource[] GameSound=new AudioSource[0];
	public static GameObject music;
	
	public AudioSource[] sounds=new AudioSource[0];
	public GameObject bgMusic;
	
	void Awake(){
		GameSound=sounds;
		if(PlayerPrefs.HasKey("Music_Volume")){
			GameControl.music_Volume=PlayerPrefs.GetFloat("Music_Volume");
		}
		if(PlayerPrefs.HasKey("Sound_Volume")){
			GameControl.audio_Volume=PlayerPrefs.GetFloat("Sound_Volume");
		}
	}
	
	void Start(){
		// Without a bgMusic, the BgSound instance's object is used. With neither, music stays null
		// and only the sounds change.
		music=bgMusic?bgMusic:(BgSound.instance?BgSound.instance.gameObject:null);
		UpdateVolume();
	}
	
	public static void UpdateVolume(){
		foreach(AudioSource s in GameSound){
			if(s){
				s.volume=GameControl.audio_Volume;
			}
		}
		if(music){
			AudioSource a=music.GetComponent(typeof(AudioSource)) as AudioSource;
			if(a){
				a.volume=GameControl.music_Volume;
			}
		}
	}
}
