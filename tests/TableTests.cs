/*
 * Checks the static data tables directly, without starting the app: the wave counts per map and
 * that each wave row has counts and spawn lines for every monster id, the distinct monster list of
 * a map, the depth-to-scale bands of a node and the achievement rules stored in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game's data tables: waves per map, depth scaling and the achievement rules.
public class TableTests
{
	[Fact]
	public void EveryWaveOfEveryMapReadsMatchingRows()
	{
		// total is indexed by map number: map 8 has 16 waves, map 9 has 21, and the per-map lookup
		// gives 41 for map 14.
		int[] total = MonsterControl.GetTotalLevel();
		Assert.Equal(16, total[8]);
		Assert.Equal(21, total[9]);
		Assert.Equal(41, MonsterControl.GetTotalLevelByMapIndex(14));
		for (int map = 8; map <= 14; map++)
			for (int wave = 1; wave <= total[map]; wave++)
			{
				// A wave row is looked up by a Vector2 of the wave number and the map's entry in
				// _monByMapIndex.
				var gl = new MonsterControl.GeneralLevel(new Vector2(wave, MonsterControl._monByMapIndex[map]));
				Assert.True(gl.monsterCount.Length >= gl.monsterID.Length && gl.monsterLine.Length >= gl.monsterID.Length, "map " + map + " wave " + wave);
				Assert.InRange(gl.mulLineSpawn, 1, 3);
			}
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
		// Depth -4 gives full scale, 1 gives 0.788, and 4.5 lies past the last band, which gives
		// 0.
		Assert.Equal(1f, node.GetScaleByHeroZ(-4f));
		Assert.Equal(0.788f, node.GetScaleByHeroZ(1f), 3);
		Assert.Equal(0.404f, node.GetScaleByHeroZ(4.2f), 3);   // the last band
		Assert.Equal(0f, node.GetScaleByHeroZ(4.5f));
	}

	[Fact]
	public void AchievementsUnlockOnlyWhenTheirRuleHolds()
	{
		// DeleteAll starts from empty prefs; achievement 1 stays locked with maps 8 to 10 at score
		// 2 and unlocks once Map11Score is 3.
		PlayerPrefs.DeleteAll();
		string k = DataDictionary.gameKey;
		PlayerPrefs.SetInt(k + "_LevelIndex", 11);
		for (int i = 8; i <= 10; i++) PlayerPrefs.SetInt(k + "_Map" + i + "Score", 2);
		UIAchievement.CheckedAndUnlockAchievement(1);
		Assert.False(PlayerPrefs.HasKey(k + "_Achievement1"));
		PlayerPrefs.SetInt(k + "_Map11Score", 3);
		UIAchievement.CheckedAndUnlockAchievement(1);
		Assert.Equal(1, PlayerPrefs.GetInt(k + "_Achievement1"));

		// Achievement 3 unlocks only after Map9Score is set to 1.
		UIAchievement.CheckedAndUnlockAchievement(3);
		Assert.False(PlayerPrefs.HasKey(k + "_Achievement3"));
		PlayerPrefs.SetInt(k + "_Map9Score", 1);
		UIAchievement.CheckedAndUnlockAchievement(3);
		Assert.True(PlayerPrefs.HasKey(k + "_Achievement3"));

		// Achievement 6 stores 6 rather than 1.
		UIAchievement.CheckedAndUnlockAchievement(6);
		Assert.Equal(6, PlayerPrefs.GetInt(k + "_Achievement6"));
	}
}
