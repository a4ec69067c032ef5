/*
 * Weapon stats: Init(id) copies entry id of three four-entry tables into public fields, so ids 0
 * to 3 are valid.
 */
using UnityEngine;

public class WeaponProperty : MonoBehaviour {

	
	public int weaponID = 0;
	
	public int attack = 0;
	public int attackDis = 0;
	
	

	
	public int cost = 0;
	
	public int count = 0;
	

	//武器耐久
	public float cDmgExistDura = 1;
	
	
	[System.NonSerialized]
	public int[] attackList = new int[] { 
		0, 800, 1200, 500
	};
	
	[System.NonSerialized]
	public int[] attackDisList = new int[] { 0, 2, 1, 50 };
	
	/// <summary>
	/// All zeros, so Init always sets cost to 0.
	/// </summary>
	[System.NonSerialized]
	public int[] costList = new int[4];
	
	public void Init(int id)
	{
		weaponID = id;
		attack = attackList[id];
		attackDis = attackDisList[id];
		
		cost = costList[id];
	}

}
