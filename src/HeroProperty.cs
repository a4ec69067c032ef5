/*
 * Per-hero stats: Init(id) copies entry id of each parallel stat table into the public fields that
 * other components read. Every per-hero table has 13 entries, so ids 0 to 12 are the valid range.
 */
using UnityEngine;

public class HeroProperty : MonoBehaviour {

	public const float cDegPerIdx = 45;
	public const float cSellRate = 0.5f;
	
	public int heroID = 0;
	public int landAttack = 0;
	public int airAttack = 0;
	public float attackIntval = 0;
	public float attackDis = 0;
	public int cost = 0;
	public int waitMode = 0;
	public float waitToPlaySound = 0;
	public float waitToPlayEffect = 0;
	public float waitToHurt = 0;
	
	/// <summary>
	/// NonSerialized stops Unity from saving these arrays with a scene or prefab, so each instance
	/// always starts with the values written here.
	/// </summary>
	[System.NonSerialized]
	public int[] landAttackList = new int[] { 0,55,40,0,80,40,45,35,65, 300, 20, 0, 80 };
	[System.NonSerialized]
	public int[] airAttackList = new int[] { 0,0,40,0,0,40,45,55,40,0,15,0,0 };
	[System.NonSerialized]
	public float[] attackIntvalList = new float[]  { 0, 1.2f, 1.3f, 1.2f, 2f, 1.5f, 1f, 0.5f, 1f, 4f, 1f, 0, 2f };
	[System.NonSerialized]
	public float[] attackDisList = new float[] { 0, 1.2f, 2.5f, 1.8f, 3.2f, 1.8f, 2.2f, 2.4f, 2.5f,4f, 1.8f, 0, 1.5f };
	[System.NonSerialized]
	public int[] waitModeList = new int[] { 0,0,0,0,0,0,0,0,1,0,0,0,0 };
	[System.NonSerialized]
	public float[] waitToPlaySoundList = new float[] { 0,0,0,0.5f,0,0,0.3f,0,0,0,0,0,0 };
	/// <summary>
	/// Static, so one cost table is shared by every hero; for example Init(4) sets cost to 180.
	/// </summary>
	[System.NonSerialized]
	public static int[] costList = new int[] { 
		0, 
		75,
		100, 
		60,
		180,
		200,
		175,
		200,
		225,
		300,
		25, 
		50,
		100
	};
	//0 cai, 1, qiu, 2, 穿墙弹, 3, ghost, 4,shouleidan, 5,隐身，6, 攻第二近的, 7, 快速射2, 8, 安静, 9 凤啸龙吟
	//10, gongshou , 11 , heioushou , 
	//12. 逗比哨兵
	[System.NonSerialized]
	public float[] waitToHurtList = new float[13];
	/// <summary>
	/// Like waitToHurtList, every entry is zero, and Init copies neither table, so waitToHurt and
	/// waitToPlayEffect keep their serialized values.
	/// </summary>
	[System.NonSerialized]
	public float[] waitToPlayEffectList = new float[13];
	
	[System.NonSerialized]
	public float[] heroSkillParamList = new float[] { 
		0.5f, // 冻结
		5, // 震荡
		0.8f, 
		0.25f,
		0.5f,
		0, // 改变比例
		3.5f,
		0.5f, // add contual when use 房子
		1.2f, // shou lei, if switching
		0.5f, // explosion month by 爆炸
		0.3f,
		1f, // 3 slot by 分歧
		0.5f, // band aid by 英雄急救包
		0.25f, // 铁板
		0.5f,  // 净化时间
		10f, // 金像本体时间
		3f // 忍者盾牌反弹
	};
	
	
	
	/// <summary>
	/// heroID is written before the first table lookup, so an id outside 0 to 12 leaves heroID
	/// changed and then throws IndexOutOfRangeException at landAttackList.
	/// </summary>
	public void Init(int id)
	{
		heroID = id;
		landAttack = landAttackList[id];
		airAttack = airAttackList[id];
		attackIntval = attackIntvalList[id];
		attackDis = attackDisList[id];
		
		cost = costList[id];
		
		waitMode = waitModeList[id];
		waitToPlaySound = waitToPlaySoundList[id];
	}
	

	
}
