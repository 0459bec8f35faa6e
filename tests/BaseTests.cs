/*
 * Plays the game through GameRun scripts to check selling at the space base, its upgrades, the
 * gear lab, the shop, rewarded videos and in-app purchases. Most tests begin with InStore, which
 * enters the game through Steps.InGame with the given gems (Cash), gold and data folder, then
 * opens one store tab. Give puts items straight into the player's store through DataManager. Each
 * test clicks and types on named objects with run.Do and lets frames pass with "wait". It reads
 * results back through Eval, Text and Shown. Two tests carry saved state from one run to the next
 * by reusing one folder from GameRun.NewDir, disposing the first run before the second starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The space base (selling, upgrades), the shop, the gear lab and the in-app purchases.
public class BaseTests
{
	/// <summary>
	/// Prefix for expressions on the player's user data; Cash, Gold and many asserts append a field
	/// name and pass the whole path to Eval or Text.
	/// </summary>
	const string User = "DataInfo.Instance.getUserData().";

	/// A player in the game with the store open (the package popup of the start closed).
	static GameRun InStore(string menuButton, long cash = 0, string gold = "0", string dir = null)
	{
		GameRun run = Steps.InGame(cash, gold, dir);
		// The start package popup is closed before the menu button is clicked, and one waited
		// second lets the chosen store panel open before the test acts on it.
		run.Do("click Package/close", "click MenuBar/" + menuButton, "wait 1");
		return run;
	}

	static void Give(GameRun run, int dataType, int no, int type, int count)
	{
		// Adds count to the stored amount of one item: per the tests' notes, dataType 1 is a crop,
		// 2 a mineral, and type 2 the rare kind. A negative count takes some away, so 49 less 45
		// leaves 4 in ShortPaymentsAreRefusedAndChargeNothing.
		run.Call("DataManager.Instance", "SetUserCropMineralData", dataType, no, type, count);
	}

	static int Count(GameRun run, int dataType, int no, int type)
	{
		// A null result from Eval counts as 0, so an item with no record reads the same as one
		// that is sold out.
		return (int)(run.Eval($"DataManager.Instance.FindUserCropMineralData({dataType},{no},{type}).count") ?? 0);
	}

	static string Cash(GameRun run) => run.Text(User + "userCash");
	static string Gold(GameRun run) => run.Text(User + "userGold");

	static bool Played(GameRun run, string sound)
	{
		// Looks the name up among all sounds AudioController has recorded so far in the run, so
		// true means it played at some point, not necessarily in the last step.
		return ((IList<string>)run.Eval("AudioController.PlayedSounds")).Contains(sound);
	}

	// ---- selling

	[Fact]
	public void SellingFromTheSpaceBasePaysGoldForCropsAndGemsForRareOnes()
	{
		using GameRun run = InStore("spacebase");
		Give(run, 1, 1, 2, 4);	// rare crop 1 (price 1 gem)
		Give(run, 2, 1, 1, 10);	// sand (3 gold)
		// The bar at 0.3 of the 10 sand sells 3 of them at 3 gold each: 7 are left and gold
		// becomes 9.
		run.Do("click mineral_1_01/mineral_sell", "type SellItem/bar 0.3", "click SellItem/yes", "wait 1");
		Assert.Equal(7, Count(run, 2, 1, 1));
		Assert.Equal("9", Gold(run));
		// Farmers keep harvesting crops: counts are read in the frame of the touch.
		run.Do("click crop_2_01/all_sell");
		Assert.Equal(0, Count(run, 1, 1, 2));
		// The 4 rare crops sell at 1 gem each, so they land in Cash, not Gold.
		Assert.Equal("4", Cash(run));
		Give(run, 1, 1, 1, 20);
		int potatoes = Count(run, 1, 1, 1);
		run.Do("click mStoreListPanel/spacebase/total_all_sell");
		Assert.Equal(0, Count(run, 1, 1, 1));
		run.Do("wait 1");
		// Gold is checked only after the wait, and grows by 5 for each potato counted just before
		// the touch.
		Assert.Equal((9 + 5 * potatoes).ToString(), Gold(run));
		Assert.DoesNotContain("price_mix", run.Do("show mineral_1_01").Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void TheSellAllListSellsTheCheckedCrops()
	{
		using GameRun run = InStore("spacebase");
		Give(run, 1, 1, 1, 20);
		run.Do("click mStoreListPanel/spacebase/crop_all_sell_popup");
		int potatoes = Count(run, 1, 1, 1);	// as the list counted them
		// Before anything is sold, the yes button shows the total for the ticked crops, here only
		// potatoes at 5 gold each.
		Assert.Contains("Label \"" + 5 * potatoes + "\"", run.Do("show InGamePopup/CropAllSellItem/yes").Shown());
		run.Do("click check_all", "show InGamePopup/CropAllSellItem/yes");	// all unchecked
		Assert.Contains("Label \"0\"", run.Shown());
		// Ticking the potato row alone brings its total back, and the sale pays once the wait
		// passes.
		run.Do("click crop_1_1", "click CropAllSellItem/yes", "wait 1");
		Assert.Equal((5 * potatoes).ToString(), Gold(run));
		// Opened again, the list sells what the store holds now, also after unticking and ticking.
		Give(run, 1, 1, 1, 10);
		run.Do("click mStoreListPanel/spacebase/crop_all_sell_popup");
		// This count is read after the first sale emptied the potatoes, so it is the whole stock
		// now, and the expected gold adds it to the 5 x potatoes already earned.
		int more = Count(run, 1, 1, 1);
		// Unticking and ticking the row again must still sell the current count, not the one from
		// the list's first opening.
		run.Do("click crop_1_1/check", "click crop_1_1", "click CropAllSellItem/yes", "wait 1");
		Assert.Equal((5 * (potatoes + more)).ToString(), Gold(run));
	}

	[Fact]
	public void TheMineralSellAllListSellsTheMinerals()
	{
		using GameRun run = InStore("spacebase");
		Give(run, 2, 1, 1, 10);	// sand (3 gold)
		Give(run, 2, 2, 1, 5);	// clay (5 gold)
		string shown = run.Do("click mStoreListPanel/spacebase/mineral_all_sell_popup", "show InGamePopup/MineralAllSellItem").Shown();
		Assert.Contains("name_Label \"Clay\"", shown);
		// 10 sand x 3 plus 5 clay x 5 gives 55.
		Assert.Contains("Label \"55\"", shown);	// both ticked
		run.Do("click MineralAllSellItem/yes", "wait 1");
		Assert.Equal("55", Gold(run));
		Assert.Equal(0, Count(run, 2, 1, 1) + Count(run, 2, 2, 1));
	}

	[Fact]
	public void TheSellPopupNamesAndPricesTheItemItSells()
	{
		// A player with explorer 12, whose third skill (type 13) raises mineral prices by 5%.
		string dir = GameRun.NewDir();
		using( GameRun first = new GameRun(dir).NewPlayer() )
		{
			// This run only writes the player's state into dir; the second run, started on the
			// same dir after this one is disposed, reads what it saved.
			first.Call("DataManager.Instance", "SetTutorialFlag", 3);
			first.Call("PlayerPrefsManager", "setPrefsBoolean", "total_event", true);
			first.Call("DataManager.Instance", "SetUserExplorerData", 12, 1);
		}
		using GameRun run = new GameRun(dir).TouchToStart().Do("click game_start", "wait 6", "click Package/close");
		run.Call("DataManager.Instance", "SetFarmerExplorerSkillData", 2, 12, 1, 3);
		Give(run, 1, 1, 2, 2);
		Give(run, 2, 7, 1, 10);	// 50 gold each, 52 with the skill
		run.Do("click MenuBar/spacebase", "wait 1", "click crop_2_01/sell", "wait 1");
		Assert.Contains("mNameCount \"Moon Seed ", run.Do("show InGamePopup/SellItem").Shown());
		// Half of the 10 minerals sell at 52 gold each: 5 x 52 = 260, where the plain price would
		// give 250.
		run.Do("click SellItem/close", "click mineral_1_07/mineral_sell", "type SellItem/bar 0.5", "click SellItem/yes", "wait 1");
		Assert.Equal("260", Gold(run));
	}

	// ---- upgrading the space base

	[Fact]
	public void UpgradingTheSpaceBaseWithGoldAndMaterial()
	{
		using GameRun run = InStore("spacebase", 0, "150");
		Give(run, 2, 2, 1, 1);	// clay, the level 2 material
		// Level 2 takes 100 of the 150 gold and the one clay.
		run.Do("click mStoreListPanel/spacebase/upgrade", "wait 1", "click info_group/gold_upgrade_true", "wait 1");
		Assert.Equal(2, run.Eval(User + "spaceBaseLv"));
		// The level is checked both in user data and in its PlayerPrefs key, so both copies must
		// be written.
		Assert.Equal(2, run.Eval("PlayerPrefs.GetInt(\"space_base_level\")"));
		Assert.Equal("50", Gold(run));
		Assert.Equal(0, Count(run, 2, 2, 1));
		Assert.Contains("mLevel \"Lv 2\"", run.Do("show mStoreListPanel/spacebase/mLevel").Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void AnUpgradeShortOfGoldOrCashIsRefusedAndMissingMaterialIsBoughtForCash()
	{
		using GameRun run = InStore("spacebase", 40, "99");
		Give(run, 2, 2, 1, 1);
		// 99 gold is 1 short of the 100 the gold upgrade needs, so the level stays 1 and the
		// failure sound plays.
		run.Do("click mStoreListPanel/spacebase/upgrade", "wait 1", "click info_group/gold_upgrade_true", "wait 1");
		Assert.Equal(1, run.Eval(User + "spaceBaseLv"));
		Assert.True(Played(run, "buy_fail"));
		run.Do("click info_group/cash_upgrade", "wait 1");	// 30 gems
		Assert.Equal(2, run.Eval(User + "spaceBaseLv"));
		// 40 gems less 30 leaves 10.
		Assert.Equal("10", Cash(run));
		run.Do("click info_group/cash_upgrade", "wait 1");	// 60 gems: short
		Assert.Equal(2, run.Eval(User + "spaceBaseLv"));
		Assert.Equal("10", Cash(run));
		Give(run, 2, 3, 1, 4);	// coal: 5 needed
		run.Do("click info_group/back", "wait 1", "click mStoreListPanel/spacebase/upgrade", "wait 1");
		// With 4 of the 5 coal, this path leads to ShortageMaterial, whose yes buys the missing
		// one for gems. Coal becomes 5 and is not spent, and the 3 gems paid are 3.96 with the
		// fraction dropped.
		run.Do("click info_group/gold_upgrade_false", "wait 1", "click ShortageMaterial/yes", "wait 1");
		Assert.Equal(5, Count(run, 2, 3, 1));
		Assert.Equal("7", Cash(run));	// 60 x 1/5 x 0.33
	}

	// ---- the gear lab

	[Fact]
	public void TheGearLabMakesThenUpgradesGearForRareCrops()
	{
		using GameRun run = InStore("equipment");
		Give(run, 1, 1, 2, 15);
		run.Do("click gear_lab_item_1_1", "click gear_lab/make");
		Assert.Equal(1, run.Eval("DataManager.Instance.FindUserGearData(1,1).level"));
		Assert.Contains("Label \"Upgrade\"", run.Do("show mStoreListPanel/gear_lab/top/make").Shown());
		// The same make button now upgrades the gear from level 1 to level 2.
		run.Do("click gear_lab/make");
		Assert.Equal(2, run.Eval("DataManager.Instance.FindUserGearData(1,1).level"));
		Assert.Equal(0, Count(run, 1, 1, 2));	// 5 + 10
		Assert.Equal(2, run.Eval("PlayerPrefs.GetInt(\"user_farm_gear_1\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void SpaceMachinesAreBoughtForRareMineralsOrGems()
	{
		using GameRun run = InStore("equipment", 300);
		Give(run, 2, 1, 2, 50);
		// The farm machine costs the 50 rare minerals and the explore machine the 300 gems, so
		// none of either is left.
		run.Do("click gear_lab/Tab3", "click machine_1_1/buy_material", "wait 1", "click machine_2_1/buy_cash", "wait 1");
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserFarmSpaceMachineData(1)"));
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserExploreSpaceMachineData(1)"));
		Assert.Equal(0, Count(run, 2, 1, 2));
		Assert.Equal("0", Cash(run));
		string shown = run.Do("show mStoreListPanel/gear_lab/machine_list").Shown();
		// A bought machine drops out of the list, and the next one of its line appears in its
		// place.
		Assert.DoesNotContain("machine_1_1", shown);
		Assert.Contains("machine_1_2", shown);
		Assert.Empty(run.Errors);
	}

	// ---- the shop

	[Fact]
	public void AlienWorkersAreHiredInTheShop()
	{
		using GameRun run = InStore("shop", 300);
		Give(run, 1, 1, 2, 50);
		// The 50 rare crops are checked right after the click, before any wait, so they are spent
		// in that frame.
		run.Do("click worker_1_1/buy_material");
		Assert.Equal(0, Count(run, 1, 1, 2));
		run.Do("wait 1", "click worker_2_1/buy_cash", "wait 1");
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserFarmerData(1,2)"));
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserExplorerData(1,2)"));
		Assert.Equal("0", Cash(run));
		Assert.DoesNotContain("worker_1_1", run.Do("show mStoreListPanel/shop/worker_list").Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void BuffItemsCostGemsAndStartTheirBuff()
	{
		using GameRun run = InStore("shop", 300);
		// The three buffs together use all 300 gems; buff_6 pays its gold within the wait, as the
		// 750 below shows.
		run.Do("click mStoreListPanel/shop/buff_2", "click mStoreListPanel/shop/buff_3", "click mStoreListPanel/shop/buff_6", "wait 1");
		Assert.Equal("0", Cash(run));
		Assert.True((int)run.Eval(User + "buffGameSpeed") > 0);
		Assert.True((int)run.Eval(User + "buffDoubleCrop") > 0);
		Assert.Equal("750", Gold(run));	// potato 5 x 150 x 1 farmer x H2O level 1
		// Once bought, the second shop item shows a lock element.
		Assert.Contains("lock", run.Do("show mStoreListPanel/shop/item_list/shop_item2").Shown());
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void ShortPaymentsAreRefusedAndChargeNothing()
	{
		using GameRun run = InStore("shop", 99, "0");
		Give(run, 1, 1, 2, 49);
		Give(run, 2, 1, 2, 49);
		// Every purchase here is short: 99 gems and 49 of each rare material, one below the 50
		// that worker_1_1 and machine_1_1 took in the tests above.
		run.Do("click mStoreListPanel/shop/buff_2", "click worker_1_1/buy_material", "click worker_1_1/buy_cash",
			"click machine_1_1/buy_material");
		Assert.Equal(49, Count(run, 1, 1, 2));
		Assert.Equal("99", Cash(run));
		Assert.Equal(49, Count(run, 2, 1, 2));
		Assert.Null(run.Eval("DataManager.Instance.FindUserFarmerData(1,2)"));
		Assert.Null(run.Eval("DataManager.Instance.FindUserFarmSpaceMachineData(1)"));
		// The refused buff_2 starts no speed buff.
		Assert.Equal(0, (int)run.Eval(User + "buffGameSpeed"));
		Give(run, 2, 1, 2, -45);	// 4 left: explore gear 1 needs 5
		run.Do("click MenuBar/equipment", "wait 1", "click gear_lab/Tab2", "click gear_lab_item_2_1", "click gear_lab/make", "wait 1");
		Assert.Null(run.Eval("DataManager.Instance.FindUserGearData(2,1)"));
		Assert.Equal(4, Count(run, 2, 1, 2));
		Assert.True(Played(run, "buy_fail"));
	}

	// ---- rewarded videos

	[Fact]
	public void AWatchedVideoGivesGoldOrDoubleSpeed()
	{
		using GameRun run = InStore("shop", 0, "0");
		// The video reward arrives within one waited second: 500 gold, and buff5OpenTime is set.
		run.Do("click mStoreListPanel/shop/buff_5", "wait 1");
		Assert.Equal("500", Gold(run));	// potato 5 x 100 x 1 farmer x H2O level 1
		Assert.True((int)run.Eval(User + "buff5OpenTime") > 0);
		run.Do("click MenuBar/close", "wait 1", "click MenuBar/buff_4", "click Message/two/yes", "wait 1");
		Assert.True((int)run.Eval(User + "buffGameSpeed") > 0);
		// The double-speed video also sets the simulated clock's timeScale to 2.
		Assert.Equal(2f, run.Eval("Time.timeScale"));
		Assert.Empty(run.Errors);
	}

	// ---- in-app purchases

	[Fact]
	public void GemsAreGrantedOnlyForAPaidPurchase()
	{
		using GameRun run = InStore("cash");
		// Without PayNextPurchaseForTest the purchase ends unpaid, with no gems and nothing added
		// to billing.
		run.Do("click sft_gem_5500/billing_buy", "wait 1");
		Assert.Equal("0", Cash(run));
		Assert.Equal(0f, run.Eval(User + "billing"));
		run.Call("BecomeInappManager", "PayNextPurchaseForTest");
		// Only the next purchase is paid: 550 gems, and 5500 is added to billing.
		run.Do("click sft_gem_5500/billing_buy", "wait 1");
		Assert.Equal("550", Cash(run));
		Assert.Equal(5500f, run.Eval(User + "billing"));
		Assert.Contains("mCashTxt \"550\"", run.Do("show MenuBar/mCashTxt").Shown());
		run.Do("click sft_gem_5500/billing_buy", "wait 1");	// the next one is unpaid again
		Assert.Equal("550", Cash(run));
	}

	[Fact]
	public void APaidStarterPackageGivesSlotsAndGemsAndLocksItself()
	{
		using GameRun run = Steps.InGame();
		// Unpaid, the farmer slots stay at 3.
		run.Do("click sft_start_pck1_5500/buy_btn", "wait 1");
		Assert.Equal(3, run.Eval(User + "userFarmerCount"));
		Assert.Equal("0", Cash(run));
		run.Call("BecomeInappManager", "PayNextPurchaseForTest");
		run.Do("click sft_start_pck1_5500/buy_btn", "wait 1");
		// Paid, the package raises farmer and explorer slots to 5 and gives 500 gems.
		Assert.Equal(5, run.Eval(User + "userFarmerCount"));
		Assert.Equal(5, run.Eval(User + "userExplorerCount"));
		Assert.Equal("500", Cash(run));
		Assert.True((bool)run.Eval("DataManager.Instance.IsPackageItem(\"sft_start_pck1_5500\")"));
		Assert.Contains("buy_lock", run.Do("show InGamePopup/Package/sft_start_pck1_5500").Shown());
		// A restore the store reports later grants nothing again.
		run.Call("BecomeInappManager", "RestoreForTest", "sft_start_pck1_5500");
		run.Do("wait 1");
		Assert.Equal("500", Cash(run));
		Assert.Equal(5, run.Eval(User + "userFarmerCount"));
		// The restore also leaves the absence check off.
		Assert.False((bool)run.Eval("InGame_Event.isAbsenceCheckFlag"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void APaidAlienPackageHiresTheMissingAlienWorkers()
	{
		using GameRun run = Steps.InGame();
		run.Call("BecomeInappManager", "PayNextPurchaseForTest");
		run.Do("click Package/alien/sft_alien_pck", "wait 1");
		for( int no = 1; no <= 3; no++ )
		{
			Assert.NotNull(run.Eval($"DataManager.Instance.FindUserFarmerData({no},2)"));
			Assert.NotNull(run.Eval($"DataManager.Instance.FindUserExplorerData({no},2)"));
		}
		// The three alien farmers raise the farmer count to 9.
		Assert.Equal(9, run.Eval(User + "userFarmerCount"));
		Assert.Equal("1_1/1_2/1_3/2_1/2_2/2_3", run.Text(User + "alienPackageID"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void APaidPremiumPackageGivesWhatItsRowOffers()
	{
		using GameRun run = Steps.InGame();
		run.Do("click Package/close");
		run.Call("InGamePopup.Instance", "OpenPopUP", "PremiumPackage");	// as at the tutorial's end
		run.Do("wait 1");
		run.Call("BecomeInappManager", "PayNextPurchaseForTest");
		run.Do("click sft_pre1_5500/get_buy", "wait 1");
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserFarmerData(1,2)"));	// alien farmer 1 + 500 gems
		Assert.Equal("500", Cash(run));
		// The package's price is added to billing as 5500.
		Assert.Equal(5500f, run.Eval(User + "billing"));
		Assert.True((bool)run.Eval("DataManager.Instance.IsPackageItem(\"sft_pre1_5500\")"));
		Assert.Empty(run.Errors);
	}

	[Fact]
	public void APeriodLimitSaleOpensAtTheStartAndAPaidOneHiresItsCharacters()
	{
		string dir = GameRun.NewDir();
		Directory.CreateDirectory(Path.Combine(dir, "parse"));
		// Formats a UTC time shifted by the given days with milliseconds and a trailing Z, the
		// form the sale record's Date values use.
		string Date(int days) => DateTime.UtcNow.AddDays(days).ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
		// One sale that began two days ago and ends in five, so it is running at the start; it is
		// written into the folder's parse directory before the game starts.
		File.WriteAllText(Path.Combine(dir, "parse", "PeriodLimitData.json"), "[{\"objectId\":\"sale1\",\"createdAt\":\"" + Date(0)
			+ "\",\"updatedAt\":\"" + Date(0) + "\",\"data\":{\"startDate\":{\"__type\":\"Date\",\"iso\":\"" + Date(-2)
			+ "\"},\"endDate\":{\"__type\":\"Date\",\"iso\":\"" + Date(5) + "\"},\"farmerNo\":14,\"explorerNo\":14}}]");
		using GameRun run = Steps.InGame(0, "0", dir);
		// The sale's popup is open right after the start, naming the character with number 14.
		Assert.Contains("comment_Label \"Limited time: Nora\"", run.Do("show InGamePopup/PeriodLimit").Shown());
		run.Do("click Package/close");
		run.Call("BecomeInappManager", "PayNextPurchaseForTest");
		run.Do("click PeriodLimit/buy_1", "wait 1");
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserFarmerData(14,1)"));
		Assert.NotNull(run.Eval("DataManager.Instance.FindUserExplorerData(14,1)"));
		Assert.Equal(22000f, run.Eval(User + "billing"));
		// The farmer count goes from the 3 a player has on entering (see the starter package test)
		// to 4.
		Assert.Equal(4, run.Eval(User + "userFarmerCount"));
		Assert.Empty(run.Errors);
	}

	// ---- spending milestones, "don't show again today"

	[Fact]
	public void TheFirstPurchaseMilestoneRewardIsClaimedOnce()
	{
		using GameRun run = Steps.InGame();
		// Before any payment, the first milestone shows only its get_fail state.
		Assert.Contains("get_fail", run.Do("show InGamePopup/Package/buy_rewards").Shown());
		run.Call("BecomeInappManager", "PayNextPurchaseForTest");
		// The reward button is clicked twice in a row; the checks below show it paid once.
		run.Do("click sft_start_pck1_5500/buy_btn", "wait 2", "click buy_reward_1/get_first_buy", "click buy_reward_1/get_first_buy", "wait 2");
		Assert.Equal(1, run.Eval(User + "billingReward"));
		// Cash 1500 is the package's 500 plus the milestone's 1000.
		Assert.Equal("1500", Cash(run));	// 500 with the package + 1000
		Assert.Equal(6, run.Eval(User + "userFarmerCount"));	// 3 + 2 with the package + the next slot step
		string shown = run.Do("show InGamePopup/Package/buy_rewards").Shown();
		Assert.Contains("Label \"[FFFA7D]5500[-] / 30000\"", shown);	// the second needs 30000
		Assert.DoesNotContain("get_second_buy", shown);
	}

	[Fact]
	public void ThePackagePopupTickedDontShowTodayStaysClosedUntilMidnight()
	{
		string dir = GameRun.NewDir();
		using( GameRun run = Steps.InGame(0, "0", dir) )
		{
			run.Do("click Package/check", "click Package/close");
			// The stored time is midnight after the server's current time, the start of its next
			// day.
			DateTime next = DateTime.Parse(run.Text("StartMain.serverTime")).Date.AddDays(1);
			Assert.Equal(next.ToString("yyyy-MM-dd HH:mm:ss"), run.Eval("PlayerPrefs.GetString(\"package_popup_open_time\")"));
		}
		using GameRun again = new GameRun(dir).TouchToStart().Do("click game_start", "wait 6");
		Assert.DoesNotContain("Package", again.Do("show InGamePopup").Shown());
	}
}
