/*
 * Records player progress and purchases, and looks up rows in the game's data tables. Each setter
 * updates the cached user data mUd, which is loaded from DataInfo on first use. It copies the
 * value into one of BecomeParseServer's save tables when that table is loaded, and writes a
 * PlayerPrefs entry as the local copy. Several setters then push the table to the server with
 * SaveData, but only for the Facebook, Google game and Apple login types. The Find methods scan a
 * DataInfo list and return the first row whose number or level matches, or null (0 for the price
 * lookups). CreateGearLevelMap fills the tables that FindGearLevel reads, so it must run before
 * gear levels are queried.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public partial class DataManager : MonoSingleton<DataManager> {

	// 농장 스페이스 머신 Pos 데이터 설정
	private void SetUserFarmSpaceMachinePosData(int machineNo, Vector3 posVec) {
		// machineNo must already be in the user's farm machine list; the lookup returns null
		// otherwise and the assignments below would throw.
		UserFarmSpaceMachineData ufsmd = FindUserFarmSpaceMachineData (machineNo);
		
		ufsmd.posX = posVec.x;
		ufsmd.posY = posVec.y;
		ufsmd.posZ = posVec.z;
		
		// 데이터 설정
		if (BecomeParseServer.Instance.mSaveUserListData1 != null) {
			// The cloud entry key is farm_space_macine_{no}, spelled as shown. The value packs
			// level, floor and the three coordinates, e.g. level 2, floor 1 at (3, 0, 5) gives
			// "2_1_3_0_5".
			string key = string.Format ("{0}_{1}", "farm_space_macine", machineNo);
			// The cast assumes the farmSpaceMachineList entry holds a Dictionary<string, string>;
			// the indexer below adds the machine's entry or overwrites it.
			Dictionary<string, string> stringDictionary = ((Dictionary<string, string>)BecomeParseServer.Instance.mSaveUserListData2 ["farmSpaceMachineList"]);
			string strValue = string.Format ("{0}_{1}_{2}_{3}_{4}", ufsmd.level, ufsmd.floor, ufsmd.posX, ufsmd.posY, ufsmd.posZ);
			stringDictionary [key] = strValue;
			BecomeParseServer.Instance.mSaveUserListData2 ["farmSpaceMachineList"] = stringDictionary;
		}
		
		// The local copy stores only the position, under a separate key
		// farm_space_macine_pos_{no}, e.g. "3_0_5"; level and floor are not part of it. No
		// SaveData call follows here, so the cloud table is only changed in memory.
		string prefKey = string.Format ("{0}_{1}", "farm_space_macine_pos", machineNo);
		string prefValue = string.Format ("{0}_{1}_{2}", posVec.x, posVec.y, posVec.z);
		PlayerPrefsManager.setPrefsString (prefKey, prefValue);
	}

	// 탐험 스페이스 머신 Pos 데이터 설정
	private void SetUserExploreSpaceMachinePosData(int machineNo, Vector3 posVec) {
		// Same precondition as the farm version: the machine must exist in
		// mUd.exploreSpaceMachineList, or the assignments throw.
		UserExploreSpaceMachineData uesmd = FindUserExploreSpaceMachineData (machineNo);
		
		uesmd.posX = posVec.x;
		uesmd.posY = posVec.y;
		uesmd.posZ = posVec.z;
		
		// 데이터 설정
		if (BecomeParseServer.Instance.mSaveUserListData1 != null) {
			// Same level_floor_x_y_z format as the farm version, stored under
			// explore_space_macine_{no} in exploreSpaceMachineList.
			string key = string.Format ("{0}_{1}", "explore_space_macine", machineNo);
			Dictionary<string, string> stringDictionary = ((Dictionary<string, string>)BecomeParseServer.Instance.mSaveUserListData2 ["exploreSpaceMachineList"]);
			string strValue = string.Format ("{0}_{1}_{2}_{3}_{4}", uesmd.level, uesmd.floor, uesmd.posX, uesmd.posY, uesmd.posZ);
			stringDictionary [key] = strValue;
			BecomeParseServer.Instance.mSaveUserListData2 ["exploreSpaceMachineList"] = stringDictionary;
		}
		
		// Position-only local copy; as with the farm version, nothing here calls SaveData.
		string prefKey = string.Format ("{0}_{1}", "explore_space_macine_pos", machineNo);
		string prefValue = string.Format ("{0}_{1}_{2}", posVec.x, posVec.y, posVec.z);
		PlayerPrefsManager.setPrefsString (prefKey, prefValue);
	}

	// ALIEN TRACE 데이터 설정
	public void SetUserAlienTraceData(int groupNo, int traceNo) {
		// A group's found traces are kept in one UserAlienTraceData. An existing entry is
		// extended; otherwise a new one is created and appended to mUd.alienTraceList.
		UserAlienTraceData uatd = FindUserAlienTraceData(groupNo);
		if(uatd != null)
		{
			// traceNo is appended without a duplicate check, so two calls with the same trace
			// store it twice.
			uatd.traceList.Add(traceNo);

			if (BecomeParseServer.Instance.mSaveUserListData1 != null) {
				Dictionary<string, string> stringDictionary = ((Dictionary<string, string>)BecomeParseServer.Instance.mSaveUserListData1 ["alienTraceList"]);
				// Joins the whole trace list with underscores, e.g. [2, 5, 7] becomes "2_5_7"; the
				// last element gets no trailing separator.
				StringBuilder sb = new StringBuilder();
				for (int index = 0; index < uatd.traceList.Count; index ++) {
					if(index == uatd.traceList.Count - 1)
						sb.AppendFormat("{0}", uatd.traceList[index]);
					else
						sb.AppendFormat("{0}_", uatd.traceList[index]);
				}
				// The indexer replaces the group's previous string with the full, updated list.
				stringDictionary [groupNo.ToString()] = sb.ToString();
				BecomeParseServer.Instance.mSaveUserListData1 ["alienTraceList"] = stringDictionary;
			}
		}
		else 
		{
			// First trace of this group: the new entry holds a single trace, so the joined string
			// below is just that number.
			uatd = new UserAlienTraceData ();
			uatd.no = groupNo;
			uatd.traceList.Add (traceNo);

			if (BecomeParseServer.Instance.mSaveUserListData1 != null) {
				Dictionary<string, string> stringDictionary = ((Dictionary<string, string>)BecomeParseServer.Instance.mSaveUserListData1 ["alienTraceList"]);
				StringBuilder sb = new StringBuilder();
				for (int index = 0; index < uatd.traceList.Count; index ++) {
					if(index == uatd.traceList.Count - 1)
						sb.AppendFormat("{0}", uatd.traceList[index]);
					else
						sb.AppendFormat("{0}_", uatd.traceList[index]);
				}
				// Dictionary.Add throws if the cloud dictionary already has a key for this group.
				// This branch therefore relies on the cloud data and mUd.alienTraceList agreeing
				// that the group is new.
				stringDictionary.Add (uatd.no.ToString(), sb.ToString());
				BecomeParseServer.Instance.mSaveUserListData1 ["alienTraceList"] = stringDictionary;
			}

			if(mUd == null)
				mUd = DataInfo.Instance.getUserData();
			mUd.alienTraceList.Add(uatd);
		}

		// 외계인 ALIEN DATA 값 리스트 삭제
		List<int> alienTraceList = ALIEN_TRACE_VALUE[groupNo];
		// ALIEN_TRACE_VALUE[groupNo] holds the traces still to be found for the group. The first
		// entry equal to traceNo is removed from that list object in place, e.g. remaining [4, 9]
		// with traceNo 9 leaves [4].
		for (int i = 0; i < alienTraceList.Count; i ++) {
			if(alienTraceList[i] == traceNo)
			{
				alienTraceList.RemoveAt(i);
				break;
			}
		}

		// 보상 유무 설정
		if(alienTraceList.Count <= 0)
		{
			// Runs once the remaining list is empty, e.g. [4] with traceNo 4. The check is made on
			// every call, so a call for a group whose list is already empty also reaches it.
			SetMissionRewardCount(1);
			CheckMenuBarNewBtn();	// 메뉴바 상태 체크
		}

		// Local flag per trace, with key alien_trace_{group}_{trace}, e.g. alien_trace_3_7.
		string prefKey = string.Format ("{0}_{1}_{2}", "alien_trace", groupNo, traceNo);
		PlayerPrefsManager.setPrefsBoolean (prefKey, true);

		// Only these three login types push mSaveUserListData1 to the server; for any other login
		// type the change stays in the in-memory table and PlayerPrefs.
		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserListData1);
	}

	// ALIEN TRACE 보상 데이터 설정
	public void SetAlienTraceReward(int groupNo) {
		// mUd is loaded lazily from DataInfo; this guard precedes each direct use of mUd in these
		// methods.
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// No duplicate check: rewarding the same group twice adds it twice. The whole list is then
		// stored in the cloud table.
		mUd.alienTraceRewardList.Add(groupNo);
		
		// 클라우드 저장
		if (BecomeParseServer.Instance.mSaveUserListData1 != null)
			BecomeParseServer.Instance.mSaveUserListData1 ["alienTraceRewardList"] = mUd.alienTraceRewardList;
		
		// 로컬 저장
		string prefKey = string.Format ("{0}_{1}", "alien_trace_reward", groupNo);
		// Local flag key is alien_trace_reward_{group}.
		PlayerPrefsManager.setPrefsBoolean (prefKey, true);
		
		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserListData1);
	}

	// 인앱 패키지 아이템 설정
	public void SetPremiumPackage(string product_id) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// The product id is appended on each call; IsPackageItem later answers from this list.
		mUd.premiumPackageList.Add(product_id);

		if (BecomeParseServer.Instance.mSaveUserListData1 != null)
			BecomeParseServer.Instance.mSaveUserListData1 ["premiumPackageList"] = mUd.premiumPackageList;

		// The product id itself is the PlayerPrefs key, with no prefix.
		PlayerPrefsManager.setPrefsBoolean (product_id, true);
		
		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserListData1);
	}

	// 인앱 프리미엄 패키지 구매시 서버에 설정
	public void BillingSetPremiumPackage(string product_id) {
		// Only the local flag is set; mUd and the server tables are left untouched.
		PlayerPrefsManager.setPrefsBoolean (product_id, true);
	}

	// 결제 데이터 설정
	public void SetBilling(float billCost) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Costs accumulate: a stored total of 5 plus a billCost of 10 gives 15. The running total,
		// not the single payment, is written to the cloud table and to billing_cost.
		mUd.billing += billCost;
		if (BecomeParseServer.Instance.mSaveUserData != null)
			BecomeParseServer.Instance.mSaveUserData ["billing"] = mUd.billing;
		
		PlayerPrefsManager.setPrefsFloat ("billing_cost", mUd.billing);
		
		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserData);
	}

	// 인앱 프리미엄 패키지 구매시 서버에 설정
	public void BillingSetBilling(float billCost) {
		// Adds to the locally stored billing_cost only; mUd.billing is not changed here.
		float resultCost = PlayerPrefsManager.getPrefsFloat ("billing_cost");
		resultCost += billCost;
		
		PlayerPrefsManager.setPrefsFloat ("billing_cost", resultCost);
	}

	// 인앱 프리미엄 패키지 구매시 보상 설정
	public void SetBillingReward(int rewardNo) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Overwrites rather than accumulates, so only the latest reward number is kept.
		mUd.billingReward = rewardNo;
		if (BecomeParseServer.Instance.mSaveUserData != null)
			BecomeParseServer.Instance.mSaveUserData ["billingReward"] = mUd.billingReward;

		PlayerPrefsManager.setPrefsInt ("billing_reward", rewardNo);
		
		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserData);
	}

	// 사이드 스토리 데이터 설정
	public void SetSideStoryData(int sideStoryNo) {
		// A new side story starts with both share rewards at 0. Nothing checks whether sideStoryNo
		// is already in the list, so a second call adds a second entry, and FindUserSideStoryData
		// returns the first one.
		UserSideStoryData ussd = new UserSideStoryData ();
		ussd.no = sideStoryNo;
		ussd.facebookReward = 0;
		ussd.twitterReward = 0;
		
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		mUd.sideStoryDataList.Add (ussd);
		// The same key, side_story_{no}, names both the cloud dictionary entry and the local flag;
		// the cloud value starts as "0_0". No SaveData call is made here.
		string prefKey = string.Format ("{0}_{1}", "side_story", sideStoryNo);
		
		// 결과 데이터 설정
		if (BecomeParseServer.Instance.mSaveUserListData1 != null) {
			Dictionary<string, string> stringDictionary = ((Dictionary<string, string>)BecomeParseServer.Instance.mSaveUserListData1 ["sideStoryDataList"]);
			string strValue = string.Format ("{0}_{1}", ussd.facebookReward, ussd.twitterReward);
			stringDictionary [prefKey] = strValue;
			BecomeParseServer.Instance.mSaveUserListData1 ["sideStoryDataList"] = stringDictionary;
		}
		
		// 로컬 저장
		PlayerPrefsManager.setPrefsBoolean (prefKey, true);
	}

	// 사이드 스토리 리워드 데이터 설정
	public void SetSideStoryRwwardData(int sideStoryNo, int rewardType) {
		// The story must have been added by SetSideStoryData first; the lookup returns null
		// otherwise, and the reads below would throw.
		UserSideStoryData ussd = FindUserSideStoryData(sideStoryNo);
		
		// rewardType 1 marks the Facebook reward and 2 the Twitter one. Any other value changes
		// neither flag but still writes the entries below.
		if(rewardType == 1)
			ussd.facebookReward = 1;
		else if(rewardType == 2)
			ussd.twitterReward = 1;
		
		// 결과 데이터 설정
		if (BecomeParseServer.Instance.mSaveUserListData1 != null) {
			string key = string.Format ("{0}_{1}", "side_story", sideStoryNo);
			Dictionary<string, string> stringDictionary = ((Dictionary<string, string>)BecomeParseServer.Instance.mSaveUserListData1 ["sideStoryDataList"]);
			// The value is facebook_twitter, e.g. "1_0" after rewardType 1.
			string strValue = string.Format ("{0}_{1}", ussd.facebookReward, ussd.twitterReward);
			stringDictionary [key] = strValue;
			BecomeParseServer.Instance.mSaveUserListData1 ["sideStoryDataList"] = stringDictionary;
		}
		
		// The local key includes the reward type, e.g. side_story_reward_5_2 for story 5's Twitter
		// reward.
		string prefKey = string.Format ("{0}_{1}_{2}", "side_story_reward", sideStoryNo, rewardType);
		PlayerPrefsManager.setPrefsInt (prefKey, 1);
	}

	// 캐릭터 외형 데이터 설정
	public void SetCharacterOutListData(int dataType, int charNo)
	{
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// dataType 1 selects the farmer list and 2 the explorer list, the same split
		// IsCharacterOutData reads. Any other value records nothing but still reaches the SaveData
		// call.
		if(dataType == 1) 
		{
			// No duplicate check is made; IsCharacterOutData needs only one match.
			mUd.farmerCharacterOutList.Add(charNo);

			if (BecomeParseServer.Instance.mSaveUserListData2 != null)
				BecomeParseServer.Instance.mSaveUserListData2 ["farmerCharacterOutList"] = mUd.farmerCharacterOutList;
			
			string prefKey = string.Format ("{0}_{1}", "farmer_character_out", charNo);
			PlayerPrefsManager.setPrefsBoolean (prefKey, true);
		}
		else if(dataType == 2) 
		{
			mUd.explorerCharacterOutList.Add(charNo);

			if (BecomeParseServer.Instance.mSaveUserListData2 != null)
				BecomeParseServer.Instance.mSaveUserListData2 ["explorerCharacterOutList"] = mUd.explorerCharacterOutList;
			
			string prefKey = string.Format ("{0}_{1}", "explorer_character_out", charNo);
			PlayerPrefsManager.setPrefsBoolean (prefKey, true);
		}
		
		// Unlike most setters above, this pushes mSaveUserListData2.
		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserListData2);
	}

	// 외계인 팩키지 데이터를 설정
	public void SetBuyAlienPackageID(string strData) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Only one alien package id is held; a new value replaces the previous one locally and in
		// the cloud table.
		mUd.alienPackageID = strData;
		PlayerPrefsManager.setPrefsString ("alien_package_id", mUd.alienPackageID);

		if (BecomeParseServer.Instance.mSaveUserListData1 != null)
			BecomeParseServer.Instance.mSaveUserListData1 ["alienPackageID"] = mUd.alienPackageID;

		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserListData1);
	}

	// 머신 팩키지 아이템 데이터를 설정
	public void SetBuyMachinePackageID(string strData) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Same single-value replacement as the alien package, under machine_package_id locally and
		// machinePackageID in the cloud table.
		mUd.machinePackageID = strData;
		PlayerPrefsManager.setPrefsString ("machine_package_id", mUd.machinePackageID);

		if (BecomeParseServer.Instance.mSaveUserListData1 != null)
			BecomeParseServer.Instance.mSaveUserListData1 ["machinePackageID"] = mUd.machinePackageID;

		if(mLoginType == DataManager.LoginType.FACEBOOK || mLoginType == DataManager.LoginType.GOOGLE_GAME  || mLoginType == DataManager.LoginType.APPLE)
			BecomeParseServer.Instance.SaveData(BecomeParseServer.Instance.mSaveUserListData1);
	}

	// 업그레이드 패키지 아이템인지를 판단
	public bool IsPackageItem(string product_id) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Linear scan with string Equals, so the match is exact and case-sensitive.
		for (int index = 0; index < mUd.premiumPackageList.Count; index ++) 
		{
			if(mUd.premiumPackageList[index].Equals(product_id))
				return true;
		}
		
		return false;
	}

	// 캐릭터 외형 데이터인지를 판단
	public bool IsCharacterOutData(int dataType, int charNo)
	{
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Types other than 1 and 2 fall through to false.
		if(dataType == 1) 
		{
			for(int index = 0; index < mUd.farmerCharacterOutList.Count; index ++) 
			{
				if(mUd.farmerCharacterOutList[index] == charNo)
					return true;
			}
		}
		else if(dataType == 2)
		{
			for(int index = 0; index < mUd.explorerCharacterOutList.Count; index ++) 
			{
				if(mUd.explorerCharacterOutList[index] == charNo)
					return true;
			}
		}
		return false;
	}

	// 사이드 스토리 데이터를 찾음
	public UserSideStoryData FindUserSideStoryData(int sideStoryNo) {
		// Reads the user data from DataInfo directly rather than through mUd, so it does not
		// depend on mUd being loaded.
		IList<UserSideStoryData> usList = DataInfo.Instance.getUserData().sideStoryDataList;
		for (int index = 0; index < usList.Count; index ++) {
			if(usList[index].no == sideStoryNo)
				return usList[index];
		}
		
		return null;
	}

	// 농부 데이터 찾음
	public FarmerData FindFarmerData(int farmerNo) {
		// Like the other table lookups below, this is a linear scan that returns the first row
		// with a matching no, or null when none matches.
		List<FarmerData> farmerList = DataInfo.Instance.getFarmerDataList ();
		for (int index = 0; index < farmerList.Count; index ++) {
			if(farmerList[index].no == farmerNo)
				return farmerList[index];
		}
		
		return null;
	}
	
	// 유저 농부 데이터 찾음
	public UserFarmerData FindUserFarmerData(int farmerNo, int type) {
		IList<UserFarmerData> uFarmerList = DataInfo.Instance.getUserData().farmerList;
		for (int index = 0; index < uFarmerList.Count; index ++) {
			// A user may hold the same farmer number with different types, so both no and type
			// must match.
			if(uFarmerList[index].no == farmerNo && uFarmerList[index].type == type)
				return uFarmerList[index];
		}
		return null;
	}

	// 농부 외계인 데이터 찾음
	public FarmerData FindFarmerAlienData(int farmerNo) {
		List<FarmerData> farmerAlienList = DataInfo.Instance.getFarmerAlienDataList ();
		for (int index = 0; index < farmerAlienList.Count; index ++) {
			if(farmerAlienList[index].no == farmerNo)
				return farmerAlienList[index];
		}
		
		return null;
	}

	// 캐릭터 레벨 데이터
	public LevelUpPriceData FindCharacterLevelUpData(int level) {
		List<LevelUpPriceData> characterLevelList = DataInfo.Instance.getLevelUpPriceDataList ();
		for (int index = 0; index < characterLevelList.Count; index ++) {
			if(characterLevelList[index].level == level)
				return characterLevelList[index];
		}
		
		return null;
	}

	// 외계인 레벨 데이터
	public long FindAlienLevelUpPirce(int level) {
		// Returns 0 rather than null when no row has the level, so callers cannot tell a missing
		// level from a zero price.
		long price = 0;
		List<LevelUpPriceData> alienLevelList = DataInfo.Instance.getAlienLevelUpPriceDataList ();
		for (int index = 0; index < alienLevelList.Count; index ++) {
			if(alienLevelList[index].level == level)
			{
				price = alienLevelList[index].price;
				break;
			}
		}
		
		return price;
	}

	// 머신 레벨 데이터
	public long FindMachineLevelUpPirce(int level) {
		// Same as the alien price lookup: 0 when the level is absent.
		long price = 0;
		List<LevelUpPriceData> machineLevelList = DataInfo.Instance.getMachineLevelUpPriceDataList ();
		for (int index = 0; index < machineLevelList.Count; index ++) {
			if(machineLevelList[index].level == level)
			{
				price = machineLevelList[index].price;
				break;
			}
		}
		
		return price;
	}

	// 인챈트 데이터
	public EnchantData FindEnchantData(int level) {
		// Rows are matched by level, not by number.
		List<EnchantData> enchatDataList = DataInfo.Instance.getEnchantDataListList ();
		for (int index = 0; index < enchatDataList.Count; index ++) {
			if(enchatDataList[index].level == level)
			{
				return enchatDataList[index];
			}
		}
		
		return null;
	}

	// 유저 탐험가 데이터 찾음
	public UserExplorerData FindUserExplorerData(int explorerNo, int type) {
		IList<UserExplorerData> uExplorerList = DataInfo.Instance.getUserData().explorerList;
		for (int index = 0; index < uExplorerList.Count; index ++) {
			// Matches on both no and type, as for user farmers.
			if(uExplorerList[index].no == explorerNo && uExplorerList[index].type == type)
				return uExplorerList[index];
		}
		return null;
	}

	// 탐험가 스킬 개수를 가져옴
	public int FindFarmerExplorerSkillCount(int dataType, int charNo) {
		// Returns 0 when FindSkillDataList returns null, so a character with no skill list counts
		// as having no skills.
		List<SkillData> skillDataList = FindSkillDataList (dataType, charNo);
		if (skillDataList != null)
						return skillDataList.Count;
		return 0;
	}

	// 탐험가 데이터 찾음
	public ExplorerData FindExplorerData(int explorerNo) {
		List<ExplorerData> explorerList = DataInfo.Instance.getExplorerDataList ();
		for (int index = 0; index < explorerList.Count; index ++) {
			if(explorerList[index].no == explorerNo)
				return explorerList[index];
		}
		
		return null;
	}

	// 탐험가 외계인 데이터 찾음
	public ExplorerData FindExplorerAlienData(int explorerNo) {
		List<ExplorerData> explorerAlienList = DataInfo.Instance.getExplorerAlienDataList ();
		for (int index = 0; index < explorerAlienList.Count; index ++) {
			if(explorerAlienList[index].no == explorerNo)
				return explorerAlienList[index];
		}
		
		return null;
	}

	// 농장 스페이스 머신 데이터 찾음
	public FarmerData FindFarmSpaceMachineData(int machineNo) {
		// The farm machine table rows are FarmerData, matched on no.
		List<FarmerData> farmerSpaceMachineList = DataInfo.Instance.getFarmSpaceMachineDataList ();
		for (int index = 0; index < farmerSpaceMachineList.Count; index ++) {
			if(farmerSpaceMachineList[index].no == machineNo)
				return farmerSpaceMachineList[index];
		}
		
		return null;
	}

	// 유저 농장 스페이스 머신 데이터 찾음
	public UserFarmSpaceMachineData FindUserFarmSpaceMachineData(int machineNo) {
		// Scans the cached mUd and returns null for a machine that is not in
		// mUd.farmSpaceMachineList.
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();

		for (int index = 0; index < mUd.farmSpaceMachineList.Count; index ++) {
			if(mUd.farmSpaceMachineList[index].no == machineNo)
				return mUd.farmSpaceMachineList[index];
		}
		
		return null;
	}

	// 유저 탐험 스페이스 머신 데이터 찾음
	public UserExploreSpaceMachineData FindUserExploreSpaceMachineData(int machineNo) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		
		for (int index = 0; index < mUd.exploreSpaceMachineList.Count; index ++) {
			if(mUd.exploreSpaceMachineList[index].no == machineNo)
				return mUd.exploreSpaceMachineList[index];
		}
		
		return null;
	}

	// 탐험 스페이스 머신 데이터 찾음
	public ExplorerData FindExploreSpaceMachineData(int machineNo) {
		// The explore machine table rows are ExplorerData, matched on no.
		List<ExplorerData> explorerSpaceMachineList = DataInfo.Instance.getExploreSpaceMachineDataList ();
		for (int index = 0; index < explorerSpaceMachineList.Count; index ++) {
			if(explorerSpaceMachineList[index].no == machineNo)
				return explorerSpaceMachineList[index];
		}
		
		return null;
	}

	// 작물 데이터 찾음
	public CropData FindCropData(int cropNo) {
		List<CropData> cropList = DataInfo.Instance.getCropDataList ();
		for (int index = 0; index < cropList.Count; index ++) {
			if(cropList[index].no == cropNo)
				return cropList[index];
		}
		
		return null;
	}

	// 광석 데이터 찾음
	public MineralData FindMineralData(int mineralNo) {
		List<MineralData> mineralList = DataInfo.Instance.getMineralDataList ();
		for (int index = 0; index < mineralList.Count; index ++) {
			if(mineralList[index].no == mineralNo)
				return mineralList[index];
		}
		
		return null;
	}

	// 광석 데이터 찾음
	public MixMineralData FindMixMineralData(int mineralNo) {
		// Mixed minerals have their own table, separate from the one FindMineralData reads.
		List<MixMineralData> mMineralList = DataInfo.Instance.getMixMineralDataList ();
		for (int index = 0; index < mMineralList.Count; index ++) {
			if(mMineralList[index].no == mineralNo)
				return mMineralList[index];
		}
		
		return null;
	}

	// 희귀 광물 데이터 찾음
	public RareCropMineralData FindRareCropMineralData(int dataType, int itemNo) {
		// dataType must be 1 (rare crops) or 2 (rare minerals); any other value leaves rareList
		// null, and the loop throws.
		List<RareCropMineralData> rareList = null;
		if(dataType == 1)
			rareList = DataInfo.Instance.getRareCropDataList ();
		else if(dataType == 2)
			rareList = DataInfo.Instance.getRareMineralDataList ();
		
		for (int index = 0; index < rareList.Count; index ++) {
			if(rareList[index].no == itemNo)
				return rareList[index];
		}
		
		return null;
	}

	// 농장 스페이스 베이스 데이터 찾음
	public SpaceBaseData FindSpaceBaseData(int lv) {
		// The building lookups from here on match on lv and return the row for that level, or
		// null.
		List<SpaceBaseData> sbList = DataInfo.Instance.getSpaceBaseDataList ();	
		for (int index = 0; index < sbList.Count; index ++) {
			if(sbList[index].lv == lv)
				return sbList[index];
		}
		
		return null;
	}

	// 농장 스페이스 우주선 데이터 찾음
	public SpaceShipData FindSpaceShipData(int lv) {
		List<SpaceShipData> ssList = DataInfo.Instance.getSpaceShipDataList ();	
		for (int index = 0; index < ssList.Count; index ++) {
			if(ssList[index].lv == lv)
				return ssList[index];
		}
		
		return null;
	}

	// 농장 H2O 생산기 데이터 찾음
	public H2OGeneratorData FindH2OGeneratorData(int lv) {
		List<H2OGeneratorData> hList = DataInfo.Instance.getH2OGeneratorDataList ();	
		for (int index = 0; index < hList.Count; index ++) {
			if(hList[index].lv == lv)
				return hList[index];
		}
		
		return null;
	}

	// 농장 O2 정화기 데이터 찾음
	public O2DefecatorData FindO2DefecatorData(int lv) {
		List<O2DefecatorData> oList = DataInfo.Instance.getO2DefecatorDataList ();	
		for (int index = 0; index < oList.Count; index ++) {
			if(oList[index].lv == lv)
				return oList[index];
		}
		
		return null;
	}

	// 탐험 스페이스 광물 레이다  데이터 찾음
	public MineralRadarData FindMineralRadarData(int lv) {
		List<MineralRadarData> mrList = DataInfo.Instance.getMineralRadarDataList ();	
		for (int index = 0; index < mrList.Count; index ++) {
			if(mrList[index].lv == lv)
				return mrList[index];
		}
		
		return null;
	}

	// 탐험 스페이스 광물 채굴기  데이터 찾음
	public MineralInduceData FindMineralInduceData(int lv) {
		List<MineralInduceData> miList = DataInfo.Instance.getMineralInduceDataList ();	
		for (int index = 0; index < miList.Count; index ++) {
			if(miList[index].lv == lv)
				return miList[index];
		}
		
		return null;
	}

	// 탐험 스페이스 광물 창고  데이터 찾음
	public MineralDepositoryData FindMineralDepositoryData(int lv) {
		List<MineralDepositoryData> mdList = DataInfo.Instance.getMineralDepositoryDataList ();	
		for (int index = 0; index < mdList.Count; index ++) {
			if(mdList[index].lv == lv)
				return mdList[index];
		}
		
		return null;
	}

	// 기어 정보 데이터 찾음
	public GearInfoData FindGearInfoData(int gearType, int gearNo) {
		// gearType must be 1 (farm) or 2 (explore); other values leave gearList null, and the loop
		// throws.
		List<GearInfoData> gearList = null;
		if(gearType == 1)
			gearList = DataInfo.Instance.getFarmGearInfoDataList ();
		else if(gearType == 2)
			gearList = DataInfo.Instance.getExploreGearInfoDataList ();	
		for (int index = 0; index < gearList.Count; index ++) {
			if(gearList[index].no == gearNo)
				return gearList[index];
		}
		
		return null;
	}

	// 기어 데이터 찾음
	public GearData FindGearData(int gearType, int gearNo, int gearLv) {
		// Gear data holds a row per gear and level, so both must match; e.g. gear 3 at level 2
		// picks the first row with no 3 and level 2.
		List<GearData> gearList = null;
		if(gearType == 1)
			gearList = DataInfo.Instance.getFarmGearDataList ();
		else if(gearType == 2)
			gearList = DataInfo.Instance.getExploreGearDataList ();	
		for (int index = 0; index < gearList.Count; index ++) {
			if(gearList[index].no == gearNo && gearList[index].level == gearLv)
				return gearList[index];
		}
		
		return null;
	}

	// 유저 작물, 광물 데이터 찾음
	public UserCropMineralData FindUserCropMineralData(int dataType, int itemNo, int itemType) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// dataType 1 searches crops and 2 minerals. Both no and type must match, and other
		// dataType values return null.
		if(dataType == 1) {
			for (int index = 0; index < mUd.cropList.Count; index ++) {
				if(mUd.cropList[index].no == itemNo && mUd.cropList[index].type == itemType)
					return mUd.cropList[index];
			}	
		}
		else if(dataType == 2) {
			for (int index = 0; index < mUd.mineralList.Count; index ++) {
				if(mUd.mineralList[index].no == itemNo && mUd.mineralList[index].type == itemType)
					return mUd.mineralList[index];
			}	
		}
		
		return null;
	}

	// 유저 기어 데이터 찾음
	public UserGearLevelData FindUserGearData(int gearType, int gearNo) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Matches on no only; other gearType values return null.
		if(gearType == 1) {
			for (int index = 0; index < mUd.farmGearList.Count; index ++) {
				if(mUd.farmGearList[index].no == gearNo)
					return mUd.farmGearList[index];
			}	
		}
		else if(gearType == 2) {
			for (int index = 0; index < mUd.exploreGearList.Count; index ++) {
				if(mUd.exploreGearList[index].no == gearNo)
					return mUd.exploreGearList[index];
			}	
		}
		
		return null;
	}

	// 기어 레벨맵을 생성
	public void CreateGearLevelMap() {
		// Builds maps from gear number to maximum level for farm and explore gears. FindGearLevel
		// reads only these tables, so it returns 0 for every gear until this has run.
		List<GearInfoData> gearFarmGearList = DataInfo.Instance.getFarmGearInfoDataList ();
		List<GearInfoData> gearExploreGearList = DataInfo.Instance.getExploreGearInfoDataList ();
		for (int index = 0; index < gearFarmGearList.Count; index ++) {
			// The ContainsKey guard makes repeated calls harmless: an existing entry is kept, not
			// recomputed.
			if(!mFarmeGearLevelTable.ContainsKey(gearFarmGearList[index].no)) {
				mFarmeGearLevelTable.Add(gearFarmGearList[index].no, GearMaxLevel(1, gearFarmGearList[index].no));
			}
		}
		
		for (int index = 0; index < gearExploreGearList.Count; index ++) {
			if(!mExploreGearLevelTable.ContainsKey(gearExploreGearList[index].no)) {
				mExploreGearLevelTable.Add(gearExploreGearList[index].no, GearMaxLevel(2, gearExploreGearList[index].no));
			}
		}
	}

	// 기어 최대레벨 가져옴
	private int GearMaxLevel(int dataType, int gearNo) {
		// Counts the gear data rows for gearNo and treats the count as the max level, so rows for
		// levels 1 to 5 give 5. Levels 1, 2 and 4 would give 3. dataType must be 1 or 2; any other
		// value leaves gearList null, and the loop throws.
		int level = 0;
		List<GearData> gearList = null;
		if(dataType == 1)
			gearList = DataInfo.Instance.getFarmGearDataList ();
		else if(dataType == 2)
			gearList = DataInfo.Instance.getExploreGearDataList ();
		for (int index = 0; index < gearList.Count; index ++) {
			if(gearList[index].no == gearNo) {
				level ++;
			}
		}
		return level;
	}

	// 기어 레벨을 찾음
	public int FindGearLevel(int dataType, int gearNo) {
		// Returns 0 for an unknown gear, for a dataType other than 1 or 2, and before
		// CreateGearLevelMap has run.
		int level = 0;
		if(dataType == 1) {
			if(mFarmeGearLevelTable.ContainsKey(gearNo)) {
				level = (int)mFarmeGearLevelTable[gearNo];
			} 
		}
		else if(dataType == 2) {
			if(mExploreGearLevelTable.ContainsKey(gearNo)) {
				level = (int)mExploreGearLevelTable[gearNo];
			} 
		}
		return level;
	}

	// 일일 미션 데이터 찾음
	public DayMissionData FindDayMissionData(int missionNo) {
		// Returns the table row for a mission by no; FindUserDayMissionData below returns the
		// user's entry for the same number.
		List<DayMissionData> dayMissionList = DataInfo.Instance.getDayMissionDataList ();
		for (int index = 0; index < dayMissionList.Count; index ++) {
			if(dayMissionList[index].no == missionNo)
				return dayMissionList[index];
		}
		
		return null;
	}

	// 유저의 일일 미션 데이터 찾음
	public UserDayMissionData FindUserDayMissionData(int missionNo) {
		if(mUd == null)
			mUd = DataInfo.Instance.getUserData();
		// Returns null when the user has no entry for this mission.
		for (int index = 0; index < mUd.dayMissionList.Count; index ++) {
			if(mUd.dayMissionList[index].no == missionNo)
				return mUd.dayMissionList[index];
		}
		
		return null;
	}

	// 미션 정보 데이터를 찾음
	public MissionInfoData FindMissionInfoData(int missionNo) {
		// Linear scan of the mission info table; returns null when the number is absent.
		List<MissionInfoData> missionList = DataInfo.Instance.getMissionInfoDataList ();
		for (int index = 0; index < missionList.Count; index ++) {
			if(missionList[index].no == missionNo)
				return missionList[index];
		}
		
		return null;
	}
}
