using System.Collections;
using Xunit;

// The in-game tutorial: a new player's first entry played step by step to its end, and its
// follow-ons at space base levels 3 and 4 that lead into the space and basement tutorials.
public class TutorialTests
{
	/// The tutorial toast's text, or "" while none shows.
	static string Toast(GameRun run)
	{
		run.Shown();
		string shown = run.Do("show StartMain/tutorial_toast/Label").Shown();
		int open = shown.IndexOf('"');
		return open < 0 ? "" : shown.Substring(open + 1, shown.IndexOf('"', open + 1) - open - 1);
	}

	static string Talk(GameRun run, string table, int index)
	{
		return run.Text($"Localization.Get(\"{run.Text($"Strings.{table}[{index}]")}\")");
	}

	static bool InTutorial(GameRun run) { return (bool)run.Eval("StartMain.Instance.isTutorial"); }

	/// Back in the game after a restart, the package offer closed.
	static GameRun InGame(string dir)
	{
		return new GameRun(dir).TouchToStart().Do("click game_start", "wait 6", "click Package/close");
	}

	[Fact]
	public void ANewPlayerPlaysTheInGameTutorialToItsEndAndTheMenusAreFreeAgain()
	{
		using GameRun run = new GameRun().NewPlayer();
		// The guide: its farmer's crop, tapped, gives farmer 13's harvest, and the guide closes.
		const string crops = "DataManager.Instance.FindUserCropMineralTotalCount(1)";
		int before = (int)run.Eval(crops);
		run.Do("wait 4", "click inducement/farmer_1_13/crop_icon", "wait 3");
		Assert.Equal(before + (int)run.Eval("DataManager.Instance.FindFarmerData(13).maxProduce"), run.Eval(crops));
		Assert.DoesNotContain("inducement", run.Do("show InGame").Shown());
		run.Do("click MenuBar/mission", "wait 2");
		Assert.True((bool)run.Eval("MenuBar.Instance.CheckNullStoreObject()"));
		// What the finger points at in each step, then the toast of the next step (a tap hides it).
		string[][] taps =
		{
			new string[0],
			new[] { "click farmer_1_13/crop_icon", "wait 1" },
			new[] { "wait 3" },
			new[] { "click MenuBar/spacebase", "wait 2" },
			new[] { "click mStoreListPanel/spacebase/total_all_sell", "click MenuBar/close", "wait 2" },
			new[] { "click MenuBar/farming", "wait 2", "click farmer_04/buy_gold", "click MenuBar/close", "wait 1" },
			new[] { "click MenuBar/go_explore", "wait 2" },
			new[] { "wait 10", "click explorer_1_13/balloon", "wait 1" },
			new[] { "click MenuBar/spacebase", "wait 2", "click mStoreListPanel/spacebase/Tab2", "wait 1", "click mineral_1_01/mix",
				"click MenuBar/close", "wait 1" },
			new[] { "click MenuBar/spacebase", "wait 2", "click mStoreListPanel/spacebase/upgrade", "wait 1", "click info_group/gold_upgrade_true", "wait 1" },
			new[] { "click MenuBar/close", "wait 1", "click MenuBar/go_farm", "wait 3" },
			new[] { "wait 2" },
			new[] { "wait 2" },
		};
		for( int step = 0; step < taps.Length; step++ )
		{
			Assert.Equal(Talk(run, "TUTORIAL_1_TALK", step), Toast(run.Do(taps[step])));
			run.Do("click MainPopup/Tutorial_toast", "wait 1");
		}
		Assert.Equal(1, run.Eval("PlayerPrefs.GetInt(\"tutorial\")"));
		Assert.False(InTutorial(run));
		// 204 crops (4 the guide's) sold for 1020 gold, a farmer hired for 300, a mix for 5, the base upgrade for 100.
		Assert.Equal("615", run.Text("DataInfo.Instance.getUserData().userGold"));
		Assert.Equal(2, run.Eval("DataInfo.Instance.getUserData().spaceBaseLv"));
		Assert.Equal(2, run.Eval("DataInfo.Instance.getUserData().farmerList.Count"));
		Assert.NotEmpty((IEnumerable)run.Eval("DataInfo.Instance.getUserData().scoutFarmerList"));
		Assert.Contains("PremiumPackage", run.Do("show InGamePopup").Shown());
		run.Do("click PremiumPackage/close", "click MenuBar/mission", "wait 2");
		Assert.Equal("mission", run.Text("MenuBar.Instance.GetStoreGameObject().name"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void BaseLevelsThreeAndFourLeadIntoTheSpaceAndBasementTutorials()
	{
		string dir = GameRun.NewDir();
		using( GameRun first = new GameRun(dir).NewPlayer() )
		{
			first.Call("DataManager.Instance", "SetTutorialFlag", 1);
			first.Call("DataManager.Instance", "SetSpaceBaseLevelUp");
			first.Call("DataManager.Instance", "SetUserCash", 150L);
			first.Call("PlayerPrefsManager", "setPrefsBoolean", "total_event", true);
		}
		string[] upgradeForGems = { "click MenuBar/spacebase", "wait 2", "click mStoreListPanel/spacebase/upgrade", "wait 1", "click info_group/cash_upgrade", "wait 2" };
		using( GameRun run = InGame(dir).Do(upgradeForGems) )
		{
			Assert.Equal(Talk(run, "TUTORIAL_1_TALK", 13), Toast(run));
			Assert.True(InTutorial(run));
			run.Do("click MainPopup/Tutorial_toast", "wait 1", "click InGame/mSpaceShipObject/img", "wait 2", "click spaceship/start", "wait 4");
			Assert.Equal(Talk(run, "TUTORIAL_2_TALK", 0), Toast(run));
			Assert.Equal(2, run.Eval("PlayerPrefs.GetInt(\"tutorial\")"));
		}
		using GameRun again = InGame(dir).Do(upgradeForGems);
		Assert.Equal(Talk(again, "TUTORIAL_1_TALK", 14), Toast(again));
		// The tutorial's basement trip takes no ticket (the player has none).
		again.Do("click MainPopup/Tutorial_toast", "wait 1", "click MenuBar/mBottomMenuBar/basement", "wait 3");
		Assert.Equal(Talk(again, "TUTORIAL_3_TALK", 0), Toast(again));
		Assert.Equal(0, again.Eval("DataInfo.Instance.getUserData().ticketCount"));
		Assert.Empty(again.Errors);
	}
}
