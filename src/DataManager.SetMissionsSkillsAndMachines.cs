/*
 * Records player progress in the in-memory user data, mirrors it into the server save dictionaries
 * held by BecomeParseServer, and writes the same values to PlayerPrefs. Progress covered here is
 * missions, daily missions, quizzes, farmer and explorer skills, science lab levels, tickets and
 * space machines. Each setter follows the same order: fetch or create the user record, change it,
 * then rewrite the matching entry of mSaveUserListData1, mSaveUserListData2 or mSaveUserData as a
 * delimited string or int, then set the local pref key. Some setters then push a whole save
 * dictionary to the server, but only for Facebook, Google Game or Apple logins. Other login types
 * keep only the in-memory and local copies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System;
using ScottGarland;
using Parse;

public partial class DataManager : MonoSingleton<DataManager> 
{
	/// <summary>
	/// Resets every daily mission: empties the user list, drops each mission number from the server
	/// "dayMissionList" dictionary, and deletes both local keys per mission.
	/// </summary>
	public void SetRemoveDayMissionData() {
		if (mUd == null) {
			mUd = DataInfo.Instance.getUserData();
		}

		// A fresh list replaces the old one rather than clearing it, so code still holding the old
		// list keeps its entries.
		List<UserDayMissionData> list = new List<UserDayMissionData>();
		mUd.dayMissionList = list;

		// Stays null when no server save data is loaded, so the loop below then only deletes local
		// keys.
		IDictionary<string, string> convertDict = null;

		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			// The stored value must really be a Dictionary<string, string>, or the cast throws.
			convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"];
		}

		List<DayMissionData> dayMissionDataList = DataInfo.Instance.getDayMissionDataList();
		// Runs over the full daily mission table, not the user's list, so keys for missions the
		// user never started are removed too; Remove on an absent key just returns false.
		for (int i = 0; i < dayMissionDataList.Count; i++) {
			if (convertDict != null) {
				convertDict.Remove(dayMissionDataList[i].no.ToString());
			}

			string tempMissionKey = string.Format("{0}_{1}", "day_mission", dayMissionDataList[i].no);
			string tempMissionClearKey = string.Format("{0}_{1}", "day_mission_clear", dayMissionDataList[i].no);

			PlayerPrefsManager.delatePrefKey(tempMissionKey);
			PlayerPrefsManager.delatePrefKey(tempMissionClearKey);
		}

		// Writes the same dictionary instance back under its key, which keeps the save map's entry
		// pointing at the edited object.
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["dayMissionList"] = convertDict;
		}
	}

    // 미션 목표량 데이터 저장
    public void SetMissionCountData(int missionNo, long count) {
        // 이미 도전한 미션
        UserMissionData ud = FindUserMissionData(missionNo);        
        // An existing record accumulates: the stored count string is parsed as a BigInteger so
        // totals can grow past the range of long. For example, "900" plus 150 gives "1050".
        if (ud != null) {
            BigInteger temp = BigInteger.Parse(ud.count) + count;
            ud.count = temp.ToString();

            // 서버 세이브
            if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
                // Server value is "count_stepNo_clear". A count of 1050 at step 2, not cleared,
                // becomes "1050_2_0".
                string valueMission = string.Format("{0}_{1}_{2}", ud.count, ud.stepNo, ud.clear);
                convertDict[missionNo.ToString()] = valueMission;
                Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = convertDict;
            }


        } else {
            // First progress on this mission starts a record at step 0 and not cleared, with the
            // given count as the total.
            ud = new UserMissionData();
            ud.no = missionNo;
            ud.count = count.ToString();
            ud.stepNo = 0;
            ud.clear = 0;

			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
				IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
				string valueMission = string.Format("{0}_{1}_{2}", ud.count, ud.stepNo, ud.clear);
                // Add throws if the key already exists, so this path relies on the server
                // dictionary not yet holding this mission number.
                convertDict.Add(missionNo.ToString(), valueMission);
				Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = convertDict;
			}

            if (mUd == null) {
                mUd = DataInfo.Instance.getUserData();
            }
            mUd.missionList.Add(ud);
            // Keeps missionList ordered by mission number after the append. The list is replaced
            // by a new sorted copy.
            mUd.missionList = mUd.missionList.OrderBy(f => f.no).ToList();
        }

        // Only missions that are not yet cleared (clear == 0) are passed to CheckMission after the
        // count changes.
        if (ud.clear == 0) {
			// 도전미션 목표치 체크
			CheckMission(ud);
		}

		string key = string.Format("{0}_{1}", "mission", missionNo);
		// The local "mission_{no}" key keeps the count as a string, matching the BigInteger text
		// form.
		PlayerPrefsManager.setPrefsString(key, ud.count);
    }

    // 미션 클리어 데이터 저장
    public void SetMissionClearData(int missionNo, int stepNo, int clearNo) {
        // Expects the mission record to exist already; there is no null check before the fields
        // are set.
        UserMissionData ud = FindUserMissionData(missionNo);
		ud.stepNo = stepNo;
		ud.clear = clearNo;

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
            // Rebuilds the whole "count_stepNo_clear" string so the existing count is kept
            // alongside the new step and clear values.
            string valueMission = string.Format("{0}_{1}_{2}", ud.count, ud.stepNo, ud.clear);
			convertDict[missionNo.ToString()] = valueMission;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = convertDict;
		}

		string tempMissionStepKey = string.Format("{0}_{1}", "mission_step", missionNo);
		// Step and clear go to separate local keys, unlike the server, which packs them with the
		// count into one value.
		PlayerPrefsManager.setPrefsInt(tempMissionStepKey, stepNo);

		// 미션 클리어
		string tempMissionClearKey = string.Format("{0}_{1}", "mission_clear", missionNo);
		PlayerPrefsManager.setPrefsInt(tempMissionClearKey, clearNo);
    }

	/// <summary>
	/// Resets all regular missions the same way as SetRemoveDayMissionData, but with three local
	/// keys per mission and the extra "mission_news" key at the end.
	/// </summary>
	public void SetRemoveMissionData() {
		if (mUd == null) {
			mUd = DataInfo.Instance.getUserData();
		}
		
		List<UserMissionData> list = new List<UserMissionData>();
		mUd.missionList = list;
		
		IDictionary<string, string> convertDict = null;
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			// The stored value must be a Dictionary<string, string> for the cast to succeed.
			convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"];
		}

		List<MissionData> missionDataList = DataInfo.Instance.getMissionDataList();
		// Walks the mission table, so every configured mission number is cleared whether or not
		// the user had progress on it.
		for (int i = 0; i < missionDataList.Count; i++) {
			if (convertDict != null) {
				convertDict.Remove(missionDataList[i].no.ToString());
			}

			string tempMissionKey = string.Format("{0}_{1}", "mission", missionDataList[i].no);
			string tempMissionStepKey = string.Format("{0}_{1}", "mission_step", missionDataList[i].no);
			string tempMissionClearKey = string.Format("{0}_{1}", "mission_clear", missionDataList[i].no);

			PlayerPrefsManager.delatePrefKey(tempMissionKey);
			PlayerPrefsManager.delatePrefKey(tempMissionStepKey);
			PlayerPrefsManager.delatePrefKey(tempMissionClearKey);
		}
		
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			// Writes the edited dictionary back only when server data exists; otherwise
			// convertDict is null and nothing is stored.
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["missionList"] = convertDict;
		}
		PlayerPrefsManager.delatePrefKey("mission_news");
	}

    // 퀴즈 데이터 저장
    public void SetUserQuizData(int quizNo) {
        if (mUd == null) {
            mUd = DataInfo.Instance.getUserData();
        }
        
        // Appends without checking for duplicates, so saving the same quiz twice lists it twice.
        mUd.quizClearList.Add(quizNo);

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			// Stores the user's list object itself, not a string form, in the server map.
			Singleton<BecomeParseServer>.Instance.mSaveUserListData1["quizClearList"] = mUd.quizClearList;
		}

		string tempKey = string.Format("{0}_{1}", "quiz_clear", quizNo);
		PlayerPrefsManager.setPrefsBoolean(tempKey, true);

		// 소셜 로그인일 때 서버 세이브
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			// Pushes the whole mSaveUserListData1 map at once; other login types rely on the local
			// pref set above.
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
		} 
    }

    // 파머, 탐색가 스킬 데이터 저장
    public void SetFarmerExplorerSkillData(int dataType, int charNo, int charType, int skillNo) {
        // 파머
		if (dataType == 1) {
            // dataType 1 is a farmer, 2 an explorer. The character record must already exist,
            // since skillList is used directly.
            UserFarmerData ud = FindUserFarmerData(charNo, charType);
            ud.skillList.Add(skillNo);
            // Skills stay sorted ascending, which fixes the order in the serialized string below.
            ud.skillList = ud.skillList.OrderBy(f => f).ToList();
			
			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string userKey = string.Format("{0}_{1}_{2}", "user_farmer", charType, charNo);
				// Farmer entries live in mSaveUserListData2 under keys
				// "user_farmer_{charType}_{charNo}", while the guard above checks
				// mSaveUserListData1.
				IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"];
				StringBuilder sb = new StringBuilder();
				// Joins skill numbers with underscores and no trailing separator. For skills [1,
				// 2, 4] this gives "1_2_4".
				for (int i = 0; i < ud.skillList.Count; i++) {
					if (i == (ud.skillList.Count - 1)) {
						sb.AppendFormat("{0}", ud.skillList[i]);

					} else {
						sb.AppendFormat("{0}_", ud.skillList[i]);
					}
				}

				// Full value is "type_rating_level_position_enchant/skills". The slash separates
				// character stats from the skill list, for example "1_3_10_2_0/1_2_4".
				string valueUser = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, sb.ToString());
				convertDict[userKey] = valueUser;
				Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmerList"] = convertDict;
			}

            // 스킬 어빌리티 합산
            SkillData sd = FindSkillData(dataType, charNo, skillNo);
            
            // 같은 스킬 적용시에는 합치지 않는다.
            if (!CheckSingleSkill(sd.skillType)) {
                // Adds the new skill's ability to the running total for its skill type in
                // FARMER_SKILL_VALUE. For example, 0.1 already stored plus 0.05 becomes 0.15, and
                // an unseen type starts at the skill's own value. When CheckSingleSkill returns
                // true for the type, the total is left unchanged.
                if (FARMER_SKILL_VALUE.ContainsKey(sd.skillType)) {
                    float tempValue = FARMER_SKILL_VALUE[sd.skillType];
                    tempValue += sd.skillAbility;
                    FARMER_SKILL_VALUE[sd.skillType] = tempValue;
                } else {
                    FARMER_SKILL_VALUE.Add(sd.skillType, sd.skillAbility);
                }
            }			

        // 탐색가
		} else if (dataType == 2) {
            // Explorer branch mirrors the farmer branch, with explorer records, "explorerList",
            // "user_explorer" keys and EXPLORER_SKILL_VALUE.
            UserExplorerData ud = FindUserExplorerData(charNo, charType);
            ud.skillList.Add(skillNo);
            ud.skillList = ud.skillList.OrderBy(f => f).ToList();

			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string userKey = string.Format("{0}_{1}_{2}", "user_explorer", charType, charNo);
				// Same "type_rating_level_position_enchant/skills" layout as farmers, stored in
				// the explorer dictionary of mSaveUserListData2.
				IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"];
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < ud.skillList.Count; i++) {
					if (i == (ud.skillList.Count - 1)) {
						sb.AppendFormat("{0}", ud.skillList[i]);
						
					} else {
						sb.AppendFormat("{0}_", ud.skillList[i]);
					}
				}
				
				string valueUser = string.Format("{0}_{1}_{2}_{3}_{4}/{5}", ud.type, ud.rating, ud.level, ud.position, ud.enchant, sb.ToString());
				convertDict[userKey] = valueUser;
				Singleton<BecomeParseServer>.Instance.mSaveUserListData2["explorerList"] = convertDict;
			}
            
            // 스킬 어빌리티 합산
            SkillData sd = FindSkillData(dataType, charNo, skillNo);
            
            // 같은 스킬 적용시에는 합치지 않는다.
            if (!CheckSingleSkill(sd.skillType)) {
                // Totals for explorers are kept apart from farmer totals, in EXPLORER_SKILL_VALUE.
                if (EXPLORER_SKILL_VALUE.ContainsKey(sd.skillType)) {
                    float tempValue = EXPLORER_SKILL_VALUE[sd.skillType];
                    tempValue += sd.skillAbility;
                    EXPLORER_SKILL_VALUE[sd.skillType] = tempValue;
                } else {
                    EXPLORER_SKILL_VALUE.Add(sd.skillType, sd.skillAbility);
                }
            }    
        }

		// Chooses the local key prefix for the per-character unlock flag written below. The key is
		// "{prefix}_{charNo}_{skillNo}".
		string tempSkillType = string.Empty;
		if (dataType == 1) {
			tempSkillType = "user_farmer_skill";
		} else if (dataType == 2) {
			tempSkillType = "user_explorer_skill";
		}

        // 스킬 개인 해금
        string tempKey = string.Format("{0}_{1}_{2}", tempSkillType, charNo, skillNo);
        // The local flag records that this character unlocked this skill; the key does not include
        // charType.
        PlayerPrefsManager.setPrefsBoolean(tempKey, true);        
    }

    // 과학실 스킬 데이터 저장
    public void SetScienceLabData(int skillType, int skillNo) {
        // 이미 레벨업 한 스킬
        UserScienceLabData ud = FindUserScienceLabData(skillType, skillNo);

        // One key string, "science_lab_skill_{skillType}_{skillNo}", is shared by the server
        // dictionary and the local pref.
        string tempKey = string.Format("{0}_{1}_{2}", "science_lab_skill", skillType, skillNo);
        
        // Each call raises the level by exactly one: an existing skill goes up from its current
        // level, a new one starts at 1.
        if (ud != null) {
            ud.skillLv += 1;

			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
				// This dictionary holds ints, the level itself, unlike the string-valued lists
				// elsewhere.
				IDictionary<string, int> convertDict = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"];
                convertDict[tempKey] = ud.skillLv;
				Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"] = convertDict;
			}

        } else {
            ud = new UserScienceLabData();
            ud.skillType = skillType;
            ud.skillNo = skillNo;
            ud.skillLv = 1;

			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
				IDictionary<string, int> convertDict = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"];
                // Add is used because the skill had no user record; it throws if the server
                // dictionary already has this key.
                convertDict.Add(tempKey, ud.skillLv);
				Singleton<BecomeParseServer>.Instance.mSaveUserListData1["scienceLabList"] = convertDict;
			}

            if (mUd == null) {
                mUd = DataInfo.Instance.getUserData();
            }

            // New science lab records are appended in call order, without sorting.
            mUd.scienceLabList.Add(ud);
        }

        // 스킬 레벨 로컬에 저장
        PlayerPrefsManager.setPrefsInt(tempKey, ud.skillLv);		

		// 소셜 로그인일 때 서버 세이브
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData1);
		}    
    }

    // 티켓 저장
    public void SetTicketData(int ticketCount) {
        if (mUd == null) {
            mUd = DataInfo.Instance.getUserData();
        }

        // Adds a delta, not an absolute value: a count of 10 with an argument of -3 leaves 7.
        int addValue = mUd.ticketCount + ticketCount;
        mUd.ticketCount = addValue;

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null) {
			// Ticket count goes to the scalar save map mSaveUserData, not the list maps.
			Singleton<BecomeParseServer>.Instance.mSaveUserData["ticketCount"] = mUd.ticketCount;
		}

        PlayerPrefsManager.setPrefsInt("user_ticket", mUd.ticketCount);

		// 소셜 로그인일 때 서버 세이브
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			// Pushes mSaveUserData rather than a list map, since that is where the ticket count
			// was written.
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserData);
		}
    }
    
	// 일일 미션 시간 저장
	public void SetDailyMissionTime(string saveTime) {
		if (mUd == null) {
			mUd = DataInfo.Instance.getUserData();
		}
		
		// The time string is stored as given, with no parsing, in the user record, the server map
		// and the local key.
		mUd.dailyMissionTime = saveTime;

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserData != null) {
			Singleton<BecomeParseServer>.Instance.mSaveUserData["dailyMissionTime"] = mUd.dailyMissionTime;
		}
		
		PlayerPrefsManager.setPrefsString("daily_mission_time", saveTime);
	}

    // 응용 기계 저장 dataType : 파머 = 1, 탐색가 = 2
    public void SetUserSpaceMachineData(int dataType, int machineNo) {
        // Creates a machine of the chosen kind; any dataType other than 1 or 2 creates nothing but
        // still reaches the push below.
        if (dataType == 1) {
            SetUserFarmSpaceMachineData(machineNo);

        } else if (dataType == 2) {
            SetUserExploreSpaceMachineData(machineNo);
        }


		// 소셜 로그인일 때 서버 세이브
		if (mLoginType == LoginType.FACEBOOK || mLoginType == LoginType.GOOGLE_GAME || mLoginType == LoginType.APPLE) {
			// Pushes mSaveUserListData2, the map both machine setters write their entries into.
			Singleton<BecomeParseServer>.Instance.SaveData(Singleton<BecomeParseServer>.Instance.mSaveUserListData2);
		} 
    }

    /// <summary>
    /// Creates a farm space machine at level 1, places it on a random floor, and records it
    /// everywhere.
    /// </summary>
    private void SetUserFarmSpaceMachineData(int machineNo) {
        if (mUd == null) {
            mUd = DataInfo.Instance.getUserData();
        }

        UserFarmSpaceMachineData ud = new UserFarmSpaceMachineData();
        ud.no = machineNo;
        ud.level = 1;
        int tempCount = 0;
        // Counts farmers that are not listed as out. When the out list is empty, every farmer
        // counts without a per-character lookup.
        for (int i = 0; i < mUd.farmerList.Count; i++) {
            if (mUd.farmerCharacterOutList.Count > 0) {
                if (!MonoSingleton<DataManager>.Instance.IsCharacterOutData(1, mUd.farmerList[i].no)) {
                    tempCount++;
                }

            } else {
                tempCount++;
            }
        }
        // Floors hold five characters each, so the floor count is the count divided by 5, rounded
        // up. For example, 12 farmers give 12 / 5 = 2 with remainder 2, so 3 floors.
        int tempValue = tempCount / 5;
        int tempValue1 = tempCount % 5;
        int floorCount = 0;
        if (tempValue1 == 0) {
            floorCount = tempValue;
        } else {
            floorCount = tempValue + 1;
        }

        // Picks the machine's floor at random between 1 and the floor count using iRandom.Range.
        int randomNo = iRandom.Range(1, floorCount + 1);
        ud.floor = randomNo;

        // New machines start at the origin; SetUserSpaceMachinePosData is the entry point for
        // changing the position later.
        Vector3 tempPos = Vector3.zero;
        ud.posX = tempPos.x;
        ud.posY = tempPos.y;
        ud.posZ = tempPos.z;

        mUd.farmSpaceMachineList.Add(ud);

        string tempKey = string.Format("{0}_{1}", "farm_space_macine", machineNo);	

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
			// Server value is "level_floor_x_y_z". A new machine on floor 3 is stored as
			// "1_3_0_0_0".
			string valueSpace = string.Format("{0}_{1}_{2}_{3}_{4}", ud.level, ud.floor, ud.posX, ud.posY, ud.posZ);
			// Add throws if this machine key is already in the dictionary, so each machine number
			// is expected to be created once.
			convertDict.Add(tempKey, valueSpace);
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = convertDict;
		}


        string tempLevelKey = string.Format("{0}_{1}", "farm_space_macine_level", machineNo);
        string tempPosKey = string.Format("{0}_{1}", "farm_space_macine_pos", machineNo);
        string tempPosValue = string.Format("{0}_{1}_{2}", ud.posX, ud.posY, ud.posZ);
        // Locally the base key holds the floor, while the level and position go to their own
        // "_level" and "_pos" keys.
        PlayerPrefsManager.setPrefsInt(tempKey, ud.floor);
        PlayerPrefsManager.setPrefsInt(tempLevelKey, 1);
        PlayerPrefsManager.setPrefsString(tempPosKey, tempPosValue);

        // Reports the creation through StartMain.SendStats, with id 10 and machineNo - 1 as
        // arguments.
        StartMain.Instance.SendStats(10, machineNo - 1);

        // While the in-game event is active, the farm floors are rebuilt at once so the new
        // machine appears.
        if (InGame_Event.isInGameEvent) {
            MonoSingleton<InGame_Event>.Instance.CreateFarmFloor(true, false);
        }
    }

    /// <summary>
    /// Explorer counterpart of SetUserFarmSpaceMachineData. It uses the same five-per-floor rule
    /// and also starts an empty collected-minerals list.
    /// </summary>
    private void SetUserExploreSpaceMachineData(int machineNo) {
        if (mUd == null) {
            mUd = DataInfo.Instance.getUserData();
        }

        UserExploreSpaceMachineData ud = new UserExploreSpaceMachineData();
        ud.no = machineNo;
        ud.level = 1;
        int tempCount = 0;
        // Counts only explorers that are not out, using data type 2 in the out check.
        for (int i = 0; i < mUd.explorerList.Count; i++) {
            if (mUd.explorerCharacterOutList.Count > 0) {
                if (!MonoSingleton<DataManager>.Instance.IsCharacterOutData(2, mUd.explorerList[i].no)) {
                    tempCount++;
                }
                
            } else {
                tempCount++;
            }
        }
        // Same rounding-up division as for farms: 5 explorers give 1 floor, 6 give 2.
        int tempValue = tempCount / 5;
        int tempValue1 = tempCount % 5;
        int floorCount = 0;
        if (tempValue1 == 0) {
            floorCount = tempValue;
        } else {
            floorCount = tempValue + 1;
        }
        
        int randomNo = iRandom.Range(1, floorCount + 1);
        ud.floor = randomNo;

        // 채집했던 광물리스트
        ud.collectList = new List<UserExplorerMineralData>();

        Vector3 tempPos = Vector3.zero;
        ud.posX = tempPos.x;
        ud.posY = tempPos.y;
        ud.posZ = tempPos.z;

        mUd.exploreSpaceMachineList.Add(ud);

        string tempKey = string.Format("{0}_{1}", "explore_space_macine", machineNo);

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
			// Same "level_floor_x_y_z" layout as farm machines, stored under
			// "exploreSpaceMachineList".
			string valueSpace = string.Format("{0}_{1}_{2}_{3}_{4}", ud.level, ud.floor, ud.posX, ud.posY, ud.posZ);
			convertDict.Add(tempKey, valueSpace);
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = convertDict;
		}


        string tempLevelKey = string.Format("{0}_{1}", "explore_space_macine_level", machineNo);
        string tempPosKey = string.Format("{0}_{1}", "explore_space_macine_pos", machineNo);
        string tempPosValue = string.Format("{0}_{1}_{2}", ud.posX, ud.posY, ud.posZ);
        PlayerPrefsManager.setPrefsInt(tempKey, ud.floor);
        PlayerPrefsManager.setPrefsInt(tempLevelKey, 1);
        PlayerPrefsManager.setPrefsString(tempPosKey, tempPosValue);

        // Sends the stats call with id 13, where the farm version uses 10.
        StartMain.Instance.SendStats(13, machineNo - 1);

        if (InGame_Event.isInGameEvent) {
            // CreateExploreFloor is run as a coroutine, so the floor rebuild may finish over later
            // frames instead of before this method returns.
            StartCoroutine(MonoSingleton<InGame_Event>.Instance.CreateExploreFloor(true, false));
        }
    }

    // 광물 채집 저장
    public void SetUserSpaceMachineMineralCount(int machineNo, int mineralNo, int mineralType, int count) {
        // Does nothing when the machine does not exist. A mineral is matched on both number and
        // type, so the same number with another type gets its own entry.
        UserExploreSpaceMachineData ud = FindUserExploreSpaceMachineData(machineNo);

        if (ud != null) {
            bool isData = false;
            for (int i = 0; i < ud.collectList.Count; i++) {
                if (ud.collectList[i].no == mineralNo && ud.collectList[i].type == mineralType) {
                    isData = true;
                    // Adds to the stored amount, for example 5 collected plus 3 gives 8, and then
                    // stops scanning.
                    ud.collectList[i].count += count;

                    // One key, "user_explore_machine_mineral_{machine}_{mineral}_{type}", serves
                    // both the server map and the local pref.
                    string mineralKey = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", machineNo, mineralNo, mineralType);

					// 서버 세이브
					if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
						IDictionary<string, int> convertDict = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"];
						convertDict[mineralKey] = ud.collectList[i].count;
						Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = convertDict;
					}


                    PlayerPrefsManager.setPrefsInt(mineralKey, ud.collectList[i].count);
                    break;
                }
            }

            // No entry matched, so a new one starts with the given count.
            if (!isData) {
                UserExplorerMineralData temp = new UserExplorerMineralData();
                temp.no = mineralNo;
                temp.type = mineralType;
                temp.count = count;

                ud.collectList.Add(temp);

                string mineralKey = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", machineNo, mineralNo, mineralType);

				// 서버 세이브
				if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
					IDictionary<string, int> convertDict = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"];
                    // Add assumes the server dictionary has no entry for this mineral key yet, and
                    // throws if it does.
                    convertDict.Add(mineralKey, temp.count);
					Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = convertDict;
				}

                // The local value is written only when no pref exists under this key; an existing
                // local value is left as it is.
                if (!PlayerPrefsManager.CheckPrefsKey(mineralKey)) {
                    PlayerPrefsManager.setPrefsInt(mineralKey, temp.count);
                }
            }
        }
    }

    // 광물 리스트 매각 삭제
    public void SetUserSpaceMachineMineralRemove(int machineNo, List<UserExplorerMineralData> removeList) {
        // Expects the machine to exist; its collect list is used without a null check.
        UserExploreSpaceMachineData ud = FindUserExploreSpaceMachineData(machineNo);
        
        // 사용한 광물 삭제
        ud.collectList = ud.collectList.Except(removeList).ToList();			

		IDictionary<string, int> convertDict = null;
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			// Stays null without server data, so the loop then only touches local keys.
			convertDict = (Dictionary<string, int>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"];
		}

        for (int i = 0; i < removeList.Count; i++) {
            string mineralKey = string.Format("{0}_{1}_{2}_{3}", "user_explore_machine_mineral", machineNo, removeList[i].no, removeList[i].type);

			// 서버에서 키값 삭제
			if (convertDict != null) {
				// Removing a key that is not present is harmless; Remove just returns false.
				convertDict.Remove(mineralKey);
			}

            // 키값 있는지 체크후 삭제
            if (PlayerPrefsManager.CheckPrefsKey(mineralKey)) {
                PlayerPrefsManager.delatePrefKey(mineralKey);
            }
        }

		// Writes the dictionary back under its key only when server data is loaded.
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineCollectList"] = convertDict;
		}
    }
    
    // 레벨업시 저장 dataType : 파머 = 1, 탐색가 = 2
    public void SetUserSpaceMachineLevelUp(int dataType, int machineNo) {
        // Levels up a farm machine (1) or an explore machine (2); other values do nothing, and
        // nothing is pushed to the server here.
        if (dataType == 1) {
            SetUserFarmSpaceMachineLevelUp(machineNo);

        } else if (dataType == 2) {
            SetUserExploreSpaceMachineLevelUp(machineNo);
        }     
    }

    // 레벨업 데이터
    private void SetUserFarmSpaceMachineLevelUp(int machineNo) {
        // Unknown machine numbers are ignored. For a found machine, one level is added and both
        // copies are updated.
        UserFarmSpaceMachineData ud = FindUserFarmSpaceMachineData(machineNo);

        if (ud != null) {
            ud.level += 1;

			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string tempKey = string.Format("{0}_{1}", "farm_space_macine", machineNo);
				IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
				// Rebuilds the full "level_floor_x_y_z" string so the floor and position stay as
				// they were next to the new level.
				string valueSpace = string.Format("{0}_{1}_{2}_{3}_{4}", ud.level, ud.floor, ud.posX, ud.posY, ud.posZ);
				convertDict[tempKey] = valueSpace;
				Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = convertDict;
			}

			// 로컬 저장
            string tempKey1 = string.Format("{0}_{1}", "farm_space_macine_level", machineNo);
            // Only the "_level" local key changes; the floor and position keys are untouched.
            PlayerPrefsManager.setPrefsInt(tempKey1, ud.level);
        }
    }

    private void SetUserExploreSpaceMachineLevelUp(int machineNo) {
        // Same steps as the farm level-up, using the explore machine list and keys.
        UserExploreSpaceMachineData ud = FindUserExploreSpaceMachineData(machineNo);

        if (ud != null) {
            ud.level += 1;

			// 서버 세이브
			if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
                string tempKey = string.Format("{0}_{1}", "explore_space_macine", machineNo);
				IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
				string valueSpace = string.Format("{0}_{1}_{2}_{3}_{4}", ud.level, ud.floor, ud.posX, ud.posY, ud.posZ);
				// Overwrites the existing entry by indexer, so no exception is thrown if it is
				// already present.
				convertDict[tempKey] = valueSpace;
				Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = convertDict;
			}

			// 로컬 저장
            string tempKey1 = string.Format("{0}_{1}", "explore_space_macine_level", machineNo);
            PlayerPrefsManager.setPrefsInt(tempKey1, ud.level);
        }
    }

    // 우주 기계 플로어 배치 저장
    public void SetUserFarmSpaceMachineFloorData(int machineNo, int floorNo) {
        // Moves an existing farm machine to another floor; the machine must exist, since there is
        // no null check.
        UserFarmSpaceMachineData ud = FindUserFarmSpaceMachineData(machineNo);
        ud.floor = floorNo;

        string tempKey = string.Format("{0}_{1}", "farm_space_macine", machineNo);

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"];
			// Only the floor part changes; the level and position come from the current record.
			string valueSpace = string.Format("{0}_{1}_{2}_{3}_{4}", ud.level, ud.floor, ud.posX, ud.posY, ud.posZ);
			convertDict[tempKey] = valueSpace;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["farmSpaceMachineList"] = convertDict;
		}

        // The base local key holds the floor, matching what machine creation wrote there.
        PlayerPrefsManager.setPrefsInt(tempKey, ud.floor);
    }

    // 우주 기계 플로어 배치 저장
    public void SetUserExploreSpaceMachineFloorData(int machineNo, int floorNo) {
        // Explore counterpart of the farm floor move; the machine must exist as well.
        UserExploreSpaceMachineData ud = FindUserExploreSpaceMachineData(machineNo);
        ud.floor = floorNo;

        string tempKey = string.Format("{0}_{1}", "explore_space_macine", machineNo);

		// 서버 세이브
		if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 != null) {
			IDictionary<string, string> convertDict = (Dictionary<string, string>)Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"];
			// Rewrites the "level_floor_x_y_z" entry with the new floor.
			string valueSpace = string.Format("{0}_{1}_{2}_{3}_{4}", ud.level, ud.floor, ud.posX, ud.posY, ud.posZ);
			convertDict[tempKey] = valueSpace;
			Singleton<BecomeParseServer>.Instance.mSaveUserListData2["exploreSpaceMachineList"] = convertDict;
		}

        // Updates the base local key, which stores the floor for explore machines too.
        PlayerPrefsManager.setPrefsInt(tempKey, ud.floor);
    }

    // 우주 기계 자유 배치
    public void SetUserSpaceMachinePosData(int dataType, int machineNo, Vector3 posVec) {
        // Passes the new position on to the farm (1) or explore (2) setter; other dataType values
        // change nothing.
        if (dataType == 1) {
            SetUserFarmSpaceMachinePosData(machineNo, posVec);

        } else if (dataType == 2) {
            SetUserExploreSpaceMachinePosData(machineNo, posVec);
        }     
    }    
}
