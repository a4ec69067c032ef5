/*
 * Per-monster stats: SetProperty(id) fills totalHp, speed, land or air type, drop money and skill
 * from parallel tables indexed by monster id. The hp, speed and drop tables have 19 entries, so
 * ids 0 to 18 are usable, and ids 14 and 15 are read as id 1.
 */
using UnityEngine;

public class MonsterProperty : MonoBehaviour {

	public Transform thisT;

	public int hp = 0;
	public int totalHp;
	
	public MonType monType;
	public float speed;
	
	
	public int dropMoney = 0;
	
	public MonSkill monSkill = MonSkill.none;

	public RoadCollision road;
	
	// 0 - 机器人， 1 - boss_lu, 2 - boss_dong, 
	// 3 - boss_cao, 4 - boss_gun, 5 - boss_mini 
	
	public bool isBoss = false;
	public float hpCoefficient;
	public bool isInvincible = false;
	
	public float slowDownTime;
	public float slowDownPer;
	
	public float wildTime;
	public float wildPer;
	
	private int[] monHp = new int[] {0, 100, 120, 90
		,120 // 炸弹1
		, 130 // 2
		, 150 // 3
		, 220 // 4
		, 150 // 5
		, 80, // 6
		100,  // 7 
		3500, // 8 boss
		2500, // 9
		2500, // 10
		100, // 11 static bj
		100, // 12 zhuanpan
		1000, // 13 xrm
		2500, // 14 ssb
		3000, // 15 jzb
	};
	
	
	
	private float[] monSpeed = new float[] { 0, 0.7f, 0.8f, 1.5f, 1.3f, 1.1f, 1.4f, 0.8f, 0.9f, 0.6f
		, 0.8f // 炸弹1
		, 0.8f
		, 0.8f
		, 0.8f
		, 0.7f
		, 0.7f
		, 0.75f // xrm
		, 1f // ssb
		, 1f // jzb
	};
	
	private int[] monDropMoney = new int[] { 0, 5, 5, 5, 5, 5, 5, 5, 5, 5
		, 5, 10, 10, 10 // special 11 12 13
		, 5, 5, 10, 10, 10// 14 15
	};
	
	public enum MonType : int {
		land = 0,
		air = 1
	}
	
	public enum MonSkill : int {
		none,
		wild,
		cure,
		escape,
		aoestun
	};
	
	private MonSkill[] monSkills = new MonSkill[] {
		MonSkill.none
		, MonSkill.none
		, MonSkill.none
		, MonSkill.none
		, MonSkill.none
		, MonSkill.escape
		, MonSkill.none
		, MonSkill.none
		, MonSkill.none
		, MonSkill.none //9
		, MonSkill.none // 10
		, MonSkill.none // 11
		, MonSkill.wild // 12
		, MonSkill.cure // 13
		, MonSkill.none // 14
		, MonSkill.none // 15
		, MonSkill.aoestun // 16
		, MonSkill.none // 17
		, MonSkill.none // 18 移动飘
		, MonSkill.none // 19
	};
	
	/// <summary>
	/// Not read by SetProperty, so hpCoefficient keeps whatever value it already had.
	/// </summary>
	private float[] monHpCoefficient = new float[] {
		0, // null
		1f, // 1
		1.2f,
		0.9f,
		1.2f,
		1.8f,
		1.5f,
		2.2f,
		1.5f,
		1f, // 10 
		1.8f, 10f, 8f, 6f, 10f, 10f, 25f
	};
	/// <summary>
	/// true marks an air monster; only ids 9 and 10 are true, so every other id becomes
	/// MonType.land.
	/// </summary>
	private bool[] monTypes = new bool[] {
		false,false,false,false,false,false,false,false,false,true,
		true,false,false,false,false,false,false,false,false,false,
		false,
	};
	
	public void SetProperty(int id)
	{
		// Example: SetProperty(15) gives totalHp 100, speed 0.7, land, dropMoney 5 and no skill,
		// the values of id 1.
		if(id == 14 || id == 15)
		{ 
			id = 1;
		}
		
		// Only totalHp is set; hp is left as it was.
		totalHp = monHp[id];
		
		speed = monSpeed[id];
		
		monType = monTypes[id] ? MonType.air : MonType.land;
		
		dropMoney = monDropMoney[id];
		
		// Example: id 12 gives totalHp 2500, speed 0.8, dropMoney 10 and MonSkill.wild.
		monSkill = monSkills[id];
	}
	
}
