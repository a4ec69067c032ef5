using System.Linq;
using UnityEngine;
using Xunit;

// The game's data tables: waves per map, depth scaling, unit stats and the achievement rules.
public class TableTests
{
	[Fact]
	public void EveryWaveOfEveryMapReadsMatchingRows()
	{
		int[] total = MonsterControl.GetTotalLevel();
		Assert.Equal(16, total[8]);
		Assert.Equal(21, total[9]);
		Assert.Equal(41, MonsterControl.GetTotalLevelByMapIndex(14));
		for (int map = 8; map <= 14; map++)
			for (int wave = 1; wave <= total[map]; wave++)
			{
				var gl = new MonsterControl.GeneralLevel(new Vector2(wave, MonsterControl._monByMapIndex[map]));
				Assert.True(gl.monsterCount.Length >= gl.monsterID.Length && gl.monsterLine.Length >= gl.monsterID.Length, "map " + map + " wave " + wave);
				Assert.InRange(gl.mulLineSpawn, 1, 3);
			}
	}

	[Fact]
	public void WaveRowsGiveSpawnDataAndResumeKeepsItsOwnIds()
	{
		var gl = new MonsterControl.GeneralLevel(new Vector2(1, MonsterControl._monByMapIndex[8]));
		Assert.Equal(new[] { 8, 3 }, gl.monsterID);
		var resumed = new MonsterControl.GeneralLevel(new Vector2(1, MonsterControl._monByMapIndex[8]), new[] { 5, 6 });
		Assert.Equal(new[] { 5, 6 }, resumed.monsterID);
		Assert.Equal(gl.monsterCount, resumed.resumeMCount);
		resumed.monsterCount[0]--;
		Assert.NotEqual(resumed.monsterCount[0], resumed.resumeMCount[0]);
	}

	[Fact]
	public void MonstersOfAMapAreDistinctInFirstSeenOrder()
	{
		int[] ids = new MonsterControl.GeneralLevel().GetMonsterByMapIndex(8);
		Assert.Equal(new[] { 8, 3, 2, 6, 5 }, ids.Take(5).ToArray());
		Assert.Equal(ids.Length, ids.Distinct().Count());
	}

	[Fact]
	public void ScaleFollowsDepthBands()
	{
		var node = new GameObject("node").AddComponent<WarTDNode>();
		Assert.Equal(1f, node.GetScaleByHeroZ(-4f));
		Assert.Equal(0.788f, node.GetScaleByHeroZ(1f), 3);
		Assert.Equal(0f, node.GetScaleByHeroZ(4.5f));
	}

	[Fact]
	public void UnitTablesFillTheirRows()
	{
		var go = new GameObject("unit");
		var hero = go.AddComponent<HeroProperty>();
		hero.Init(4);
		Assert.Equal(new object[] { 80, 0, 2f, 3.2f, 180 }, new object[] { hero.landAttack, hero.airAttack, hero.attackIntval, hero.attackDis, hero.cost });

		var mon = go.AddComponent<MonsterProperty>();
		mon.SetProperty(9);
		Assert.Equal(MonsterProperty.MonType.air, mon.monType);
		mon.SetProperty(15);
		Assert.Equal(new object[] { 100, 0.7f, MonsterProperty.MonType.land, 5 }, new object[] { mon.totalHp, mon.speed, mon.monType, mon.dropMoney });
		mon.SetProperty(12);
		Assert.Equal(MonsterProperty.MonSkill.wild, mon.monSkill);

		var wp = go.AddComponent<WeaponProperty>();
		wp.Init(2);
		Assert.Equal(new[] { 1200, 1, 0 }, new[] { wp.attack, wp.attackDis, wp.cost });
	}

	[Fact]
	public void AchievementsUnlockOnlyWhenTheirRuleHolds()
	{
		PlayerPrefs.DeleteAll();
		string k = DataDictionary.gameKey;
		PlayerPrefs.SetInt(k + "_LevelIndex", 11);
		for (int i = 8; i <= 10; i++) PlayerPrefs.SetInt(k + "_Map" + i + "Score", 2);
		UIAchievement.CheckedAndUnlockAchievement(1);
		Assert.False(PlayerPrefs.HasKey(k + "_Achievement1"));
		PlayerPrefs.SetInt(k + "_Map11Score", 3);
		UIAchievement.CheckedAndUnlockAchievement(1);
		Assert.Equal(1, PlayerPrefs.GetInt(k + "_Achievement1"));

		UIAchievement.CheckedAndUnlockAchievement(3);
		Assert.False(PlayerPrefs.HasKey(k + "_Achievement3"));
		PlayerPrefs.SetInt(k + "_Map9Score", 1);
		UIAchievement.CheckedAndUnlockAchievement(3);
		Assert.True(PlayerPrefs.HasKey(k + "_Achievement3"));

		UIAchievement.CheckedAndUnlockAchievement(6);
		Assert.Equal(6, PlayerPrefs.GetInt(k + "_Achievement6"));
	}
}
