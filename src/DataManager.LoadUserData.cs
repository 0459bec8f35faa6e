/*
 * Rebuilds the player's saved state from PlayerPrefs into one UserData object and prepares copies
 * of it for the server save maps. LoadUserData reads scalar settings directly, then walks each
 * catalog list from DataInfo (crops, minerals, workers, gear, missions, quizzes, machines). For
 * each catalog item it builds a user entry only when that item's pref key exists, so saved data
 * without a matching catalog row is never loaded. Alongside most lists it builds a string-keyed
 * dictionary in a compact "a_b_c" text form. After passing mUd to DataInfo.setUserData, it copies
 * the scalars and those dictionaries into up to three BecomeParseServer maps, each only when that
 * map is non-null.
 */
using System;
using System.Collections.Generic;
using System.Text;

public partial class DataManager : MonoSingleton<DataManager> 
{
	/// <summary>
	/// Any exception partway through, such as a failed int.Parse or float.Parse or a duplicate
	/// dictionary key, stops the method before setUserData runs. That leaves mUd partly refilled
	/// and the server maps untouched. Each call builds every list and dictionary anew, so calling
	/// it again after PlayerPrefs change picks up the new values.
	/// </summary>
	public void LoadUserData()
	{
		// mUd is reused when it already exists, so its object identity survives reloads; a field
		// not assigned below keeps whatever value it had before.
		if ( mUd == null )
		{
			mUd = new UserData();
		}
		
		mUd.language	= PlayerPrefsManager.getPrefsInt("language");
		mUd.tutorial	= PlayerPrefsManager.getPrefsInt("tutorial");
		mUd.intro		= PlayerPrefsManager.getPrefsBoolean("intro_play");
		
		mUd.userID		= PlayerPrefsManager.getPrefsString("user_id");
		mUd.userName	= PlayerPrefsManager.getPrefsString("user_name");
		mUd.userCharacter = PlayerPrefsManager.getPrefsInt("user_character");
		// userGold is read as a string while userCash is read as a long, and the server map below
		// stores each in that same type.
		mUd.userGold	= PlayerPrefsManager.getPrefsString("user_gold");
		mUd.userCash	= PlayerPrefsManager.getPrefsLong("user_cash");
		
		mUd.userFarmerCount = PlayerPrefsManager.getPrefsInt("user_farmer_count");
		
		mUd.userExplorerCount = PlayerPrefsManager.getPrefsInt("user_explorer_count");
		
		// Crop counts from two catalogs go into one list, marked type 1 for getCropDataList rows
		// and type 2 for getRareCropDataList rows; a saved count with no catalog row is ignored.
		List<UserCropMineralData> cropDataList = new List<UserCropMineralData>();
		List<CropData> cropTable = MonoSingleton<DataInfo>.Instance.getCropDataList();
		IDictionary<string, int> dicCrops = new Dictionary<string, int>();
		
		foreach ( CropData cd in cropTable )
		{
			// Crop no 4 gives "user_crop_4_1", while the same number in the rare catalog gives
			// "user_crop_4_2", so the type suffix keeps the two apart both in PlayerPrefs and in
			// dicCrops.
			string key = string.Format("{0}_{1}_{2}", "user_crop", cd.no, 1);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserCropMineralData data = new UserCropMineralData();
				data.no = cd.no;
				data.count = PlayerPrefsManager.getPrefsInt(key);
				data.type = 1;
				cropDataList.Add(data);
				// dicCrops is keyed by the full pref key, not by the crop number; Dictionary.Add
				// throws ArgumentException if the same key is produced twice, e.g. a catalog
				// listing one no twice.
				dicCrops.Add(key, data.count);
			}
		}
		
		
		// Rare crops are appended to the same cropDataList and dicCrops, so the final list holds
		// all normal crops first, then rare ones, each in catalog order.
		List<RareCropMineralData> rareCropTable = MonoSingleton<DataInfo>.Instance.getRareCropDataList();
		foreach ( RareCropMineralData cd in rareCropTable )
		{
			string key = string.Format("{0}_{1}_{2}", "user_crop", cd.no, 2);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserCropMineralData data = new UserCropMineralData();
				data.no = cd.no;
				data.count = PlayerPrefsManager.getPrefsInt(key);
				data.type = 2;
				cropDataList.Add(data);
				dicCrops.Add(key, data.count);
			}
		}
		mUd.cropList = cropDataList;
		
		
		// Minerals follow the crop pattern under the "user_mineral" prefix. mineralTable is also
		// read later by the explorer, alien explorer and explore-machine loops, so it has to be
		// fetched before them.
		List<UserCropMineralData> mineralDataList = new List<UserCropMineralData>();
		List<MineralData> mineralTable = MonoSingleton<DataInfo>.Instance.getMineralDataList();
		IDictionary<string, int> dicMinerals = new Dictionary<string, int>();
		
		foreach ( MineralData md in mineralTable )
		{
			string key = string.Format("{0}_{1}_{2}", "user_mineral", md.no, 1);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserCropMineralData data = new UserCropMineralData();
				data.no = md.no;
				data.count = PlayerPrefsManager.getPrefsInt(key);
				data.type = 1;
				mineralDataList.Add(data);
				dicMinerals.Add(key, data.count);
			}
		}
		
		List<RareCropMineralData> rareMineralTable = MonoSingleton<DataInfo>.Instance.getRareMineralDataList();
		IDictionary<string, int> dicRMinerals = new Dictionary<string, int>();
	
		foreach ( RareCropMineralData md in rareMineralTable )
		{
			string key = string.Format("{0}_{1}_{2}", "user_mineral", md.no, 2);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserCropMineralData data = new UserCropMineralData();
				data.no = md.no;
				data.count = PlayerPrefsManager.getPrefsInt(key);
				data.type = 2;
				mineralDataList.Add(data);
				dicMinerals.Add(key, data.count);
			}
		}
		mUd.mineralList = mineralDataList;
		
		
		// Farmers from the farmer catalog get type 1; alien workers of kind 1 are appended later
		// with type 2, so farmerList and dicFarmers end up mixing both.
		List<UserFarmerData> farmerList = new List<UserFarmerData>();
		List<FarmerData> farmerTable = MonoSingleton<DataInfo>.Instance.getFarmerDataList();
		IDictionary<string, string> dicFarmers = new Dictionary<string, string>();
		foreach ( FarmerData fd in farmerTable )
		{
			// farmer
			string key = string.Format( "{0}_{1}_{2}", "user_farmer", 1, fd.no);
			// Farmer keys put the type before the number: farmer 7 is "user_farmer_1_7". The int
			// saved there is read as the position, and the level and enchant keys use the same
			// type_no order.
			if ( PlayerPrefsManager.CheckPrefsKey(key)  )
			{
				UserFarmerData data = new UserFarmerData();
				data.no = fd.no;
				data.type = 1;
				data.rating = fd.rating;
				string key1 = string.Format("{0}_{1}_{2}", "user_farmer_level", 1, fd.no);
				data.level = PlayerPrefsManager.getPrefsInt(key1);
				data.position = PlayerPrefsManager.getPrefsInt(key);
				// The farmer pass hands 1 to FindFarmerExplorerSkillCount, and slot j from 1 to
				// the returned count is owned when "user_farmer_skill_<no>_<j>" exists. With a
				// count of 3 and saved keys for slots 1 and 3, skillList is [1, 3]. That key has
				// no type digit.
				int skillCount = FindFarmerExplorerSkillCount(1, fd.no);
				
				List<int> skillList = new List<int>();
				for ( int j = 1; j <= skillCount; j++ )
				{
					string key2 = string.Format("{0}_{1}_{2}", "user_farmer_skill", fd.no, j);
					if ( PlayerPrefsManager.CheckPrefsKey(key2) )
					{
						skillList.Add(j);
					}
				}
				data.skillList = skillList;
				
				string key3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", 1, fd.no);
				data.enchant = PlayerPrefsManager.getPrefsInt(key3);
				
				farmerList.Add(data);
				
				// Joins the skill numbers with '_' and no trailing separator: [1, 3] becomes
				// "1_3", and an empty list gives "".
				StringBuilder sb = new StringBuilder();
				for ( int i = 0; i < data.skillList.Count; i++ )
				{
					if ( i == data.skillList.Count - 1 )
					{
						sb.AppendFormat("{0}", data.skillList[i]);
					}
					else
					{
						sb.AppendFormat("{0}_", data.skillList[i]);
					}
				}
				
				// The value layout is type_rating_level_position_enchant/skills. Type 1, rating 3,
				// level 5, position 2, enchant 0 and skills [1, 3] give "1_3_5_2_0/1_3". The '/'
				// separates the fixed fields from the variable-length skill part.
				string value = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", data.type, data.rating, data.level, data.position, data.enchant, sb.ToString());
				dicFarmers.Add(key, value);
			}
		}
		
		
		
		// dicCollects gathers mined-mineral counts for every explorer, alien explorers included.
		// It is keyed by the full pref key, which embeds worker number and type, so entries from
		// different workers get different keys.
		List<UserExplorerData> explorerList = new List<UserExplorerData>();
		List<ExplorerData> explorerTable = MonoSingleton<DataInfo>.Instance.getExplorerDataList();
		IDictionary<string, string> dicExplorers = new Dictionary<string, string>();
		IDictionary<string, int> dicCollects = new Dictionary<string, int>();
		
		foreach ( ExplorerData ed in explorerTable )
		{
			// Explorer keys match the farmer layout: explorer 2 is "user_explorer_1_2", and its
			// int value is read as the position.
			string key = string.Format( "{0}_{1}_{2}", "user_explorer", 1, ed.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserExplorerData data = new UserExplorerData();
				data.no = ed.no;
				data.type = 1;
				data.rating = ed.rating;
				string key1 = string.Format("{0}_{1}_{2}", "user_explorer_level", 1, ed.no);
				data.level = PlayerPrefsManager.getPrefsInt(key1);
				data.position = PlayerPrefsManager.getPrefsInt(key);

				List<UserExplorerMineralData> collectList = new List<UserExplorerMineralData>();
				// j is the collected mineral's kind, 1 or 2, but mineral numbers are taken only
				// from the normal mineral catalog (mineralTable).
				for ( int j = 1; j <= 2; j++ )
				{
					for ( int g = 0; g < mineralTable.Count; g++ )
					{
						// Explorer 2 holding mineral 5 of kind 1 reads
						// "user_explorer_mineral_2_1_5_1". Here the worker type comes after the
						// worker number, the reverse of the "user_explorer_1_2" order.
						string key3 = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", ed.no, 1, mineralTable[g].no, j);
						if ( PlayerPrefsManager.CheckPrefsKey(key3) )
						{
							UserExplorerMineralData cd = new UserExplorerMineralData();
							cd.no = mineralTable[g].no;
							cd.type = j;
							cd.count = PlayerPrefsManager.getPrefsInt( key3 );
							collectList.Add(cd);
							dicCollects.Add(key3, cd.count);
						}
						
					}
						
				}
				
				data.collectList = collectList;
				
				// Explorers pass 2 to FindFarmerExplorerSkillCount, and their slots are probed as
				// for farmers under "user_explorer_skill_<no>_<j>".
				int skillCount = FindFarmerExplorerSkillCount(2, ed.no);
				
				List<int> skillList = new List<int>();
				for ( int j = 1; j <= skillCount; j++ )
				{
					string key2 = string.Format("{0}_{1}_{2}", "user_explorer_skill", ed.no, j);
					if ( PlayerPrefsManager.CheckPrefsKey(key2) )
					{
						skillList.Add(j);
					}
				}
				data.skillList = skillList;
				
				string key4 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", 1, ed.no);
				data.enchant = PlayerPrefsManager.getPrefsInt(key4);
				explorerList.Add(data);
				
				StringBuilder sb = new StringBuilder();
				for ( int i = 0; i < data.skillList.Count; i++ )
				{
					if ( i == data.skillList.Count - 1 )
					{
						sb.AppendFormat("{0}", data.skillList[i]);
					}
					else
					{
						sb.AppendFormat("{0}_", data.skillList[i]);
					}
				}
				
				// Same type_rating_level_position_enchant/skills layout as farmers, written into
				// dicExplorers under the "user_explorer_1_<no>" key.
				string value = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", data.type, data.rating, data.level, data.position, data.enchant, sb.ToString());
				dicExplorers.Add(key, value);
			}
		}
		
		
		// Alien workers come from one catalog and are routed by workeType: 1 joins the farmer
		// lists, 2 joins the explorer lists, any other value is skipped. Their rating is fixed at
		// 0 and their skill list is always empty, so their stored value ends in "/".
		List<AlienWorkerData> alienWorkerTable = MonoSingleton<DataInfo>.Instance.getAlienWorkerDataList();
		
		foreach ( AlienWorkerData fd in alienWorkerTable )
		{
			if ( fd.workeType == 1 )
			{
				// Alien farmer 3 uses "user_farmer_2_3", so it never collides with normal farmer 3
				// at "user_farmer_1_3" in PlayerPrefs or in dicFarmers.
				string key = string.Format( "{0}_{1}_{2}", "user_farmer", 2, fd.no);
				if ( PlayerPrefsManager.CheckPrefsKey(key)  )
				{
					UserFarmerData data = new UserFarmerData();
					data.no = fd.no;
					data.type = 2;
					data.rating = 0;
					string key1 = string.Format("{0}_{1}_{2}", "user_farmer_level", 2, fd.no);
					data.level = PlayerPrefsManager.getPrefsInt(key1);
					data.position = PlayerPrefsManager.getPrefsInt(key);
					
					List<int> skillList =  new List<int>();
					data.skillList = skillList;
					
					string key3 = string.Format("{0}_{1}_{2}", "user_farmer_enchant", 2, fd.no);
					data.enchant = PlayerPrefsManager.getPrefsInt(key3);
					
					farmerList.Add(data);
					
					StringBuilder sb = new StringBuilder();
					for ( int i = 0; i < data.skillList.Count; i++ )
					{
						if ( i == data.skillList.Count - 1 )
						{
							sb.AppendFormat("{0}", data.skillList[i]);
						}
						else
						{
							sb.AppendFormat("{0}_", data.skillList[i]);
						}
					}
					
					string value = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", data.type, data.rating, data.level, data.position, data.enchant, sb.ToString());
					dicFarmers.Add(key, value);
				}
			}
			else if ( fd.workeType == 2 )
			{
				// Inside this branch workeType is 2, so alien explorer 3 reads
				// "user_explorer_2_3", and its level, enchant and mineral keys all carry 2 as the
				// type.
				string key = string.Format( "{0}_{1}_{2}", "user_explorer", fd.workeType, fd.no);
				if ( PlayerPrefsManager.CheckPrefsKey(key) )
				{
					UserExplorerData data = new UserExplorerData();
					data.no = fd.no;
					data.type = fd.workeType;
					data.rating = 0;
					string key1 = string.Format("{0}_{1}_{2}", "user_explorer_level", fd.workeType, fd.no);
					data.level = PlayerPrefsManager.getPrefsInt(key1);
					data.position = PlayerPrefsManager.getPrefsInt(key);

					List<UserExplorerMineralData> collectList = new List<UserExplorerMineralData>();
					for ( int j = 1; j <= 2; j++ )
					{
						for ( int g = 0; g < mineralTable.Count; g++ )
						{
							// With type 2 the collect key becomes
							// "user_explorer_mineral_<no>_2_<mineral>_<kind>", and these counts
							// share dicCollects with the normal explorers.
							string key3 = string.Format("{0}_{1}_{2}_{3}_{4}", "user_explorer_mineral", fd.no, fd.workeType, mineralTable[g].no, j);
							if ( PlayerPrefsManager.CheckPrefsKey(key3) )
							{
								UserExplorerMineralData cd = new UserExplorerMineralData();
								cd.no = mineralTable[g].no;
								cd.type = j;
								cd.count = PlayerPrefsManager.getPrefsInt( key3 );
								collectList.Add(cd);
								dicCollects.Add(key3, cd.count);
							}
						}
					}
					data.collectList = collectList;
					
					List<int> skillList = new List<int>();
					data.skillList = skillList;
					
					string key4 = string.Format("{0}_{1}_{2}", "user_explorer_enchant", fd.workeType, fd.no);
					data.enchant = PlayerPrefsManager.getPrefsInt(key4);
					explorerList.Add(data);
					
					StringBuilder sb = new StringBuilder();
					for ( int i = 0; i < data.skillList.Count; i++ )
					{
						if ( i == data.skillList.Count - 1 )
						{
							sb.AppendFormat("{0}", data.skillList[i]);
						}
						else
						{
							sb.AppendFormat("{0}_", data.skillList[i]);
						}
					}
					
					string value = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", data.type, data.rating, data.level, data.position, data.enchant, sb.ToString());
					dicExplorers.Add(key, value);
				}
			}
		}
		
		// Both worker lists are assigned only after the alien pass has appended to them, so mUd
		// sees catalog workers first and alien workers after.
		mUd.farmerList = farmerList;
		mUd.explorerList = explorerList;
		
		// Farm gear is keyed in PlayerPrefs as "user_farm_gear_<no>" but in dicFarmGears by the
		// bare number: gear 4 at level 2 becomes "4" -> 2.
		List<UserGearLevelData> gearList = new List<UserGearLevelData>();
		List<GearInfoData> infoList1 = MonoSingleton<DataInfo>.Instance.getFarmGearInfoDataList();
		IDictionary<string, int> dicFarmGears = new Dictionary<string, int>();
		foreach ( GearInfoData data in infoList1)
		{
			string key = string.Format("{0}_{1}", "user_farm_gear", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserGearLevelData laData = new UserGearLevelData();
				laData.no = data.no;
				laData.level = PlayerPrefsManager.getPrefsInt(key);
				gearList.Add(laData);
				dicFarmGears.Add(laData.no.ToString(), laData.level);
			}
		}
		mUd.farmGearList = gearList;
		
		
		List<UserGearLevelData> gearList2 = new List<UserGearLevelData>();
		List<GearInfoData> infoList2 = MonoSingleton<DataInfo>.Instance.getExploreGearInfoDataList();
		IDictionary<string, int> dicExplrGears = new Dictionary<string, int>();
		foreach ( GearInfoData data in infoList2)
		{
			// Explore gear uses the "user_explore_gear" prefix and the same bare-number dictionary
			// key as farm gear.
			string key = string.Format("{0}_{1}", "user_explore_gear", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserGearLevelData laData = new UserGearLevelData();
				laData.no = data.no;
				laData.level = PlayerPrefsManager.getPrefsInt(key);
				gearList2.Add(laData);
				IDictionary<string, int> item = new Dictionary<string, int>();
				item.Add("no", laData.no);
				item.Add("level", laData.level);
				dicExplrGears.Add(laData.no.ToString(), laData.level);
			}
		}
		mUd.exploreGearList = gearList2;
		
		// Facility levels are read one key each, with no presence check, and are stored as single
		// fields rather than a list.
		mUd.spaceBaseLv = PlayerPrefsManager.getPrefsInt("space_base_level");
		mUd.spaceShipLv = PlayerPrefsManager.getPrefsInt("space_ship_level");
		mUd.h2OGeneratorLv = PlayerPrefsManager.getPrefsInt("h2o_generator_level");
		mUd.o2DefecatorLv = PlayerPrefsManager.getPrefsInt("O2_defecator_level");
		mUd.mineralRadarLv = PlayerPrefsManager.getPrefsInt("mineral_radar_level");
		mUd.mineralInduceLv = PlayerPrefsManager.getPrefsInt("mineral_induce_level");
		mUd.mineralDepositoryLv = PlayerPrefsManager.getPrefsInt("mineral_depository_level");
		
		// Day missions keep progress as a string count plus an int clear flag, and dicDayMissions
		// stores them by bare mission number.
		List<UserDayMissionData> dayMissionList = new List<UserDayMissionData>();
		List<DayMissionData> dayDataList = MonoSingleton<DataInfo>.Instance.getDayMissionDataList();
		IDictionary<string, string> dicDayMissions = new Dictionary<string, string>();
		foreach ( DayMissionData data in dayDataList )
		{
			string key = string.Format("{0}_{1}", "day_mission", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserDayMissionData dmData = new UserDayMissionData();
				dmData.no = data.no;
				dmData.count = PlayerPrefsManager.getPrefsString(key);
				string key1 = string.Format("{0}_{1}", "day_mission_clear", data.no);
				dmData.clear = PlayerPrefsManager.getPrefsInt(key1);
				dayMissionList.Add(dmData);
				
				// A count of "3" with clear 1 is stored as "3_1".
				string value = string.Format("{0}_{1}", dmData.count, dmData.clear);
				dicDayMissions.Add(dmData.no.ToString(), value);
				
			}
		}
		mUd.dayMissionList = dayMissionList;
			
		
		// Normal missions add a step number, giving a value of "count_stepNo_clear", e.g. count
		// "10", step 2, clear 0 gives "10_2_0".
		List<UserMissionData> missionList = new List<UserMissionData>();
		List<MissionInfoData> missionDataList = MonoSingleton<DataInfo>.Instance.getMissionInfoDataList();
		IDictionary<string, string> dicMissions = new Dictionary<string, string>();
		foreach ( MissionInfoData data in missionDataList )
		{
			string key = string.Format("{0}_{1}", "mission", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserMissionData dmData = new UserMissionData();
				dmData.no = data.no;
				dmData.count = PlayerPrefsManager.getPrefsString(key);
				string key1 = string.Format("{0}_{1}", "mission_step", data.no);
				string key2 = string.Format("{0}_{1}", "mission_clear", data.no);
				dmData.stepNo = PlayerPrefsManager.getPrefsInt(key1);
				dmData.clear = PlayerPrefsManager.getPrefsInt(key2);
				missionList.Add(dmData);
				
				string value = string.Format("{0}_{1}_{2}", dmData.count, dmData.stepNo, dmData.clear);
				dicMissions.Add(dmData.no.ToString(), value);
				
			}
		}
		mUd.missionList = missionList;
		
		// Quiz progress keeps only the numbers of quizzes whose "quiz_clear_<no>" key exists; the
		// value saved under that key is not read.
		List<int> quizClearList = new List<int>();
		List<QuizData> quizDataList = MonoSingleton<DataInfo>.Instance.getQuizDataList();
		foreach ( QuizData data in quizDataList )
		{
			string key = string.Format("{0}_{1}", "quiz_clear", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				quizClearList.Add(data.no);
			}
		}
		
		mUd.quizClearList = quizClearList;
		
		// 과학연구소
		List<UserScienceLabData> scienceLabList = new List<UserScienceLabData>();
		IDictionary<string, int> dicScienceLabs = new Dictionary<string, int>();
		// Science lab skills are not driven by a catalog. The loops probe types 1 to 2 and numbers
		// 1 to 12, 24 keys in all, so a skill outside those ranges is never loaded. Key
		// "science_lab_skill_1_5" holding 3 yields skillType 1, skillNo 5, skillLv 3.
		for ( int i = 1; i <= 2; i++ )
		{
			for ( int g = 1; g <= 12; g++ )
			{
				string key = string.Format("{0}_{1}_{2}", "science_lab_skill", i, g);
				if ( PlayerPrefsManager.CheckPrefsKey(key) )
				{
					UserScienceLabData data = new UserScienceLabData();
					data.skillType = i;
					data.skillNo = g;
					data.skillLv = PlayerPrefsManager.getPrefsInt(key);
					
					scienceLabList.Add(data);
					dicScienceLabs.Add(key, data.skillLv);
				}
			}
		}
		mUd.scienceLabList = scienceLabList;
		
		// The time fields are kept as the strings saved; their format is not parsed here.
		mUd.ticketCount						= PlayerPrefsManager.getPrefsInt("user_ticket");
		mUd.spaceAdventureTime				= PlayerPrefsManager.getPrefsString("space_adventure_time");
		mUd.scoutFarmerRenewTime			= PlayerPrefsManager.getPrefsString("scout_farmer_renew_time");
		mUd.scoutExplorerRenewTime			= PlayerPrefsManager.getPrefsString("scout_explorer_renew_time");
		
		// Scout lists are saved as '_'-joined numbers: "3_7_12" gives [3, 7, 12]. An empty string
		// gives an empty list, and a non-numeric part makes int.Parse throw FormatException.
		string sfData = PlayerPrefsManager.getPrefsString("scout_farmer");
		List<int> scoutFarmerList = new List<int>();
		if ( !string.Empty.Equals(sfData) )
		{
			string[] split1 = sfData.Split('_');
			for ( int i = 0; i < split1.Length; i++ )
			{
				scoutFarmerList.Add(int.Parse(split1[i]));
			}
		}
		mUd.scoutFarmerList					= scoutFarmerList;
		
		string seData = PlayerPrefsManager.getPrefsString("scout_explorer");
		List<int> scoutExplorerList = new List<int>();
		if ( !string.Empty.Equals(seData) )
		{
			string[] split1 = seData.Split('_');
			for ( int i = 0; i < split1.Length; i++ )
			{
				scoutExplorerList.Add(int.Parse(split1[i]));
			}
		}
		mUd.scoutExplorerList				= scoutExplorerList;
		
		mUd.dailyMissionTime				= PlayerPrefsManager.getPrefsString("daily_mission_time");
		
		// Space machines come from one catalog split by workeType: 1 builds farm machines, 2
		// builds explore machines with collected minerals, and other values are skipped. The key
		// prefixes must match the writer character for character as written here.
		List<UserFarmSpaceMachineData> userFarmSpaceMachineList = new List<UserFarmSpaceMachineData>();
		List<UserExploreSpaceMachineData> userExploreSpaceMachineList = new List<UserExploreSpaceMachineData>();
		List<SpaceMachineData> spaceMachineDataList   = MonoSingleton<DataInfo>.Instance.getSpaceMachineDataList();
		IDictionary<string, string> dicFarmSpaceMachine = new Dictionary<string, string>();
		IDictionary<string, string> dicExploreSpaceMachine = new Dictionary<string, string>();
		IDictionary<string, int> dicExplorerMineral = new Dictionary<string, int>();
		foreach ( SpaceMachineData data in spaceMachineDataList )
		{
			if ( data.workeType == 1 )
			{
				string key = string.Format("{0}_{1}", "farm_space_macine", data.no);
				if ( PlayerPrefsManager.CheckPrefsKey(key) )
				{
					UserFarmSpaceMachineData machine = new UserFarmSpaceMachineData();
					machine.no = data.no;
					string key2 = string.Format("{0}_{1}", "farm_space_macine_level", data.no);
					machine.level = PlayerPrefsManager.getPrefsInt(key2);
					// The floor is the int saved under the same key used for the presence check.
					machine.floor = PlayerPrefsManager.getPrefsInt(key);
					
					string key3 = string.Format("{0}_{1}", "farm_space_macine_pos", data.no);
					// The position string holds "x_y_z" and is split once per axis; fewer than
					// three parts makes the indexing throw IndexOutOfRangeException. The pos key
					// itself is not checked for presence.
					string data3 = PlayerPrefsManager.getPrefsString(key3);
					
					machine.posX = float.Parse(data3.Split('_')[0]);
					machine.posY = float.Parse(data3.Split('_')[1]);
					machine.posZ = float.Parse(data3.Split('_')[2]);
					
					userFarmSpaceMachineList.Add(machine);
					// Value layout is level_floor_x_y_z: level 2, floor 1 and position (3, 0, -2)
					// give "2_1_3_0_-2".
					string value = string.Format("{0}_{1}_{2}_{3}_{4}", machine.level, machine.floor, machine.posX, machine.posY, machine.posZ);
					dicFarmSpaceMachine.Add(key, value);
				}
			}
			else if ( data.workeType == 2 )
			{
				string key = string.Format("{0}_{1}", "explore_space_macine", data.no);
				if ( PlayerPrefsManager.CheckPrefsKey(key) )
				{
					UserExploreSpaceMachineData machine = new UserExploreSpaceMachineData();
					machine.no = data.no;
					string key2 = string.Format("{0}_{1}", "explore_space_macine_level", data.no);
					machine.level = PlayerPrefsManager.getPrefsInt(key2);
					machine.floor = PlayerPrefsManager.getPrefsInt(key);
					
					string key3 = string.Format("{0}_{1}", "explore_space_macine_pos", data.no);
					string data3 = PlayerPrefsManager.getPrefsString(key3);
					
					machine.posX = float.Parse(data3.Split('_')[0]);
					machine.posY = float.Parse(data3.Split('_')[1]);
					machine.posZ = float.Parse(data3.Split('_')[2]);
					
					// Explore machines record collected minerals like explorers but without a
					// worker type segment. Machine 4 holding mineral 5 of kind 2 reads
					// "user_explore_machine_mineral_4_5_2", and counts go to dicExplorerMineral.
					List<UserExplorerMineralData> collectList = new List<UserExplorerMineralData>();
					for ( int j = 1; j <= 2; j++ )
					{
						for ( int g = 0; g < mineralTable.Count; g++ )
						{
							string key3_1 = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", data.no, mineralTable[g].no, j);
							if ( PlayerPrefsManager.CheckPrefsKey(key3_1) )
							{
								UserExplorerMineralData cd = new UserExplorerMineralData();
								cd.no = mineralTable[g].no;
								cd.type = j;
								cd.count = PlayerPrefsManager.getPrefsInt( key3_1 );
								collectList.Add(cd);
								dicExplorerMineral.Add(key3_1, cd.count);
							}
						}
					}
					machine.collectList = collectList;
					
					userExploreSpaceMachineList.Add(machine);
					string value = string.Format("{0}_{1}_{2}_{3}_{4}", machine.level, machine.floor, machine.posX, machine.posY, machine.posZ);
					dicExploreSpaceMachine.Add(key, value);
				}
			}
		}
		mUd.farmSpaceMachineList			= userFarmSpaceMachineList;
		mUd.exploreSpaceMachineList			= userExploreSpaceMachineList;
	
		// 에일리언 흔적
		List<UserAlienTraceData> alienTraceList = new List<UserAlienTraceData>();
		
		List<int> alienTraceRewardList = new List<int>();
		
		IDictionary<string, string> dicAlienTraces = new Dictionary<string, string>();
		// Alien traces form three groups of ten slots. A slot is opened when
		// "alien_trace_<group>_<slot>" exists, and opened slots go to traceList while the rest go
		// to unOpendList.
		for ( int i = 1; i <= 3; i++ )
		{
			UserAlienTraceData data = new UserAlienTraceData();
			
			data.no = i;
			List<int> unOpendList = new List<int>();
			List<int> opendList = new List<int>();
			for ( int j = 1; j <= 10; j++ )
			{
				string key = string.Format("{0}_{1}_{2}", "alien_trace", i, j);
				if ( PlayerPrefsManager.CheckPrefsKey(key) )
				{
					opendList.Add(j);
				}
				else
				{
					unOpendList.Add(j);
				}
				
				data.traceList = opendList;
			}
			
			alienTraceList.Add(data);
			// Group 2 with slots 1 and 4 opened is stored as dicAlienTraces["2"] = "1_4"; a group
			// with none opened still gets an entry, with "".
			StringBuilder sb = new StringBuilder();
			for ( int j = 0; j < data.traceList.Count; j++ )
			{
				if ( j == data.traceList.Count - 1 )
				{
					sb.AppendFormat("{0}", data.traceList[j]);
				}
				else
				{
					sb.AppendFormat("{0}_", data.traceList[j]);
				}
			}
			dicAlienTraces.Add(i.ToString(), sb.ToString());
			
			// ALIEN_TRACE_VALUE holds the traces still unopened as of this load, so a reload after the
			// saved traces changed (a server restore) searches only the ones left.
			ALIEN_TRACE_VALUE[i] = unOpendList;
			
			// A group counts as rewarded when "alien_trace_reward_<group>" exists; its saved value
			// is not read.
			string key1 = string.Format("{0}_{1}", "alien_trace_reward", i);
			if ( PlayerPrefsManager.CheckPrefsKey(key1) )
			{
				alienTraceRewardList.Add(i);
			}
		}
		
		mUd.alienTraceList = alienTraceList;
		mUd.alienTraceRewardList = alienTraceRewardList;
		
		// 버프 아이템
		mUd.buffGameSpeed = PlayerPrefsManager.getPrefsInt("buff_game_speed");
		mUd.buffDoubleCrop = PlayerPrefsManager.getPrefsInt("buff_double_crop");
		mUd.buffDoubleMineral = PlayerPrefsManager.getPrefsInt("buff_double_mineral");
		
		// Only buff slots 1, 2 and 5 have their open times loaded, each from
		// "buff_open_time_<slot>".
		mUd.buff1OpenTime = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", "buff_open_time", 1));
		mUd.buff2OpenTime = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", "buff_open_time", 2));
		mUd.buff5OpenTime = PlayerPrefsManager.getPrefsInt(string.Format("{0}_{1}", "buff_open_time", 5));
		
		List<string> packageList = new List<string>();
		// Each BILLING_PACKAGE entry is itself the pref key. A package counts as owned when its
		// boolean pref is true, and the list keeps BILLING_PACKAGE order.
		for ( int i = 0; i < Strings.BILLING_PACKAGE.Length; i++ )
		{
			string key = Strings.BILLING_PACKAGE[i];
			bool check = PlayerPrefsManager.getPrefsBoolean(key);
			if ( check )
			{
				packageList.Add(key);
			}
		}
		
		mUd.premiumPackageList = packageList;
		
		mUd.billing = PlayerPrefsManager.getPrefsFloat("billing_cost");
		mUd.billingReward = PlayerPrefsManager.getPrefsInt("billing_reward");
		
		List<UserSideStoryData> sideStoryList = new List<UserSideStoryData>();
		IDictionary<string, string> dicSideStories = new Dictionary<string, string>();
		// Side stories are probed for numbers 1 to 15. For each one present, reward slot 1 fills
		// facebookReward and slot 2 fills twitterReward, so "side_story_3" with rewards 1 and 0 is
		// stored as "1_0".
		for ( int i = 1; i <= 15; i++ )
		{
			string key = string.Format("{0}_{1}", "side_story", i);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				UserSideStoryData data = new UserSideStoryData();
				data.no = i;
				
				string key1 = string.Format("{0}_{1}_{2}", "side_story_reward", i, 1);
				data.facebookReward = PlayerPrefsManager.getPrefsInt(key1);
				
				string key2 = string.Format("{0}_{1}_{2}", "side_story_reward", i, 2);
				data.twitterReward = PlayerPrefsManager.getPrefsInt(key2);
				
				sideStoryList.Add(data);
				
				string value = string.Format("{0}_{1}", data.facebookReward, data.twitterReward);
				dicSideStories.Add(key, value);
			}
		}
		
		mUd.sideStoryDataList = sideStoryList;
		
		mUd.farmerSlotBuy = PlayerPrefsManager.getPrefsInt("farmer_slot_buy");
		mUd.explorerSlotBuy = PlayerPrefsManager.getPrefsInt("explorer_slot_buy");
		mUd.reservation = PlayerPrefsManager.getPrefsBoolean("reservation");
		
		// 해금된 농부캐릭터 리스트
		List<int> open1CharacterList = new List<int>();
		// Unlock checks reuse the farmer and explorer catalogs (farmerTable, explorerTable), so alien
		// workers can never appear in these lists.
		foreach ( FarmerData data in farmerTable )
		{
			// A farmer character is listed as unlocked when "farmer_character_out_<no>" exists,
			// and the list follows catalog order.
			string key = string.Format("{0}_{1}", "farmer_character_out", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				open1CharacterList.Add(data.no);
			}
		}
		mUd.farmerCharacterOutList			= open1CharacterList;
		
		// 해금된 탐사원 리스트
		List<int> open2CharacterList = new List<int>();
		// Explorer unlocks follow the same rule under "explorer_character_out_<no>".
		foreach ( ExplorerData data in explorerTable )
		{
			string key = string.Format("{0}_{1}", "explorer_character_out", data.no);
			if ( PlayerPrefsManager.CheckPrefsKey(key) )
			{
				open2CharacterList.Add(data.no);
			}
		}
		mUd.explorerCharacterOutList		= open2CharacterList;
		
		mUd.alienPackageID					= PlayerPrefsManager.getPrefsString("alien_package_id");
		mUd.machinePackageID				= PlayerPrefsManager.getPrefsString("machine_package_id");
		
		// 뉴 갯수 불러들이기
		// 미션
		// 일일미션
		int missionNews = 0;
		// Counts missions whose clear flag is exactly 1 across both mission lists; any other flag
		// value is not counted. Two day missions and one normal mission at 1 give 3.
		for ( int i = 0; i < mUd.dayMissionList.Count; i++ )
		{
			if ( 1 == mUd.dayMissionList[i].clear )
			{
				missionNews++;
			}
		}
		
		// 노멀미션
		for ( int i = 0; i < mUd.missionList.Count; i++ )
		{
			if ( 1 == mUd.missionList[i].clear )
			{
				missionNews++;
			}
		}
		
		// The count is written back to PlayerPrefs as "mission_news", so loading also changes
		// saved state.
		PlayerPrefsManager.setPrefsInt("mission_news", missionNews);
		
		// setUserData receives mUd only after every list is built; the server maps are filled
		// afterwards from the same data.
		MonoSingleton<DataInfo>.Instance.setUserData(mUd);
		
		// 파스 서버 저장 데이터 설정
		if ( Singleton<BecomeParseServer>.Instance.mSaveUserData != null )
		{
			// Indexer assignment replaces any existing entry, so repeated loads overwrite instead
			// of throwing. Scalars keep their loaded types: userGold a string, userCash a long,
			// billing a float.
			Singleton<BecomeParseServer>.Instance.mSaveUserData["language"] = mUd.language;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["tutorial"] = mUd.tutorial;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["intro"] = mUd.intro;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userID"] = mUd.userID;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userName"] = mUd.userName;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userCharacter"] = mUd.userCharacter;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userGold"] = mUd.userGold;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userCash"] = mUd.userCash;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userFarmerCount"] = mUd.userFarmerCount;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["userExplorerCount"] = mUd.userExplorerCount;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceBaseLv"] = mUd.spaceBaseLv;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceShipLv"] = mUd.spaceShipLv;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["h2OGeneratorLv"] = mUd.h2OGeneratorLv;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["o2DefecatorLv"] = mUd.o2DefecatorLv;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralRadarLv"] = mUd.mineralRadarLv;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralInduceLv"] = mUd.mineralInduceLv;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralDepositoryLv"] = mUd.mineralDepositoryLv;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["ticketCount"] = mUd.ticketCount;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceAdventureTime"] = mUd.spaceAdventureTime;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["scoutFarmerRenewTime"] = mUd.scoutFarmerRenewTime;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["scoutExplorerRenewTime"] = mUd.scoutExplorerRenewTime;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["dailyMissionTime"] = mUd.dailyMissionTime;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buffGameSpeed"] = mUd.buffGameSpeed;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buffDoubleCrop"] = mUd.buffDoubleCrop;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buffDoubleMineral"] = mUd.buffDoubleMineral;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buff1OpenTime"] = mUd.buff1OpenTime;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buff2OpenTime"] = mUd.buff2OpenTime;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buff5OpenTime"] = mUd.buff5OpenTime;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserData["billing"] = mUd.billing;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["billingReward"] = mUd.billingReward;
			
			// 예약자 보상들
			Singleton<BecomeParseServer>.Instance.mSaveUserData["farmerSlotBuy"] = mUd.farmerSlotBuy;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["explorerSlotBuy"] = mUd.explorerSlotBuy;
			Singleton<BecomeParseServer>.Instance.mSaveUserData["reservation"] = mUd.reservation;
			
			// couponUserID is read straight from UnityEngine.PlayerPrefs under "BecomeUserID", not
			// through PlayerPrefsManager.
			Singleton<BecomeParseServer>.Instance.mSaveUserData["couponUserID"] = UnityEngine.PlayerPrefs.GetString("BecomeUserID");
		}
		
		if ( Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null )
		{
			// List map 1 receives the smaller collections. Entries such as quizClearList are the
			// same List objects assigned to mUd, so later changes to those lists show up here too.
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["userID"] = mUd.userID;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"] = dicFarmGears;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"] = dicExplrGears;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dicDayMissions;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = dicMissions;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["quizClearList"] = mUd.quizClearList;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"] = dicScienceLabs;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scoutFarmerList"] = mUd.scoutFarmerList;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scoutExplorerList"] = mUd.scoutExplorerList;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["alienTraceList"] = dicAlienTraces;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["alienTraceRewardList"] = mUd.alienTraceRewardList;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["premiumPackageList"] = mUd.premiumPackageList;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["sideStoryDataList"] = dicSideStories;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["alienPackageID"] = mUd.alienPackageID;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["machinePackageID"] = mUd.machinePackageID;
		}
		
		if ( Singleton<BecomeParseServer>.Instance.mSaveUserListData2 != null )
		{
			// List map 2 receives inventory, workers, collected minerals and machines, mostly as
			// the dictionaries built above. userID is written into all three maps.
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["userID"] = mUd.userID;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"] = dicCrops;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"] = dicMinerals;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = dicFarmers;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = dicExplorers;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCollectList"] = dicCollects;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = dicFarmSpaceMachine;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = dicExploreSpaceMachine;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = dicExplorerMineral;
			
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerCharacterOutList"] = mUd.farmerCharacterOutList;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerCharacterOutList"] = mUd.explorerCharacterOutList;
		}
	}										
}
