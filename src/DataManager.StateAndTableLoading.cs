using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The part of DataManager that holds its state and settings, the loaders of the space base, crop,
/// farmer, gear, farm, explorer and explore tables, and the first-run profile.
/// </summary>
public partial class DataManager : MonoSingleton<DataManager> {

	// Mission numbers of SetMissionCountData
	public static class MISSION_COUNT_TYPE
	{
		public const int CAUPTURE_UFO = 4;		// a UFO caught, as ExploreAlien counts it (1 crop, 2 mineral, 3 gold, ...)
	}

	// Event-rate tables of GetEventRateFlag
	public enum EVENT_ID
	{
		GIFT_ALIEN = 1,		// a caught UFO's gift: eventRates1, the same table ExploreAlien uses
	}

	// The player's data, the same object as DataInfo.getUserData(); filled by LoadUserData or,
	// lazily, from DataInfo.
	public UserData mUd = null;
	// Set by Intro_Main.CheckLogin / saveLoginData; only FACEBOOK, GOOGLE_GAME and APPLE save to the
	// server.
	public LoginType mLoginType = LoginType.NONE;

	// Tables fetched by a debug build; CheckData waits for all 40.
	public static int mLoadDataCount = 0;
	// Base URL of the tables a debug build fetches ("<Group>/<Name>.xml" is appended).
	public string xmlUrl = "http://data.example/DataXML/";
	// False once common crops and minerals fill the space base (CheckLoadageFlag), which stops the
	// workers and machines from collecting.
	public static bool mLoadageFlag = true;

	// Base chance (%) of a treasure, a rare crop and a rare mineral; skills add to it.
	public float mTreasureRate = 2f;
	public float mRareCropRete = 5f;
	public float mRareMineralRete = 5f;
	// Farmer skill type that lowers upgrade gold (SumGoldBySkill); the explorer's is 23. The
	// farmer's cost skills are the explorer's less 3 (mix gold 18/21, mineral 21/24, gear 22/25).
	public int mAlienGoldSumSu = 20;
	// Skill types applied by each worker itself (Farmer/Explorer.CheckSkill), not summed into
	// FARMER_SKILL_VALUE / EXPLORER_SKILL_VALUE.
	public int[] mSkillTypeMap = new int[]{ 2, 4, 6, 8, 10 };
	// Weights of GetEventRateFlag: 1 = crop, mineral, cash, ticket, gold (UFO, basement);
	// 2 = crop, mineral, ticket, gold (alien visitor).
	public float[] eventRates1 = new float[]{ 25f, 25f, 20f, 10f, 20f };
	public float[] eventRates2 = new float[]{ 30f, 30f, 10f, 30f };

	// Crop and mineral changes since the last server save (SetUserCropMineralData).
	private int mCropMineralDataCount = 0;
	private System.Random random = new System.Random();

	// Summed ability of the learned skills, by skill type.
	private Dictionary<int, float> FARMER_SKILL_VALUE = new Dictionary<int, float>();
	private Dictionary<int, float> EXPLORER_SKILL_VALUE = new Dictionary<int, float>();
	// Alien-trace group -> trace numbers not found yet.
	private Dictionary<int, List<int>> ALIEN_TRACE_VALUE = new Dictionary<int, List<int>>();
	// Gear no -> max level (CreateGearLevelMap).
	private Hashtable mFarmeGearLevelTable = new Hashtable();
	private Hashtable mExploreGearLevelTable = new Hashtable();
	// Character no -> List<SkillData> (CreateSkillData).
	private Hashtable mFarmerSkillTable = new Hashtable();
	private Hashtable mExplorerSkillTable = new Hashtable();
	// Crops the O2 defecator level unlocks, and the newest of them (CreateCropData); minerals the
	// radar level unlocks (CreateMineralData).
	private List<int> mCropNoList = new List<int>();
	private List<int> mNewCropNoList = new List<int>();
	public List<int> mMineralNoList = new List<int>();
	// Every crop / mineral as {type, no}, normal ones first (CreateTotalCropMineralData).
	public List<Hashtable> mTotalCropList = new List<Hashtable>();
	public List<Hashtable> mTotalMineralList = new List<Hashtable>();

	// Table loaders, written like InitMissionData in DataManager.cs: a debug build fetches each
	// table from xmlUrl through its static Load* setter (DataManager.SumsAndTableSetters.cs),
	// which counts mLoadDataCount; a release build reads them from Resources and sets them before
	// returning.

	/// <summary>
	/// Space base table (1).
	/// </summary>
	public void InitSpaceBaseData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<SpaceBaseData>(string.Format("{0}{1}", xmlUrl, "SpaceBase/SpaceBaseData.xml"), LoadSpaceBaseData));
		}else{
			List<SpaceBaseData> data = XmlParser.Read<SpaceBaseData>("DataXML/SpaceBase/SpaceBaseData");
			
			MonoSingleton<DataInfo>.Instance.setSpaceBaseDataList(data);
		}
	}

	/// <summary>
	/// Crop, mineral, mixing and rare item tables (5).
	/// </summary>
	public void InitCropMineralData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<CropData>(string.Format("{0}{1}", xmlUrl, "CropMineral/CropData.xml"), LoadCropData));
			StartCoroutine(XmlParser.ReadFromUrl<MineralData>(string.Format("{0}{1}", xmlUrl, "CropMineral/MineralData.xml"), LoadMineralData));
			StartCoroutine(XmlParser.ReadFromUrl<MixMineralData>(string.Format("{0}{1}", xmlUrl, "CropMineral/MixMineralData.xml"), LoadMixMineralData));
			StartCoroutine(XmlParser.ReadFromUrl<RareCropMineralData>(string.Format("{0}{1}", xmlUrl, "CropMineral/RareCropData.xml"), LoadRareCropMineralData));
			StartCoroutine(XmlParser.ReadFromUrl<RareCropMineralData>(string.Format("{0}{1}", xmlUrl, "CropMineral/RareMineralData.xml"), LoadRareMineralData));
		}else{
			List<CropData> data1 = XmlParser.Read<CropData>("DataXML/CropMineral/CropData");
			List<MineralData> data2 = XmlParser.Read<MineralData>("DataXML/CropMineral/MineralData");
			List<MixMineralData> data3 = XmlParser.Read<MixMineralData>("DataXML/CropMineral/MixMineralData");
			List<RareCropMineralData> data4 = XmlParser.Read<RareCropMineralData>("DataXML/CropMineral/RareCropData");
			List<RareCropMineralData> data5 = XmlParser.Read<RareCropMineralData>("DataXML/CropMineral/RareMineralData");
			
			MonoSingleton<DataInfo>.Instance.setCropDataList(data1);
			MonoSingleton<DataInfo>.Instance.setMineralDataList(data2);
			MonoSingleton<DataInfo>.Instance.setMixMineralDataList(data3);
			MonoSingleton<DataInfo>.Instance.setRareCropDataList(data4);
			MonoSingleton<DataInfo>.Instance.setRareMineralDataList(data5);
		}
	}

	/// <summary>
	/// Farmer, farmer skill, farm alien worker and farm space machine tables (5).
	/// </summary>
	public void InitFarmerData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<FarmerData>(string.Format("{0}{1}", xmlUrl, "Farmer/FarmerData.xml"), LoadFarmerData));
			StartCoroutine(XmlParser.ReadFromUrl<SkillInfoData>(string.Format("{0}{1}", xmlUrl, "Farmer/FarmerSkillInfoData.xml"), LoadSkillInfoFarmerData));
			StartCoroutine(XmlParser.ReadFromUrl<SkillData>(string.Format("{0}{1}", xmlUrl, "Farmer/FarmerSkillData.xml"), LoadSkillFarmerData));
			StartCoroutine(XmlParser.ReadFromUrl<FarmerData>(string.Format("{0}{1}", xmlUrl, "Farmer/FarmerAlienData.xml"), LoadFarmerAlienData));
			StartCoroutine(XmlParser.ReadFromUrl<FarmerData>(string.Format("{0}{1}", xmlUrl, "Farmer/FarmSpaceMachineData.xml"), LoadFarmSpaceMachineData));
		}else{
			List<FarmerData> data1 = XmlParser.Read<FarmerData>("DataXML/Farmer/FarmerData");
			List<SkillInfoData> data2 = XmlParser.Read<SkillInfoData>("DataXML/Farmer/FarmerSkillInfoData");
			List<SkillData> data3 = XmlParser.Read<SkillData>("DataXML/Farmer/FarmerSkillData");
			List<FarmerData> data4 = XmlParser.Read<FarmerData>("DataXML/Farmer/FarmerAlienData");
			List<FarmerData> data5 = XmlParser.Read<FarmerData>("DataXML/Farmer/FarmSpaceMachineData");
			
			MonoSingleton<DataInfo>.Instance.setFarmerDataList(data1);
			MonoSingleton<DataInfo>.Instance.setFarmerSkillInfoDataList(data2);
			MonoSingleton<DataInfo>.Instance.setFarmerSkillDataList(data3);
			MonoSingleton<DataInfo>.Instance.setFarmerAlienDataList(data4);
			MonoSingleton<DataInfo>.Instance.setFarmSpaceMachineDataList(data5);
		}
	}

	/// <summary>
	/// Farm and explore gear tables (4).
	/// </summary>
	public void InitGearData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<GearInfoData>(string.Format("{0}{1}", xmlUrl, "Gear/FarmGearInfoData.xml"), LoadGearInfoFarmData));
			StartCoroutine(XmlParser.ReadFromUrl<GearData>(string.Format("{0}{1}", xmlUrl, "Gear/FarmGearData.xml"), LoadGearFarmData));
			StartCoroutine(XmlParser.ReadFromUrl<GearInfoData>(string.Format("{0}{1}", xmlUrl, "Gear/ExploreGearInfoData.xml"), LoadGearInfoExploreData));
			StartCoroutine(XmlParser.ReadFromUrl<GearData>(string.Format("{0}{1}", xmlUrl, "Gear/ExploreGearData.xml"), LoadGearExploreData));
		}else{
			List<GearInfoData> data1 = XmlParser.Read<GearInfoData>("DataXML/Gear/FarmGearInfoData");
			List<GearData> data2 = XmlParser.Read<GearData>("DataXML/Gear/FarmGearData");
			List<GearInfoData> data3 = XmlParser.Read<GearInfoData>("DataXML/Gear/ExploreGearInfoData");
			List<GearData> data4 = XmlParser.Read<GearData>("DataXML/Gear/ExploreGearData");
			
			MonoSingleton<DataInfo>.Instance.setFarmGearInfoDataList(data1);
			MonoSingleton<DataInfo>.Instance.setFarmGearDataList(data2);
			MonoSingleton<DataInfo>.Instance.setExploreGearInfoDataList(data3);
			MonoSingleton<DataInfo>.Instance.setExploreGearDataList(data4);
		}
	}

	/// <summary>
	/// Space ship, O2 defecator and H2O generator tables (3).
	/// </summary>
	public void InitFarmData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<SpaceShipData>(string.Format("{0}{1}", xmlUrl, "Farm/SpaceShipData.xml"), LoadSpaceShipData));
			StartCoroutine(XmlParser.ReadFromUrl<O2DefecatorData>(string.Format("{0}{1}", xmlUrl, "Farm/O2DefecatorData.xml"), LoadO2DefecatorData));
			StartCoroutine(XmlParser.ReadFromUrl<H2OGeneratorData>(string.Format("{0}{1}", xmlUrl, "Farm/H2OGeneratorData.xml"), LoadH2OGeneratorData));
		}else{
			List<SpaceShipData> data1 = XmlParser.Read<SpaceShipData>("DataXML/Farm/SpaceShipData");
			List<O2DefecatorData> data2 = XmlParser.Read<O2DefecatorData>("DataXML/Farm/O2DefecatorData");
			List<H2OGeneratorData> data3 = XmlParser.Read<H2OGeneratorData>("DataXML/Farm/H2OGeneratorData");
			
			MonoSingleton<DataInfo>.Instance.setSpaceShipDataList(data1);
			MonoSingleton<DataInfo>.Instance.setO2DefecatorDataList(data2);
			MonoSingleton<DataInfo>.Instance.setH2OGeneratorDataList(data3);
		}
	}

	/// <summary>
	/// Explorer, explorer skill, explore alien worker and explore space machine tables (5).
	/// </summary>
	public void InitExplorerData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<ExplorerData>(string.Format("{0}{1}", xmlUrl, "Explorer/ExplorerData.xml"), LoadExplorerData));
			StartCoroutine(XmlParser.ReadFromUrl<SkillInfoData>(string.Format("{0}{1}", xmlUrl, "Explorer/ExplorerSkillInfoData.xml"), LoadSkillInfoExplorerData));
			StartCoroutine(XmlParser.ReadFromUrl<SkillData>(string.Format("{0}{1}", xmlUrl, "Explorer/ExplorerSkillData.xml"), LoadSkillExplorerData));
			StartCoroutine(XmlParser.ReadFromUrl<ExplorerData>(string.Format("{0}{1}", xmlUrl, "Explorer/ExplorerAlienData.xml"), LoadExplorerAlienData));
			StartCoroutine(XmlParser.ReadFromUrl<ExplorerData>(string.Format("{0}{1}", xmlUrl, "Explorer/ExploreSpaceMachineData.xml"), LoadExploreSpaceMachineData));
		}else{
			List<ExplorerData> data1 = XmlParser.Read<ExplorerData>("DataXML/Explorer/ExplorerData");
			List<SkillInfoData> data2 = XmlParser.Read<SkillInfoData>("DataXML/Explorer/ExplorerSkillInfoData");
			List<SkillData> data3 = XmlParser.Read<SkillData>("DataXML/Explorer/ExplorerSkillData");
			List<ExplorerData> data4 = XmlParser.Read<ExplorerData>("DataXML/Explorer/ExplorerAlienData");
			List<ExplorerData> data5 = XmlParser.Read<ExplorerData>("DataXML/Explorer/ExploreSpaceMachineData");
			
			MonoSingleton<DataInfo>.Instance.setExplorerDataList(data1);
			MonoSingleton<DataInfo>.Instance.setExplorerSkillInfoDataList(data2);
			MonoSingleton<DataInfo>.Instance.setExplorerSkillDataList(data3);
			MonoSingleton<DataInfo>.Instance.setExplorerAlienDataList(data4);
			MonoSingleton<DataInfo>.Instance.setExploreSpaceMachineDataList(data5);
		}
	}

	/// <summary>
	/// Mineral radar, inducer and depository tables (3).
	/// </summary>
	public void InitExploreData() {
		if(DebugMode.IsDebugBuild()){
			StartCoroutine(XmlParser.ReadFromUrl<MineralRadarData>(string.Format("{0}{1}", xmlUrl, "Explore/MineralRadarData.xml"), LoadMineralRadarData));
			StartCoroutine(XmlParser.ReadFromUrl<MineralInduceData>(string.Format("{0}{1}", xmlUrl, "Explore/MineralInduceData.xml"), LoadMineralInduceData));
			StartCoroutine(XmlParser.ReadFromUrl<MineralDepositoryData>(string.Format("{0}{1}", xmlUrl, "Explore/MineralDepositoryData.xml"), LoadMineralDepositoryData));
		}else{
			List<MineralRadarData> data1 = XmlParser.Read<MineralRadarData>("DataXML/Explore/MineralRadarData");
			List<MineralInduceData> data2 = XmlParser.Read<MineralInduceData>("DataXML/Explore/MineralInduceData");
			List<MineralDepositoryData> data3 = XmlParser.Read<MineralDepositoryData>("DataXML/Explore/MineralDepositoryData");
			
			MonoSingleton<DataInfo>.Instance.setMineralRadarDataList(data1);
			MonoSingleton<DataInfo>.Instance.setMineralInduceDataList(data2);
			MonoSingleton<DataInfo>.Instance.setMineralDepositoryDataList(data3);
		}
	}

	/// <summary>
	/// First-run profile, written by Intro_Main.CheckFirstData before any table is loaded and
	/// before a character exists: the starting values of DefaultUserData(int, string) without the
	/// starting workers, the name and the character, so that the gold text parses and a save to the
	/// server made before character creation holds a whole profile. No name is stored, so
	/// DealyGameStart sends the player to character creation. LoadUserData reads these values once
	/// the tables are loaded, since it probes the keys by the tables' rows.
	/// </summary>
	public void DefaultUserData() {
		PlayerPrefsManager.setPrefsString("user_gold", "0");
		PlayerPrefsManager.setPrefsLong("user_cash", 0);
		PlayerPrefsManager.setPrefsInt("user_farmer_count", 3);
		PlayerPrefsManager.setPrefsInt("user_explorer_count", 3);

		PlayerPrefsManager.setPrefsInt("space_base_level", 1);
		PlayerPrefsManager.setPrefsInt("space_ship_level", 1);
		PlayerPrefsManager.setPrefsInt("h2o_generator_level", 1);
		PlayerPrefsManager.setPrefsInt("O2_defecator_level", 1);
		PlayerPrefsManager.setPrefsInt("mineral_radar_level", 1);
		PlayerPrefsManager.setPrefsInt("mineral_induce_level", 1);
		PlayerPrefsManager.setPrefsInt("mineral_depository_level", 1);
	}
}
