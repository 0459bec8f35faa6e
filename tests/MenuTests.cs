/*
 * Drives the game end to end through scripted GameRun sessions and checks coupons, mail, options,
 * missions, the quiz, the menu, the science lab, debug cheats and the sample scenes. Each test
 * starts from a fresh data folder, feeds clicks, waits, typed text and keys through Do, then reads
 * results back through evaluated expressions, PlayerPrefs, the text of shown screen parts and the
 * JSON rows in the folder's parse directory. AtMain and FacebookPlayer prepare the folder in a
 * first session and dispose it before the tested session opens on the same folder, so only what
 * was saved carries over. Most tests end by requiring that no errors were logged.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

// Coupons, mail, options, missions, quiz, menu, science lab, debug cheats and the sample screens
// (the tutorial is in TutorialTests).
public class MenuTests
{
	/// A guest past every tutorial, back on the main screen after a restart.
	static GameRun AtMain(string dir = null)
	{
		// Callers that pass their own folder can reopen the same save after this run ends, as the
		// options test does.
		dir = dir ?? GameRun.NewDir();
		// The first session is disposed before the second GameRun opens on the same folder, so the
		// second sees only what was saved.
		using( GameRun first = new GameRun(dir).NewPlayer() )
		{
			// Sets the tutorial flag directly instead of playing the tutorial, so the restarted
			// session below starts past it.
			first.Call("DataManager.Instance", "SetTutorialFlag", 3);
		}
		// The returned run is not disposed here; the caller owns it and disposes it with a using
		// declaration.
		return new GameRun(dir).TouchToStart();
	}

	/// A new player signed in with Facebook as fb_tom (a player with a mailbox), past the tutorial.
	static string FacebookPlayer()
	{
		string dir = GameRun.NewDir();
		// The sign-in file holds the account id the Facebook login uses; the letter rows in the
		// mail test carry the same id as their userID, so the two must match.
		File.WriteAllText(Path.Combine(dir, "signin_fb.txt"), "fb_tom");
		using( GameRun first = new GameRun(dir).TouchToStart() )
		{
			// The waits give each scene time to load before the next click; without them the
			// clicks would reach the wrong screen.
			first.Do("click facebook_login", "wait 2", "click game_start", "wait 2", "click scene_intro/touchtostart", "wait 2",
				"click character_1", "type name_input Tom", "click create_btn", "wait 8", "click scene_intro_story/touchtostart", "wait 6");
			first.Call("DataManager.Instance", "SetTutorialFlag", 3);
		}
		return dir;
	}

	/// <summary>
	/// Gold is read and compared as text and cash is cast to long, because gold is set through a
	/// BigInteger elsewhere (see StartTests) while cash comes back as a number.
	/// </summary>
	static string Pref(GameRun run, string key) => run.Text("PlayerPrefs.GetString(\"" + key + "\")");
	static int PrefInt(GameRun run, string key) => (int)run.Eval("PlayerPrefs.GetInt(\"" + key + "\")");
	static long Cash(GameRun run) => (long)run.Eval("DataInfo.Instance.getUserData().userCash");
	static string Gold(GameRun run) => run.Text("DataInfo.Instance.getUserData().userGold");

	static GameRun Coupon(GameRun run, string code)
	{
		// Returns the same run so calls can be chained; the one-second wait lets the reply popup
		// or toast appear before it is read.
		return run.Do("type Coupon/input " + code, "click Coupon/coupon", "wait 1");
	}

	[Fact]
	public void ACouponOnTheMainScreenGrantsItsRewardOnce()
	{
		using GameRun run = AtMain().Do("click coupon");
		// Gold starts at 0, so one use of this coupon leaves exactly 1000.
		Coupon(run, "gold100001");
		Assert.Equal("1000", Gold(run));
		Assert.Contains("Toast: You got 1000 gold!", run.Do("show").Shown());
		// The test expects this differently spelled code to count as the coupon just used, so it
		// is refused and pays nothing more.
		Coupon(run, "GOLD-1000-01");
		Assert.Contains("This coupon has already been used.", run.Do("show MainPopup").Shown());
		// The refusal popup has to be dismissed before the next code can be typed.
		run.Do("click Message/boxGroup/btnGroup/one/yes");
		Coupon(run, "nope-nope-00");
		Assert.Contains("This coupon does not exist.", run.Do("show MainPopup").Shown());
		// An empty code opens no message popup and leaves gold at 1000.
		run.Do("click Message/boxGroup/btnGroup/one/yes", "type Coupon/input ", "click Coupon/coupon", "wait 1");
		Assert.DoesNotContain("Message", run.Do("show MainPopup").Shown());
		Assert.Equal("1000", Gold(run));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void ACouponStaysClosedUntilTheTutorialIsDone()
	{
		string dir = GameRun.NewDir();
		// Creates a player whose tutorial flag was never set, unlike AtMain.
		using( new GameRun(dir).NewPlayer() ) { }
		using GameRun run = new GameRun(dir).TouchToStart().Do("click coupon");
		Assert.Contains("Finish the tutorial first.", run.Do("show MainPopup").Shown());
		// The refusal is a popup only: the coupon panel itself is never opened under
		// IntroMainPopup.
		Assert.DoesNotContain("Coupon", run.Do("show IntroMainPopup").Shown());
	}

	[Fact]
	public void CouponRewardsPayPackagesAndThePreOrderBonusAfterWhichEveryCouponIsRefused()
	{
		using GameRun run = AtMain().Do("click coupon");
		// The package coupon pays 3000 cash and 5000 of item (1,1,2), and sets the package's
		// purchase flag in prefs.
		Coupon(run, "PACK-AGE9-01");
		Assert.Equal(3000, Cash(run));
		Assert.Equal(5000, run.Eval("DataManager.Instance.FindUserCropMineralData(1,1,2).count"));
		Assert.True((bool)run.Eval("PlayerPrefsManager.getPrefsBoolean(\"sft_pck1_55000\")"));
		// The pre-order coupon sets the reservation flag, adds 300 cash (3000 to 3300), grants
		// farmer (14,1) and opens the reward popup.
		Coupon(run, "PREO-RDER-01");
		Assert.True((bool)run.Eval("DataInfo.Instance.getUserData().reservation"));
		Assert.Equal(3300, Cash(run));
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserFarmerData(14,1)"));
		Assert.Contains("ReservationReward", run.Do("show IntroMainPopup").Shown());
		run.Do("click ReservationReward/close");
		// A reserved account is refused every coupon.
		Coupon(run, "CASH-0100-01");
		// This refusal comes as a toast, unlike the popup used for a code already redeemed, and
		// cash stays at 3300.
		Assert.Contains("Toast: You have already used this coupon.", run.Do("show").Shown());
		Assert.Equal(3300, Cash(run));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void ARunningTimeEventPaysEachKindOnceOnEnteringTheGame()
	{
		string dir = GameRun.NewDir();
		// Each event row is a name, a start date, an end date and kind:count pairs. The first
		// row's range covers the run's time; the second has ended, so the test expects its 999
		// cash never to be paid.
		File.WriteAllText(Path.Combine(dir, "events.txt"), "WINTER 2026-01-01 2099-12-31 0:700 1:40 2:3 3:4 4:2\nOLD 2025-01-01 2025-01-31 1:999\n");
		using GameRun run = Steps.InGame(0, "0", dir);
		Assert.Equal("700", Gold(run));
		// Cash is 40, not 1039, because the ended event is skipped; kinds 2 and 3 fill crops
		// (1,1,2) and (2,1,2), and kind 4 fills tickets.
		Assert.Equal(40, Cash(run));
		Assert.Equal(3, run.Eval("DataManager.Instance.FindUserCropMineralData(1,1,2).count"));
		Assert.Equal(4, run.Eval("DataManager.Instance.FindUserCropMineralData(2,1,2).count"));
		Assert.Equal(2, run.Eval("DataInfo.Instance.getUserData().ticketCount"));
	}

	[Fact]
	public void LettersAreClaimedOneByOneAndAllTogetherWithEveryKindPaid()
	{
		string dir = FacebookPlayer();
		// Builds four unclaimed letters (giveFlag 0) numbered L1 to L4, each a type and count: 500
		// gold, 30 cash, 2 tickets and 4 of crop (1,1,2), as the asserts below read them.
		string rows = string.Join(",", new[] { (1, 500), (2, 30), (5, 2), (3, 4) }.Select((l, i) =>
			"{\"objectId\":\"L" + (i + 1) + "\",\"createdAt\":\"2026-01-01T00:00:00.000Z\",\"updatedAt\":\"2026-01-01T00:00:00.000Z\",\"data\":{\"userID\":\"fb_tom\",\"giveFlag\":0,"
			+ "\"type\":" + l.Item1 + ",\"count\":" + l.Item2 + ",\"title\":\"Gift\",\"comment\":\"From the team\",\"expireDate\":{\"__type\":\"Date\",\"iso\":\"2027-01-31T00:00:00.000Z\"}}}"));
		// The parse folder already exists because the session in FacebookPlayer saved the
		// account's rows there.
		File.WriteAllText(Path.Combine(dir, "parse", "LetterData.json"), "[" + rows + "]");
		using GameRun run = new GameRun(dir).Do("wait 8", "click scene_intro_main/touchtostart", "wait 8");
		// The letter button carries a "new" mark while any letter is unclaimed.
		Assert.Contains("new", run.Do("show scene_intro_main/letter").Shown());
		run.Do("click letter");
		Assert.Contains("title_Label \"[FFFE8AFF]500 gold[-]\"", run.Do("show Letterbox/letter_L1").Shown());
		// Claiming one letter pays only its own reward and removes its row from the letterbox.
		run.Do("click Letterbox/letter_L1/get", "wait 1");
		Assert.Equal("500", Gold(run));
		Assert.DoesNotContain("letter_L1", run.Do("show Letterbox").Shown());
		// The longer wait lets the remaining three letters be claimed together.
		run.Do("click Letterbox/allGet", "wait 5");
		Assert.Equal(30, Cash(run));
		Assert.Equal(2, run.Eval("DataInfo.Instance.getUserData().ticketCount"));
		Assert.Equal(4, run.Eval("DataManager.Instance.FindUserCropMineralData(1,1,2).count"));
		Assert.DoesNotContain("letter_L", run.Do("show Letterbox").Shown());
		Assert.DoesNotContain("new", run.Do("show scene_intro_main/letter").Shown());
		string saved = File.ReadAllText(Path.Combine(dir, "parse", "LetterData.json"));
		// Counts occurrences by splitting: four matches give five pieces, so Length - 1 is 4,
		// meaning every row was saved as claimed.
		Assert.Equal(4, saved.Split("\"giveFlag\":1").Length - 1);
		// One log row per claimed letter is written for the account.
		Assert.Equal(4, File.ReadAllText(Path.Combine(dir, "parse", "LetterLogData.json")).Split("\"userID\":\"fb_tom\"").Length - 1);
	}

	[Fact]
	public void SoundAndEventOptionsAreKeptAcrossARestart()
	{
		string dir = GameRun.NewDir();
		// The folder is passed in so the second session below reopens the same save.
		using( GameRun first = AtMain(dir) )
		{
			first.Do("click option");
			Assert.Contains("    on", first.Do("show IntroMainPopup/Option").Shown());
			// The check toggles the event option and the slider at 0 silences the music before the
			// popup is closed.
			first.Do("click Option/check", "type Option/bgm_slider 0", "click Option/close");
			Assert.True((bool)first.Eval("StartMain.mEventFlag"));
			Assert.Equal(0f, first.Eval("AudioController.CategoryVolumes[\"Bgm\"]"));
		}
		using GameRun run = new GameRun(dir).Do("wait 8", "click option");
		Assert.True((bool)run.Eval("StartMain.mEventFlag"));
		// The music volume is kept in prefs and reapplied on start, while the effect volume stays
		// at 1.
		Assert.Equal(0f, run.Eval("PlayerPrefs.GetFloat(\"bgm_volume\")"));
		Assert.Equal(0f, run.Eval("AudioController.CategoryVolumes[\"Bgm\"]"));
		Assert.Equal(1f, run.Eval("AudioController.CategoryVolumes[\"Effect\"]"));
		Assert.Contains("    off", run.Do("show IntroMainPopup/Option").Shown());
		Assert.Null(run.Eval("AudioController.CurrentMusic"));
		run.Do("type Option/bgm_slider 0.8", "click Option/close");	// sound back on
		// Raising the volume above 0 starts the main music again.
		Assert.Equal("BGM_main", run.Eval("AudioController.CurrentMusic"));
		Assert.Equal(0.8f, run.Eval("PlayerPrefs.GetFloat(\"bgm_volume\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void DailyAndStepMissionRewardsArePaidOnceCleared()
	{
		using GameRun run = Steps.InGame();
		// Gives 500 of crop (1,1,1), enough to clear daily mission 2 and step missions 1 and 2.
		run.Call("DataManager.Instance", "SetUserCropMineralData", 1, 1, 1, 500);
		// mission_news counts waiting rewards: daily mission 2 and step mission 1 here.
		Assert.Equal(2, PrefInt(run, "mission_news"));
		run.Do("click MenuBar/mission", "wait 2");
		Assert.Contains("value_Label \"500 / 500\"", run.Do("show mDayMissionListPanel/mission_2").Shown());
		run.Do("click mDayMissionListPanel/mission_2/get_reward", "wait 1");
		Assert.Equal(10, Cash(run));
		// The daily claim is kept as 2 under its own key, so it is not paid again.
		Assert.Equal(2, PrefInt(run, "day_mission_clear_2"));
		Assert.Contains("success", run.Do("show mDayMissionListPanel/mission_2").Shown());
		// Tab2 lists the step missions; claiming step 1 adds another 10 cash.
		run.Do("click mStoreListPanel/mission/Tab2", "click mMissonListPanel/mission_1/get_reward", "wait 1");
		Assert.Equal(20, Cash(run));
		Assert.Equal(1, PrefInt(run, "mission_step_1"));
		// 500 crops also clear step 2 (500): its reward is up next.
		Assert.Contains("Label \"20\"", run.Do("show mMissonListPanel/mission_1").Shown());
		// Back to 1 after both claims, because step 2's reward is now waiting.
		Assert.Equal(1, PrefInt(run, "mission_news"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void AllTenAlienTracesOfAGroupPayTheirReward()
	{
		using GameRun run = Steps.InGame();
		// Marks all ten traces of group 1 as found.
		for( int t = 1; t <= 10; t++ ) run.Call("DataManager.Instance", "SetUserAlienTraceData", 1, t);
		run.Do("click MenuBar/mission", "wait 2", "click mStoreListPanel/mission/Tab3");
		// The p15_btn_a sprite on the button marks the group's reward as ready to claim.
		Assert.Contains("get_reward [p15_btn_a]", run.Do("show mStoreListPanel/mission/trace_1").Shown());
		run.Do("click mStoreListPanel/mission/trace_1/get_reward", "wait 1");
		Assert.Equal(1000, Cash(run));
		Assert.True((bool)run.Eval("PlayerPrefsManager.getPrefsBoolean(\"alien_trace_reward_1\")"));
		// Once claimed, the row shows success and no longer has a claim button.
		string shown = run.Do("show mStoreListPanel/mission/trace_1").Shown();
		Assert.Contains("success", shown);
		Assert.DoesNotContain("get_reward", shown);
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void AQuizFromItsToastIsAnsweredInTheMenu()
	{
		using GameRun run = Steps.InGame();
		// The toast shows one of five questions; the test finds which one by matching each
		// question's localized text against what is shown.
		run.Call("StartMain.Instance", "ShowQuizToast");
		string toast = run.Do("wait 1", "show StartMain/quiz_toast").Shown();
		// First throws if no question text is found, which fails the test.
		int no = Enumerable.Range(1, 5).First(n => toast.Contains(run.Text("Localization.Get(\"QUIZ_COMMENT_" + n + "\")")));
		// Only the first of the comma-separated answers is used; typing it in lower case below
		// means the test expects matching to ignore case.
		string answer = run.Text("Localization.Get(\"QUIZ_ANSWER_" + no + "\")").Split(',')[0];
		run.Do("click quiz_toast/go_menu", "wait 2");
		Assert.Equal("CUPON_QUIZ", run.Text("Menu_Event.mTabTitle"));
		run.Do("type mStoreListPanel/menu/input wrong", "click mStoreListPanel/menu/coupon_quiz");
		Assert.Contains("Wrong answer. Try again!", run.Do("show MainPopup").Shown());
		// Dismisses the wrong-answer popup, then submits the right answer.
		run.Do("click Message/boxGroup/btnGroup/one/yes", "type mStoreListPanel/menu/input " + answer.ToLowerInvariant(), "click mStoreListPanel/menu/coupon_quiz");
		// Quiz numbers start at 1 and the list at 0, so quiz 3 reads index 2; cash started at 0,
		// so cash must equal this reward.
		int reward = (int)run.Eval("DataInfo.Instance.getQuizDataList()[" + (no - 1) + "].reward");
		Assert.Equal(reward, Cash(run));
		Assert.True((bool)run.Eval("PlayerPrefsManager.getPrefsBoolean(\"quiz_clear_" + no + "\")"));
		Assert.Contains("Correct! You got " + reward + " gems.", run.Do("show MainPopup").Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheMenuShowsTheProfileCompanionsAndTheBookEntryChosen()
	{
		using GameRun run = Steps.InGame();
		run.Do("click MenuBar/menu", "wait 2");
		string menu = run.Do("show mStoreListPanel/menu").Shown();
		// The profile shows the player's name, friend count, collected book count and the chosen
		// companion.
		Assert.Contains("mName \"Tom\"", menu);
		Assert.Contains("mFriendCount \"Friends: 3\"", menu);
		Assert.Contains("mBooksCount \"Collected 3 / 34\"", menu);
		Assert.Contains("name_Label \"Ada(Farmer)\"", menu);
		// Choosing a book entry fills the explorer box with that explorer and marks only that
		// entry as selected.
		run.Do("click books/book_1_4");
		string box = run.Do("show mStoreListPanel/menu/mExplorerBox").Shown();
		Assert.Contains("name_Label \"Uma(Explorer)\"", box);
		Assert.Contains("  Label", box);
		Assert.Contains("select", run.Do("show books/book_1_4").Shown());
		Assert.DoesNotContain("select", run.Do("show books/book_1_1").Shown());
		run.Do("click mStoreListPanel/menu/personal");
		// Single requires that the personal button opened exactly one URL.
		Assert.Equal("http://admin.provider.example/provision/provision.php?lang=en", ((IList)run.Eval("UnityEngine.Engine.OpenedUrls")).Cast<string>().Single());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void AnUnlockedSideStoryOpensFromTheMenuAndEachShareIsMarked()
	{
		using GameRun run = Steps.InGame();
		// Unlocks side story 1 only; item 2 below stays locked and opens nothing.
		run.Call("DataManager.Instance", "SetSideStoryData", 1);
		run.Do("click MenuBar/menu", "wait 2");
		Assert.Contains("name_Label", run.Do("show mStoreListPanel/menu/sidestory_item_1").Shown());
		run.Do("click mStoreListPanel/menu/sidestory_item_2");
		Assert.DoesNotContain("popup", run.Do("show SideStoryPopup").Shown());
		run.Do("click mStoreListPanel/menu/sidestory_item_1");
		Assert.Contains("title_Label \"" + run.Text("Localization.Get(\"SIDE_STORY_2\")") + "\"", run.Do("show SideStoryPopup/popup").Shown());
		// Each share button sets its own reward key to 1: the Facebook share writes _1_1 and the
		// Twitter share _1_2.
		run.Do("click SideStoryPopup/popup/facebook", "wait 1", "click SideStoryPopup/popup/twitter", "wait 1");
		Assert.Equal(1, PrefInt(run, "side_story_reward_1_1"));
		Assert.Equal(1, PrefInt(run, "side_story_reward_1_2"));
		run.Do("click SideStoryPopup/popup/close");
		Assert.DoesNotContain("popup", run.Do("show SideStoryPopup").Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void ResearchInTheScienceLabIsPaidOnEitherTrackAndRefusedWhenShort()
	{
		using GameRun run = Steps.InGame(30, "3000");
		// The first research on skill 1 is paid in gold: 3000 drops to 1000 and the skill reaches
		// level 1 of 5.
		run.Do("click MenuBar/sience", "wait 2", "click mStoreListPanel/science_lab/skill_1", "click mStoreListPanel/science_lab/intensify");
		Assert.Equal("1000", Gold(run));
		Assert.Equal(1, PrefInt(run, "science_lab_skill_1_1"));
		Assert.Contains("level_Label \"1/5\"", run.Do("show mStoreListPanel/science_lab/skill_1").Shown());
		// The next research is refused with the remaining 1000 gold: gold and level are unchanged
		// and the fail sound is the last one played.
		run.Do("click mStoreListPanel/science_lab/intensify");
		Assert.Equal("1000", Gold(run));
		Assert.Equal(1, PrefInt(run, "science_lab_skill_1_1"));
		Assert.Equal("buy_fail", ((IList)run.Eval("AudioController.PlayedSounds")).Cast<string>().Last());
		// Switching to the cash track, the first research spends all 30 cash and writes its level
		// under science_lab_skill_2_1; the second, at 0 cash, leaves that level at 1.
		run.Do("click mStoreListPanel/science_lab/cash", "click mStoreListPanel/science_lab/intensify", "click mStoreListPanel/science_lab/intensify");
		Assert.Equal(0, Cash(run));
		Assert.Equal(1, PrefInt(run, "science_lab_skill_2_1"));
		Assert.Equal(1, PrefInt(run, "science_lab_skill_1_1"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheMenuBarMovesBetweenTheStoresAndViews()
	{
		using GameRun run = Steps.InGame();
		// Each pair is a menu bar button and the name of the store object it opens; the "sience"
		// button opens science_lab.
		foreach( (string button, string store) in new[] { ("mission", "mission"), ("menu", "menu"), ("sience", "science_lab") } )
		{
			run.Do("click MenuBar/" + button, "wait 2");
			Assert.Equal(store, run.Text("MenuBar.Instance.GetStoreGameObject().name"));
		}
		run.Do("click mStoreListPanel/science_lab/close", "wait 2");
		// Closing the store clears the menu bar's store object.
		Assert.True((bool)run.Eval("MenuBar.Instance.CheckNullStoreObject()"));
		run.Do("click MenuBar/go_explore", "wait 2");
		Assert.Equal("EXPLORE", run.Text("InGame_Event.Instance.mSceneFlag"));
		run.Do("click MenuBar/go_farm", "wait 2");
		Assert.Equal("FARM", run.Text("InGame_Event.Instance.mSceneFlag"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void DebugCheatsShowOnlyInADebugBuild()
	{
		string dir = GameRun.NewDir();
		// In a normal build the cheat button is not shown, so clicking its label leaves cash at 0.
		using( GameRun release = Steps.InGame(0, "0", dir).Do("click 보석 +100,000,000", "wait 1") )
		{
			Assert.Equal("0", Pref(release, "user_cash"));
		}
		using GameRun debug = new GameRun(dir, null, ("GAME_DEBUG", "1")).TouchToStart()
			.Do("click game_start", "wait 6", "click 보석 +100,000,000", "wait 1", "show MenuBar");
		// With GAME_DEBUG set, the same player starts again, the cheat sets cash to 100000000, and
		// the top bar shows it.
		Assert.Equal("100000000", Pref(debug, "user_cash"));
		Assert.Contains("mCashTxt \"100000000\"", debug.Shown());
	}

	[Fact]
	public void AServerRestoreStartsTheAlienTraceSearchFromTheRestoredTraces()
	{
		string dir = FacebookPlayer();
		// The first session signs in, enters the game, records six traces of group 1, and saves
		// them to the server rows when disposed.
		using( GameRun first = new GameRun(dir).TouchToStart().Do("click game_start", "wait 6") )
		{
			for( int t = 1; t <= 6; t++ ) first.Call("DataManager.Instance", "SetUserAlienTraceData", 1, t);
		}
		// The same account on a new device: only the server's rows and the sign-in come along.
		string device = GameRun.NewDir();
		// Only the parse rows and the sign-in file are copied, so the new folder has no local
		// save.
		Directory.CreateDirectory(Path.Combine(device, "parse"));
		foreach( string file in Directory.GetFiles(Path.Combine(dir, "parse")) ) File.Copy(file, Path.Combine(device, "parse", Path.GetFileName(file)));
		File.Copy(Path.Combine(dir, "signin_fb.txt"), Path.Combine(device, "signin_fb.txt"));
		using GameRun run = new GameRun(device).TouchToStart().Do("click facebook_login", "wait 8", "click game_start", "wait 6");
		// Confirms the restored player reached the in-game scene.
		Assert.Equal("scene_ingame", run.Text("InGame_Event.Instance.transform.parent.name"));
		Assert.Equal(6, run.Eval("DataManager.Instance.FindUserAlienTraceData(1).traceList.Count"));
		// The search list for group 1 starts from the restored traces, so only traces 7 to 10 are
		// left to find.
		Assert.Equal(new[] { 7, 8, 9, 10 }, ((IList)run.Eval("DataManager.Instance.ALIEN_TRACE_VALUE[1]")).Cast<int>());
	}

	/// <summary>
	/// Turns a recorded list of calls into an array so whole sequences can be compared in order.
	/// </summary>
	static string[] Calls(GameRun run, string path) => ((IList)run.Eval(path)).Cast<string>().ToArray();

	[Fact]
	public void TheParseSampleSignsUpLogsInAndSavesItsRows()
	{
		using GameRun run = new GameRun(scene: "scene_sample_parse").Do("wait 1", "click 가입", "wait 2", "click 로그인", "wait 2", "click Insert1", "click Insert1", "click Insert2", "wait 1", "click LoadData");
		string parse = Path.Combine(run.DataDir, "parse");
		Assert.Contains("\"username\":\"SampleUser\"", File.ReadAllText(Path.Combine(parse, "_User.json")));
		string scores = File.ReadAllText(Path.Combine(parse, "GameScore.json"));
		// Splitting on objectId and skipping the first piece leaves one piece per row, so exactly
		// one score row was saved despite the repeated insert.
		Assert.Single(scores.Split("\"objectId\"").Skip(1));
		Assert.Contains("\"score\":110007,\"score2\":2", scores);
		Assert.Contains("\"userCash\":0", File.ReadAllText(Path.Combine(parse, "UserData.json")));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheAdSampleShowsItsAdsAndAnswersItsButtons()
	{
		using GameRun run = new GameRun(scene: "scene_sample_ads").Do("wait 1");
		// Start-up alone initializes the ad library, requests the front and icon ads, and shows
		// the main banner.
		Assert.Equal(new[] { "Init", "ReqADFront", "ReqADIcon" }, Calls(run, "BC21ADLib.Calls"));
		Assert.Equal(new[] { "showBannerMain" }, Calls(run, "BecomeAdPlugin.Calls"));
		run.Do("click Mid4AniScale", "click landscape", "click IconInGame", "click HideAD", "key Escape");
		// Skip(3) drops the start-up calls; each click adds one call in order, and Escape ends
		// with ReqADEnd.
		Assert.Equal(new[] { "ReqADMid scale", "ReqADIngameIcon", "HideADIcon", "ReqADEnd" }, Calls(run, "BC21ADLib.Calls").Skip(3));
		Assert.Equal("landscape", run.Text("BC21ADLib.orientation"));
		// After switching to landscape, the reference resolution width is 1280.
		Assert.Equal(1280f, run.Eval("BC21ADLib.Cs.referenceResolution.x"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheDemoSampleAddsItsComponentLineToTheScreenText()
	{
		using GameRun run = new GameRun(scene: "scene_sample_demo").Do("wait 1");
		object text = run.Eval("UnityEngine.GameObject.Find(\"GUI Text\")");
		// The GUIText type is looked up in the engine's assembly at run time, and
		// GetComponent(Type) is invoked through reflection with that type.
		object guiText = text.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(text, new object[] { text.GetType().Assembly.GetType("UnityEngine.GUIText") });
		Assert.Equal("Demo\nComponent started! Sample [7]", guiText.GetType().GetProperty("text").GetValue(guiText));
		Assert.Empty(run.Errors);
	}
}
