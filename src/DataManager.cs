/*
 * Loads the game's data tables into the DataInfo singleton, pushes user data to BecomeParseServer
 * and seeds local defaults for a new user. Each Init method picks its source with
 * DebugMode.IsDebugBuild(). Debug builds fetch XML files from xmlUrl in coroutines, and each
 * finished fetch adds one to mLoadDataCount. Other builds read the same tables synchronously and
 * leave the counter alone. If all the Init methods run on a debug build, a full load adds 14: 3
 * mission, 1 quiz, 3 shop, 1 science lab and 6 other tables.
 */
using System.Collections.Generic;
using UnityEngine;
using Parse;

public partial class DataManager : MonoSingleton<DataManager> {

	/// <summary>
	/// 미션 데이터 가져오기
	/// </summary>
	public void InitMissionData() {
		if(DebugMode.IsDebugBuild()){
			// The three coroutines run side by side and may finish in any order. Each callback
			// writes only its own list and adds one to mLoadDataCount, so this method adds 3 once
			// all three have called back.
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Mission/DayMissionData.xml"), (List<DayMissionData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setDayMissionDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Mission/MissionInfoData.xml"), (List<MissionInfoData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setMissionInfoDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Mission/MissionData.xml"), (List<MissionData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setMissionDataList(data);
			}));
		}else{
			// Reads by paths without the .xml extension, synchronously. The lists are set before
			// the method returns, and mLoadDataCount is not touched on this path.
			List<DayMissionData> data1 = XmlParser.Read<DayMissionData>("DataXML/Mission/DayMissionData");	/// 데일리 미션 데이터 List
			List<MissionInfoData> data2 = XmlParser.Read<MissionInfoData>("DataXML/Mission/MissionInfoData");	/// 미션 인포 데이터 List
			List<MissionData> data3 = XmlParser.Read<MissionData>("DataXML/Mission/MissionData");				/// 미션 데이터 List
			
			MonoSingleton<DataInfo>.Instance.setDayMissionDataList(data1);
			MonoSingleton<DataInfo>.Instance.setMissionInfoDataList(data2);
			MonoSingleton<DataInfo>.Instance.setMissionDataList(data3);
		}
	}

	/// <summary>
	/// 퀴즈 데이터 가져오기
	/// </summary>
	public void InitQuizData() {
		if(DebugMode.IsDebugBuild()){
			// This single fetch adds 1 to mLoadDataCount when its callback runs.
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Quiz/QuizData.xml"), (List<QuizData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setQuizDataList(data);
			}));
		}else{
			List<QuizData> data = XmlParser.Read<QuizData>("DataXML/Quiz/QuizData");
			
			MonoSingleton<DataInfo>.Instance.setQuizDataList(data);
		}
	}
	
	/// <summary>
	/// 상점 데이터 가져오기
	/// </summary>
	public void InitShopData() {
		if(DebugMode.IsDebugBuild()){
			// Three concurrent fetches for slot, worker and machine prices. Together they add 3 to
			// mLoadDataCount, in whatever order they finish.
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Shop/FarmerExplorerSlotData.xml"), (List<FarmerExplorerSlotData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setFarmerExplorerSlotDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}",xmlUrl, "Shop/AlienWorkerData.xml"), (List<AlienWorkerData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setAlienWorkerDataList(data);
			}));			
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}",xmlUrl, "Shop/SpaceMachineData.xml"), (List<SpaceMachineData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setSpaceMachineDataList(data);
			}));
		}else{
			List<FarmerExplorerSlotData> data1 = XmlParser.Read<FarmerExplorerSlotData>("DataXML/Shop/FarmerExplorerSlotData");	/// 농부 탐험가 슬롯 가격 데이터 List
			List<AlienWorkerData> data2 = XmlParser.Read<AlienWorkerData>("DataXML/Shop/AlienWorkerData");	/// 외계일꾼 비용
			List<SpaceMachineData> data3 = XmlParser.Read<SpaceMachineData>("DataXML/Shop/SpaceMachineData");				/// 우주기계 가격 데이터 List
			
			MonoSingleton<DataInfo>.Instance.setFarmerExplorerSlotDataList(data1);
			MonoSingleton<DataInfo>.Instance.setAlienWorkerDataList(data2);
			MonoSingleton<DataInfo>.Instance.setSpaceMachineDataList(data3);
		}
	}

	/// <summary>
	/// 우주 연구소 가져오기
	/// </summary>
	public void InitScienceLabData() {
		if(DebugMode.IsDebugBuild()){
			// This single fetch adds 1 to mLoadDataCount.
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "ScienceLab/ScienceLabData.xml"), (List<ScienceLabData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setScienceLabDataList(data);
			}));
		}else{
			List<ScienceLabData> data = XmlParser.Read<ScienceLabData>("DataXML/ScienceLab/ScienceLabData");
			
			MonoSingleton<DataInfo>.Instance.setScienceLabDataList(data);
		}
	}

		
	/// <summary>
	/// 기타  가져오기
	/// </summary>
	public void InitOtherData() {
		if(DebugMode.IsDebugBuild()){
			// Six fetches, adding 6 to mLoadDataCount in all. Three of them (alien, character and
			// machine level-up prices) share the LevelUpPriceData type and differ only by file and
			// setter. The compiler cannot catch a swapped file/setter pair, so keep each URL
			// matched to its setter.
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Other/AlienLevelUpPriceData.xml"), (List<LevelUpPriceData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setAlienLevelUpPriceDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Other/EnchantData.xml"), (List<EnchantData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setEnchantDataListList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Other/LevelUpPriceData.xml"), (List<LevelUpPriceData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setLevelUpPriceDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Other/MachineLevelUpPriceData.xml"), (List<LevelUpPriceData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setMachineLevelUpPriceDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Other/SkillOpenData.xml"), (List<SkillOpenData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setSkillOpenDataList(data);
			}));
			StartCoroutine(XmlParser.ReadFromUrl(string.Format("{0}{1}", xmlUrl, "Other/SkillPriceData.xml"), (List<SkillPriceData> data) => {
				mLoadDataCount+=1;
				MonoSingleton<DataInfo>.Instance.setSkillPriceDataList(data);
			}));
		}else{
			// The same three LevelUpPriceData lists as the debug path. Each must go to the setter
			// paired with its file below.
			List<LevelUpPriceData> data1 = XmlParser.Read<LevelUpPriceData>("DataXML/Other/AlienLevelUpPriceData");	/// 외계일꾼 레벨업 가격 List
			List<EnchantData> data2 = XmlParser.Read<EnchantData>("DataXML/Other/EnchantData");				/// 인챈 List
			List<LevelUpPriceData> data3 = XmlParser.Read<LevelUpPriceData>("DataXML/Other/LevelUpPriceData");	/// 캐릭터 레벨업 가격 List
			List<LevelUpPriceData> data4 = XmlParser.Read<LevelUpPriceData>("DataXML/Other/MachineLevelUpPriceData");				/// 머신 레벨업 가격 List
			List<SkillOpenData> data5 = XmlParser.Read<SkillOpenData>("DataXML/Other/SkillOpenData");				/// 스킬 오픈 List
			List<SkillPriceData> data6 = XmlParser.Read<SkillPriceData>("DataXML/Other/SkillPriceData");				/// 스킬 가격 List
			
			MonoSingleton<DataInfo>.Instance.setAlienLevelUpPriceDataList(data1);
			MonoSingleton<DataInfo>.Instance.setEnchantDataListList(data2);
			MonoSingleton<DataInfo>.Instance.setLevelUpPriceDataList(data3);
			MonoSingleton<DataInfo>.Instance.setMachineLevelUpPriceDataList(data4);
			MonoSingleton<DataInfo>.Instance.setSkillOpenDataList(data5);
			MonoSingleton<DataInfo>.Instance.setSkillPriceDataList(data6);
		}
	}

	public void SaveData() {
		// Saving happens only for Facebook, Google game or Apple logins. Any other login type
		// returns without saving anything.
		if(mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
            // Saves the user object first, then the two list objects, in separate calls.
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
            Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
        }
	}

	/// <summary>
	/// 유저 데이터 로컬에 저장
	/// </summary>
	public void DefaultUserData(int characterNo, string name) {
        // A positive character number calls SetUserFarmerData once and SetUserExplorerData twice
        // with fixed arguments. Zero or a negative number skips all three calls.
        if (characterNo > 0)
        {
            SetUserFarmerData(13, 1);
            SetUserExplorerData(13, 1);
            SetUserExplorerData(4, 1);
        }

        // These writes overwrite any existing values under the same keys, so calling this for an
        // existing user resets their progress.
        PlayerPrefsManager.setPrefsString("user_name", name);
        PlayerPrefsManager.setPrefsInt("user_character", characterNo);
        // Gold is stored as the string "0", while cash is stored as a long. Code that reads these
        // keys must use the matching getter type.
        PlayerPrefsManager.setPrefsString("user_gold", "0");
        PlayerPrefsManager.setPrefsLong("user_cash", 0);
        // Both the farmer count and the explorer count start at 3.
        PlayerPrefsManager.setPrefsInt("user_farmer_count", 3);
        PlayerPrefsManager.setPrefsInt("user_explorer_count", 3);

        // Every facility level starts at 1.
        PlayerPrefsManager.setPrefsInt("space_base_level", 1);
        PlayerPrefsManager.setPrefsInt("space_ship_level", 1);
        PlayerPrefsManager.setPrefsInt("h2o_generator_level", 1);
        PlayerPrefsManager.setPrefsInt("O2_defecator_level", 1);
        PlayerPrefsManager.setPrefsInt("mineral_radar_level", 1);
        PlayerPrefsManager.setPrefsInt("mineral_induce_level", 1);
        PlayerPrefsManager.setPrefsInt("mineral_depository_level", 1);
        // Runs last so that it loads the values written just above.
        LoadUserData();
	}
}
