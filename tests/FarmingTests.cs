/*
 * Drives a player placed in the farm by Steps.InGame through taps, waits and direct DataManager
 * calls. It then checks the in-memory data, the PlayerPrefs keys it is saved under and the text
 * the host prints for scene objects. Small helpers wrap GameRun's reflection paths: Item and Give
 * read and change held crops and minerals, Pref reads a saved int, and Open taps a farm object
 * until its popup shows. Most tests pair a paid action that succeeds with one refused for lack of
 * funds, and end by checking that the engine logged no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Farming and the characters: a player past the tutorials in the farm, driven with the taps the
// jobs stand for.
public class FarmingTests
{
	const string Floor = "scene_ingame/InGame/mFarmList/floor_1/";
	const string Farmers = Floor + "farmers/";
	const string Popups = "scene_ingame/InGamePopup/";
	const string Store = "farming_farmer/";
	const string Scouts = Store + "mFarmerScoutListPanel/item/";

	/// Taps a farm character or machine until its info popup shows (a tap on one with a crop ready
	/// collects the crop instead).
	static void Open(GameRun run, string path, string popup)
	{
		// The loop tries at most three times, half a second apart, and stops as soon as the
		// popup's GameObject is active. The assert after it fails with the popup's name if no tap
		// opened it.
		for( int i = 0; i < 3 && !Shows(run, "InGamePopup.Instance." + popup); i++ )
		{
			run.Do("wait 0.5", "click " + Floor + path);
		}
		Assert.True(Shows(run, "InGamePopup.Instance." + popup), popup);
	}

	/// <summary>
	/// All logged errors are joined into the failure message, so a failing run shows what went
	/// wrong.
	/// </summary>
	static void NoErrors(GameRun run) { Assert.True(run.Errors.Count == 0, string.Join("\n", run.Errors)); }

	/// <summary>
	/// Reads activeSelf, so the path must end at a GameObject.
	/// </summary>
	static bool Shows(GameRun run, string gameObject) { return (bool)run.Eval(gameObject + ".activeSelf"); }

	/// <summary>
	/// The scout list is set before the farming menu opens, so the store is built from these farmer
	/// numbers. The 2-second wait lets the store open before the caller taps.
	/// </summary>
	static GameRun FarmerStore(long cash, string gold, params int[] scouts)
	{
		GameRun run = Steps.InGame(cash, gold);
		run.Call("DataManager.Instance", "SetScoutFarmerData", scouts.ToList());
		return run.Do("click MenuBar/farming", "wait 2");
	}

	static int Item(GameRun run, int dataType, int no, int type)
	{
		// The arguments are data type (1 crop, 2 mineral), number and type (2 rare), as Wealth
		// uses them. Eval returns null when the lookup finds nothing, and that counts as 0.
		return (int)(run.Eval("DataManager.Instance.FindUserCropMineralData(" + dataType + "," + no + "," + type + ").count") ?? 0);
	}

	static void Give(GameRun run, int dataType, int no, int type, int count)
	{
		// The count is added to what is held, so a negative count takes items away. For example,
		// 40 given and then -28 leaves 2 in the gear test.
		run.Call("DataManager.Instance", "SetUserCropMineralData", dataType, no, type, count);
	}

	static int Pref(GameRun run, string key) { return (int)run.Eval("PlayerPrefs.GetInt(\"" + key + "\")"); }

	static string Gold(GameRun run) { return run.Text("DataInfo.Instance.getUserData().userGold"); }

	/// <summary>
	/// The unboxing cast requires userCash to be a long.
	/// </summary>
	static long Cash(GameRun run) { return (long)run.Eval("DataInfo.Instance.getUserData().userCash"); }

	static object Farmer(GameRun run, int no, int type, string member)
	{
		// The farmer number comes first and the type second. Scene names are farmer_<type>_<no>
		// and dictionary keys are <no>_<type>, so farmer_1_13 is Farmer(run, 13, 1).
		return run.Eval("DataManager.Instance.FindUserFarmerData(" + no + "," + type + ")." + member);
	}

	/// What a UFO alien can pay: cash, gold, tickets, rare crops and rare minerals.
	static string[] Wealth(GameRun run)
	{
		// Each rare entry is "crop/mineral" for numbers 1 to 5, all joined into the fourth string.
		// A change in any rare item therefore changes one entry, not several.
		IEnumerable<string> rare = Enumerable.Range(1, 5).Select(n => Item(run, 1, n, 2) + "/" + Item(run, 2, n, 2));
		return new[] { Cash(run).ToString(), Gold(run), run.Text("DataInfo.Instance.getUserData().ticketCount"), string.Join(" ", rare) };
	}

	[Fact]
	public void FarmersAndAFarmMachineGrowCropsIntoTheStore()
	{
		using GameRun run = Steps.InGame();
		// After machine 1 is given, the loop polls the printed farm once a second for up to 240
		// seconds. It stops when machine_1 shows a get [item_1_N] node followed by a +count label.
		run.Call("DataManager.Instance", "SetUserSpaceMachineData", 1, 1);
		bool machineHarvested = false;
		for( int s = 0; s < 240 && !machineHarvested; s++ )
		{
			string shown = run.Do("wait 1", "show scene_ingame/InGame/mFarmList").Shown();
			machineHarvested = Regex.IsMatch(shown, @"machine_1\n(\s+.*\n)*?\s+get \[item_1_\d\]\n\s+count_Label ""\+\d+""");
		}
		Assert.True(machineHarvested);
		// Crops 1 to 3 are summed because which crop grew can vary. The saved pref must equal the
		// in-memory count of crop 1.
		int crops = Enumerable.Range(1, 3).Sum(n => Item(run, 1, n, 1));
		Assert.True(crops > 0);
		Assert.Equal(Item(run, 1, 1, 1), Pref(run, "user_crop_1_1"));
		NoErrors(run);
	}

	[Fact]
	public void AUfoAlienTappedInTimePaysOneRewardAndLateNothingButBothFreeTheFarmer()
	{
		using GameRun run = Steps.InGame();
		string alien = Farmers + "farm_alien_13_1";
		// A raid puts farmer 13_1 into mUFOImpedeFarmerDic. The one-second wait lets it land
		// before the dictionary is checked.
		run.Call("InGame_Event.Instance", "StartFarmUFO");
		run.Do("wait 1");
		Assert.True((bool)run.Eval("InGame_Event.Instance.mUFOImpedeFarmerDic.ContainsKey(\"13_1\")"));
		string[] before = Wealth(run);
		run.Do("click " + alien);
		string[] after = Wealth(run);
		// Exactly one of cash, gold, tickets and the rare string may differ, so the alien paid a
		// single reward.
		Assert.Single(Enumerable.Range(0, before.Length), i => before[i] != after[i]);
		Assert.Matches(@"reward\n\s+(crop|mineral|cash|ticket|gold)\n\s+Label ""\+", run.Do("show " + alien + "/reward").Shown());
		// The timely tap also saves "1" under mission_4 and empties the impede dictionary.
		Assert.Equal("1", run.Eval("PlayerPrefs.GetString(\"mission_4\")"));
		Assert.Equal(0, run.Eval("InGame_Event.Instance.mUFOImpedeFarmerDic.Count"));

		// The next raid, tapped after the alien's 5 seconds, pays nothing but frees the farmer.
		run.Do("wait 4");
		run.Call("InGame_Event.Instance", "StartFarmUFO");
		// Seven seconds is past the alien's five, so the tap that follows is late.
		run.Do("wait 7");
		before = Wealth(run);
		run.Do("click " + alien, "wait 1");
		// Assert.Equal compares the two arrays element by element, so nothing at all was paid.
		Assert.Equal(before, Wealth(run));
		Assert.Equal(0, run.Eval("InGame_Event.Instance.mUFOImpedeFarmerDic.Count"));
		// The farmer's mImpede child is inactive again, so the late tap still freed it.
		Assert.False(Shows(run, "InGame_Event.Instance.mFarmerDic[\"13_1\"].transform.FindChild(\"mImpede\").gameObject"));
		NoErrors(run);
	}

	[Fact]
	public void LevelUpAFarmerForGoldThenForCashAndRefuseItWithoutGold()
	{
		using GameRun run = Steps.InGame(100, "5310");
		// Explorers, like farmers, show that a level-up can be paid.
		Assert.True((bool)run.Eval("InGame_Event.Instance.mExplorerDic[\"13_1\"].transform.FindChild(\"nameTag\").FindChild(\"new\").gameObject.activeSelf"));
		// Eight taps raise farmer 13 from level 1 to 9. Gold falls from 5310 to 150, so those
		// levels cost 5160 in all.
		Open(run, "farmers/farmer_1_13", "CharacterInfo");
		for( int level = 2; level <= 9; level++ ) run.Do("click " + Popups + "CharacterInfo/levelUp");
		Assert.Equal("150", Gold(run));
		Assert.Contains("mCharacterLevelLabel \"Lv.9\"", run.Do("show " + Popups + "CharacterInfo").Shown());
		// Level 10 is paid in cash, after a question.
		run.Do("click " + Popups + "CharacterInfo/levelUp", "click " + Popups + "LevelUp/boxGroup/btnGroup/one/yes");
		// Level 10, confirmed with yes, takes 50 of the 100 cash and is saved under
		// user_farmer_level_1_13.
		Assert.Equal(50L, Cash(run));
		Assert.Equal(10, run.Eval("PlayerPrefs.GetInt(\"user_farmer_level_1_13\")"));
		string shown = run.Do("show " + Farmers + "farmer_1_13/nameTag", "show " + Popups + "CharacterInfo").Shown();
		// At level 10 the name tag shows "Max" and the popup prints no levelUp button.
		Assert.Contains("Lv.10[-] Max", shown);
		Assert.DoesNotContain("levelUp", shown);
		NoErrors(run);

		// Farmer 4 at level 1 costs 150 gold, and 149 is not enough.
		run.Call("DataManager.Instance", "SetUserFarmerData", 4, 1);
		// SetUserGold adds the amount: 150 plus -1 leaves 149, one short of the 150 that farmer 4
		// costs.
		run.Call("DataManager.Instance", "SetUserGold", run.Eval("ScottGarland.BigInteger.Parse(\"-1\")"), true, false);
		run.Do("click " + Popups + "CharacterInfo/close", "wait 1");
		Open(run, "farmers/farmer_1_4", "CharacterInfo");
		run.Do("click " + Popups + "CharacterInfo/levelUp");
		// The refused level-up leaves the gold at 149 and farmer 4 at level 1.
		Assert.Equal("149", Gold(run));
		Assert.Equal(1, run.Eval("DataManager.Instance.FindUserFarmerData(4,1).level"));
	}

	[Fact]
	public void TappingAFarmerAnAlienWorkerAndAMachineShowsTheirInfo()
	{
		using GameRun run = Steps.InGame();
		// Type 2 with number 1 is the alien worker farmer_2_1, and the machine call adds
		// machine_1, so all three objects exist before they are tapped.
		run.Call("DataManager.Instance", "SetUserFarmerData", 1, 2);
		run.Call("DataManager.Instance", "SetUserSpaceMachineData", 1, 1);
		// Each popup is closed before the next Open.
		Open(run, "farmers/farmer_1_13", "CharacterInfo");
		string shown = run.Do("show " + Popups + "CharacterInfo").Shown();
		Assert.Contains("name_Label \"Max\"", shown);
		Assert.Contains("character [fc_13]", shown);
		Assert.Contains("value_Label \"2~4\"", shown);
		run.Do("click " + Popups + "CharacterInfo/close");
		Open(run, "farmers/farmer_2_1", "AlienInfo");
		shown = run.Do("show " + Popups + "AlienInfo").Shown();
		Assert.Contains("name_Label \"Farm Alien Bo\"", shown);
		Assert.Contains("character [n3]", shown);
		run.Do("click " + Popups + "AlienInfo/close");
		Open(run, "machines/machine_1", "MachineInfo");
		shown = run.Do("show " + Popups + "MachineInfo").Shown();
		Assert.Contains("name_Label \"Farm UFO Mk1\"", shown);
		Assert.Contains("machine [m1]", shown);
		NoErrors(run);
	}

	[Fact]
	public void MovingAFarmerSwapsItsPlaceWithTheNextTappedOne()
	{
		using GameRun run = Steps.InGame();
		run.Call("DataManager.Instance", "SetUserFarmerData", 4, 1);
		Open(run, "farmers/farmer_1_4", "CharacterInfo");
		// Move shows a toast naming the moving farmer. The loop then taps farmer 13 until
		// mCharacterMoveFlag clears, at most three times.
		run.Do("click " + Popups + "CharacterInfo/move");
		Assert.Contains("Label \"Dan\"", run.Do("show scene_ingame/InGame/mMoveToast").Shown());
		for( int i = 0; i < 3 && (bool)run.Eval("CharacterInfo_Event.mCharacterMoveFlag"); i++ )
		{
			run.Do("click " + Farmers + "farmer_1_13", "wait 0.5");
		}
		// The two farmers trade positions: farmer 4 takes 1 and farmer 13 takes 2. The new
		// position is saved under user_farmer_1_13, and position 1 sits at x -240.
		Assert.Equal(1, Farmer(run, 4, 1, "position"));
		Assert.Equal(2, Farmer(run, 13, 1, "position"));
		Assert.Equal(2, Pref(run, "user_farmer_1_13"));
		Assert.Equal(-240f, run.Eval("InGame_Event.Instance.mFarmerDic[\"4_1\"].transform.localPosition.x"));
		Assert.False(Shows(run, "InGame_Event.Instance.mMoveToast"));
		NoErrors(run);
	}

	[Fact]
	public void AFarmerSentOutLeavesAndTheNextHiredOneIsSavedAtItsPlace()
	{
		using GameRun run = Steps.InGame();
		run.Call("DataManager.Instance", "SetUserFarmerData", 10, 1);
		Open(run, "farmers/farmer_1_10", "CharacterInfo");
		// Sending the farmer out needs the yes on the CharacterOut question. Afterwards the farmer
		// is marked out in data and under farmer_character_out_10, and its scene object is gone.
		run.Do("click " + Popups + "CharacterInfo/out", "click " + Popups + "CharacterOut/boxGroup/btnGroup/one/yes", "wait 1");
		Assert.True((bool)run.Eval("DataManager.Instance.IsCharacterOutData(1,10)"));
		Assert.Equal(1, Pref(run, "farmer_character_out_10"));
		Assert.False((bool)run.Eval("InGame_Event.Instance.mFarmerDic.ContainsKey(\"10_1\")"));
		// The menu bar reads one farmer of three slots, with a colour tag between the numbers.
		Assert.Contains("1[-][5297a6]/3", run.Do("show scene_ingame/MenuBar/mFarmerCount").Shown());
		Assert.False(Shows(run, "InGamePopup.Instance.CharacterInfo"));
		// The new farmer takes the freed place, in the data and in the saved prefs.
		run.Call("DataManager.Instance", "SetUserFarmerData", 4, 1);
		// Farmer 4 takes position 2, the place farmer 10 left.
		Assert.Equal(2, Farmer(run, 4, 1, "position"));
		Assert.Equal(2, Pref(run, "user_farmer_1_4"));
		NoErrors(run);
	}

	[Fact]
	public void ABoughtSkillIsPaidInCashAndStillWorksAfterARestart()
	{
		string dir = GameRun.NewDir();
		// The folder is shared so that the restart below reads the same saves.
		using( GameRun run = Steps.InGame(25, "1060", dir) )
		{
			Open(run, "farmers/farmer_1_13", "CharacterInfo");
			// Four taps reach level 5. Skill 2 then costs 20 cash (25 to 5), is saved under
			// user_farmer_skill_13_2, and makes FindSkillValue(1,9) 0.1.
			for( int level = 2; level <= 5; level++ ) run.Do("click " + Popups + "CharacterInfo/levelUp");
			run.Do("click " + Popups + "CharacterInfo/skills/skill_2", "click " + Popups + "CharacterInfo/buySkill");
			Assert.Equal(5L, Cash(run));
			Assert.Equal(1, Pref(run, "user_farmer_skill_13_2"));
			Assert.Equal(0.1f, run.Eval("DataManager.Instance.FindSkillValue(1,9)"));
			Assert.Matches(@"skill_2\n\s+on\n", run.Do("show " + Popups + "CharacterInfo/skills").Shown());
			// Skill 1 costs 10: refused.
			run.Do("click " + Popups + "CharacterInfo/skills/skill_1", "click " + Popups + "CharacterInfo/buySkill");
			// With 5 cash left, skill 1 is refused: cash stays 5 and the skill list keeps only
			// skill 2.
			Assert.Equal(5L, Cash(run));
			Assert.Equal(1, run.Eval("DataManager.Instance.FindUserFarmerData(13,1).skillList.Count"));
		}
		using GameRun again = new GameRun(dir).TouchToStart().Do("click game_start", "wait 6");
		Assert.Equal(0.1f, again.Eval("DataManager.Instance.FindSkillValue(1,9)"));
		// Back on the main screen and into the game again, it still counts once.
		again.Do("click MenuBar/home", "click MainPopup/GoMain/boxGroup/btnGroup/two/yes", "wait 6", "click game_start", "wait 6");
		// After leaving to the main screen and entering again, the value must still be 0.1, not
		// raised by the skill counting twice.
		Assert.Equal("scene_ingame", again.Text("BCSceneManager.Instance.CurrentScene().name"));
		Assert.Equal(0.1f, again.Eval("DataManager.Instance.FindSkillValue(1,9)"));
		NoErrors(again);
	}

	[Fact]
	public void AnAlienWorkerLevelsUpForRareCropsAndNotWithoutEnough()
	{
		using GameRun run = Steps.InGame();
		// This adds alien worker 1. The first levelUp tap comes with no rare crop held and must
		// leave it at level 1.
		run.Call("DataManager.Instance", "SetUserFarmerData", 1, 2);
		Open(run, "farmers/farmer_2_1", "AlienInfo");
		run.Do("click " + Popups + "AlienInfo/levelUp");	// with no rare crop at all
		Assert.Equal(1, Farmer(run, 1, 2, "level"));
		NoErrors(run);
		// Of 14 rare crops of number 1, level 2 takes 10 and leaves 4. The next level is refused
		// with 4 held, so it costs more than that.
		Give(run, 1, 1, 2, 14);
		run.Do("click " + Popups + "AlienInfo/levelUp");
		Assert.Equal(4, Item(run, 1, 1, 2));
		Assert.Equal(2, Pref(run, "user_farmer_level_2_1"));
		string shown = run.Do("show " + Popups + "AlienInfo", "show " + Farmers + "farmer_2_1/nameTag").Shown();
		Assert.Contains("mMachineLevelLabel \"Lv.2\"", shown);
		Assert.Contains("mRareCropCount \"4\"", shown);
		Assert.Contains("Lv.2[-] Farm Alien Bo", shown);
		run.Do("click " + Popups + "AlienInfo/levelUp");
		Assert.Equal(4, Item(run, 1, 1, 2));
		Assert.Equal(2, Farmer(run, 1, 2, "level"));
		NoErrors(run);
	}

	[Fact]
	public void AFarmMachineLevelsUpForRareMineralsAndNotWithoutEnough()
	{
		using GameRun run = Steps.InGame();
		run.Call("DataManager.Instance", "SetUserSpaceMachineData", 1, 1);
		// The same check with rare mineral 1: 14 becomes 4 at level 2, saved under
		// farm_space_macine_level_1, and the next level is refused.
		Give(run, 2, 1, 2, 14);
		Open(run, "machines/machine_1", "MachineInfo");
		run.Do("click " + Popups + "MachineInfo/levelUp");
		Assert.Equal(4, Item(run, 2, 1, 2));
		Assert.Equal(2, Pref(run, "farm_space_macine_level_1"));
		Assert.Contains("mMachineLevelLabel \"Lv.2\"", run.Do("show " + Popups + "MachineInfo").Shown());
		run.Do("click " + Popups + "MachineInfo/levelUp");
		Assert.Equal(4, Item(run, 2, 1, 2));
		Assert.Equal(2, run.Eval("DataManager.Instance.FindUserFarmSpaceMachineData(1).level"));
		NoErrors(run);
	}

	[Fact]
	public void HireFarmersForGoldAndCashUntilTheSlotsAreFull()
	{
		using GameRun run = FarmerStore(250, "700", 2, 4, 10);
		// Farmer 4 for gold takes 700 to 400 and farmer 10 for cash takes 250 to 130, so they cost
		// 300 and 120. Only "2" is left in the saved scout list.
		run.Do("click " + Scouts + "farmer_04/buy_gold", "click " + Scouts + "farmer_10/buy_cash", "wait 1");
		Assert.Equal("400", Gold(run));
		Assert.Equal(130L, Cash(run));
		Assert.Equal("2", run.Eval("PlayerPrefs.GetString(\"scout_farmer\")"));
		Assert.Equal(1, Farmer(run, 4, 1, "level"));
		string shown = run.Do("show " + Store + "mUserFarmerListPanel", "show " + Farmers).Shown();
		Assert.Contains("name_Label \"Jade\"", shown);
		Assert.Contains("farmer_1_10", shown);
		// Exactly one farmer_1_4 node is printed.
		Assert.Single(Regex.Matches(shown, "farmer_1_4\n"));
		// Three farmers fill the three slots.
		run.Call("DataManager.Instance", "SetUserGold", run.Eval("ScottGarland.BigInteger.Parse(\"4600\")"), true, false);
		run.Do("click " + Scouts + "farmer_02/buy_gold");
		Assert.Equal("5000", Gold(run));
		Assert.Null(run.Eval("DataManager.Instance.FindUserFarmerData(2,1)"));
		Assert.Contains("No free farmer slot", run.Do("show MainPopup/Message").Shown());
		NoErrors(run);
	}

	[Fact]
	public void EnchantAnOwnedScoutedFarmerForRareCropsAndNotWithoutEnough()
	{
		using GameRun run = FarmerStore(0, "0", 13);
		// Enchant +1 takes 10 of the 45 rare crops. It also empties the saved scout list and
		// activates the farmer's flamme child.
		Give(run, 1, 1, 2, 45);
		run.Do("click " + Scouts + "farmer_13/enchant", "wait 1");
		Assert.Equal(35, Item(run, 1, 1, 2));
		Assert.Equal(1, Pref(run, "user_farmer_enchant_1_13"));
		Assert.Equal("", run.Eval("PlayerPrefs.GetString(\"scout_farmer\")"));
		Assert.Matches(@"enchant\n\s+Label ""\+1""", run.Do("show " + Store + "mUserFarmerListPanel").Shown());
		Assert.True(Shows(run, "InGame_Event.Instance.mFarmerDic[\"13_1\"].transform.FindChild(\"flamme\").gameObject"));
		// Enchant +2 costs 20.
		run.Call("DataManager.Instance", "SetScoutFarmerData", new List<int> { 13 });
		Give(run, 1, 1, 2, -30);
		run.Do("click " + Store + "close", "wait 2", "click MenuBar/farming", "wait 2", "click " + Scouts + "farmer_13/enchant");
		Assert.Equal(5, Item(run, 1, 1, 2));
		Assert.Equal(1, Farmer(run, 13, 1, "enchant"));
		NoErrors(run);
	}

	[Fact]
	public void RefreshTheScoutListFreeThenForRisingCash()
	{
		using GameRun run = FarmerStore(15, "0");
		// The first refresh is free: its free marker is active, and farmer_refresh_count stays 0
		// after it.
		Assert.True(Shows(run, "MenuBar.Instance.mStoreObject.transform.FindChild(\"refresh\").FindChild(\"free\").gameObject"));
		run.Do("click " + Store + "refresh", "wait 2");
		Assert.NotEmpty((IEnumerable<int>)run.Eval("DataInfo.Instance.getUserData().scoutFarmerList"));
		// Right after the free refresh the timer shows 19:5x.
		Assert.Matches(@"time_Label ""19:5\d""", run.Do("show " + Store + "mTimer").Shown());
		Assert.Equal(0, Pref(run, "farmer_refresh_count"));
		// The second refresh needs the yes and takes 10 cash (15 to 5), counted in
		// farmer_refresh_count. The third costs 20 and is refused, so cash and the saved scout
		// string do not change.
		run.Do("click " + Store + "refresh", "click " + Popups + "FarmerExplorerRefresh/boxGroup/btnGroup/one/yes", "wait 2");
		Assert.Equal(5L, Cash(run));
		Assert.Equal(1, Pref(run, "farmer_refresh_count"));
		// The next one costs 20.
		string list = run.Text("PlayerPrefs.GetString(\"scout_farmer\")");
		run.Do("click " + Store + "refresh", "click " + Popups + "FarmerExplorerRefresh/boxGroup/btnGroup/one/yes", "wait 2");
		Assert.Equal(5L, Cash(run));
		Assert.Equal(list, run.Text("PlayerPrefs.GetString(\"scout_farmer\")"));
		NoErrors(run);
	}

	[Fact]
	public void BuyAFarmerSlotForCashAndNotWithoutEnough()
	{
		using GameRun run = FarmerStore(100, "0");
		// A slot costs 50 (100 to 50) and raises the saved farmer count to 4. The next slot is
		// priced 60, so the second tap is refused.
		run.Do("click " + Store + "mTopObj/buy_slot");
		Assert.Equal(50L, Cash(run));
		Assert.Equal(4, Pref(run, "user_farmer_count"));
		Assert.Equal(1, Pref(run, "farmer_slot_buy"));
		string shown = run.Do("show " + Store + "mTopObj", "show scene_ingame/MenuBar/mFarmerCount").Shown();
		Assert.Contains("value_Label \"1 / 4\"", shown);
		Assert.Contains("Label \"60\"", shown);
		Assert.Contains("/4[-]", shown);
		run.Do("click " + Store + "mTopObj/buy_slot");
		Assert.Equal(50L, Cash(run));
		Assert.Equal(4, Pref(run, "user_farmer_count"));
		NoErrors(run);
	}

	[Fact]
	public void UpgradeFarmGearForRareCropsAndNotWithoutEnough()
	{
		// This run has no using of its own. The using below disposes it, because Do returns the
		// same GameRun.
		GameRun run = Steps.InGame();
		run.Call("DataManager.Instance", "SetUserGearLevelUp", 1, 1);
		// The upgrade to level 2 takes 10 of the 40 rare crops, and the next costs 15. After
		// taking 28, 2 are left, and the refused upgrade's message shows 13, which is 15 less 2.
		Give(run, 1, 1, 2, 40);
		using( run.Do("click MenuBar/farming", "wait 2", "click " + Store + "mFarmGearListPanel/item/farm_gear_1/upgrade", "wait 1") )
		{
			Assert.Equal(30, Item(run, 1, 1, 2));
			Assert.Equal(2, Pref(run, "user_farm_gear_1"));
			string shown = run.Do("show " + Store + "mFarmGearListPanel").Shown();
			Assert.Contains("level_Label \"Lv. 2\"", shown);
			Assert.Contains("Label \"15\"", shown);
			Give(run, 1, 1, 2, -28);
			run.Do("click " + Store + "mFarmGearListPanel/item/farm_gear_1/upgrade");
			Assert.Equal(2, Item(run, 1, 1, 2));
			Assert.Equal(2, run.Eval("DataManager.Instance.FindUserGearData(1,1).level"));
			Assert.Contains("13", run.Do("show MainPopup/Message").Shown());
			NoErrors(run);
		}
	}

	[Fact]
	public void UpgradeTheO2DefecatorForGoldAndTheH2OGeneratorForCash()
	{
		using GameRun run = Steps.InGame(20, "300");
		// O2 level 2 uses all 300 gold and all 3 of mineral 1, and makes crop 2 appear in
		// GetCropNoList.
		Give(run, 2, 1, 1, 3);
		run.Do("click scene_ingame/InGame/mO2Object/o2_1/body", "wait 2", "click farming_machine/mInfoGroupObj/item/gold_upgrade/gold_upgrade_true");
		Assert.Equal(2, Pref(run, "O2_defecator_level"));
		Assert.Equal("0", Gold(run));
		Assert.Equal(0, Item(run, 2, 1, 1));
		Assert.Contains(2, (IEnumerable<int>)run.Eval("DataManager.Instance.GetCropNoList()"));
		string shown = run.Do("show farming_machine/mTopObj", "show scene_ingame/InGame/mO2Object/nameTag").Shown();
		// The machine popup prints "Lv 2" and the name tag "Lv.2", so both forms are checked.
		Assert.Contains("level_Label \"Lv 2\"", shown);
		Assert.Contains("level_Label \"Lv.2\"", shown);
		// Level 3 needs 600 gold and 6 clay: refused.
		run.Do("click farming_machine/mInfoGroupObj/item/gold_upgrade/gold_upgrade_true");
		Assert.Equal(2, Pref(run, "O2_defecator_level"));
		// The H2O generator is paid through the cash button, taking cash from 20 to 0.
		run.Do("click farming_machine/close", "wait 2", "click scene_ingame/InGame/mH2OObject/h2o_1/body", "wait 2",
			"click farming_machine/mInfoGroupObj/item/cash_upgrade");
		Assert.Equal(2, Pref(run, "h2o_generator_level"));
		Assert.Equal(0L, Cash(run));
		Assert.Contains("Lv.2", run.Do("show scene_ingame/InGame/mH2OObject/nameTag").Shown());
		NoErrors(run);
	}

	[Fact]
	public void MissingMaterialIsMixedFromLowerMineralsForGoldOrBoughtForCash()
	{
		using GameRun run = Steps.InGame(100, "5000");
		// With 12 of mineral 1 and 2 of mineral 2, the O2 popup offers to mix the 4 Clay that are
		// missing.
		run.Call("DataManager.Instance", "SetUserFarmMachineData", 1);
		run.Call("DataManager.Instance", "SetUserFarmMachineData", 2);
		Give(run, 2, 1, 1, 12);
		Give(run, 2, 2, 1, 2);
		const string item = "farming_machine/mInfoGroupObj/item/";
		run.Do("click scene_ingame/InGame/mO2Object/o2_1/body", "wait 2");
		Assert.Contains("Mix to make 4 Clay", run.Do("show " + item + "mixPriceGroup").Shown());
		// Mixing and then upgrading takes O2 to level 3 and gold from 5000 to 4380, and uses all
		// 12 of mineral 1.
		run.Do("click " + item + "mixPriceGroup/upgrade_price_mix", "click " + item + "gold_upgrade/gold_upgrade_true");
		Assert.Equal(3, Pref(run, "O2_defecator_level"));
		Assert.Equal("4380", Gold(run));
		Assert.Equal(0, Item(run, 2, 1, 1));
		// At the H2O generator, gold_upgrade_false opens ShortageMaterial. The yes buys 4 of
		// mineral 2 (2 to 6) for 13 cash (100 to 87), and the upgrade then takes 500 gold (4380 to
		// 3880).
		run.Do("click farming_machine/close", "wait 2", "click scene_ingame/InGame/mH2OObject/h2o_1/body", "wait 2",
			"click " + item + "gold_upgrade/gold_upgrade_false", "click " + Popups + "ShortageMaterial/boxGroup/btnGroup/one/yes");
		Assert.Equal(87L, Cash(run));
		Assert.Equal(6, Item(run, 2, 2, 1));
		run.Do("click " + item + "gold_upgrade/gold_upgrade_true");
		Assert.Equal(3, Pref(run, "h2o_generator_level"));
		Assert.Equal("3880", Gold(run));
		NoErrors(run);
	}

	/// The player's character and the engineer walk in the farm (100 units a second, within x -320..320)
	/// from where they stood when the player last left it.
	[Fact]
	public void TheCharacterAndTheEngineerRunInTheFarmFromTheirSavedPlaces()
	{
		using GameRun run = Steps.InGame();
		// The test leaves the farm first, so the positions written below are read when game_start
		// enters it again.
		run.Do("click MenuBar/home", "click MainPopup/GoMain/boxGroup/btnGroup/two/yes", "wait 6");
		run.Call("PlayerPrefsManager", "setPrefsFloat", "engineer_pos", 100f);
		run.Call("PlayerPrefsManager", "setPrefsFloat", "mycharacter_pos", -50f);
		string[] walkers = { "mEngineer", "mMyCharacter" };
		float X(string who) => (float)run.Eval("InGame_Event.Instance." + who + ".transform.localPosition.x");
		run.Do("click game_start");
		// Frame by frame until their Start has placed them (y -190): at most a frame's step (100 × 1/30) from the saved x.
		while( run.Eval("GameObject.Find(\"engineer\").transform.localPosition.y") as float? != -190f ) run.Do("wait 0.034");
		// The engineer may only have stepped toward lower x; the character may have stepped either
		// way.
		Assert.InRange(X("mEngineer"), 100f - 3.4f, 100f);
		Assert.InRange(X("mMyCharacter"), -50f - 3.4f, -50f + 3.4f);
		float[] before = walkers.Select(X).ToArray();
		run.Do("wait 2");
		float[] walked = walkers.Select(X).ToArray();
		// Two seconds at 100 units a second is 200, and the range 195 to 201 allows for frame
		// timing.
		for( int i = 0; i < 2; i++ ) Assert.InRange(Math.Abs(walked[i] - before[i]), 195f, 201f);
		// Positions are read right after the yes, before the 6-second scene change saves them.
		run.Do("wait 20", "click MenuBar/home", "click MainPopup/GoMain/boxGroup/btnGroup/two/yes");
		float[] last = walkers.Select(X).ToArray();
		run.Do("wait 6");
		// Saved as the farm closed, where they stood: the scene's half-second fade-out lets them walk 50 more.
		float[] saved = new[] { "engineer_pos", "mycharacter_pos" }.Select(k => (float)run.Eval("PlayerPrefs.GetFloat(\"" + k + "\")")).ToArray();
		for( int i = 0; i < 2; i++ )
		{
			Assert.InRange(last[i], -320f, 320f);
			// The saved value must lie within 50.1 of the last read position, clamped to the
			// farm's -320..320 bounds.
			Assert.InRange(saved[i], Math.Max(-320f, last[i] - 50.1f), Math.Min(320f, last[i] + 50.1f));
		}
		NoErrors(run);
	}
}
