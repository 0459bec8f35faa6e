/*
 * Records changes to the player's progress. Each setter loads the cached user data mUd from
 * DataInfo if it is still null, then changes one value on it. When the matching BecomeParseServer
 * save dictionary exists, it copies the new value there, and it writes the value to
 * PlayerPrefsManager under a key built from parts joined by underscores. For FACEBOOK, GOOGLE_GAME
 * and APPLE logins, many setters then send the whole affected dictionary to SaveData; the
 * explorer-position, billing, buff and day-mission setters never do. SetUserCropMineralData is the
 * busiest path: it caps gains at base capacity, feeds the mission counters, refreshes the UI and
 * sends its server save only every so many calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using ScottGarland;

public partial class DataManager : MonoSingleton<DataManager>
{
	/// <summary>
	/// Moves an explorer to a new slot. The in-memory record changes first, so the explorerList
	/// string built below already holds the new position. Only pos goes to PlayerPrefs, under the
	/// same user_explorer_{type}_{explorerNo} key that names the server entry. No SaveData call is
	/// made here.
	/// </summary>
	public void SetUserExplorerPosData(int explorerNo, int type, int pos)
	{
		UserExplorerData ued = FindUserExplorerData(explorerNo, type);

		ued.position = pos;

		string key = string.Format("{0}_{1}_{2}", "user_explorer", type, explorerNo);

		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
		{
			// The explorerList entry is rebuilt in full from the record, not patched, so every
			// other field of the explorer is written again with its current value.
			IDictionary<string, string> dic = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];
		
			StringBuilder expSkillStr = new StringBuilder();
			
			// Skills are joined with underscores and no trailing separator: [3, 7, 9] gives
			// "3_7_9", and an empty list gives an empty string.
			for (int i = 0; i < ued.skillList.Count; i++)
			{
				if (i == ued.skillList.Count - 1)
				{
					expSkillStr.AppendFormat("{0}", ued.skillList[i]);
				}
				else
				{
					expSkillStr.AppendFormat("{0}_", ued.skillList[i]);
				}
			}

			// The layout is type_rating_level_position_enchant/skills. For example, type 1, rating
			// 2, level 5, position 4 and enchant 0 with the skills above give "1_2_5_4_0/3_7_9".
			string saveData = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ued.type, ued.rating, ued.level, ued.position, ued.enchant, expSkillStr.ToString());
			
			dic[key] = saveData;

			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = dic;
		}

		PlayerPrefsManager.setPrefsInt(key, pos);
	}
	
	/// <summary>
	/// Raises the space base level by exactly one per call. The server dictionary, the
	/// space_base_level pref and, for social logins, the server save all get the new level.
	/// </summary>
	public void SetSpaceBaseLevelUp()
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		mUd.spaceBaseLv += 1;

		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceBaseLv"] = mUd.spaceBaseLv;
		}

		PlayerPrefsManager.setPrefsInt("space_base_level", mUd.spaceBaseLv);

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	/// <summary>
	/// Follows the same flow as SetSpaceBaseLevelUp, using spaceShipLv and the space_ship_level
	/// pref.
	/// </summary>
	public void SetSpaceShipLevelUp()
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		mUd.spaceShipLv += 1;

		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceShipLv"] = mUd.spaceShipLv;
		}

		PlayerPrefsManager.setPrefsInt("space_ship_level", mUd.spaceShipLv);

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	// o2 생성기 / 물 정화기 레벨업
	public void SetUserFarmMachineData(int saveType)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// saveType 1 raises o2DefecatorLv and 2 raises h2OGeneratorLv. Any other value changes no
		// level, but the SaveData call at the end still runs for social logins.
		if (saveType == 1)
		{
			mUd.o2DefecatorLv += 1;

			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["o2DefecatorLv"] = mUd.o2DefecatorLv;
			}
		}
		else if (saveType == 2)
		{
			mUd.h2OGeneratorLv += 1;

			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["h2OGeneratorLv"] = mUd.h2OGeneratorLv;
			}
		}

		if (saveType == 1)
		{
			PlayerPrefsManager.setPrefsInt("O2_defecator_level", mUd.o2DefecatorLv);
		}
		else if (saveType == 2)
		{
			PlayerPrefsManager.setPrefsInt("h2o_generator_level", mUd.h2OGeneratorLv);
		}

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	// 행성 레이더 / 광물 유도기 / 광물 저장소 레벨업
	public void SetUserMineralMachineData(int saveType)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// saveType 1 is mineralRadarLv, 2 is mineralInduceLv and 3 is mineralDepositoryLv. The
		// pref writes further down use the same mapping, so both chains must change together if a
		// type is added.
		if (saveType == 1)
		{
			mUd.mineralRadarLv += 1;

			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralRadarLv"] = mUd.mineralRadarLv;
			}
		}
		else if (saveType == 2)
		{
			mUd.mineralInduceLv += 1;

			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralInduceLv"] = mUd.mineralInduceLv;
			}
		}
		else if (saveType == 3)
		{
			mUd.mineralDepositoryLv += 1;

			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["mineralDepositoryLv"] = mUd.mineralDepositoryLv;
			}
		}

		if (saveType == 1)
		{
			PlayerPrefsManager.setPrefsInt("mineral_radar_level", mUd.mineralRadarLv);
		}
		else if (saveType == 2)
		{
			PlayerPrefsManager.setPrefsInt("mineral_induce_level", mUd.mineralInduceLv);
		}
		else if (saveType == 3)
		{
			PlayerPrefsManager.setPrefsInt("mineral_depository_level", mUd.mineralDepositoryLv);
		}
		
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	// 작물/광물 아이템 수량 변경
	public void SetUserCropMineralData(int dataType, int itemNo, int itemType, int count, bool shortageFlag = false, bool refreshFlag = false, bool tutorialFlag = false)
	{
		// dataType 1 selects crops and 2 selects minerals. count is a signed change: positive adds
		// items, negative removes them.
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		UserCropMineralData ucd = FindUserCropMineralData(dataType, itemNo, itemType);

		// Caps gains at the space base loadage, but only during the in-game event, outside fever
		// time, when the caller did not pass shortageFlag and while mLoadageFlag is true. This
		// method never sets mLoadageFlag back to true once it is false, so the cap is skipped
		// until it is true again.
		if (InGame_Event.isInGameEvent && !shortageFlag && mLoadageFlag && MonoSingleton<InGame_Event>.Instance.mFeverTime == 0)
		{
			int cropTotalCount = FindUserCropMineralTotalCount(1);
			int mineralTotalCount = FindUserCropMineralTotalCount(2);

			SpaceBaseData sbd = FindSpaceBaseData(mUd.spaceBaseLv);

			int totalCount = cropTotalCount + mineralTotalCount;

			// Example: loadage 100, 60 crops and 35 minerals held, count 10. Then 95 + 10 >= 100,
			// so count becomes 5 and mLoadageFlag is cleared. If the held total were already 105,
			// count would become -5.
			if (totalCount + count >= sbd.loadage)
			{
				mLoadageFlag = false;

				count = sbd.loadage - totalCount;
			}
			else
			{
				mLoadageFlag = true;
			}
		}

		int dataCount = 0;
		
		if (ucd != null)
		{
			// New amounts are floored at zero: held 3 with count -5 stores 0, not -2.
			dataCount = ucd.count + count;
			
			if (dataCount < 0)
			{
				dataCount = 0;
			}
			
			ucd.count = dataCount;
			
			if (dataType == 1)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					string key = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
					
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"];
					
					dic[key] = ucd.count;
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"] = dic;
				}
			}
			else if (dataType == 2)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					string key = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
					
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"];
					
					dic[key] = ucd.count;
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"] = dic;
				}
			}
		}
		else
		{
			// A new entry starts from the change alone, floored at zero, so a negative count on an
			// item the player lacks creates a record with count 0.
			dataCount += count;
			
			if (dataCount < 0)
			{
				dataCount = 0;
			}
			
			UserCropMineralData tempUcd = new UserCropMineralData();
			tempUcd.no = itemNo;
			tempUcd.count = dataCount;
			tempUcd.type = itemType;
			
			if (dataType == 1)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					string key = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
					
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"];
					
					// Dictionary.Add throws if the key is already present, so this branch relies
					// on the server list having no entry where the in-memory list had none.
					dic.Add(key, dataCount);

					Singleton<BecomeParseServer>.Instance.mSaveUserListData2["cropList"] = dic;
				}
				
				mUd.cropList.Add(tempUcd);
				// The list is sorted again by item number after each insert, so a new item never
				// stays at the end.
				mUd.cropList = mUd.cropList.OrderBy(f=>f.no).ToList();
			}
			else if (dataType == 2)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					string key = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
					
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"];

					dic.Add(key, dataCount);

					Singleton<BecomeParseServer>.Instance.mSaveUserListData2["mineralList"] = dic;
				}

				mUd.mineralList.Add(tempUcd);
				mUd.mineralList = mUd.mineralList.OrderBy(f=>f.no).ToList();
			}
		}

		// The UI refresh runs only during the in-game event and when the caller did not pass
		// refreshFlag. The space base list item is refreshed only while its store object is open.
		if (InGame_Event.isInGameEvent && !refreshFlag)
		{
			if (MonoSingleton<MenuBar>.Instance.CheckStoreObject("spacebase"))
			{
				StartCoroutine(MonoSingleton<SpaceBase_Event>.Instance.RefreshListItem(dataType, itemNo, itemType));
			}
			
			MonoSingleton<MenuBar>.Instance.ViewSpaseBaseData();
		}
		
		// This uses count after any capacity cap. Crops feed day mission 2 and minerals feed day
		// mission 3 (dataType + 1), and dataType is also passed as the mission number to
		// SetMissionCountData.
		if (count > 0)
		{
			SetDayMissionCountData(dataType + 1, count);

			SetMissionCountData(dataType, count);
			
		}
		else if (count < 0 && itemType == 2)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("use_rare_item");
		}

		// New-icon checks run for minerals only and are skipped during the tutorial. The level-up
		// icon is checked only during the in-game event.
		if (dataType == 2 && !tutorialFlag)
		{
			// 메뉴바 new 아이콘 처리
			CheckMenuBarNewBtn();

			//레벨업 데이터 new
			if (InGame_Event.isInGameEvent)
			{
				CheckLevelUpNewIcon();
			}
		}

		// dataCount already holds the floored total for both existing and new records, so the pref
		// always matches the in-memory count.
		if (dataType == 1)
		{
			string key = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);

			PlayerPrefsManager.setPrefsInt(key, dataCount);
		}
		else if (dataType == 2)
		{
			string key = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);

			PlayerPrefsManager.setPrefsInt(key, dataCount);
		}

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			// Sends the server save only every farmerList.Count * 10 calls. With 3 farmers that is
			// every 30th change; with no farmers the limit is 0, so every change is saved. What is
			// sent is the whole mSaveUserListData2, which also holds explorerList.
			mCropMineralDataCount ++;

			if (mCropMineralDataCount >= mUd.farmerList.Count * 10)
			{
				mCropMineralDataCount = 0;

				Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
			}
		}
	}

	/// <summary>
	/// Changes only the PlayerPrefs copy: it reads the stored value, adds count and writes it back.
	/// The in-memory lists, the server dictionaries, the zero floor, the capacity cap and the
	/// mission counters are all left out. Example: a stored 12 with count 5 becomes 17.
	/// </summary>
	public void BillingSetUserCropMineralData(int dataType, int itemNo, int itemType, int count)
	{
		int dataCount = 0;
		if (dataType == 1)
		{
			string key = string.Format("{0}_{1}_{2}", "user_crop", itemNo, itemType);
			
			dataCount = PlayerPrefsManager.getPrefsInt(key) + count;
			
			PlayerPrefsManager.setPrefsInt(key, dataCount);
		}
		else if (dataType == 2)
		{
			string key = string.Format("{0}_{1}_{2}", "user_mineral", itemNo, itemType);
			
			dataCount = PlayerPrefsManager.getPrefsInt(key) + count;
			
			PlayerPrefsManager.setPrefsInt(key, dataCount);
		}
	}

	// 농업/탐험 장비 레벨업
	public void SetUserGearLevelUp(int dataType, int gearNo)
	{
		// dataType 1 selects farm gear and 2 selects explore gear. A gear already owned goes up
		// one level; farmGearList and exploreGearList in mSaveUserListData1 are keyed by the gear
		// number as a string.
		UserGearLevelData gd = FindUserGearData(dataType, gearNo);
		
		if (gd != null)
		{
			gd.level += 1;
			
			if (dataType == 1)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"];
					
					dic[gearNo.ToString()] = gd.level;
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"] = dic;
				}
			}
			else if (dataType == 2)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"];
					
					dic[gearNo.ToString()] = gd.level;
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"] = dic;
				}
			}
		}
		else
		{
			if (mUd == null)
			{
				mUd = MonoSingleton<DataInfo>.Instance.getUserData();
			}
			
			// A gear not yet owned starts at level 1 and is added to the matching list, which is
			// then sorted by gear number again.
			gd = new UserGearLevelData();
			gd.no = gearNo;
			gd.level = 1;
			
			if (dataType == 1)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"];
					
					dic.Add(gearNo.ToString(), gd.level);
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData1["farmGearList"] = dic;
				}
				
				mUd.farmGearList.Add(gd);
				mUd.farmGearList = mUd.farmGearList.OrderBy(f=>f.no).ToList();
			}
			else if (dataType == 2)
			{
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					IDictionary<string, int> dic = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"];
					
					dic.Add(gearNo.ToString(), gd.level);
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData1["exploreGearList"] = dic;
				}
				
				mUd.exploreGearList.Add(gd);
				mUd.exploreGearList = mUd.exploreGearList.OrderBy(f=>f.no).ToList();
			}
		}

		// The pref key is user_farm_gear_{no} or user_explore_gear_{no}, so gear 4 of type 2 is
		// stored as user_explore_gear_4.
		string key = string.Empty;

		if (dataType == 1)
		{
			key = string.Format("{0}_{1}", "user_farm_gear", gearNo);
		}
		else if (dataType == 2)
		{
			key = string.Format("{0}_{1}", "user_explore_gear", gearNo);
		}

		PlayerPrefsManager.setPrefsInt(key, gd.level);

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
		}
	}
	
	// 우주 모험 시간 변경
	public void SetSpaceAdventureTime(string saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// The time is kept as the caller's string, with no parsing, both in memory and under the
		// space_adventure_time pref.
		mUd.spaceAdventureTime = saveTime;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["spaceAdventureTime"] = mUd.spaceAdventureTime;
		}
		
		PlayerPrefsManager.setPrefsString("space_adventure_time", saveTime);

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	//우주 인부 스카웃 시간
	public void SetScoutFarmerRenewTime(string saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Stores the string the same way as SetSpaceAdventureTime, under scout_farmer_renew_time.
		mUd.scoutFarmerRenewTime = saveTime;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["scoutFarmerRenewTime"] = mUd.scoutFarmerRenewTime;
		}
		
		PlayerPrefsManager.setPrefsString("scout_farmer_renew_time", saveTime);

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	// 게임 스피드 버프 시간 변경
	public void SetGameSpeedBuffData(int buffType, int saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Only buff types 1 and 2 have an open time here. For any other type, only the accumulated
		// speed time changes and no buff_open_time pref is written.
		switch (buffType)
		{
		case 1:
			mUd.buff1OpenTime = saveTime;
			break;
		case 2:
			mUd.buff2OpenTime = saveTime;
			break;
		}

		// The time adds to what remains rather than replacing it: 600 left plus a saveTime of 300
		// gives 900. The open times go only to PlayerPrefs, not to the server dictionary, and no
		// SaveData is made.
		mUd.buffGameSpeed += saveTime;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buffGameSpeed"] = mUd.buffGameSpeed;
		}
		
		PlayerPrefsManager.setPrefsInt("buff_game_speed", mUd.buffGameSpeed);

		string key = string.Format("{0}_{1}", "buff_open_time", buffType);

		switch (buffType)
		{
		case 1:
			PlayerPrefsManager.setPrefsInt(key, mUd.buff1OpenTime);
			break;
		case 2:
			PlayerPrefsManager.setPrefsInt(key, mUd.buff2OpenTime);
			break;
		}
	}

	// 게임 스피드 버프 시간 변경_유료버프해지
	public void SetGameSpeedBuffTime(int saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Unlike SetGameSpeedBuffData, this replaces the remaining speed time outright and leaves
		// the open times unchanged.
		mUd.buffGameSpeed = saveTime;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["buffGameSpeed"] = mUd.buffGameSpeed;
		}
		
		PlayerPrefsManager.setPrefsInt("buff_game_speed", mUd.buffGameSpeed);
	}
	
	// 버프 버튼 변경
	public void SetBuffBtnOpenTime(int buffType, int saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Types 1, 2 and 5 each have their own open-time field, server key and
		// buff_open_time_{type} pref. Other types change nothing but still build a key.
		switch (buffType)
		{
		case 1:
			
			mUd.buff1OpenTime = saveTime;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["buff1OpenTime"] = mUd.buff1OpenTime;
			}

			break;
		case 2:
			
			mUd.buff2OpenTime = saveTime;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["buff2OpenTime"] = mUd.buff2OpenTime;
			}
			
			break;
		case 5:
			
			mUd.buff5OpenTime = saveTime;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["buff5OpenTime"] = mUd.buff5OpenTime;
			}
			
			break;
		}
		
		string key = string.Format("{0}_{1}", "buff_open_time", buffType);

		switch (buffType)
		{
		case 1:
			PlayerPrefsManager.setPrefsInt(key, mUd.buff1OpenTime);
			break;
		case 2:
			PlayerPrefsManager.setPrefsInt(key, mUd.buff2OpenTime);
			break;
		case 5:
			PlayerPrefsManager.setPrefsInt(key, mUd.buff5OpenTime);
			break;
		}
	}

	// 버프 횟수 변경
	public void SetBuffData(int buffType, int saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Types 3 and 4 store a count for double crop and double mineral. Type 5 stores the same
		// open time as in SetBuffBtnOpenTime, so both methods write the same buff_open_time_5
		// pref.
		switch (buffType)
		{
		case 3:
			
			mUd.buffDoubleCrop = saveTime;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["buffDoubleCrop"] = mUd.buffDoubleCrop;
			}
			
			break;
		case 4:
			
			mUd.buffDoubleMineral = saveTime;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["buffDoubleMineral"] = mUd.buffDoubleMineral;
			}
			
			break;
		case 5:
			
			mUd.buff5OpenTime = saveTime;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
			{
				Singleton<BecomeParseServer>.Instance.mSaveUserData["buff5OpenTime"] = mUd.buff5OpenTime;
			}
				
			break;
		}
		
		switch (buffType)
		{
		case 3:
			PlayerPrefsManager.setPrefsInt("buff_double_crop", saveTime);
			break;
		case 4:
			PlayerPrefsManager.setPrefsInt("buff_double_mineral", saveTime);
			break;
		case 5:
			string key = string.Format("{0}_{1}", "buff_open_time", buffType);
			PlayerPrefsManager.setPrefsInt(key, mUd.buff5OpenTime);
			break;
		}
	}
	
	// 우주 탐험가 스카웃 시간
	public void SetScoutExplorerRenewTime(string saveTime)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Stores the string the same way as SetScoutFarmerRenewTime, under
		// scout_explorer_renew_time.
		mUd.scoutExplorerRenewTime = saveTime;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserData["scoutExplorerRenewTime"] = mUd.scoutExplorerRenewTime;
		}
		
		PlayerPrefsManager.setPrefsString("scout_explorer_renew_time", saveTime);

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
	}

	// 우주 인부 스카웃 리스트 저장
	public void SetScoutFarmerData(List<int> itemList)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// The caller's list object itself is stored, so later changes the caller makes to itemList
		// also show in mUd.scoutFarmerList.
		mUd.scoutFarmerList = itemList;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scoutFarmerList"] = mUd.scoutFarmerList;
		}
		
		StringBuilder dataList = new StringBuilder();
		
		int listCount = itemList.Count;
		
		// Joined like the explorer skills: [4, 12, 7] becomes "4_12_7", and an empty list stores
		// "".
		for (int i = 0; i < listCount; i++)
		{
			if (i == listCount - 1)
			{
				dataList.AppendFormat("{0}", itemList[i]);
			}
			else
			{
				dataList.AppendFormat("{0}_", itemList[i]);
			}
		}
		
		PlayerPrefsManager.setPrefsString("scout_farmer", dataList.ToString());

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
		}
	}
	
	// 우주 탐험가 스카웃 리스트 저장
	public void SetScoutExplorerData(List<int> itemList)
	{
		if (mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// Same as SetScoutFarmerData, using scoutExplorerList and the scout_explorer pref.
		mUd.scoutExplorerList = itemList;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
		{
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scoutExplorerList"] = mUd.scoutExplorerList;
		}
		
		StringBuilder dataList = new StringBuilder();
		
		int listCount = itemList.Count;
		
		for (int i = 0; i < listCount; i++)
		{
			if (i == listCount - 1)
			{
				dataList.AppendFormat("{0}", itemList[i]);
			}
			else
			{
				dataList.AppendFormat("{0}_", itemList[i]);
			}
		}
		
		PlayerPrefsManager.setPrefsString("scout_explorer", dataList.ToString());

		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE)
		{
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
		}
	}
	
	// 일일 미션 수량 저장
	public void SetDayMissionCountData(int missionNo, long count)
	{
		// Mission progress is kept as a decimal string and summed with ScottGarland BigInteger.
		// Progress is capped at the mission's require value, and a mission whose clear flag is set
		// is left unchanged.
		UserDayMissionData dmd = FindUserDayMissionData(missionNo);
		
		DayMissionData data = FindDayMissionData(missionNo);
		
		if (dmd != null)
		{
			if (dmd.clear == 0)
			{
				// Example: stored "8", count 5, require 10. The sum 13 is capped, so "10" is
				// stored.
				BigInteger tempCount = BigInteger.Parse(dmd.count) + (BigInteger)count;

				if (tempCount >= (BigInteger)data.require)
				{
					tempCount = (BigInteger)data.require;
				}
				
				dmd.count = tempCount.ToString ();
								
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
				{
					IDictionary<string, string> dic = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
					
					// The server value is count_clear, such as "10_0" for a mission that is full
					// but not yet claimed.
					string saveData = string.Format("{0}_{1}", dmd.count, dmd.clear);
					
					dic[missionNo.ToString()] = saveData;
					
					Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dic;
				}
			}
		}
		else
		{
			// The first progress on a mission creates a record with clear 0. It is capped at
			// require in the same way, then added to dayMissionList and sorted by mission number.
			dmd = new UserDayMissionData();
			dmd.no = missionNo;

			BigInteger tempCount = BigInteger.Parse(count.ToString());

			if (tempCount >= (BigInteger)data.require)
			{
				tempCount = (BigInteger)data.require;
			}

			dmd.count = tempCount.ToString ();
			dmd.clear = 0;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
			{
				IDictionary<string, string> dic = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
				
				string saveData = string.Format("{0}_{1}", dmd.count, dmd.clear);
				
				dic.Add(missionNo.ToString(), saveData);
				
				Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dic;
			}
			
			if (mUd == null)
			{
				mUd = MonoSingleton<DataInfo>.Instance.getUserData();
			}

			mUd.dayMissionList.Add(dmd);
			mUd.dayMissionList = mUd.dayMissionList.OrderBy(f=>f.no).ToList();
		}

		// The completion check and the day_mission_{no} pref write happen only while the mission
		// is uncleared, so progress on a cleared mission is not saved again.
		if (dmd.clear == 0)
		{
			CheckDayMission(dmd);
			
			string key = string.Format("{0}_{1}", "day_mission", missionNo);	

			PlayerPrefsManager.setPrefsString(key, dmd.count);
		}
	}
	
	// 일일 미션 클리어 저장
	public void SetDayMissionClearData(int missionNo, int clearFlag)
	{
		// Sets the clear flag on an existing record and rewrites its count_clear server string. If
		// there is no record, only the pref below is written.
		UserDayMissionData dmd = FindUserDayMissionData(missionNo);
		
		if (dmd != null)
		{
			dmd.clear = clearFlag;
			
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null)
			{
				IDictionary<string, string> dic = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
				
				string saveData = string.Format("{0}_{1}", dmd.count, dmd.clear);
				
				dic[missionNo.ToString()] = saveData;
				
				Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = dic;
			}
		}
		
		// The flag is stored under its own day_mission_clear_{no} key, apart from the
		// day_mission_{no} progress key.
		string key = string.Format("{0}_{1}", "day_mission_clear", missionNo);
		
		PlayerPrefsManager.setPrefsInt(key, clearFlag);
	}
}
