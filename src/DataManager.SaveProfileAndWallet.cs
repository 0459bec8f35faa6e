/*
 * Writes the player's state into PlayerPrefs through PlayerPrefsManager and keeps the cached user
 * data mUd and the server-side save dictionary in step. SetAllUserData flattens a whole UserData
 * into many keys, most built as a prefix plus numbers joined by underscores, and then hands the
 * object to DataInfo. Most single-field setters follow one pattern: load mUd from DataInfo if it
 * is null, change mUd, copy the value into BecomeParseServer.mSaveUserData when that dictionary
 * exists, write the pref, and push the dictionary to the server at once for Facebook, Google or
 * Apple logins. The Billing variants work only on stored prefs and leave mUd and the server
 * dictionary untouched.
 */
using UnityEngine;
using System.Text;
using Parse;
using Vectrosity;
using System.Xml.Serialization;
using ScottGarland;

/// <summary>
/// 生活基地游戏数据管理器。
/// </summary>
public partial class DataManager : MonoSingleton<DataManager > {
	
	#region xml保持
	/// <summary>
	/// Keys are only written here, none are removed. A list-membership flag written true by an
	/// earlier save therefore stays true even when its id is no longer in the list, and an empty
	/// list leaves any older keys as they were.
	/// </summary>
	public void SetAllUserData(UserData ud, string alienPackageID,string machinePackageID){
		//packageId
		PlayerPrefsManager.setPrefsString("alien_package_id", alienPackageID);
		PlayerPrefsManager.setPrefsString("machine_package_id", machinePackageID);


		//用户共通设定
		PlayerPrefsManager.setPrefsInt("language",       ud.language);
		PlayerPrefsManager.setPrefsInt("tutorial", 		ud.tutorial);
		PlayerPrefsManager.setPrefsBoolean("intro_play", 	ud.intro);
		PlayerPrefsManager.setPrefsString("user_id", 	ud.userID);
		PlayerPrefsManager.setPrefsString("user_name", 	ud.userName);
		PlayerPrefsManager.setPrefsInt("user_character", 	ud.userCharacter);
		// Gold is kept as decimal text because SetUserGold reads it back with BigInteger.Parse, so
		// this string must always hold a valid integer.
		PlayerPrefsManager.setPrefsString("user_gold",		ud.userGold);
		PlayerPrefsManager.setPrefsLong("user_cash",		ud.userCash);
		PlayerPrefsManager.setPrefsInt("user_farmer_count",	ud.userFarmerCount);
		PlayerPrefsManager.setPrefsInt("user_explorer_count",ud.userExplorerCount);
		PlayerPrefsManager.setPrefsInt("space_base_level",	ud.spaceBaseLv);
		PlayerPrefsManager.setPrefsInt("space_ship_level",	ud.spaceShipLv);
		PlayerPrefsManager.setPrefsInt("h2o_generator_level",	ud.h2OGeneratorLv);
		PlayerPrefsManager.setPrefsInt("O2_defecator_level",	ud.o2DefecatorLv);
		PlayerPrefsManager.setPrefsInt("mineral_radar_level",	ud.mineralRadarLv);
		PlayerPrefsManager.setPrefsInt("mineral_induce_level",	ud.mineralInduceLv);
		PlayerPrefsManager.setPrefsInt("mineral_depository_level",ud.mineralDepositoryLv);
		PlayerPrefsManager.setPrefsInt("user_ticket", ud.ticketCount);
		PlayerPrefsManager.setPrefsString("space_adventure_time", ud.spaceAdventureTime);
		PlayerPrefsManager.setPrefsString("scout_farmer_renew_time", ud.scoutFarmerRenewTime);
		PlayerPrefsManager.setPrefsString("scout_explorer_renew_time", ud.scoutExplorerRenewTime);
		PlayerPrefsManager.setPrefsString("daily_mission_time", ud.dailyMissionTime);
		PlayerPrefsManager.setPrefsInt("buff_game_speed", ud.buffGameSpeed);
		PlayerPrefsManager.setPrefsInt("buff_double_crop", ud.buffDoubleCrop);
		PlayerPrefsManager.setPrefsInt("buff_double_mineral", ud.buffDoubleMineral);
		
		// Each buff key is buff_open_time_ followed by the integer value of the package type, so a
		// reader must build the key from the same enum member to find the value.
		string buffKey1 = string.Format("{0}_{1}","buff_open_time",(int)PremiumPackageManager.PackageType.DOUBLE_CROP);
		PlayerPrefsManager.setPrefsInt(buffKey1, ud.buff1OpenTime);
		string buffKey2 = string.Format("{0}_{1}","buff_open_time",(int)PremiumPackageManager.PackageType.PLUS_MINERAL);
		PlayerPrefsManager.setPrefsInt(buffKey2, ud.buff2OpenTime);
		string buffKey5 = string.Format("{0}_{1}","buff_open_time",(int)PremiumPackageManager.PackageType.SPACE_ADVENTURE);
		PlayerPrefsManager.setPrefsInt(buffKey5, ud.buff5OpenTime);
        
		//user billing
		PlayerPrefsManager.setPrefsFloat("billing_cost",	ud.billing);
		PlayerPrefsManager.setPrefsInt("billing_reward", ud.billingReward);

		//slot buy
		PlayerPrefsManager.setPrefsInt("farmer_slot_buy", ud.farmerSlotBuy);
		PlayerPrefsManager.setPrefsInt("explorer_slot_buy", ud.explorerSlotBuy);
        
		PlayerPrefsManager.setPrefsBoolean("reservation", ud.reservation);

		//设施情报
		for (int i = 0; i < ud.farmGearList.Count; i++) {
			string farmGearKey = string.Format("{0}_{1}","user_farm_gear",ud.farmGearList[i].no);
			PlayerPrefsManager.setPrefsInt(farmGearKey, ud.farmGearList[i].level);
		}
		for (int i = 0; i < ud.exploreGearList.Count; i++) {
			string exploreGearKey = string.Format("{0}_{1}","user_explore_gear",ud.exploreGearList[i].no);
			PlayerPrefsManager.setPrefsInt(exploreGearKey, ud.exploreGearList[i].level);
		}
		//任务情报
		for (int i = 0; i < ud.dayMissionList.Count; i++) {
			string dayMissionKey = string.Format("{0}_{1}","day_mission",ud.dayMissionList[i].no);
			PlayerPrefsManager.setPrefsString(dayMissionKey, ud.dayMissionList[i].count);
			string dayMissionClearKey = string.Format("{0}_{1}","day_mission_clear",ud.dayMissionList[i].no);
			PlayerPrefsManager.setPrefsInt(dayMissionClearKey, ud.dayMissionList[i].clear);
		}
		for (int i = 0; i < ud.missionList.Count; i++) {
			string missionKey = string.Format("{0}_{1}","mission",ud.missionList[i].no);
			PlayerPrefsManager.setPrefsString(missionKey, ud.missionList[i].count);
			string missionStepKey = string.Format("{0}_{1}","mission_step",ud.missionList[i].no);
			PlayerPrefsManager.setPrefsInt(missionStepKey, ud.missionList[i].stepNo);
			string missionClearKey = string.Format("{0}_{1}","mission_clear",ud.missionList[i].no);
			PlayerPrefsManager.setPrefsInt(missionClearKey, ud.missionList[i].clear);
		}
		//クイズクリア情報
		for (int i = 0; i < ud.quizClearList.Count; i++) {
			string quizClearKey = string.Format("{0}_{1}","quiz_clear",ud.quizClearList[i]);
			PlayerPrefsManager.setPrefsBoolean(quizClearKey, true);
		}
		//科学所情報
		//科学所
		for (int i = 0; i < ud.scienceLabList.Count; i++) {
			// The key carries both skill type and skill number, so equal skill numbers in
			// different types do not collide.
			string farmerKey = string.Format("{0}_{1}_{2}","science_lab_skill",ud.scienceLabList[i].skillType, ud.scienceLabList[i].skillNo);
			PlayerPrefsManager.setPrefsInt(farmerKey, ud.scienceLabList[i].skillLv);
		}
		//探査所スカウト中(farmer)
		//StringBuilderは文字列結合で高いパフォーマンスを発揮できます
		System.Text.StringBuilder scoutFarmerSb = new StringBuilder();
		// The ids are joined with underscores, with no trailing separator after the last one. The
		// pref is rewritten on every pass with the partial string, so only the final write holds
		// the full join. For example, [5,12,7] ends as "5_12_7". An empty list writes nothing and
		// keeps the old value.
		for (int i = 0; i < ud.scoutFarmerList.Count; i++) {
			if (i >= ud.scoutFarmerList.Count - 1) {
				scoutFarmerSb.AppendFormat("{0}",ud.scoutFarmerList [i]);
			} else {
				scoutFarmerSb.AppendFormat("{0}_",ud.scoutFarmerList [i]);
			}
			PlayerPrefsManager.setPrefsString("scout_farmer",scoutFarmerSb.ToString());
		}
		//探査所スカウト中(explorer)
		//StringBuilderは文字列結合で高いパフォーマンスを発揮できます
		System.Text.StringBuilder scoutExplorerSb = new StringBuilder();
		// Same joining as the farmer scout list. For example, [2,9] is stored as "2_9" under
		// scout_explorer.
		for (int i = 0; i < ud.scoutExplorerList.Count; i++) {
			if (i >= ud.scoutExplorerList.Count - 1) {
				scoutExplorerSb.AppendFormat("{0}",ud.scoutExplorerList [i]);
			} else {
				scoutExplorerSb.AppendFormat("{0}_",ud.scoutExplorerList [i]);
			}
			PlayerPrefsManager.setPrefsString("scout_explorer",scoutExplorerSb.ToString());
		}
		//宇宙人の記録
		for (int i = 0; i < ud.alienTraceList.Count; i++) {
			for (int j = 0; j < ud.alienTraceList [i].traceList.Count; j++) {
				string alienTraceKey = string.Format("{0}_{1}_{2}","alien_trace",ud.alienTraceList[i].no,ud.alienTraceList[i].traceList[j]);
				PlayerPrefsManager.setPrefsBoolean(alienTraceKey, true);
			}
		}
		for (int i = 0; i < ud.alienTraceRewardList.Count; i++) {
			string alienTraceRewardKey = string.Format("{0}_{1}","alien_trace_reward",ud.alienTraceRewardList[i]);
			PlayerPrefsManager.setPrefsBoolean(alienTraceRewardKey, true);
		}
		//Premiumパッケージ情報
		for (int i = 0; i < ud.premiumPackageList.Count; i++) {
			// Premium package ids are used directly as pref keys, without a prefix, so they must
			// not clash with any other key name written here.
			PlayerPrefsManager.setPrefsBoolean(ud.premiumPackageList[i], true);
		}
		//ソーシャル報酬情報
		for (int i = 0; i < ud.sideStoryDataList.Count; i++) {
			string sidestoryKey = string.Format("{0}_{1}","side_story",ud.sideStoryDataList[i].no);
			PlayerPrefsManager.setPrefsBoolean(sidestoryKey, true);
			// Each reward amount is stored separately for each message type, using the enum's
			// integer value as the last key part.
			string sideStoryRewardFbKey = string.Format("{0}_{1}_{2}","side_story_reward",ud.sideStoryDataList[i].no,(int)MessageManager.MessageType.FACEBOOK);
			PlayerPrefsManager.setPrefsInt(sideStoryRewardFbKey, ud.sideStoryDataList[i].facebookReward);
			string sideStoryRewardTwKey = string.Format("{0}_{1}_{2}","side_story_reward",ud.sideStoryDataList[i].no,(int)MessageManager.MessageType.TWITTER);
			PlayerPrefsManager.setPrefsInt(sideStoryRewardTwKey, ud.sideStoryDataList[i].twitterReward);
		}
		//farmer(登場農業型宇宙人)
		for (int i = 0; i < ud.farmerCharacterOutList.Count; i++) {
			string farmerCOKey = string.Format("{0}_{1}","farmer_character_out",ud.farmerCharacterOutList[i]);
			PlayerPrefsManager.setPrefsBoolean(farmerCOKey, true);
		}
		//explorer(登場探査型宇宙人)
		for (int i = 0; i < ud.explorerCharacterOutList.Count; i++) {
			string explorerCOKey = string.Format("{0}_{1}","explorer_character_out",ud.explorerCharacterOutList[i]);
			PlayerPrefsManager.setPrefsBoolean(explorerCOKey, true);
		}
		//用户农作物情报
		for (int i = 0; i < ud.cropList.Count; i++) {
			// The crop key is number first, then type, and holds the owned count.
			string cropKey = string.Format("{0}_{1}_{2}","user_crop",ud.cropList[i].no,ud.cropList[i].type);
			PlayerPrefsManager.setPrefsInt(cropKey, ud.cropList[i].count);
		}
		//用户矿山情报
		for (int i = 0; i < ud.mineralList.Count; i++) {
			string mineralKey = string.Format("{0}_{1}_{2}","user_mineral",ud.mineralList[i].no,ud.mineralList[i].type);
			PlayerPrefsManager.setPrefsInt(mineralKey, ud.mineralList[i].count);
		}
		
		//Farmer
		for (int j = 0; j < ud.farmerList.Count; j++) {
			// Farmer keys put type before number. Position, level and enchant share this type_no
			// suffix under different prefixes.
			string farmerKey = string.Format("{0}_{1}_{2}","user_farmer",ud.farmerList[j].type, ud.farmerList[j].no);
			PlayerPrefsManager.setPrefsInt(farmerKey, ud.farmerList[j].position);
			string farmerLvKey = string.Format("{0}_{1}_{2}","user_farmer_level",ud.farmerList[j].type, ud.farmerList[j].no);
			PlayerPrefsManager.setPrefsInt(farmerLvKey, ud.farmerList[j].level);
			// Skill keys are keyed by farmer no without the type, so farmers of two types that
			// share a no also share skill flags.
			for (int k = 1; k <= ud.farmerList[j].skillList.Count; k++) {
				string farmerSkillKey = string.Format("{0}_{1}_{2}","user_farmer_skill",ud.farmerList[j].no, ud.farmerList[j].skillList[k - 1]);
				PlayerPrefsManager.setPrefsBoolean(farmerSkillKey, true);
			}
			string farmerEnchantKey = string.Format("{0}_{1}_{2}","user_farmer_enchant",ud.farmerList[j].type, ud.farmerList[j].no);
			PlayerPrefsManager.setPrefsInt(farmerEnchantKey, ud.farmerList[j].enchant);
		}
		//Explorer
		for (int i = 0; i < ud.explorerList.Count; i++) {
			string explorerKey = string.Format("{0}_{1}_{2}","user_explorer",ud.explorerList[i].type, ud.explorerList[i].no);
			PlayerPrefsManager.setPrefsInt(explorerKey, ud.explorerList[i].position);
			
			string explorerLvKey = string.Format("{0}_{1}_{2}","user_explorer_level",ud.explorerList[i].type, ud.explorerList[i].no);
			PlayerPrefsManager.setPrefsInt(explorerLvKey, ud.explorerList[i].level);
			
			// As with farmers, explorer skill keys use only the explorer number and not the type.
			for (int j = 1; j <= ud.explorerList[i].skillList.Count; j++) {
				string farmerSkillKey = string.Format("{0}_{1}_{2}","user_explorer_skill",ud.explorerList[i].no, ud.explorerList[i].skillList[j - 1]);
				PlayerPrefsManager.setPrefsBoolean(farmerSkillKey, true);
			}
			
			for (int m = 0; m < ud.explorerList[i].collectList.Count; m++) {
				// The order here is explorer number, then explorer type, which is the reverse of
				// the type-then-number order used by the other explorer keys. It is followed by
				// the mineral's number and type, for example
				// user_explorer_mineral_{no}_{type}_{mineralNo}_{mineralType}.
				string explorerMineralKey = string.Format("{0}_{1}_{2}_{3}_{4}","user_explorer_mineral",ud.explorerList[i].no, ud.explorerList[i].type, ud.explorerList[i].collectList[m].no, ud.explorerList[i].collectList[m].type);
				PlayerPrefsManager.setPrefsInt(explorerMineralKey, ud.explorerList[i].collectList[m].count);
			}
		}
		//FarmSpaceMachine
		for (int i = 0; i < ud.farmSpaceMachineList.Count; i++) {
			// Readers must use these key prefixes spelled exactly as written here, or the lookup
			// will find nothing.
			string fsmFloor = string.Format("{0}_{1}","farm_space_macine",ud.farmSpaceMachineList[i].no);
			PlayerPrefsManager.setPrefsInt(fsmFloor, ud.farmSpaceMachineList[i].floor);
			
			string fsmLevel = string.Format("{0}_{1}","farm_space_macine_level",ud.farmSpaceMachineList[i].no);
			PlayerPrefsManager.setPrefsInt(fsmLevel, ud.farmSpaceMachineList[i].level);
			
			string posFsmKey = string.Format("{0}_{1}","farm_space_macine_pos",ud.farmSpaceMachineList[i].no);
			// The position is saved as one string "x_y_z". For example, posX 1.5, posY 0, posZ -2
			// gives "1.5_0_-2", formatted with the current culture.
			string posFsm = string.Format("{0}_{1}_{2}",ud.farmSpaceMachineList[i].posX,ud.farmSpaceMachineList[i].posY,ud.farmSpaceMachineList[i].posZ);
			PlayerPrefsManager.setPrefsString(posFsmKey, posFsm);
		}
		//ExploreSpaceMachine
		for (int i = 0; i < ud.exploreSpaceMachineList.Count; i++) {
			string esmFloor = string.Format("{0}_{1}","explore_space_macine",ud.exploreSpaceMachineList[i].no);
			PlayerPrefsManager.setPrefsInt(esmFloor, ud.exploreSpaceMachineList[i].floor);
			
			string esmLevel = string.Format("{0}_{1}","explore_space_macine_level",ud.exploreSpaceMachineList[i].no);
			PlayerPrefsManager.setPrefsInt(esmLevel, ud.exploreSpaceMachineList[i].level);
			
			string posEsmKey = string.Format("{0}_{1}","explore_space_macine_pos",ud.exploreSpaceMachineList[i].no);
			string posEsm = string.Format("{0}_{1}_{2}",ud.exploreSpaceMachineList[i].posX,ud.exploreSpaceMachineList[i].posY,ud.exploreSpaceMachineList[i].posZ);
			PlayerPrefsManager.setPrefsString(posEsmKey, posEsm);
		}
		//farmer(登場農業型宇宙人)
		for (int i = 0; i < ud.farmerCharacterOutList.Count; i++) {
			string farmerCOKey = string.Format("{0}_{1}","farmer_character_out",ud.farmerCharacterOutList[i]);
			PlayerPrefsManager.setPrefsBoolean(farmerCOKey, true);
		}
		//explorer(登場探査型宇宙人)
		for (int i = 0; i < ud.explorerCharacterOutList.Count; i++) {
			string explorerCOKey = string.Format("{0}_{1}","explorer_character_out",ud.explorerCharacterOutList[i]);
			PlayerPrefsManager.setPrefsBoolean(explorerCOKey, true);
		}

		//キャラデータをSingleton経由でインスタンスに保存する
		DataInfo.Instance.setUserData(ud);
	}
	
	//インドロフラグセットアンドセーブ処理
	public void SetIntroFlag(){
		// Lazy load of the shared user data, which every setter below relies on before changing a
		// field.
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		//フラグセット
		mUd.intro = true;
		//データ上書き
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			// The server dictionary is only updated when it exists. Unlike most setters, this one
			// never calls SaveData, so the change reaches the server only with a later save.
			Singleton<BecomeParseServer>.Instance.mSaveUserData["intro"] = mUd.intro;
		}
		PlayerPrefsManager.setPrefsBoolean("intro_play", true);
		
	}
	//予約フラグセットアンドセーブ処理
	public void SetReservationFlag(){
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		//フラグセット
		mUd.reservation = true;
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["reservation"] = mUd.reservation;
		}
		PlayerPrefsManager.setPrefsBoolean("reservation", true);
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
	
	//userid上書き
	public void SetUserId(string userId){
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		// The id is written to mUd and PlayerPrefs only; the server save dictionary is not
		// touched.
		mUd.userID = userId;
		PlayerPrefsManager.setPrefsString("user_id", userId);
	}
	
	//tutorialフラグセットアンドセーブ処理
	public void SetTutorialFlag(int tutorialNo){
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		//フラグセット
		mUd.tutorial = tutorialNo;
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["tutorial"] = mUd.tutorial;
		}
		PlayerPrefsManager.setPrefsInt("tutorial", tutorialNo);
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
		
	}
	//所持Gold上書きしてセーブ
	public void SetUserGold(BigInteger gold, bool noSoundFlag = false, bool tutorialFlag = false){
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		// The argument is a delta added to the stored amount, not a new total. For example, stored
		// "1000" with gold -250 gives "750". No check stops the result from going below zero.
		BigInteger newGold = BigInteger.Parse(mUd.userGold) + gold;
		mUd.userGold = newGold.ToString();
		
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userGold"] = mUd.userGold;
		}
		                                                  
		// GOLD獲得のミッションは計算して表示                                                 
		if(gold>0){
			long mGold = BigInteger.ToInt64(gold);
			if(!StartMain.Instance.isTutorial){
				//デイリーミッション
				SetDayMissionCountData(4,mGold);
				//スペシャルミッション
				SetMissionCountData(3,mGold);
			}
		}

		CheckMenuBarNewBtn();
		if (!noSoundFlag) {
			StartMain.Instance.PlayEffect ("gold_get");
		}
	
		//チュートリアル中は背面インターネットへの接続処理を行わない
		if (!tutorialFlag) {
			if (InGame_Event.isInGameEvent) {
				CheckLevelUpNewIcon ();
			}
		}

		// The pref is written after the mission, menu and sound steps, but from the same newGold
		// value already stored in mUd.
		PlayerPrefsManager.setPrefsString("user_gold", newGold.ToString());

		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
	
	//所持Cash上書きしてセーブ
	public void SetUserCash(long cash){
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		// Like gold, cash is changed by a delta. For example, 100 plus -30 leaves 70. The cash-get
		// effect then plays whatever the sign, since there is no flag to silence it.
		long newCash = mUd.userCash + cash;
		mUd.userCash = newCash;
		// パースに登録
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userCash"] = mUd.userCash;
		}
		MonoSingleton<StartMain>.Instance.PlayEffect("cash_get");
		PlayerPrefsManager.setPrefsLong("user_cash", newCash);
		
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
	/// <summary>
	/// This adds to the stored pref only. mUd and the server dictionary keep their old value, so
	/// the two can differ until the data is loaded again from prefs.
	/// </summary>
	public void BillingSetUserCash(long cash) {
		long savedCash = PlayerPrefsManager.getPrefsLong ("user_cash");
		savedCash += cash;
		PlayerPrefsManager.setPrefsLong("user_cash", savedCash);
	}
	//所持FarmerSlot上書きしてセーブ
	public void SetUserFarmerCount(int count) {
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		
		mUd.userFarmerCount = count;
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userFarmerCount"] = mUd.userFarmerCount;
		}
		
		PlayerPrefsManager.setPrefsInt("user_farmer_count", count);
		
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
//課金用。FarmerSlot数量を実際の数と乖離しないように補正する
	public void BillingSetUserFarmerCount(int count) {
		// This counts existing user_farmer keys for types 1 and 2 and numbers 1 to 50, then stores
		// that count plus the argument. For example, 3 existing keys and count 2 give 5. Farmers
		// outside those ranges are not counted.
		int actualCount = 0;
		for (int typeCounter= 1; typeCounter <= 2; typeCounter++) {
			for (int farmerCounter = 1; farmerCounter <= 50; farmerCounter++) {
				string farmerKey = string.Format ("{0}_{1}_{2}", "user_farmer", typeCounter, farmerCounter);
				if (PlayerPrefsManager.CheckPrefsKey (farmerKey)) {
					actualCount += 1;
				}
			}
		}
		PlayerPrefsManager.setPrefsInt ("user_farmer_count", actualCount + count);
	}
	//所持FarmerSlot購入数量を上書きしてセーブ
	public void SetUserFarmerSlotBuyCount() {
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		//フラグセット
		mUd.farmerSlotBuy += 1;
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["farmerSlotBuy"] = mUd.farmerSlotBuy;
		}
		PlayerPrefsManager.setPrefsInt("farmer_slot_buy", mUd.farmerSlotBuy);
		
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
	//所持ExplorerSlot上書きしてセーブ
	public void SetUserExplorerCount(int count) {
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		
		mUd.userExplorerCount = count;
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userExplorerCount"] = mUd.userExplorerCount;
		}
		
		PlayerPrefsManager.setPrefsInt("user_explorer_count", count);
		
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
	//課金用。ExplorerSlot数量を実際の数と乖離しないように補正する
	public void BillingSetUserExplorerCount(int count) {
		// This is the same correction as for farmers, but it scans user_explorer keys for types 1
		// and 2 and numbers 1 to 50 before adding the argument.
		int actualCount = 0;
		for (int typeCounter= 1; typeCounter <= 2; typeCounter++) {
			for (int farmerCounter = 1; farmerCounter <= 50; farmerCounter++) {
				string farmerKey = string.Format ("{0}_{1}_{2}", "user_explorer", typeCounter, farmerCounter);
				if (PlayerPrefsManager.CheckPrefsKey (farmerKey)) {
					actualCount += 1;
				}
			}
		}
		PlayerPrefsManager.setPrefsInt ("user_explorer_count", actualCount + count);
	}
	//所持ExplorerSlot購入数量を上書きしてセーブ
	public void SetUserExplorerSlotBuyCount() {
		if(mUd==null){
			mUd = DataInfo.Instance.getUserData();
		}
		//フラグセット
		mUd.explorerSlotBuy += 1;
		//データ上書きしてセーブ
		if(Singleton<BecomeParseServer>.Instance.mSaveUserData != null){
			Singleton<BecomeParseServer>.Instance.mSaveUserData["explorerSlotBuy"] = mUd.explorerSlotBuy;
		}
		PlayerPrefsManager.setPrefsInt("explorer_slot_buy", mUd.explorerSlotBuy);
		
		// 外部ログイン使用の場合は即時セーブ
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData (Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}
	#endregion


}
