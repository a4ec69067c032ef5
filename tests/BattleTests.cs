/*
 * Drives whole battles headlessly through a Runner. Each test seeds PlayerPrefs and the static
 * GameControl and GameInit choices, loads the MainGame scene, and then issues screen-space
 * commands (drag, tap, click, mouse, wait). It checks either lines of the runner's state text or
 * the live components reached through the GameRef object. The helpers build on one another: Battle
 * starts the scene, Build drags a hero button onto a spot, and Park pins chosen monsters near a
 * point. Park gives those monsters huge hp, so each hit shows as an exact drop in hp.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle layer (heroes, monster paths, props, sell tool, save/resume) played through MainGame.
// Map 8 layout: hero buttons at x 60,140,220,300 (y 440), props at 520/600/680, sell tool at 790;
// hero spot 1 at (437,260), spot 2 (307,220), spot 8 (377,290); mine spot 102 at (468,310).
public class BattleTests
{
	/// <summary>
	/// Found by name on each access, so it follows whatever scene the latest Runner has loaded.
	/// </summary>
	static GameRef Gr { get { return GameObject.Find("GameRef").GetComponent<GameRef>(); } }

	static Runner Battle(int map, params int[] heroes)
	{
		return Battle(null, false, map, heroes);
	}

	/// <summary>
	/// prefs is a file name handed to the Runner (null for none), and debug turns on the debug
	/// overlay used by the Win and KillAll clicks. FirstPlay is set to 1, while the help test shows
	/// that a run without it opens the help pages and pauses time.
	/// </summary>
	static Runner Battle(string prefs, bool debug, int map, params int[] heroes)
	{
		Runner r = new Runner(prefs, debug: debug, output: _ => { });
		PlayerPrefs.SetInt("Player1_FirstPlay", 1);
		GameControl.mapIndex = map;
		// The ids are appended to GameInit.heros and become the hero buttons in order. Battle(8,
		// 1, 2, 3, 4) gives Hero1 to Hero4 at x 60, 140, 220 and 300.
		GameInit.heros.AddRange(heroes);
		r.Exec("scene MainGame");
		return r;
	}

	/// <summary>
	/// Returns the first state line that begins with start. First throws when no line does, which
	/// fails the test.
	/// </summary>
	static string Line(Runner r, string start)
	{
		return r.State().Split('\n').First(l => l.StartsWith(start));
	}

	/// <summary>
	/// Steps one frame at a time for at most seconds × 30 frames (600 for the default 20), stopping
	/// as soon as done holds, then asserts that it holds.
	/// </summary>
	static void Until(Runner r, Func<bool> done, float seconds = 20)
	{
		for (int i = 0; i < seconds * 30 && !done(); i++) r.Frames(1);
		Assert.True(done(), "timed out");
	}

	/// <summary>
	/// slot is the 1-based hero button at x = 60 + 80 × (slot − 1), so slot 2 drags from 140. Any
	/// extra money is added and one frame run before the drag. The newest hero in the list is
	/// returned, so the caller relies on the build having succeeded.
	/// </summary>
	static HeroAI Build(Runner r, int slot, int money = 0, string spot = "437 260")
	{
		if (money > 0) { Gr.gameCtr.ModifyMoney(money); r.Frames(1); }
		r.Exec("drag " + (60 + 80 * (slot - 1)) + " 440 " + spot);
		return Gr.heroCtr.heros.Last();
	}

	/// <summary>Stops the wave and puts released monsters around a point (offsets in x,z); the rest far away.</summary>
	static MonsterAI[] Park(Runner r, Vector3 at, params float[] xz)
	{
		int n = xz.Length / 2;
		// Waits until at least n monsters have been released onto their paths.
		Until(r, () => Gr.monstersAI.Count(m => m != null && m.isGo) >= n);
		Gr.monsterCtr.DisposeMonsters();
		MonsterAI[] released = Gr.monstersAI.Where(m => m != null && m.isGo).ToArray();
		// Every released monster is first moved to x = −20, far from the point, so only the n
		// placed below can be in range.
		foreach (MonsterAI m in released) m.thisTransform.position = new Vector3(-20, 0, 0);
		for (int i = 0; i < n; i++)
		{
			// hp 10000 keeps each monster alive through many hits.
			released[i].mp.hp = 10000;
			// moveMagnitude 10, 9, 8… ranks the parked monsters by how far along they are, in the
			// order the offsets were given.
			released[i].af.moveMagnitude = 10 - i;
			released[i].thisTransform.position = new Vector3(at.x + xz[2 * i], 0, at.z + xz[2 * i + 1]);
		}
		return released.Take(n).ToArray();
	}

	[Fact]
	public void BattleStartsWithTheChosenMapAndHeroesAndMonstersWalkTheirPaths()
	{
		Runner r = new Runner(output: _ => { });
		PlayerPrefs.SetInt("Player1_LevelIndex", 14);
		PlayerPrefs.SetInt("Player1_FirstPlay", 1);
		// Map 10 and Hero1 are chosen through the menu buttons rather than by setting GameControl
		// directly.
		foreach (string c in new[] { "scene MainMenu_Level", "click Button-Map10", "click Button-Next", "wait 2", "click Button-Hero1", "click Button-Start", "wait 3" })
			r.Exec(c);
		Assert.Equal("money: 200  lives: 10/10  wave: 1/26 (spawning)", Line(r, "money"));
		Assert.StartsWith("hero buttons: Hero1 $75", Line(r, "hero buttons"));
		r.Exec("wait 6");
		MonsterAI[] walking = Gr.monstersAI.Where(m => m != null && m.isGo).ToArray();
		Assert.Equal(3, walking.Select(m => m.af.Points).Distinct().Count());   // map 10: three path lines
		foreach (MonsterAI m in walking)
		{
			// moveMagnitude lies between one less than the index of the point being walked to and
			// that index.
			Assert.InRange(m.af.moveMagnitude, m.af.Curpoint - 1, m.af.Curpoint);
			bool west = m.af.Points[m.af.Curpoint].x < m.thisTransform.position.x;
			// A sprite heading west is turned 180° about z and any other 0°, checked to one
			// decimal place.
			Assert.Equal(west ? 180f : 0f, m.af.spriteTransform.eulerAngles.z, 1);
		}
		r.Exec("wait 10");
		Assert.Contains("lives: 4/10", Line(r, "money"));   // each monster through costs a life

		// A second runner loads the battle in hard mode, which starts with 5 lives instead of 10.
		Runner hard = new Runner(output: _ => { });
		GameControl.gameMode = GameControl.GameMode.hard;
		hard.Exec("scene MainGame");
		Assert.Contains("lives: 5/5", Line(hard, "money"));
	}

	[Fact]
	public void HeroIsBuiltByDragOrTwoTapsOnAFreeSpotAndPaidFor()
	{
		Runner r = Battle(8, 1, 2, 3, 4);
		r.Exec("drag 60 440 437 260");
		r.Exec("tap 220 440");
		r.Exec("tap 307 220");
		Assert.Equal("heroes: Hero1 on spot 1 (437,260) wait (0 in range); Hero3 on spot 2 (307,220) wait (0 in range)", Line(r, "heroes"));
		r.Exec("tap 140 440");
		r.Exec("tap 437 260");          // taken
		r.Exec("drag 140 440 100 60");  // off the spots
		// 200 − 75 for Hero1 − 60 for Hero3 = 65. The tap on an occupied spot and the drag off the
		// spots took no money.
		Assert.Contains("money: 65 ", Line(r, "money"));
		Assert.Equal(2, Engine.Objects.Count(o => o.GetComponent<HeroAI>() != null));
		Assert.Contains("Hero2 $100 (140,440) greyed, Hero3 $60 (220,440), Hero4 $180 (300,440) greyed", Line(r, "hero buttons"));
		// Hero4 costs 180, more than the 65 left, so this drag builds nothing.
		r.Exec("drag 300 440 377 290");
		Assert.Equal(2, Gr.heroCtr.heros.Count);
	}

	[Fact]
	public void HeroesKillMonstersInRangeAndCollectTheirMoney()
	{
		Runner r = Battle(8, 2);
		HeroAI hero = Build(r, 1);
		Until(r, () => hero.heroState == HeroAI.HeroState.Attack);
		MonsterAI target = hero.tarMonster.GetComponent<MonsterAI>();
		Until(r, () => target.mp.hp <= 0);
		Assert.Equal(0, target.gameObject.layer);
		r.Exec("wait 0.2");
		Assert.DoesNotContain(target.collider, hero.monsters);
		// Hero2 costs 100 of the starting 200, leaving 100, and every dead monster adds 5.
		Assert.Equal(100 + 5 * Gr.monstersAI.Count(m => m != null && m.mp.hp <= 0), Gr.gameCtr.totalMoney);
	}

	[Fact]
	public void TheTargetIsTheMonsterFurthestAlongAndFliersOnlyForHeroesThatHitAir()
	{
		Runner r = Battle(8, 1);
		HeroAI hero = Build(r, 1);
		// The three monsters are parked close around the hero.
		MonsterAI[] m = Park(r, hero.thisT.position, 0.5f, 0.3f, -0.3f, 0.3f, 0.3f, -0.3f);
		m[1].af.moveMagnitude = 20;
		m[0].mp.monType = MonsterProperty.MonType.air;   // hero 1 has no air attack
		r.Exec("wait 0.2");
		// Only the two ground monsters are counted in range.
		Assert.Equal(2, hero.monsters.Count);
		Assert.Same(m[1].collider, hero.tarMonster);
		// The target, raised to moveMagnitude 20, has taken one hit of Hero1's land attack of 55.
		Assert.Equal(10000 - 55, m[1].mp.hp);
		m[1].thisTransform.position = new Vector3(-20, 0, 0);   // leaves the range: the next cycle takes the other
		// After one more attack cycle the target is m[2], the only ground monster left in range,
		// and the flier m[0] was never hit.
		r.Exec("wait 1.3");
		Assert.Same(m[2].collider, hero.tarMonster);
		Assert.Equal(10000, m[0].mp.hp);
	}

	[Fact]
	public void EachSpecialHeroDoesItsOwnThing()
	{
		// double hit: the target and then a monster in range (here the same one)
		Runner r = Battle(8, 7);
		HeroAI hero = Build(r, 1);
		MonsterAI[] m = Park(r, hero.thisT.position, 0.5f, 0.5f);
		r.Exec("wait 0.4");
		// Two hits of 35 on one monster: 10000 − 70.
		Assert.Equal(10000 - 2 * 35, m[0].mp.hp);

		// trap first, with its cooldown, then plain attacks
		r = Battle(8, 12);
		HeroFishmanAI fish = (HeroFishmanAI)Build(r, 1);
		m = Park(r, fish.thisT.position, 0.5f, 0.5f);
		r.Exec("wait 1");
		// A slowDownPer of 0.99 with hp unchanged shows the trap has caught the monster before any
		// damage.
		Assert.Equal(0.99f, m[0].mp.slowDownPer);
		Assert.Equal(10000, m[0].mp.hp);
		r.Exec("wait 2.5");
		// One plain hit of 80 after the trap, with the skill still unusable while it cools down.
		Assert.Equal(10000 - 80, m[0].mp.hp);
		Assert.False(fish.canUseSkill);

		// a slowed monster trapped: the trap shows its own effect
		r = Battle(8, 3, 12);
		Build(r, 1);
		fish = (HeroFishmanAI)Build(r, 2, 100, "377 290");
		m = Park(r, fish.thisT.position, 0.3f, 0.2f);
		r.Exec("wait 1");
		Assert.Equal(0.99f, m[0].mp.slowDownPer);
		Assert.NotNull(m[0].slowDownEffect);
		Assert.NotNull(m[0].trappedEffect);

		// line blast: the target, then once more each monster on the line back to the hero
		r = Battle(8, 9);
		// Hero 9 costs more than the starting money, so 200 is added first.
		hero = Build(r, 1, 200);
		m = Park(r, hero.thisT.position, 1.5f, 1.5f, 0.8f, 0.75f, -1.5f, 0.5f);
		r.Exec("wait 0.5");
		// m[0], the target, loses 600 and m[1], on the line towards the hero, loses 300. m[2], on
		// the hero's other side, loses nothing.
		Assert.Equal(new[] { 10000 - 600, 10000 - 300, 10000 }, m.Select(x => x.mp.hp).ToArray());

		// slow: no damage, half speed
		r = Battle(8, 3);
		hero = Build(r, 1);
		m = Park(r, hero.thisT.position, 0.5f, 0.5f);
		r.Exec("wait 0.6");
		Assert.Equal(0.5f, m[0].mp.slowDownPer);
		// The walking speed is half the monster's base speed, to three decimal places.
		Assert.Equal(m[0].mp.speed * 0.5f, m[0].af.speed, 3);
		Assert.Equal(10000, m[0].mp.hp);
	}

	[Fact]
	public void AuraHeroRaisesNeighboursUntilSoldAndAStunStopsAHeroForThreeSeconds()
	{
		Runner r = Battle(8, 1, 5);
		HeroAI one = Build(r, 1);
		Build(r, 2, 100, "377 290");
		Assert.True(one.attackUp);
		// With the Hero5 neighbour on spot 8, Hero1's land attack rises from 55 to 82.
		Assert.Equal(82, one.heroPro.landAttack);
		// Dragging the sell tool onto spot 8 sells Hero5.
		r.Exec("drag 790 440 377 290");
		r.Exec("wait 1.5");
		Assert.False(one.attackUp);
		Assert.Equal(55, one.heroPro.landAttack);
		Assert.Contains("money: 125 ", Line(r, "money"));   // 200 - 75 + 100 - 200 + 100

		Park(r, one.thisT.position, 0.5f, 0.5f);
		r.Exec("wait 0.2");
		// Sends HeroGetStun to every collider on layer 28 within 1 unit of the hero, which
		// includes Hero1 itself.
		foreach (Collider c in Physics.OverlapSphere(one.thisT.position, 1, 1 << 28)) c.SendMessage("HeroGetStun");
		r.Exec("wait 2.5");
		// Still stopped 2.5 s after the stun, and working again 1 s later.
		Assert.False(one.enabled);
		Assert.Equal(HeroAI.HeroState.Wait, one.heroState);
		r.Exec("wait 1");
		Assert.True(one.enabled);
		Assert.Equal(HeroAI.HeroState.Attack, one.heroState);
	}

	[Fact]
	public void SellingAHeroGivesHalfItsCostBackAndFreesTheSpot()
	{
		Runner r = Battle(8, 1);
		Build(r, 1);
		r.Exec("drag 790 440 307 220");     // no hero there: cancelled
		// Tapping the sell tool and then the hero also sells it.
		r.Exec("tap 790 440");
		r.Exec("tap 437 260");
		r.Exec("wait 1.5");
		// 200 − 75 + 37 = 162: half of 75 is given back, rounded down.
		Assert.Contains("money: 162 ", Line(r, "money"));
		Assert.Equal("heroes: none", Line(r, "heroes"));
		GameObject spot = Gr.currentBuildMap.GetComponentsInChildren<BuildRef>()[0].gameObject;
		// The freed spot is back on layer 29.
		Assert.Equal(29, spot.layer);
		Assert.Equal(0, Engine.Objects.Count(o => o.GetComponent<RemoveAI>() != null || o.GetComponent<HeroAI>() != null));
	}

	[Fact]
	public void PropsSpendOneEachAndAtZeroOnlyAskBilling()
	{
		Runner r = Battle(8);
		// One of each prop, shown on the buttons by UpdatePropCount.
		foreach (int p in new[] { 1, 2, 3 }) PlayerPrefs.SetInt("Player1_Prop" + p, 1);
		Gr.uiGame.UpdatePropCount();
		r.Exec("wait 9");
		MonsterAI lead = Gr.monstersAI[1];
		Vector3 s = Camera.main.WorldToScreenPoint(lead.thisTransform.position);
		r.Exec("drag 520 440 " + (int)s.x + " " + (int)(480 - s.y + 40));   // the grenade is held 40 px above the finger
		Assert.True(lead.mp.hp <= 0);
		r.Exec("drag 600 440 500 200");     // not a mine spot
		r.Exec("drag 600 440 468 310");
		Assert.Contains("102 (468,310) mined", Line(r, "mine spots"));
		r.Exec("tap 680 440");
		r.Exec("wait 1");
		// The bombing prop is cooling down after its use.
		Assert.True(BombingManager.cd);
		Assert.StartsWith("monsters: 0 alive", Line(r, "monsters"));
		Assert.Equal("props: grenade 0  mine 0  bombing 0 (cooling down)", Line(r, "props"));
		int money = Gr.gameCtr.totalMoney;
		// Tapping the grenade button at zero grenades only writes a billing request to the log. No
		// money is taken and the count stays 0.
		r.Exec("tap 520 440");
		r.Exec("wait 0.2");
		Assert.Contains("BuyProp3Complete(\"2\")", string.Join("\n", r.Lines));
		Assert.Equal(money, Gr.gameCtr.totalMoney);
		Assert.Equal(0, PlayerPrefs.GetInt("Player1_Prop1"));
	}

	[Fact]
	public void AMineGoesOffUnderAGroundMonsterAndFreesItsSpot()
	{
		Runner r = Battle(8);
		PlayerPrefs.SetInt("Player1_Prop2", 1);
		r.Exec("drag 600 440 468 310");
		WeaponAI mine = Engine.Objects.Select(o => o.GetComponent<WeaponAI>()).First(w => w != null);
		// Two monsters are parked 3 units off the mine, and each is then moved onto it in turn.
		MonsterAI[] m = Park(r, mine.thisT.position, 3f, 3f, 3f, 3f);
		m[0].mp.monType = MonsterProperty.MonType.air;
		m[0].thisTransform.position = mine.thisT.position;
		r.Exec("wait 0.2");
		Assert.Contains("102 (468,310) mined", Line(r, "mine spots"));   // a flier does not set it off
		m[1].mp.hp = 100;
		m[1].thisTransform.position = mine.thisT.position + new Vector3(0.1f, 0, 0);
		r.Exec("wait 0.2");
		Assert.Equal(10000, m[0].mp.hp);
		Assert.True(m[1].mp.hp <= 0);
		// The mine counts the one ground monster it killed.
		Assert.Equal(1, mine.killEnemyCount);
		Assert.Contains("102 (468,310) free", Line(r, "mine spots"));
	}

	[Fact]
	public void TheHelpPagesPauseTheFirstBattleUntilTheLastTap()
	{
		// Without FirstPlay set, the first battle opens the help menu and sets time scale to 0
		// until four taps at the screen centre.
		Runner r = new Runner(output: _ => { });
		r.Exec("scene MainGame");
		Assert.Equal("open menu: -Help1", Line(r, "open menu"));
		Assert.Equal(0, Time.timeScale);
		for (int i = 0; i < 4; i++) r.Exec("tap 427 240");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DefeatWhenLivesRunOutAndVictoryUnlocksTheNextMap()
	{
		Runner r = Battle(8);
		// With no heroes built, the lives run out within 60 seconds.
		r.Exec("wait 60");
		Assert.Contains("over: defeat", Line(r, "battle"));

		r = Battle(null, true, 8, 1);
		HeroAI hero = Build(r, 1);
		r.Exec("mouse 350 200");            // the debug overlay's Win
		r.Exec("wait 5");
		Assert.Contains("over: victory", Line(r, "battle"));
		// After victory the hero's sprite uses the end-of-battle manager and animation 0. The
		// saved progress gives LevelIndex 9 after map 8, one medal, score 3 and 120 EP.
		Assert.Equal(0, hero.heroSprite.CurAnim);
		Assert.Same(Gr.heroEndSpriteManager[1], hero.heroSprite.manager);
		Assert.Equal(9, PlayerPrefs.GetInt("Player1_LevelIndex"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player1_Medal"));
		Assert.Equal(3, PlayerPrefs.GetInt("Player1_Map8Score"));
		Assert.Equal(120, PlayerPrefs.GetInt("Player1_EP"));
	}

	[Fact]
	public void PauseSavesTheBattleAndContinueResumesIt()
	{
		// A temporary file keeps the prefs, so the second Runner can read back what pause saved.
		string file = Path.GetTempFileName();
		Runner r = Battle(file, false, 8, 1, 2);
		PlayerPrefs.SetInt("Player1_Prop2", 1);
		r.Exec("drag 60 440 437 260");
		r.Exec("drag 600 440 468 310");
		r.Exec("wait 10");
		string monsters = Line(r, "monsters");
		int money = Gr.gameCtr.totalMoney;
		r.Exec("pause");
		// The saved text lists the hero on spot 1 and the mine on spot 102.
		Assert.Equal("1,1|", PlayerPrefs.GetString("Player1_Normal_HeroCtr"));
		Assert.Equal("102|", PlayerPrefs.GetString("Player1_Normal_Mines"));

		// A fresh runner on the same file resumes through the main menu's Continue button.
		r = new Runner(file, output: _ => { });
		r.Exec("scene MainMenu");
		r.Exec("click Button-Continue");
		r.Exec("wait 4");
		Assert.Equal(money, Gr.gameCtr.totalMoney);
		Assert.Contains("lives: 10/10  wave: 1/16", Line(r, "money"));
		Assert.StartsWith("heroes: Hero1 on spot 1 (437,260)", Line(r, "heroes"));
		Assert.Contains("102 (468,310) mined", Line(r, "mine spots"));
		// Compares both monster lines only up to the position of "alive" in the saved line.
		Assert.Equal(monsters.Substring(0, monsters.IndexOf("alive")), Line(r, "monsters").Substring(0, monsters.IndexOf("alive")));
		File.Delete(file);
	}

	[Fact]
	public void AWaveSavedWithNoMonsterAliveResumesFromTheSavedIndexAndOnItsPaths()
	{
		Runner r = new Runner(output: _ => { });
		PlayerPrefs.SetInt("Player1_FirstPlay", 1);
		// The saved battle is written straight into PlayerPrefs, and isResumed is set before the
		// scene loads, as Continue would.
		PlayerPrefs.SetString("Player1_Normal_GameData", "200|40|10|14|1|0");
		PlayerPrefs.SetString("Player1_Normal_Spawn", "0,0;11,18;1");
		PlayerPrefs.SetString("Player1_Normal_PickHeros", "1|");
		GameControl.isResumed = true;
		r.Exec("scene MainGame");
		r.Exec("wait 1");
		r.Exec("click Button-Run");
		r.Exec("wait 8");
		Assert.Contains("wave: 41/41", Line(r, "money"));
		MonsterAI[] m = Gr.monstersAI.Where(x => x != null && x.isGo).ToArray();
		// The two pending monsters from the saved spawn data appear in order, each on its own
		// path.
		Assert.Equal(new[] { 11, 18 }, m.Select(x => x.monsterID).ToArray());
		Assert.NotSame(m[0].af.Points, m[1].af.Points);

		// pending monsters of a wave with none alive: from the saved index (1, slot 0 is never saved), after the pause
		r = new Runner(output: _ => { });
		PlayerPrefs.SetInt("Player1_FirstPlay", 1);
		PlayerPrefs.SetString("Player1_Normal_GameData", "200|1|10|8|1|0");
		PlayerPrefs.SetString("Player1_Normal_Spawn", "1,1;8,3;1");
		PlayerPrefs.SetString("Player1_Normal_PickHeros", "1|");
		GameControl.isResumed = true;
		foreach (string c in new[] { "scene MainGame", "wait 1", "click Button-Run", "wait 2" })
			r.Exec(c);
		Assert.True(Gr.monstersAI[0] == null);
		Assert.Equal(new[] { 8, 3 }, new[] { Gr.monstersAI[1].monsterID, Gr.monstersAI[2].monsterID });
		Assert.False(Gr.monstersAI[1].isGo);
	}

	[Fact]
	public void TheDemoGateAsksBillingAndTheUnpaidAnswerEndsTheBattle()
	{
		Runner r = Battle(8, 1);
		r.Exec("pause");
		Assert.True(PlayerPrefs.HasKey("Player1_Normal_GameData"));
		// After 121 seconds the unpaid demo answer returns to MainMenu, marks PlayGameDemo and
		// deletes the saved battle.
		r.Exec("wait 121");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayGameDemo"));
		Assert.False(PlayerPrefs.HasKey("Player1_Normal_GameData"));
	}

	[Fact]
	public void DebugOverlayAndPointRecorder()
	{
		Runner r = Battle(null, true, 8, 1);
		Build(r, 1);
		r.Exec("wait 9");
		Assert.StartsWith("debug: ver: 1.2(980)", Line(r, "debug"));
		r.Exec("mouse 50 125");             // KillAll: each of the wave's 10 monsters pays once, whoever killed it
		// 200 − 75 for Hero1 leaves 125, plus 5 for each of the 10 monsters.
		Assert.Equal(125 + 5 * 10, Gr.gameCtr.totalMoney);
		r.Exec("mouse 50 25");              // Print the recorded points; the click itself records z = 4.3
		r.Exec("mouse 50 25");
		Assert.Contains(r.Lines, l => l.Contains(" , 4.30f ),"));
		r.Exec("click Button-Option");
		r.Exec("click Button-Restart");
		r.Exec("wait 3");
		Assert.Equal(new[] { 1, 3 }, GameInit.heros);
	}
}
