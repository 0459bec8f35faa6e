/*
 * Drives the game through GameRun as a player would, with clicks, waits and calls on
 * DataManager.Instance, and checks the outcome in the user data, PlayerPrefs and the text the show
 * command prints. Every test starts from Player, which builds a profile in a fresh data directory,
 * applies its setup calls in a first run, and then plays a second run from the title screen on
 * that directory. UserDataView, Owned and AfterReward read the player's holdings back through Eval
 * and Text, while Shown and Label read the screen. Each test ends by asserting that the run logged
 * no errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The mine and what it leads to: explorers and machines digging, the explorer store, mixing, the
// explore machines and the space ship, the space adventure, the basement and the alien visitor.
public class ExploringTests
{
	/// <summary>
	/// Path prefixes end in a slash so that a child name can be appended directly; where a test
	/// shows the folder itself, it trims the slash off.
	/// </summary>
	const string Scout = "explore_explorer/mExplorerScoutListPanel/";
	const string Floor = "InGame/mExploreList/floor_1/";

	/// A player past the tutorials with cash and gold, set up further in game by setup, then started
	/// again: in scene_ingame on the farm.
	static GameRun Player(long cash, string gold, Action<GameRun> setup = null)
	{
		string dir = GameRun.NewDir();
		// The first run is disposed before the second starts on the same directory, so the setup
		// reaches the second run only through what the first one left in that directory.
		using( GameRun first = Steps.InGame(cash, gold, dir) )
		{
			setup?.Invoke(first);
		}
		// The second run begins at the title screen: touch to start, the start button, then six
		// seconds of waiting before the run is handed to the test.
		return new GameRun(dir).TouchToStart().Do("click game_start", "wait 6");
	}

	static Action<GameRun> Calls(params (string method, object[] args)[] calls)
	{
		// Calls each named DataManager.Instance method in the given order with its own arguments;
		// an empty list leaves the profile as Steps.InGame made it.
		return run => { foreach( var c in calls ) run.Call("DataManager.Instance", c.method, c.args); };
	}

	/// <summary>
	/// Pairs a method name with its arguments for Calls; the params array keeps each argument at
	/// its own type, such as the List&lt;int&gt; of scouted explorers.
	/// </summary>
	static (string, object[]) Do(string method, params object[] args) { return (method, args); }

	static UserDataView User(GameRun run) { return new UserDataView(run); }

	/// What the player owns, read back from DataInfo.
	class UserDataView
	{
		readonly GameRun run;
		public UserDataView(GameRun run) { this.run = run; }
		public long Cash { get { return Convert.ToInt64(run.Text("DataInfo.Instance.getUserData().userCash")); } }
		/// <summary>
		/// The game sets gold as a ScottGarland.BigInteger (see the full-house step below), so the
		/// view reads gold as text and parses it rather than casting the result of Eval.
		/// </summary>
		public long Gold { get { return long.Parse(run.Text("DataInfo.Instance.getUserData().userGold")); } }
		public int Ticket { get { return (int)run.Eval("DataInfo.Instance.getUserData().ticketCount"); } }
		public int Count(int dataType, int no, int type)
		{
			// A null result counts as 0.
			return (int?)run.Eval($"DataManager.Instance.FindUserCropMineralData({dataType},{no},{type}).count") ?? 0;
		}
		/// Rare crops (1) or rare minerals (2) of every kind.
		public int Rare(int dataType)
		{
			// A dataType of 1 reads cropList and any other value reads mineralList; only entries
			// of type 2 are summed, so 25 rare and 20 plain pieces of one mineral give 25.
			IEnumerable list = (IEnumerable)run.Eval("DataInfo.Instance.getUserData()." + (dataType == 1 ? "cropList" : "mineralList"));
			return list.Cast<object>().Where(i => (int)Field(i, "type") == 2).Sum(i => (int)Field(i, "count"));
		}
		public int Level(string field) { return (int)run.Eval("DataInfo.Instance.getUserData()." + field); }
	}

	/// <summary>
	/// Reads a public property by name through reflection; a member that is a field rather than a
	/// property makes GetProperty return null, and the call then throws.
	/// </summary>
	static object Field(object o, string name) { return o.GetType().GetProperty(name).GetValue(o); }

	static string Shown(GameRun run, string path)
	{
		// The first call's output is dropped so that the returned text holds only what the show
		// command below printed.
		run.Shown();
		run.Do("show " + path);
		return run.Shown();
	}

	/// <summary>
	/// Evaluates Localization.Get inside the game, so assertions compare against the text in the
	/// running language rather than against a fixed string.
	/// </summary>
	static string Text(GameRun run, string key) { return run.Text($"Localization.Get(\"{key}\")"); }

	/// The text of the label at path, as show prints it.
	static string Label(GameRun run, string path)
	{
		string line = Shown(run, path).Split('\n')[0];
		// Keeps what follows the first quote and drops trailing spaces and the closing quote: a
		// first line ending in "1200" gives 1200.
		return line.Substring(line.IndexOf('"') + 1).TrimEnd().TrimEnd('"');
	}

	// ---- digging

	[Fact]
	public void ExplorersAndAnExploreMachineDigMineralsThatATapStores()
	{
		using GameRun run = Player(0, "0", Calls(Do("SetUserSpaceMachineData", 2, 1)));
		run.Do("click MenuBar/mBottomMenuBar/go_explore");
		for( int round = 0; round < 2; round++ )
		{
			// Forty seconds of game time let the explorers and the machine dig before each round
			// of taps.
			run.Do("wait 40");
			int before = (int)run.Eval("DataManager.Instance.FindUserCropMineralTotalCount(2)");
			// A tap on each explorer and on the machine stores what it carries, so the total count
			// of minerals must rise in every round.
			run.Do("click " + Floor + "explorers/explorer_1_13", "click " + Floor + "explorers/explorer_1_4",
				"click " + Floor + "machines/machine_1", "wait 2");
			Assert.True((int)run.Eval("DataManager.Instance.FindUserCropMineralTotalCount(2)") > before);
			// The mineral spots that showed the haul are off again, for the next one.
			Assert.DoesNotContain("  mineral_", Shown(run, Floor.TrimEnd('/')));
		}
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TwoExplorersAndTwoMachinesFindingThreeKindsStoreAllTheyDugAtATap()
	{
		using GameRun run = Player(0, "0", Calls(Do("SetUserSpaceMachineData", 2, 1), Do("SetUserSpaceMachineData", 2, 2),
			Do("SetUserMineralMachineData", 1), Do("SetUserMineralMachineData", 1)));
		run.Do("click MenuBar/mBottomMenuBar/go_explore", "wait 40");
		// What the bags hold (minerals, not rare ones), all stored by the taps.
		int dug = new[] { "ExplorerData(13,1)", "ExplorerData(4,1)", "ExploreSpaceMachineData(1)", "ExploreSpaceMachineData(2)" }
			.Sum(bag => ((IEnumerable)run.Eval($"DataManager.Instance.FindUser{bag}.collectList")).Cast<object>()
				.Where(i => (int)Field(i, "type") == 1).Sum(i => (int)Field(i, "count")));
		// The count is taken after the bags are summed and before the taps, so the rise can be
		// compared with exactly what the four collect lists held.
		int before = (int)run.Eval("DataManager.Instance.FindUserCropMineralTotalCount(2)");
		run.Do("click " + Floor + "explorers/explorer_1_13", "click " + Floor + "explorers/explorer_1_4",
			"click " + Floor + "machines/machine_1", "click " + Floor + "machines/machine_2", "wait 2");
		// This is an equality, not just a rise: every plain mineral in the bags, and nothing else,
		// reaches the store.
		Assert.Equal(before + dug, run.Eval("DataManager.Instance.FindUserCropMineralTotalCount(2)"));
		Assert.Empty(run.Errors);
	}

	// ---- the explorer store

	static GameRun ExplorerStore(long cash, string gold, params (string, object[])[] setup)
	{
		// Opens the explorer store from the farm's menu bar after Player's setup, then waits two
		// seconds for it.
		return Player(cash, gold, Calls(setup)).Do("click MenuBar/explore", "wait 2");
	}

	[Fact]
	public void HiringAScoutedExplorerPaysHisPriceAndSendsHimToTheMine()
	{
		using GameRun run = ExplorerStore(0, "1000", Do("SetScoutExplorerData", new List<int> { 1, 9 }));
		run.Do("click " + Scout + "explorer_01/buy_gold", "wait 2");
		// Gold falls from 1000 to 200, so explorer 1 costs 800, the price the refusal test later
		// checks against 500 and 1000 gold.
		Assert.Equal(200, User(run).Gold);
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserExplorerData(1,1)"));
		// Only the hired explorer leaves the scout list; explorer 9 stays on it.
		Assert.Equal(new[] { 9 }, ((IEnumerable)run.Eval("DataInfo.Instance.getUserData().scoutExplorerList")).Cast<int>());
		Assert.True((bool)run.Eval("InGame_Event.Instance.mExplorerDic.ContainsKey(\"1_1\")"));
		// After this hire the house shows three explorers in three slots, which is why the next
		// test buys a slot before its second hire.
		Assert.Contains("\"3 / 3\"", Shown(run, "explore_explorer/top"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void EnchantingAnExplorerTakesRareMinerals()
	{
		using GameRun run = ExplorerStore(0, "0", Do("SetScoutExplorerData", new List<int> { 4 }),
			Do("SetUserCropMineralData", 2, 1, 2, 25, true));
		run.Do("click " + Scout + "explorer_04/enchant", "wait 1");
		Assert.Equal(1, run.Eval("DataManager.Instance.FindUserExplorerData(4,1).enchant"));
		// The 25 rare minerals of kind 1 drop to 15, so the first enchant costs 10; the refusal
		// test gives the player only 7.
		Assert.Equal(15, User(run).Count(2, 1, 2));
		// The enchant level is also kept in PlayerPrefs, under a key built from the explorer
		// number.
		Assert.Equal(1, run.Eval("PlayerPrefs.GetInt(\"user_explorer_enchant_1_4\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void FromTheFarmTheStoreHiresTwoExplorersThenEnchantsOne()
	{
		using GameRun run = ExplorerStore(50, "1800", Do("SetScoutExplorerData", new List<int> { 1, 2, 4 }),
			Do("SetUserCropMineralData", 2, 1, 2, 25, true));
		// The slot is bought first with the 50 gems: after one hire the house is full at 3 / 3,
		// and a second explorer needs the fourth slot.
		run.Do("click explore_explorer/top/buy_slot", "click " + Scout + "explorer_01/buy_gold", "wait 2",
			"click " + Scout + "explorer_02/buy_gold", "wait 2", "click " + Scout + "explorer_04/enchant", "wait 1");
		// 1800 gold less 800 for explorer 1 leaves 1000, and the label reads 0 after explorer 2 is
		// hired, so he cost exactly the remaining 1000.
		Assert.Equal("0", Label(run, "MenuBar/mGoldTxt"));
		Assert.Contains("explorer_02", Shown(run, "explore_explorer/mUserExplorerListPanel"));
		Assert.Contains("\"+1\"", Shown(run, "explore_explorer/mUserExplorerListPanel/item/explorer_04/icon"));
		// Closing and reopening the store rebuilds its lists with the new explorers; the final
		// assertion only requires that doing so logs no error.
		run.Do("click explore_explorer/close", "wait 2", "click MenuBar/explore", "wait 2");
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheScoutListRefreshesFreeWhenDueThenForGemsThatCostMoreEachTime()
	{
		using GameRun run = ExplorerStore(100, "0");
		// The first refresh is due, so it costs nothing: the scout list gets six explorers and
		// cash stays at 100.
		run.Do("click explore_explorer/refresh", "wait 2");
		Assert.Equal(6, ((ICollection)run.Eval("DataInfo.Instance.getUserData().scoutExplorerList")).Count);
		Assert.Equal(100, User(run).Cash);
		// The next free refresh is set 20 minutes after the server time, give or take five
		// seconds.
		Assert.Equal(DateTime.Parse(run.Text("StartMain.serverTime")).AddMinutes(20),
			DateTime.Parse(run.Text("DataInfo.Instance.getUserData().scoutExplorerRenewTime")), TimeSpan.FromSeconds(5));
		string yes = "click InGamePopup/FarmerExplorerRefresh/boxGroup/btnGroup/one/yes";
		// Before that time a refresh asks for confirmation and costs gems: 10 the first time (100
		// to 90) and 20 the second (90 to 70).
		run.Do("click explore_explorer/refresh", "wait 1", yes, "wait 2");
		Assert.Equal(90, User(run).Cash);
		run.Do("click explore_explorer/refresh", "wait 1", yes, "wait 2");
		Assert.Equal(70, User(run).Cash);
		// Only the two paid refreshes are counted; the free one left the count unchanged.
		Assert.Equal(2, run.Eval("PlayerPrefs.GetInt(\"explorer_refresh_count\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void ASlotBoughtForGemsLetsOneMoreExplorerLive()
	{
		using GameRun run = ExplorerStore(100, "0");
		run.Do("click explore_explorer/top/buy_slot", "wait 1");
		// A slot costs 50 gems: cash falls from 100 to 50 and the capacity rises from 3 to 4,
		// while the label 2 / 4 shows that the player starts with two explorers.
		Assert.Equal(50, User(run).Cash);
		Assert.Equal(4, User(run).Level("userExplorerCount"));
		Assert.Equal(1, User(run).Level("explorerSlotBuy"));
		Assert.Contains("\"2 / 4\"", Shown(run, "explore_explorer/top"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void UpgradingExploreGearTakesItsRareMinerals()
	{
		using GameRun run = ExplorerStore(0, "0", Do("SetUserGearLevelUp", 2, 1), Do("SetUserCropMineralData", 2, 1, 2, 12, true));
		run.Do("click explore_explorer/explore_gear_1/upgrade", "wait 1");
		// Gear level 1 becomes 2 and the rare minerals fall from 12 to 2, so this upgrade costs
		// 10.
		Assert.Equal(2, run.Eval("DataManager.Instance.FindUserGearData(2,1).level"));
		Assert.Equal(2, User(run).Count(2, 1, 2));
		Assert.Contains("\"Lv. 2\"", Shown(run, "explore_explorer/explore_gear_1"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheExplorerStoreRefusesWhatThePlayerCannotPayForOrHouse()
	{
		using GameRun run = ExplorerStore(5, "500", Do("SetScoutExplorerData", new List<int> { 1, 3, 4 }),
			Do("SetScoutExplorerRenewTime", "2099-01-01 00:00:00"), Do("SetUserGearLevelUp", 2, 1), Do("SetUserCropMineralData", 2, 1, 2, 7, true));
		// With 500 gold, explorer 1 at 800 is refused; with 7 rare minerals, the enchant that
		// costs 10 is refused too.
		run.Do("click " + Scout + "explorer_01/buy_gold", "click " + Scout + "explorer_04/enchant", "wait 1");
		Assert.Null(run.Eval("DataManager.Instance.FindUserExplorerData(1,1)"));
		Assert.Equal(0, run.Eval("DataManager.Instance.FindUserExplorerData(4,1).enchant"));
		// The renew time set far ahead in setup makes this refresh a paid one, and 5 gems are
		// below the 10 it costs, so the scout list and the cash stay as they were.
		run.Do("click explore_explorer/refresh", "wait 1", "click InGamePopup/FarmerExplorerRefresh/boxGroup/btnGroup/one/yes", "wait 2");
		Assert.Equal(new[] { 1, 3, 4 }, ((IEnumerable)run.Eval("DataInfo.Instance.getUserData().scoutExplorerList")).Cast<int>());
		Assert.Equal(5, User(run).Cash);
		// A slot at 50 gems is refused with only 5, and the message that opens is checked against
		// the INGAME_SCRIPT_66 text.
		run.Do("click explore_explorer/top/buy_slot", "wait 1");
		Assert.Equal(3, User(run).Level("userExplorerCount"));
		Assert.Contains(Text(run, "INGAME_SCRIPT_66"), Shown(run, "MainPopup/Message"));
		run.Do("click MainPopup/Message/boxGroup/btnGroup/one/yes", "click explore_explorer/explore_gear_1/upgrade", "wait 1");
		Assert.Equal(1, run.Eval("DataManager.Instance.FindUserGearData(2,1).level"));
		// The message names the rare mineral and the shortfall: the upgrade costs 10 and the
		// player has 7, so it says 3.
		Assert.Contains(string.Format(Text(run, "INGAME_SCRIPT_13"), run.Text("Localization.Get(\"RARE_MINERAL_NAME_1\")"), 3), Shown(run, "MainPopup/Message"));
		// With the gold, a full house still refuses a new explorer.
		run.Call("DataManager.Instance", "SetUserExplorerData", 9, 1);
		// SetUserGold takes the game's ScottGarland.BigInteger, so the value is built by Eval
		// inside the game; 1000 covers explorer 1's price of 800.
		run.Do("wait 1").Call("DataManager.Instance", "SetUserGold", run.Eval("ScottGarland.BigInteger.Parse(\"1000\")"), true, false);
		run.Do("click MainPopup/Message/boxGroup/btnGroup/one/yes", "click " + Scout + "explorer_01/buy_gold", "wait 1");
		Assert.Null(run.Eval("DataManager.Instance.FindUserExplorerData(1,1)"));
		// This refusal shows the INGAME_SCRIPT_14 text instead.
		Assert.Contains(Text(run, "INGAME_SCRIPT_14"), Shown(run, "MainPopup/Message"));
		Assert.Empty(run.Errors);
	}

	// ---- mixing

	[Fact]
	public void MixingTurnsThreeMineralsAndGoldIntoTheNextOneOnceOrAsOftenAsTheyLast()
	{
		using GameRun run = Player(0, "1000", Calls(Do("SetUserCropMineralData", 2, 1, 1, 20)));
		run.Do("click InGame/mSpaceBaseObject/img", "wait 2", "click spacebase/Tab2", "wait 1");
		// One mix takes three kind-1 minerals and 5 gold for one kind-2 mineral: 20, 0 and 1000
		// become 17, 1 and 995.
		run.Do("click spacebase/mineral_1_01/mix", "wait 1");
		Assert.Equal((17, 1, 995L), (User(run).Count(2, 1, 1), User(run).Count(2, 2, 1), User(run).Gold));
		// All-mix repeats while three remain: 17 allows five mixes, which leaves 2, raises kind 2
		// from 1 to 6 and spends 25 more gold (995 to 970).
		run.Do("click spacebase/mineral_1_01/all_mix", "wait 1");
		Assert.Equal((2, 6, 970L), (User(run).Count(2, 1, 1), User(run).Count(2, 2, 1), User(run).Gold));
		// Two left: not enough for one more.
		run.Do("click spacebase/mineral_1_01/mix", "wait 1");
		Assert.Equal((2, 6, 970L), (User(run).Count(2, 1, 1), User(run).Count(2, 2, 1), User(run).Gold));
		Assert.Empty(run.Errors);
	}

	// ---- the explore machines and the space ship

	[Fact]
	public void TheRadarInducerAndDepositoryUpgradeForGoldOrGems()
	{
		using GameRun run = Player(100, "1000");
		string machine = "explore_machine/mInfoGroupObj/item/";
		// The radar's gold upgrade costs 500 (1000 to 500) and adds mineral 2 to mMineralNoList.
		run.Do("click InGame/mRadarObject/img", "wait 2", "click " + machine + "gold_upgrade", "wait 1");
		Assert.Equal((2, 500L), (User(run).Level("mineralRadarLv"), User(run).Gold));
		Assert.Contains(2, ((IEnumerable)run.Eval("DataManager.Instance.mMineralNoList")).Cast<int>());
		// The inducer's gem upgrade costs 20 (100 to 80).
		run.Do("click explore_machine/close", "wait 2", "click InGame/mInduceObject/img", "wait 2", "click " + machine + "cash_upgrade", "wait 1");
		Assert.Equal((2, 80L), (User(run).Level("mineralInduceLv"), User(run).Cash));
		Assert.Contains("\"Lv 2\"", Shown(run, "explore_machine/mTopObj"));
		// The depository's gold upgrade costs 300 (500 to 200).
		run.Do("click explore_machine/close", "wait 2", "click InGame/mDepositoryObject/img", "wait 2", "click " + machine + "gold_upgrade", "wait 1");
		Assert.Equal((2, 200L), (User(run).Level("mineralDepositoryLv"), User(run).Gold));
		// 600 gold for the next level: refused.
		run.Do("click " + machine + "gold_upgrade", "wait 1");
		Assert.Equal((2, 200L), (User(run).Level("mineralDepositoryLv"), User(run).Gold));
		// The depository level is mirrored in PlayerPrefs, which still holds 2 after the refusal.
		Assert.Equal(2, run.Eval("PlayerPrefs.GetInt(\"mineral_depository_level\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheSpaceShipUpgradesWithMixedMineralsBoughtMineralsOrGems()
	{
		using GameRun run = Player(100, "5000", Calls(Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp"), Do("SetSpaceShipLevelUp"),
			Do("SetUserCropMineralData", 2, 1, 1, 30)));
		string item = "spaceship/mInfoGroup/item/";
		// The mix-price button mixes 6 kind-2 minerals from 18 kind-1 minerals and 30 gold, at the
		// mixing rate of three minerals and 5 gold each.
		run.Do("click InGame/mSpaceShipObject/img", "wait 2", "click " + item + "mixPriceGroup/upgrade_price_mix", "wait 1");
		Assert.Equal((12, 6, 4970L), (User(run).Count(2, 1, 1), User(run).Count(2, 2, 1), User(run).Gold));
		// The gold upgrade then spends those 6 minerals and 800 gold (4970 to 4170) to reach level
		// 3.
		run.Do("click " + item + "gold_upgrade/gold_upgrade_true", "wait 1");
		Assert.Equal((3, 0, 4170L), (User(run).Level("spaceShipLv"), User(run).Count(2, 2, 1), User(run).Gold));
		// Lv 4 needs 9 coal: none, so the missing ones are bought for gems first.
		run.Do("click " + item + "gold_upgrade/gold_upgrade_true", "wait 1");
		Assert.Equal(3, User(run).Level("spaceShipLv"));
		// The yes of the shortage popup buys the nine kind-3 minerals for 24 gems (100 to 76).
		run.Do("click " + item + "gold_upgrade/gold_upgrade_false", "wait 1", "click InGamePopup/ShortageMaterial/boxGroup/btnGroup/one/yes", "wait 1");
		Assert.Equal((9, 76L), (User(run).Count(2, 3, 1), User(run).Cash));
		// The gem upgrade costs 75 (76 to 1) and leaves the nine kind-3 minerals untouched.
		run.Do("click " + item + "cash_upgrade", "wait 1");
		Assert.Equal((4, 1L, 9), (User(run).Level("spaceShipLv"), User(run).Cash, User(run).Count(2, 3, 1)));
		Assert.Contains("\"Lv 4\"", Shown(run, "spaceship/mTop"));
		Assert.Empty(run.Errors);
	}

	// ---- the space adventure

	static (int crop, int mineral, long gold, long cash, int ticket) Owned(GameRun run)
	{
		// Rare crops, rare minerals, gold, gems and tickets, in the order in which AfterReward
		// adds to them.
		UserDataView u = User(run);
		return (u.Rare(1), u.Rare(2), u.Gold, u.Cash, u.Ticket);
	}

	/// The totals the finish popup shows, added to what was owned before.
	static (int, int, long, long, int) AfterReward(GameRun run, (int crop, int mineral, long gold, long cash, int ticket) before)
	{
		// Each total is the label of the finish popup's info row of that name, parsed as an int.
		int Total(string what) { return int.Parse(Label(run, "MainPopup/BasementExploreFinish/boxGroup/info/" + what + "/Label")); }
		// A row that shows 0 leaves its holding as it was, so one comparison with Owned checks
		// every row at once.
		return (before.crop + Total("crop"), before.mineral + Total("mineral"), before.gold + Total("gold"),
			before.cash + Total("cash"), before.ticket + Total("ticket"));
	}

	[Fact]
	public void ASpaceAdventureSpendsTheShipsEnergyOnPlanetsAndBringsTheRewardsHome()
	{
		using GameRun run = Player(0, "0", Calls(Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp")));
		run.Do("click InGame/mSpaceShipObject/img", "wait 2", "click spaceship/start", "wait 4");
		// The ship starts with 50 energy; the tutorial test shows that a planet tap spends 5, so
		// the ten taps below use all of it.
		Assert.Equal("50", Label(run, "scene_space_explore/mEnergyCountLabel"));
		var before = Owned(run);
		for( int i = 0; i < 10; i++ ) run.Do("click scene_space_explore/planets/planet", "wait 2.5");
		// Taps after the end pay nothing more.
		run.Do("wait 1", "click scene_space_explore/planets/planet", "click scene_space_explore/planets/garbage", "wait 1");
		// What the popup reports is exactly what was added, with nothing added for the taps after
		// the end.
		Assert.Equal(AfterReward(run, before), Owned(run));
		run.Do("click MainPopup/BasementExploreFinish/boxGroup/btnGroup/cancel", "wait 3");
		Assert.True((bool)run.Eval("InGame_Event.isInGameEvent"));
		// The next adventure is set 10 minutes after the server time, within a minute.
		Assert.Equal(DateTime.Parse(run.Text("StartMain.serverTime")).AddMinutes(10), DateTime.Parse(run.Text("DataInfo.Instance.getUserData().spaceAdventureTime")), TimeSpan.FromSeconds(60));
		// The ship charges again before the next start.
		run.Do("click InGame/mSpaceShipObject/img", "wait 2");
		// While the ship charges, no start button is listed.
		Assert.DoesNotContain("start", Shown(run, "spaceship"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void AnAdventureStartedWithTheSpaceTutorialDueRunsTheTutorial()
	{
		using GameRun run = Player(0, "0", Calls(Do("SetTutorialFlag", 1), Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp")));
		run.Do("click InGame/mSpaceShipObject/img", "wait 2", "click spaceship/start", "wait 4");
		// With the tutorial flag at 1, the first toast appears on entering the space scene, and
		// each tap on the toast brings the next one.
		Assert.Equal(Text(run, "TUTORIAL_2_TEXT_1"), Label(run, "StartMain/tutorial_toast/Label"));
		run.Do("click MainPopup/Tutorial_toast", "wait 3");
		Assert.Equal(Text(run, "TUTORIAL_2_TEXT_2"), Label(run, "StartMain/tutorial_toast/Label"));
		run.Do("click MainPopup/Tutorial_toast", "wait 1", "click scene_space_explore/planets/planet", "wait 1");
		// During the tutorial a planet tap still spends 5 energy, so 50 becomes 45.
		Assert.Equal("45", Label(run, "scene_space_explore/mEnergyCountLabel"));
		// The tutorial value in the user data moves on to 2.
		Assert.Equal(2, User(run).Level("tutorial"));
		Assert.Empty(run.Errors);
	}

	// ---- the basement

	const string Board = "scene_basement_explore/board/";
	/// <summary>
	/// two/yes starts another run for a ticket, and cancel leaves the basement with
	/// InGame_Event.isInGameEvent true, as the basement tests show.
	/// </summary>
	const string Finish = "MainPopup/BasementExploreFinish/boxGroup/btnGroup/";

	static GameRun Dig(GameRun run, params int[] blocks)
	{
		// Taps each block in order with no wait between them, then waits two seconds once:
		// Dig(run, 3, 8) sends two clicks and one wait 2.
		return run.Do(blocks.Select(b => $"click {Board}block_{b}").Concat(new[] { "wait 2" }).ToArray());
	}

	[Fact]
	public void TheBasementTakesATicketDigsFiveBlocksAndOffersAReplayOrTheWayBack()
	{
		using GameRun run = Player(0, "0", Calls(Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp"), Do("SetTicketData", 2)));
		// Entering the basement spends one of the two tickets.
		run.Do("click MenuBar/mBottomMenuBar/basement", "wait 5");
		Assert.Equal(1, User(run).Ticket);
		var before = Owned(run);
		// 20, a neighbour of 19 tapped during the game-over banner, opens nothing.
		Dig(run, 3, 8, 13, 14, 19, 20);
		// Five steps and five opened blocks (3, 8, 13, 14 and 19) bring the count to 0 and end the
		// run.
		Assert.Equal("0", Label(run, "scene_basement_explore/mStepCountLabel"));
		Assert.Equal(AfterReward(run, before), Owned(run));
		before = Owned(run);
		// Replaying spends another ticket and resets the count to 5.
		run.Do($"click {Finish}two/yes", "wait 5");
		Assert.Equal(before.ticket - 1, User(run).Ticket);
		Assert.Equal("5", Label(run, "scene_basement_explore/mStepCountLabel"));
		before = Owned(run);
		// 30 is no neighbour of 11: the tap opens nothing and lets no later step climb, so 7 above 12 stays shut.
		Dig(run, 1, 6, 11, 30, 12, 7);
		// Blocks 1, 6, 11 and 12 open and cost four of the five steps; 30 and 7 cost none, which
		// leaves 1.
		Assert.Equal("1", Label(run, "scene_basement_explore/mStepCountLabel"));
		// The fifth opened block ends the run.
		Dig(run, 13);
		Assert.Equal(AfterReward(run, before), Owned(run));
		run.Do($"click {Finish}cancel", "wait 3");
		Assert.True((bool)run.Eval("InGame_Event.isInGameEvent"));
		// The mission_6 value reads 2 after these two runs.
		Assert.Equal("2", run.Eval("PlayerPrefs.GetString(\"mission_6\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheBasementRunEndsOnceWhenItsLastBlockIsADeadEndAndNotBeforeThat()
	{
		// Three levels of the lab's step skill: 8 steps.
		using GameRun run = Player(0, "0", Calls(Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp"),
			Do("SetTicketData", 2), Do("SetScienceLabData", 1, 10), Do("SetScienceLabData", 1, 10), Do("SetScienceLabData", 1, 10)));
		run.Do("click MenuBar/mBottomMenuBar/basement", "wait 5");
		var before = Owned(run);
		// At 6 (a row start) the tile above-left is already dug, but 11 below is still open.
		Dig(run, 5, 4, 3, 2, 7, 6);
		// After six of the eight steps the run is not over, so the replay button is still hidden.
		Assert.Contains("not shown", Shown(run, Finish + "two/yes"));
		// Blocks 11 and 16 are the seventh and eighth steps, and they end the run.
		Dig(run, 11, 16);
		Assert.Equal(AfterReward(run, before), Owned(run));
		run.Do($"click {Finish}two/yes", "wait 5");
		before = Owned(run);
		// The eighth block, 26, has nothing left around it: the last step and a dead end at once.
		Dig(run, 1, 6, 11, 16, 21, 22, 27, 26);
		// The rewards match a single finish popup, so the run ended only once.
		Assert.Equal(AfterReward(run, before), Owned(run));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void ABasementVisitWithItsTutorialDueShowsTheTutorial()
	{
		using GameRun run = Player(0, "0", Calls(Do("SetTutorialFlag", 2), Do("SetSpaceBaseLevelUp"), Do("SetSpaceBaseLevelUp"),
			Do("SetSpaceBaseLevelUp"), Do("SetTicketData", 1)));
		run.Do("click MenuBar/mBottomMenuBar/basement", "wait 3");
		// With the tutorial flag at 2, the basement's first toast appears on entry.
		Assert.Equal(Text(run, "TUTORIAL_3_TEXT_1"), Label(run, "StartMain/tutorial_toast/Label"));
		run.Do("click MainPopup/Tutorial_toast", "wait 5");
		// The two extra seconds after the five blocks let the end of the run show the second
		// toast.
		Dig(run, 3, 8, 13, 14, 19).Do("wait 2");
		Assert.Equal(Text(run, "TUTORIAL_3_TEXT_2"), Label(run, "StartMain/tutorial_toast/Label"));
		run.Do("click MainPopup/Tutorial_toast", "wait 2", $"click {Finish}cancel", "wait 3");
		Assert.True((bool)run.Eval("InGame_Event.isInGameEvent"));
		// The tutorial value moves on to 3.
		Assert.Equal(3, User(run).Level("tutorial"));
		Assert.Empty(run.Errors);
	}

	// ---- the alien visitor

	[Fact]
	public void TheAlienVisitorTakesAGemAndLeavesAGift()
	{
		using GameRun run = Player(5, "0");
		var before = Owned(run);
		// The visit is started by calling GoAlienEvent directly rather than by waiting for it on
		// the farm.
		run.Call("InGame_Event.Instance", "GoAlienEvent");
		// Twelve seconds for the scene, then next and skip jump to the end of the story.
		run.Do("wait 12", "click scene_alien_event/next", "click scene_alien_event/skip", "wait 1");
		Assert.Equal(Text(run, "ALIEN_STORY_15"), Label(run, "scene_alien_event/end_talk_Label"));
		run.Do("click scene_alien_event/end_btn/yes", "wait 1");
		var after = Owned(run);
		// One gem is taken (5 to 4), and at least one other holding must have grown.
		Assert.Equal(4, after.cash);
		Assert.True(after.crop > before.crop || after.mineral > before.mineral || after.ticket > before.ticket || after.gold > before.gold);
		Assert.Equal("1", run.Eval("PlayerPrefs.GetString(\"mission_7\")"));
		run.Do("click scene_alien_event/reward_group/reward", "wait 3");
		Assert.True((bool)run.Eval("InGame_Event.isInGameEvent"));
		// Tapping the gift afterwards adds nothing: the holdings equal those right after the gift
		// was given.
		Assert.Equal(after, Owned(run));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void WithoutAGemTheAlienVisitorLeavesWithNothing()
	{
		using GameRun run = Player(0, "0");
		var before = Owned(run);
		run.Call("InGame_Event.Instance", "GoAlienEvent");
		run.Do("wait 12", "click scene_alien_event/skip", "wait 1", "click scene_alien_event/end_btn/yes", "wait 1");
		// With no gems the visit ends in the INGAME_SCRIPT_66 message, the same text a slot shows
		// when gems are short.
		Assert.Contains(Text(run, "INGAME_SCRIPT_66"), Shown(run, "MainPopup/Message"));
		run.Do("click MainPopup/Message/boxGroup/btnGroup/one/yes", "wait 3");
		Assert.True((bool)run.Eval("InGame_Event.isInGameEvent"));
		// Nothing was taken and nothing was given.
		Assert.Equal(before, Owned(run));
		Assert.Empty(run.Errors);
	}
}
