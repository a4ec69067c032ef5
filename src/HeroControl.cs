/*
 * Spawns heroes from prefabs and saves or restores the picked heroes and their build-point
 * placements as "|"-separated PlayerPrefs strings under the current mode's key. LoadHeroBuild
 * rebuilds GameInit.heros first and then textures and button ids from it before resuming
 * placements. HeroPlayGameOver swaps active hero sprites for their end versions and plays each
 * hero's victory or defeat.
 */
using UnityEngine;
using System.Collections.Generic;


public class HeroControl : MonoBehaviour {
	
	public GameRef gr;
	public List<HeroAI> heros;
	public static int[] allowBuild=new int[5];
	/// <summary>
	/// New heroes appear at (-10,1,0).
	/// </summary>
	private Vector3 originalPos=new Vector3(-10,1,0);
	
	public HeroAI SpawnHero(int id){
		print(id);
		GameObject heroObj=(GameObject)Instantiate(gr.heroPrfb[id],originalPos,Quaternion.identity);
		HeroAI hero=(HeroAI)heroObj.GetComponent(typeof(HeroAI));
		
		hero.InitHero(id);
		
		return hero;
	}
	
	public void SaveHeroBuild(){//构建过程中集中保存
		
		//Save pick hero informations
		string data=string.Empty;
		// Each id is followed by a '|', e.g. "3|5|7|", so the saved string ends with an empty
		// field.
		foreach(int id in GameInit.heros){
			data+=id+"|";
		}
		PlayerPrefs.SetString (DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_PickHeros",data);
		
		//Save heroCtr information
		data=string.Empty;
		
		foreach(BuildRef build in gr.currentBuildMap.GetComponentsInChildren<BuildRef>()){
			if(build.thisTB.heroStandOn!=null){
				// One entry per occupied build point, as "buttonID,heroID|".
				data=data+build.thisTB.BtnStandForID+","+build.thisTB.heroStandOn.heroPro.heroID+"|";
			}
		}
		PlayerPrefs.SetString (DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_HeroCtr",data);
	}
	
	public void LoadHeroBuild(){
		GameInit.heros.Clear();
		
		string[] pickedIds=PlayerPrefs.GetString(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_PickHeros").Split(new char[]{'|'});//If donot and this '|' the last element will be empty string.
		// Stopping at Length-1 skips the empty field left by the trailing '|'.
		for(int i=0;i < pickedIds.Length-1;i++){
			GameInit.heros.Add(int.Parse(pickedIds[i]));
		}
		
		//Change the heroSprite texture
		int index=1;
		foreach(int id in GameInit.heros){
			gr.heroSpriteManager[id].renderer.material.mainTexture=Resources.Load("Hero/Hero"+id) as Texture2D;
			gr.s_heroBtnObjs[index].SendMessage("SetBtnID",id);
			index++;
		}
		
		//Load the heroBuild information
		if(PlayerPrefs.HasKey(DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_HeroCtr")){
			string result=PlayerPrefs.GetString (DataDictionary.gameKey+"_"+GameControl.GetStringKeyByMode()+"_HeroCtr");
			string[] heroBuilds=result.Split(new char[]{'|'});
			Dictionary<int,int> heroBuildsDic=new Dictionary<int, int>();//1->2,17->5,11->3
			for(int j=0;j < heroBuilds.Length-1;j++){
				string[] heroBuild=heroBuilds[j].Split(new char[]{','});
				print (heroBuild[0]+" "+heroBuild[1]);
				// Dictionary.Add throws if the same button id appears twice in the saved string.
				heroBuildsDic.Add(int.Parse(heroBuild[0]),int.Parse(heroBuild[1]));
			}
			
			foreach(BuildRef build in gr.currentBuildMap.GetComponentsInChildren<BuildRef>()){
				if(heroBuildsDic.ContainsKey(build.thisTB.BtnStandForID)){
					build.ResumeHeroBuild(heroBuildsDic[build.thisTB.BtnStandForID]);
				}
			}
		}
	}
	
	public void HeroPlayGameOver(bool victory){
		// Index 0 is skipped. Each active sprite manager is hidden and its end counterpart is
		// shown with the "Hero/Hero{i}End" texture.
		for(int i=1;i<gr.heroSpriteManager.Length;i++){
			if(gr.heroSpriteManager[i].gameObject.active){
				gr.heroSpriteManager[i].gameObject.active=false;
				gr.heroEndSpriteManager[i].renderer.material.mainTexture=Resources.Load("Hero/Hero"+i+"End",typeof(Texture2D)) as Texture2D;
				gr.heroEndSpriteManager[i].gameObject.active=true;
			}
		}
		
		foreach(HeroAI hero in gr.heroCtr.heros){
			if(victory){
				hero.Victory();
			}else{
				hero.Defeat();
			}
		}
	}
}
