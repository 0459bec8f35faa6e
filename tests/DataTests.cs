/*
 * Starts the program in process through GameRun and checks the game data and the saved player data
 * by reading them back through reflection paths. One test loads every data table and lookup after
 * touch-to-start. The other two share one data folder between two runs: they write in the first
 * run and read in the second, so the second run sees only what was saved.
 */
using System.Collections;
using Xunit;

// The game data and the player's saved data (DataInfo, DataManager, PlayerPrefsManager).
public class DataTests
{
	/// <summary>
	/// Each name becomes the getter call "DataInfo.Instance.get&lt;name&gt;()", and its result must
	/// be a non-empty collection.
	/// </summary>
	static readonly string[] Tables = {
		"SpaceBaseDataList", "CropDataList", "MineralDataList", "MixMineralDataList", "RareCropDataList",
		"RareMineralDataList", "FarmerDataList", "FarmerSkillInfoDataList", "FarmerSkillDataList",
		"FarmerAlienDataList", "FarmSpaceMachineDataList", "FarmGearInfoDataList", "FarmGearDataList",
		"ExploreGearInfoDataList", "ExploreGearDataList", "SpaceShipDataList", "O2DefecatorDataList",
		"H2OGeneratorDataList", "ExplorerDataList", "ExplorerSkillInfoDataList", "ExplorerSkillDataList",
		"ExplorerAlienDataList", "ExploreSpaceMachineDataList", "MineralRadarDataList",
		"MineralInduceDataList", "MineralDepositoryDataList", "DayMissionDataList", "MissionInfoDataList",
		"MissionDataList", "QuizDataList", "FarmerExplorerSlotDataList", "AlienWorkerDataList",
		"SpaceMachineDataList", "ScienceLabDataList", "AlienLevelUpPriceDataList", "EnchantDataListList",
		"LevelUpPriceDataList", "MachineLevelUpPriceDataList", "SkillOpenDataList", "SkillPriceDataList" };

	[Fact]
	public void TablesLoadAsTheReleaseBuildLoadsThem()
	{
		using GameRun run = new GameRun().TouchToStart();
		foreach( string table in Tables )
		{
			// The cast throws if a getter returns something that is not a collection. The table
			// name is the failure message.
			Assert.True(((ICollection)run.Eval("DataInfo.Instance.get" + table + "()")).Count > 0, table);
		}
		string[] lookups = { "FindSpaceBaseData(20)", "FindCropData(1)", "FindMineralData(1)", "FindMixMineralData(1)",
			"FindRareCropMineralData(1,1)", "FindRareCropMineralData(2,1)", "FindFarmerData(13)", "FindExplorerData(4)",
			"FindFarmerAlienData(1)", "FindExplorerAlienData(1)", "FindFarmSpaceMachineData(1)", "FindExploreSpaceMachineData(1)",
			"FindCharacterLevelUpData(2)", "FindEnchantData(1)", "FindSpaceShipData(20)", "FindMineralRadarData(15)",
			"FindMineralInduceData(20)", "FindMineralDepositoryData(20)", "FindGearInfoData(1,1)", "FindGearData(2,5,1)",
			"FindDayMissionData(6)", "FindMissionInfoData(8)", "FindMissionData(1,1)", "FindSlotData(4)",
			"FindAlienWorkerData(1,1)", "FindSpaceMachineData(1,2)", "FindSkillOpenData(1,1)", "FindScienceLabData(12,1)",
			"FindSkillInfoData(1,2)", "FindSkillData(1,13,1)" };
		foreach( string lookup in lookups )
		{
			// Eval stops at the first null step and returns null, so a lookup that returns null
			// fails here.
			Assert.True(run.Eval("DataManager.Instance." + lookup) != null, lookup);
		}
		// The unboxing casts must match each method's return type exactly (long here, int below),
		// or the test throws instead of asserting.
		Assert.True((long)run.Eval("DataManager.Instance.FindAlienLevelUpPirce(2)") > 0);
		Assert.True((int)run.Eval("DataManager.Instance.FindSkillPriceData(1,1)") > 0);
	}

	[Fact]
	public void ANewPlayerIsTheSamePlayerAfterTheSavedPrefsAreReadBack()
	{
		// GameRun does not delete a folder it was given, so this one outlives the first run's
		// Dispose and is removed only when the test process ends.
		string dir = GameRun.NewDir();
		using( GameRun first = new GameRun(dir).NewPlayer("Tom") )
		{
			// These writes happen before the first run is disposed, so the asserts below read
			// saved data rather than live state.
			first.Call("DataManager.Instance", "SetUserCash", 120L);
			first.Call("DataManager.Instance", "SetUserCropMineralData", 1, 2, 1, 7);
		}
		using GameRun second = new GameRun(dir).TouchToStart();
		Assert.Equal("Tom", second.Text("DataInfo.Instance.getUserData().userName"));
		Assert.Equal(2, second.Eval("DataInfo.Instance.getUserData().userCharacter"));
		Assert.Equal("120", second.Text("DataInfo.Instance.getUserData().userCash"));
		Assert.Equal(1, second.Eval("DataManager.Instance.FindUserFarmerExplorerCount(1)"));
		Assert.Equal(2, second.Eval("DataManager.Instance.FindUserFarmerExplorerCount(2)"));
		Assert.Equal(7, second.Eval("DataManager.Instance.FindUserCropMineralData(1,2,1).count"));
		Assert.Empty(second.Errors);
	}

	[Fact]
	public void AKoreanPlayerSeesTheEnglishTextsAndEntersTheGame()
	{
		string dir = GameRun.NewDir();
		(string, string) korean = ("GAME_LANGUAGE", "Korean");
		// GameRun sets GAME_LANGUAGE only while the host starts, so the second run is given it
		// again.
		using( GameRun first = new GameRun(dir, null, korean).NewPlayer() )
		{
			Assert.Contains("\"Tap the crop above the farmer to harvest it.\"", first.Do("show StartMain/tutorial_toast").Shown());
			first.Call("DataManager.Instance", "SetTutorialFlag", 3);
		}
		using GameRun run = new GameRun(dir, null, korean).TouchToStart().Do("click game_start", "wait 6");
		Assert.Contains("price_Label \"Price: 5,500\"", run.Do("show Package/sft_start_pck1_5500").Shown());
		Assert.Empty(run.Errors);
	}
}
