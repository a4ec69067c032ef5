/*
 * Drives the menu layer end to end through a scripted Runner. Each test starts the app with prefs
 * seeded into PlayerPrefs, then feeds it click, tap, type, key, drag and wait lines. It then
 * checks PlayerPrefs, static menu state such as MainMenu.openMenus and isRun, the loaded level and
 * widgets looked up by name. Run seeds the prefs before Start, and Find, W and Logged read results
 * back once the commands have run. Tests that add UIList entries remove them in finally, so the
 * shared table is unchanged for later tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The menu layer (MainMenu, Command, ScenesInit, DataDictionary, ...) through the host's menu scenes: one test per
// menu feature, then the layer's own rules.
public class MenuTests
{
	// A fresh start of the app (prefs in memory, set from key/value pairs first), at Logo->MainMenu or at scene.
	static Runner Run(string scene, params object[] prefs)
	{
		// The output callback discards text, while Logged still reads what the runner records in
		// r.Lines.
		Runner r = new Runner(output: _ => { });
		// prefs alternate key and value, so the loop steps by two; an odd count makes prefs[i + 1]
		// run past the end and throw.
		for (int i = 0; i < prefs.Length; i += 2)
		{
			string k = (string)prefs[i];
			// A boxed int goes to SetInt and anything else is cast to string; for example
			// ("Player1_Medal", 3) sets an int and ("Player1_Normal_PickHeros", "1|2|") a string,
			// while a float would throw on the cast.
			if (prefs[i + 1] is int) PlayerPrefs.SetInt(k, (int)prefs[i + 1]);
			else PlayerPrefs.SetString(k, (string)prefs[i + 1]);
		}
		// Seeding happens before Start, so the first scene already reads the keys.
		r.Start(scene);
		return r;
	}

	static void Do(Runner r, params string[] lines)
	{
		// Lines run strictly in order, so a wait placed after a click lets the scene change it
		// started finish before the asserts.
		foreach (string l in lines) r.Exec(l);
	}

	static T Find<T>() where T : Component
	{
		// Takes the first object in Engine.Objects that has a T; First throws when none exists, so
		// a missing component fails the test instead of yielding null.
		return Engine.Objects.Select(g => g.GetComponent(typeof(T)) as T).First(c => c != null);
	}

	static GUIQuadObj W(string name)
	{
		return Runner.FindWidget(name);
	}

	static bool Logged(Runner r, string text)
	{
		// A substring match against any recorded line, so a fragment such as "Can't buy" is
		// enough.
		return r.Lines.Any(l => l.Contains(text));
	}

	// ---- the menu features -------------------------------------------------------------------------------

	[Fact]
	public void PlayersAreCreatedRenamedSwitchedAndDeleted()
	{
		// A fresh start already creates Player1 with 200 EP and 3 of Prop1.
		Runner r = Run(null);
		Assert.Equal(200, PlayerPrefs.GetInt("Player1_EP"));
		Assert.Equal(3, PlayerPrefs.GetInt("Player1_Prop1"));
		// The first new user fills slot 1: Game1_Key points at Player1, whose UserName becomes
		// Bob.
		Do(r, "click Button-User", "click Button-NewUser", "type Bob", "click Button-NameOK");
		Assert.Equal("Player1", PlayerPrefs.GetString("Game1_Key"));
		Assert.Equal("Bob", PlayerPrefs.GetString("Player1_UserName"));
		// An empty name still creates Player2 in slot 2 and gives it a default name of Player
		// followed by digits.
		Do(r, "click Button-NewUser", "type", "click Button-NameOK");
		Assert.Equal("Player2", PlayerPrefs.GetString("Game2_Key"));
		Assert.Matches("^Player[0-9]+$", PlayerPrefs.GetString("Player2_UserName"));
		Assert.Equal(new[] { true, true }, UIMain.userEnabled);

		Do(r, "click Button-Player2", "click Button-ReName", "type Zed", "click Button-NameOK");
		Assert.Equal("Zed", PlayerPrefs.GetString("Player2_UserName"));
		// EP written directly into prefs must survive loading Player2 and a round trip through the
		// shop, so switching users leaves Player1's values alone.
		PlayerPrefs.SetInt("Player1_EP", 320);
		Do(r, "click Button-Player2", "click Button-LoadUser", "click Button-Shop", "wait 2.5", "click Button-Back", "wait 2.5");
		Assert.Equal("Player2", DataDictionary.gameKey);
		Assert.Equal("Player2", PlayerPrefs.GetString("Game_Key"));
		Assert.Equal(320, PlayerPrefs.GetInt("Player1_EP"));

		// Deleting Player1 clears slot 1's keys but keeps Player2, and userNames shows the freed
		// slot as an empty string.
		Do(r, "click Button-User", "click Button-Player1", "click Button-DeleteUser", "click Button-DeleteOK");
		Assert.False(PlayerPrefs.HasKey("Game1_Key"));
		Assert.False(PlayerPrefs.HasKey("Player1_UserName"));
		Assert.Equal("Zed", PlayerPrefs.GetString("Player2_UserName"));
		Assert.Equal(new[] { "", "Zed" }, UIMain.userNames);
		Do(r, "click Button-User", "click Button-NewUser", "type Carol", "click Button-NameOK");
		// The next new user may reuse slot 1 under any key, so the name is read through whatever
		// key Game1_Key now holds.
		Assert.Equal("Carol", PlayerPrefs.GetString(PlayerPrefs.GetString("Game1_Key") + "_UserName"));
	}

	[Fact]
	public void LanguageToggleReloadsTheMenuAndSlidersStoreVolumes()
	{
		Runner r = Run(null);
		// The default language is zh-Hans; the zh button stores en, and two "[scene MainMenu]"
		// lines show that the toggle reloaded the menu.
		Assert.Equal("zh-Hans", Multilingual.Language);
		Do(r, "click Button-Option", "wait 1", "click Button-Language-zh", "wait 1.5");
		Assert.Equal("en", PlayerPrefs.GetString("Language"));
		Assert.Equal(2, r.Lines.Count(l => l == "[scene MainMenu]"));
		Assert.True(MainMenu.isRun);

		Do(r, "click Button-Option", "wait 1");
		Assert.False(W("Button-Language-zh").Visible);
		// The tap at x 352 stores a music volume of 0.25 and the tap at x 577 a sound volume of 1;
		// the music AudioSource takes the new value at once.
		Do(r, "tap 352 170", "tap 577 240");
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("Music_Volume"), 3);
		Assert.Equal(1f, PlayerPrefs.GetFloat("Sound_Volume"), 3);
		Assert.Equal(0.25f, (Sounds.music.GetComponent(typeof(AudioSource)) as AudioSource).volume, 3);
		// after a reload the options show the current language and the knobs at the stored volumes
		Do(r, "click Button-CloseOption", "wait 1", "click Button-Option", "wait 1", "click Button-Language-en", "wait 1.5",
			"click Button-Option", "wait 1");
		// Once the en button has switched the language back, the zh button shows again and the
		// music knob sits at the stored x of 352.
		Assert.True(W("Button-Language-zh").Visible);
		Assert.Equal(352f, W("MusicSlider-Knob").Location.x, 1);
	}

	[Fact]
	public void ContinueNeedsASaveAndResumesItOnceNewGameGoesToLevels()
	{
		Runner r = Run(null);
		// Without a save, Continue is disabled and tinted off-white, and New Game goes to level
		// select.
		Assert.False(W("Button-Continue").Enabled);
		Assert.NotEqual(Color.white, W("Button-Continue").Tint);
		Do(r, "click Button-NewGame", "wait 2");
		Assert.Equal("MainMenu_Level", Application.loadedLevelName);

		// A seeded Normal save enables Continue; resuming reaches MainGame with the expected money
		// and lives, and HasSave is deleted, so the save resumes only once.
		r = Run(null, "Player1_Normal_HasSave", 1, "Player1_Normal_GameData", "150|1|7|8|0|0",
			"Player1_Normal_PickHeros", "1|2|", "Player1_Normal_HeroCtr", "", "Player1_Normal_Mines", "",
			"Player1_Normal_Monsters", "", "Player1_Normal_Spawn", "9,1;8,3;1", "Player1_FirstPlay", 1);
		Assert.True(W("Button-Continue").Enabled);
		Do(r, "click Button-Continue", "wait 2");
		Assert.Equal("MainGame", Application.loadedLevelName);
		string state = r.State();
		Assert.Contains("money: 150", state);
		Assert.Contains("lives: 7/10", state);
		Assert.False(PlayerPrefs.HasKey("Player1_Normal_HasSave"));
	}

	[Fact]
	public void QuitDialogOnEscapePausesTheGameCancelGivesInputBackQuitEnds()
	{
		Runner r = Run(null);
		// Escape opens Quit as the only menu, and clicks on buttons outside it are ignored.
		Do(r, "key Escape");
		Assert.Equal(new[] { "Quit" }, MainMenu.openMenus);
		Do(r, "click Button-Option");
		Assert.DoesNotContain("Option", MainMenu.openMenus);     // outside the open dialog: blocked
		Do(r, "click Button-QuitCancel");
		Assert.Empty(MainMenu.openMenus);
		Assert.False(MainMenu.isOpenChildMenu);
		Assert.False(UIQuit.enabled);

		// In a running game, Escape pauses with timeScale 0, Cancel restores 1, and OK ends the
		// app.
		r = Run("MainGame", "Player1_FirstPlay", 1);
		Do(r, "wait 0.5", "key Escape");
		Assert.Equal(0f, Time.timeScale);
		Do(r, "click Button-QuitCancel");
		Assert.Equal(1f, Time.timeScale);
		Do(r, "key Escape", "click Button-QuitOK");
		Assert.True(r.Quit);
		Assert.Equal(1, PlayerPrefs.GetInt("Player1_Normal_HasSave"));     // the engine's OnApplicationQuit saved it
	}

	[Fact]
	public void LevelSelectPicksMapAndModeUnlocksWithMedalsAndShowsScores()
	{
		// A width of 31 for this UI entry becomes the width of map 8's score badge.
		UIList.uiList["mapkuang-jingxin"] = new UIProperty { width = 31, height = 11 };
		try
		{
			// LevelIndex 10 leaves map 11 locked; picking Map9 and then the mode button sets
			// mapIndex 9 and gameMode hard.
			Runner r = Run("MainMenu_Level", "Player1_LevelIndex", 10, "Player1_Medal", 0, "Player1_Map8Score", 1);
			Assert.Equal(31, W("Score-Map8").Width);
			Do(r, "click Button-Map9", "click Button-Easy");
			Assert.Equal(9, GameControl.mapIndex);
			Assert.Equal(GameControl.GameMode.hard, GameControl.gameMode);

			// With 0 medals the lock only logs a refusal and opens no menu.
			Do(r, "click Lock-Map11");                  // 0 medals: refused
			Assert.True(Logged(r, "Can't buy"));
			Assert.Empty(MainMenu.openMenus);

			// With 3 medals the lock opens PayMenu; paying raises LevelIndex from 10 to 11 and
			// costs one medal, leaving 2.
			r = Run("MainMenu_Level", "Player1_LevelIndex", 10, "Player1_Medal", 3);
			Do(r, "click Lock-Map11");
			Assert.Equal(new[] { "PayMenu" }, MainMenu.openMenus);
			Do(r, "click Button-PayOK", "wait 0.2");
			Assert.Equal(11, PlayerPrefs.GetInt("Player1_LevelIndex"));
			Assert.Equal(2, PlayerPrefs.GetInt("Player1_Medal"));
			Assert.Empty(MainMenu.openMenus);
			Assert.True(MainMenu.isRun);
			Assert.Equal("MainMenu", W("Button-Map11").gameObject.tag);     // now a map button that can be clicked
			Assert.False(W("Lock-Map11").Visible);
			// Matching "rror" catches both "Error" and "error".
			Assert.DoesNotContain(r.Lines, l => l.Contains("rror"));
		}
		finally
		{
			UIList.uiList.Remove("mapkuang-jingxin");
		}
	}

	[Fact]
	public void HeroSelectReadiesFiveAtMostUnlocksWithMedalsAndStarts()
	{
		// With 4 medals, buying hero 6 appends 6 to the bought list and leaves 3 medals.
		Runner r = Run("MainMenu_Ready", "Player1_Medal", 4);
		Do(r, "click Lock-Hero6", "click Button-PayOK", "wait 0.2");
		Assert.Equal("1|2|3|4|7|6", PlayerPrefs.GetString("Player1_BuyHeros"));
		Assert.Equal(3, PlayerPrefs.GetInt("Player1_Medal"));
		UIReady ur = Find<UIReady>();
		// Clicking six heroes readies only the first five, so hero 6 stays out.
		foreach (int h in new[] { 1, 2, 3, 4, 7, 6 }) Do(r, "click Button-Hero" + h);
		Assert.Equal(new[] { 1, 2, 3, 4, 7 }, ur.readyHeros);
		// Ready2 removes the second ready slot, hero 2, and Start passes the remaining four to
		// GameInit.heros.
		Do(r, "click Button-Ready2");
		Assert.Equal(new[] { 1, 3, 4, 7 }, ur.readyHeros);
		Do(r, "click Button-Start", "wait 2");
		Assert.Equal("MainGame", Application.loadedLevelName);
		Assert.Equal(new[] { 1, 3, 4, 7 }, GameInit.heros);
	}

	[Fact]
	public void StoreSellsForEPRefusesWhenShortAndBillingChangesNothing()
	{
		// From 650 EP, Prop4 costs 500 and gives a medal, leaving 150; Prop1 then costs 100,
		// leaving 50 and raising its count from 3 to 4; a second Prop1 with only 50 EP changes
		// nothing.
		Runner r = Run("MainMenu_Store", "Player1_EP", 650, "Player1_Prop1", 3);
		Do(r, "click Button-BuyProp4");
		Assert.Equal(150, PlayerPrefs.GetInt("Player1_EP"));
		Assert.Equal(1, PlayerPrefs.GetInt("Player1_Medal"));
		Do(r, "click Button-BuyProp1");
		Assert.Equal(50, PlayerPrefs.GetInt("Player1_EP"));
		Assert.Equal(4, PlayerPrefs.GetInt("Player1_Prop1"));
		Do(r, "click Button-BuyProp1");
		Assert.Equal(50, PlayerPrefs.GetInt("Player1_EP"));
		Assert.Equal(4, PlayerPrefs.GetInt("Player1_Prop1"));

		// Snapshot of every pref, used to check that the billing packs, the swipes and PayEP leave
		// all of them unchanged while the "2" answers are logged as callbacks.
		string before = string.Join(";", PlayerPrefs.All.Select(kv => kv.Key + "=" + kv.Value));
		Do(r, "click Button-Pack2", "click Button-Pack3", "drag 200 450 200 50", "wait 1", "drag 200 450 200 50", "wait 1",
			"click Button-Pack5", "click Button-Pack7", "click Button-Pack8", "click Button-EP2", "click Button-PayEP", "wait 0.2");
		Assert.True(Logged(r, "UIStory.PayResult(\"2\")"));
		Assert.True(Logged(r, "Button-Pack8.BuyProp8Complete(\"2\")"));
		Assert.True(MainMenu.isRun);
		Assert.Equal(before, string.Join(";", PlayerPrefs.All.Select(kv => kv.Key + "=" + kv.Value)));
	}

	[Fact]
	public void VipCheckAnsweredUnpaidKeepsTheNonMemberLayoutAndAMemberSeesTheGiftCountdown()
	{
		// A stored isVIP flag does not make a member: the check answers "2", isVIP stays false,
		// and the non-member objects (boundObjs 17, VIPObjs 4) are the ones shown.
		Runner r = Run(null, "Player1_isVIP", 1);
		Do(r, "wait 0.3");
		Assert.True(Logged(r, "UIMain.VipCheckedOver(\"2\")"));
		UIMain ui = Find<UIMain>();
		Assert.False(UIMain.isVIP);
		Assert.True(ui.boundObjs[17].Visible);
		Assert.False(ui.boundObjs[16].Visible);
		Assert.True(ui.VIPObjs[4].gameObject.activeSelf);
		Assert.False(ui.VIPObjs[3].gameObject.activeSelf);
		// Buying VIP is also answered with "2", so membership and layout stay as they were.
		Do(r, "click Button-VIP", "click Button-BuyVIP", "wait 0.2");
		Assert.True(Logged(r, "BuyProp8Complete(\"2\")"));
		Assert.False(UIMain.isVIP);
		Assert.True(ui.boundObjs[17].Visible);

		ui.VipCheckedOver("1");             // the test's own paid answer: a member's gift countdown on the panel
		// 3725 seconds is 1 h 2 min 5 s, so lastTime from index 3 on reads 5, 2, 1, seconds first.
		UIMain.getGiftTime = 3725;
		Do(r, "click Button-VIP", "wait 0.1");
		Assert.Equal(new[] { 5, 2, 1 }, ui.lastTime.Skip(3));
		Assert.NotNull(ui.giftTimeObjs[5]);
	}

	[Fact]
	public void AchievementsShowEarnedSlotsAndTheFieldGuideWraps()
	{
		// Widths for the achievement label and its -h variant: the earned Achievement1 takes 40
		// and the unearned Achievement2 takes 20.
		UIList.uiList["biaodan-wenzi-achievwment"] = new UIProperty { width = 40 };
		UIList.uiList["biaodan-wenzi-achievwment-h"] = new UIProperty { width = 20 };
		try
		{
			Runner r = Run("MainMenu_Achievement", "Player1_Achievement1", 1);
			Assert.Equal(40, W("Achievement1").Width);
			Assert.Equal(20, W("Achievement2").Width);
			Do(r, "click Button-Field", "wait 2", "click Button-EnemyField");
			// The guide opens on page 1; a 20 px swipe to the left wraps to maxIndex, and the
			// reverse swipe comes back to 1.
			MovePage mp = Find<MovePage>();
			Assert.Equal(1, mp.imgIndex);
			Do(r, "drag 437 240 417 240", "wait 0.5");
			Assert.Equal(mp.maxIndex, mp.imgIndex);
			Do(r, "drag 417 240 437 240", "wait 0.5");
			Assert.Equal(1, mp.imgIndex);
			// Each page's alpha is recorded on page 1, so that after a swipe and a switch to the
			// hero guide every page can be compared with its own value.
			float[] alphas = mp.pageObjs.Select(p => p.Tint.a).ToArray();
			Do(r, "drag 437 240 417 240", "wait 0.5", "click Button-HeroField");   // reopened after a swipe: each page back with its own look
			Assert.Equal(alphas, mp.pageObjs.Select(p => p.Tint.a).ToArray());
		}
		finally
		{
			UIList.uiList.Remove("biaodan-wenzi-achievwment");
			UIList.uiList.Remove("biaodan-wenzi-achievwment-h");
		}
	}

	[Fact]
	public void HelpPagesLoadingAndGameOverReturnToTheMainMenu()
	{
		Runner r = Run(null);
		Do(r, "click Button-Help", "wait 1.1");
		Assert.Equal("Help", Application.loadedLevelName);
		// Each tap moves one help page forward, showing -Help2 to -Help4 in turn and hiding the
		// one before; a tap after page 4 returns to MainMenu.
		for (int page = 2; page <= 4; page++)
		{
			Do(r, "tap 400 200", "wait 1.1");
			Assert.True(Find<Command>().FindMenu("-Help" + page).activeSelf);
			Assert.False(Find<Command>().FindMenu("-Help" + (page - 1)).activeSelf);
		}
		Do(r, "tap 400 200", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Do(r, "click Button-Shop", "wait 2");
		// The shop is reached through the loading step, which holds the target level name.
		Assert.Equal("MainMenu_Store", UILoading.levelName);
		Assert.Equal("MainMenu_Store", Application.loadedLevelName);

		// GameOver goes back to MainMenu on a tap after its 2.5 s wait.
		r = Run("GameOver");
		Do(r, "wait 2.5", "tap 400 200", "wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	// ---- the layer's rules --------------------------------------------------------------------------------

	[Fact]
	public void AnalysisMenuReadsTheBracket()
	{
		Runner r = Run(null);
		MainMenu mm = W("Button-Help").GetComponent(typeof(MainMenu)) as MainMenu;
		// "[+Name]" pushes and shows a menu, "[-]" closes the top one and "[-Name]" the named one;
		// a text with no bracket does nothing.
		mm.AnalysisMenu("Help");                                   // no bracket: nothing
		mm.AnalysisMenu("X[+User]");
		mm.AnalysisMenu("X[+Delete]");
		Assert.Equal(new[] { "User", "Delete" }, MainMenu.openMenus);
		Assert.True(Find<Command>().FindMenu("Delete").activeSelf);
		mm.AnalysisMenu("X[-]");                                   // the top one
		Assert.Equal(new[] { "User" }, MainMenu.openMenus);
		Assert.False(Find<Command>().FindMenu("Delete").activeSelf);
		mm.AnalysisMenu("X[-User]");
		Assert.False(MainMenu.isOpenChildMenu);

		// A scene name in brackets starts loading that scene with input off until it arrives a
		// second later.
		mm.AnalysisMenu("X[MainMenu_Achievement]");
		Assert.False(MainMenu.isRun);                              // no input while leaving
		Do(r, "wait 1");
		Assert.Equal("MainMenu_Achievement", Application.loadedLevelName);
		Assert.True(MainMenu.isRun);
	}

	[Fact]
	public void ClicksNeedInputTheMainMenuTagAndTheOpenMenu()
	{
		// A click counts only when input is on, the button is tagged MainMenu and it belongs to
		// the topmost open menu.
		Runner r = Run(null);
		MainMenu.isRun = false;
		Do(r, "click Button-User");
		Assert.Empty(MainMenu.openMenus);
		MainMenu.isRun = true;
		W("Button-User").gameObject.tag = "Untagged";
		Do(r, "click Button-User");
		Assert.Empty(MainMenu.openMenus);
		W("Button-User").gameObject.tag = "MainMenu";
		Do(r, "click Button-User", "click Button-NewUser");
		Assert.Equal(new[] { "User", "UserName" }, MainMenu.openMenus);
		Do(r, "click Button-CloseUser");                            // in User, under the open UserName: blocked
		Assert.Equal(2, MainMenu.openMenus.Count);
		Do(r, "click Button-NameCancel");
		Assert.Equal(new[] { "User" }, MainMenu.openMenus);
	}

	[Fact]
	public void TogglesFlipBeforeTheirCommand()
	{
		// Speed doubles the game speed to 2; Run pauses at 0 and resumes at the doubled speed;
		// Speed again returns to 1.
		Runner r = Run("MainGame", "Player1_FirstPlay", 1);
		Do(r, "wait 0.2", "click Button-Speed");
		Assert.Equal(2, GameControl.gameSpeed);
		Assert.Equal(2f, Time.timeScale);
		Do(r, "click Button-Run");
		Assert.Equal(0f, Time.timeScale);
		Do(r, "click Button-Run");
		Assert.Equal(2f, Time.timeScale);
		Do(r, "click Button-Speed");
		Assert.Equal(1f, Time.timeScale);
	}
}
