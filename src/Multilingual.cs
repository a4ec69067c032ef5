using UnityEngine;

/// <summary>
/// The game's language, "en" or "zh-Hans", kept in PlayerPrefs "Language".
/// </summary>
public class Multilingual {
	private static string language;
	
	public static string Language{
		get{
			if(language==null){
				LoadLanguage();
			}
			return language;
		}
		set{
			language=value;
		}
	}
	
	public static void LoadLanguage(){
		language=PlayerPrefs.HasKey("Language")?PlayerPrefs.GetString("Language"):"zh-Hans";
	}
}
