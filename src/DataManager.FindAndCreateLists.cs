/*
 * Looks up game table rows and the cached user record, and builds the derived lists that later
 * lookups and random draws read. Table rows come from DataInfo.Instance list getters. The user
 * record is kept in mUd and loaded lazily by each method that needs it. Order matters:
 * CreateSkillData must fill the skill tables before FindSkillData or CreateSkillValue run,
 * CreateSkillValue must fill the totals before FindSkillValue and SumGoldBySkill read them, and
 * CreateCropData and CreateMineralData must run before FindCropNo and FindMineralNo draw from
 * their lists. Mission checks compare progress strings as big integers and run the clear,
 * reward-badge and toast steps. Rand is the shared weighted picker behind every random draw here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using ScottGarland;

/*
 * 데이터매니저
 */

public partial class DataManager : MonoSingleton<DataManager> 
{
	/// <summary>
	/// Returns the row matching missionNo and stepNo, or null. Past step 28 it builds a new row
	/// from the step-28 row and multiplies its require by 1.1 once per extra step; for example,
	/// stepNo 30 with require 1000 gives about 1000 → 1100 → 1210. The scan returns the first match
	/// in list order, so an exact row for a step above 28 is used only if it comes before the
	/// step-28 row.
	/// </summary>
	public MissionData FindMissionData(int missionNo, int stepNo)
	{
		List<MissionData> mUserDatas = DataInfo.Instance.getMissionDataList();
		for(int i = 0; i < mUserDatas.Count; i++)
		{
			if(stepNo > 28)
			{
				if(mUserDatas[i].no == missionNo && mUserDatas[i].stepNo == 28)
				{
					MissionData tmpD = new MissionData();
					tmpD.no = missionNo;
					tmpD.stepNo = stepNo;
					ScottGarland.BigInteger req = new ScottGarland.BigInteger(mUserDatas[i].require);
					// Number of 1.1 multiplications: 0 at step 28 itself, which never reaches this
					// branch, and 2 at step 30.
					int reqSu = stepNo - 28;
					for (int j = 0; j < reqSu; j++) 
					{
						req = req.MulWithFloat (1.1f);
					}
					tmpD.require = req.ToString();
					// The reward is copied unchanged from the step-28 row; only require scales.
					tmpD.reward = mUserDatas[i].reward;
					return tmpD;
				}
				else if(mUserDatas[i].no == missionNo && mUserDatas[i].stepNo == stepNo)
				{
					return mUserDatas[i];
				}
			}
			else
			{
				if(mUserDatas[i].no == missionNo && mUserDatas[i].stepNo == stepNo)
				{
					return mUserDatas[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search of the user's mission progress by mission number; null when the user has no
	/// entry.
	/// </summary>
	public UserMissionData FindUserMissionData(int missionNo)
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		
		for(int i = 0;i < mUd.missionList.Count;i++)
		{
			if(mUd.missionList[i].no == missionNo)
			{
				return mUd.missionList[i];
			}
		}
		
		return null;
	}

	public FarmerExplorerSlotData FindSlotData(int slotNo)
	{
		List<FarmerExplorerSlotData> mFESlotDatas = DataInfo.Instance.getFarmerExplorerSlotDataList();
		for(int i = 0; i < mFESlotDatas.Count; i++)
		{
			if(mFESlotDatas[i].slot == slotNo)
			{
				return mFESlotDatas[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A row must match both number and type; null when none does.
	/// </summary>
	public AlienWorkerData FindAlienWorkerData(int charNo, int charType)
	{
		List<AlienWorkerData> mAlienWorkerDatas = DataInfo.Instance.getAlienWorkerDataList();
		for(int i = 0; i < mAlienWorkerDatas.Count; i++)
		{
			if(mAlienWorkerDatas[i].no == charNo && mAlienWorkerDatas[i].workeType == charType)
			{
				return mAlienWorkerDatas[i];
			}
		}
		return null;
	}

	public SpaceMachineData FindSpaceMachineData(int machineNo, int machineType)
	{
		List<SpaceMachineData> mSpaceMachineDatas = DataInfo.Instance.getSpaceMachineDataList();
		for(int i = 0; i < mSpaceMachineDatas.Count; i++)
		{
			if(mSpaceMachineDatas[i].no == machineNo && mSpaceMachineDatas[i].workeType == machineType)
			{
				return mSpaceMachineDatas[i];
			}
		}
		return null;
	}
	
	public UserAlienTraceData FindUserAlienTraceData(int groupNo)
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		
		for(int i = 0;i < mUd.alienTraceList.Count;i++)
		{
			if(mUd.alienTraceList[i].no == groupNo)
			{
				return mUd.alienTraceList[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Counts type-1 entries that IsCharacterOutData does not report, in the farmer list for
	/// dataType 1 or the explorer list for dataType 2. Any other dataType returns 0.
	/// </summary>
	public int FindUserFarmerExplorerCount(int dataType)
	{
		int count = 0;
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		if(dataType == 1)
		{
			for(int i = 0; i < mUd.farmerList.Count; i++)
			{
				if(mUd.farmerList[i].type == 1)
				{
					if(!IsCharacterOutData(1, mUd.farmerList[i].no))
					{
						count += 1;
					}
				}
			}
		}
		else if(dataType == 2)
		{
			for(int i = 0; i < mUd.explorerList.Count; i++)
			{
				if(mUd.explorerList[i].type == 1)
				{
					if(!IsCharacterOutData(2, mUd.explorerList[i].no))
					{
						count += 1;
					}
				}
			}
		}
		return count;
	}



	/// <summary>
	/// Clears a daily mission once its parsed count reaches the table's require. The mission number
	/// doubles as a 1-based index into DAY_MISSION_TITLE.
	/// </summary>
	public void CheckDayMission(UserDayMissionData udmd)
	{
		DayMissionData dD = FindDayMissionData(udmd.no);
		if(BigInteger.Parse(udmd.count) >= dD.require)
		{
			string sCnt = string.Empty;
			int noo = udmd.no;
			switch(noo)
			{
			// Mission 1's title takes no format argument.
			case 1:
				sCnt = Localization.Get(Strings.DAY_MISSION_TITLE[0]);
				break;
				
			case 2:
			case 3:
			case 5:
			case 6:
				sCnt = string.Format(Localization.Get(Strings.DAY_MISSION_TITLE[udmd.no - 1]), dD.require);
				break;
				
			case 4:
				// Mission 4 shows require with thousands separators, for example 12345 as
				// "12,345".
				sCnt = string.Format(Localization.Get(Strings.DAY_MISSION_TITLE[udmd.no - 1]), dD.require.ToString("N0"));
				break;
				
			}
			
			// The clear is recorded before CheckAllDayMission runs, so this mission counts toward
			// the all-clear check.
			SetDayMissionClearData(udmd.no, 1);
			SetMissionRewardCount(1);
			CheckMenuBarNewBtn();
			StartMain.Instance.ShowMissionToast(1, sCnt);
			CheckAllDayMission();
		}
	}
	
	/// <summary>
	/// Counts cleared daily missions other than number 1. When that count reaches the number of
	/// table rows minus one, SetDayMissionCountData(1, 1) is called. With 6 rows, 5 cleared
	/// missions numbered above 1 trigger it.
	/// </summary>
	public void CheckAllDayMission()
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		
		List<DayMissionData> mDayMissionDatas = DataInfo.Instance.getDayMissionDataList();
		
		int chkCount = 0;
		
		for(int i = 0; i < mUd.dayMissionList.Count; i++)
		{
			if(mUd.dayMissionList[i].no > 1)
			{
				if(mUd.dayMissionList[i].clear > 0)
				{
					chkCount += 1;
				}
			}
		}
		
		if(chkCount >= mDayMissionDatas.Count - 1)
		{
			SetDayMissionCountData(1, 1);
		}
	}

	/// <summary>
	/// Checks the next step (stepNo + 1) of a mission. Nothing happens when FindMissionData has no
	/// row for that step or the count is still below require.
	/// </summary>
	public void CheckMission(UserMissionData umd)
	{
		MissionData mD = FindMissionData(umd.no, umd.stepNo + 1);
		if(mD != null)
		{
			if(BigInteger.Parse(umd.count) >= BigInteger.Parse(mD.require))
			{
				string sCnt = string.Empty;
				// For mission 3, a require above one billion is shortened by NumberSymbolic.
				// Smaller values go through long.Parse and get thousands separators, so require
				// must fit in a long on this path.
				if(umd.no == 3)
				{
                    string sCnt2 = string.Empty;
					if(BigInteger .Parse(mD.require) > 1000000000)
					{
						sCnt2 = NumberSymbolic.parseNumberSymbol(BigInteger.Parse(mD.require).ToString());
					}
					else
					{
						sCnt2 = long.Parse(mD.require).ToString("N0");
					}
					
					sCnt = string.Format(Localization.Get(Strings.MISSION_TITLE[umd.no - 1]), sCnt2);
				}
				else
				{
					sCnt = string.Format(Localization.Get(Strings.MISSION_TITLE[umd.no - 1]), mD.require);
				}
				
				// Marks the current step cleared, bumps the persisted reward badge counter,
				// refreshes the menu button and shows toast kind 2. Day missions use kind 1.
				SetMissionClearData(umd.no, umd.stepNo, 1);
				SetMissionRewardCount(1);
				CheckMenuBarNewBtn();
				StartMain.Instance.ShowMissionToast(2, sCnt);
			}
		}
	}

	/// <summary>
	/// Adds count to the PlayerPrefs value stored under "mission_news" and writes it back.
	/// </summary>
	public void SetMissionRewardCount(int count)
	{
		int cnt = PlayerPrefsManager.getPrefsInt("mission_news") + count;
		PlayerPrefsManager.setPrefsInt("mission_news", cnt);
	}

	/// <summary>
	/// Appends one Hashtable per crop and mineral to mTotalCropList and mTotalMineralList, with
	/// "type" 1 for normal rows and 2 for rare rows, plus "no". The lists are not cleared here, so
	/// each call adds another full set of entries.
	/// </summary>
	public void CreateTotalCropMineralData()
	{
		List<CropData> crops = DataInfo.Instance.getCropDataList();
		List<RareCropMineralData> rareCrops = DataInfo.Instance.getRareCropDataList();

		// 일반 작물

		for(int i = 0; i < crops.Count; i++){
			Hashtable ht = new Hashtable();
			ht.Add("type", 1);
			ht.Add("no", crops[i].no);
			mTotalCropList.Add(ht);
		}

		for(int i = 0; i < rareCrops.Count; i++){
			Hashtable ht = new Hashtable();
			ht.Add("type", 2);
			ht.Add("no", rareCrops[i].no);
			mTotalCropList.Add(ht);
		}

		List<MineralData> minerals = DataInfo.Instance.getMineralDataList();
		List<RareCropMineralData> rareMinerals = DataInfo.Instance.getRareMineralDataList();
		
		for(int i = 0; i < minerals.Count; i++){
			Hashtable ht = new Hashtable();
			ht.Add("type", 1);
			ht.Add("no", minerals[i].no);
			mTotalMineralList.Add(ht);
		}

		for(int i = 0; i < rareMinerals.Count; i++){
			Hashtable ht = new Hashtable();
			ht.Add("type", 2);
			ht.Add("no", rareMinerals[i].no);
			mTotalMineralList.Add(ht);
		}
	}

	/// <summary>
	/// Rebuilds both crop number lists from every O2 defecator level at or below the user's level.
	/// Each row's collectCropNo holds comma-separated integers, and int.Parse throws on any entry
	/// that is not a number.
	/// </summary>
	public void CreateCropData()
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		// mCropNoList holds distinct numbers in first-seen order. For rows "1,2,3" and "3,4" it
		// becomes [1,2,3,4].
		mCropNoList = new List<int>();
		mNewCropNoList = new List<int>();
		List<O2DefecatorData> O2DefecatorDatas = DataInfo.Instance.getO2DefecatorDataList();
		for(int i = 0; i < O2DefecatorDatas.Count; i++)
		{
			if(O2DefecatorDatas[i].lv <= mUd.o2DefecatorLv)
			{
				string[] cns = O2DefecatorDatas[i].collectCropNo.Split(',');
				for(int j = 0; j < cns.Length; j++)
				{
					if(!mCropNoList.Contains(int.Parse(cns[j])))
					{
						mCropNoList.Add(int.Parse(cns[j]));
					}
				}
			}
		}
		List<int> tmpNos = new List<int>();
		for(int i = 0; i < O2DefecatorDatas.Count; i++)
		{
			if(O2DefecatorDatas[i].lv <= mUd.o2DefecatorLv)
			{
				string[] tns = O2DefecatorDatas[i].collectCropNo.Split(',');
				for(int k = 0 ; k < tns.Length; k++)
				{
					
					tmpNos.Add(int.Parse(tns[k]));
				}
			}
		}
		// Walks the combined numbers from the end and keeps up to 10 distinct ones, so
		// later-listed crops win. For [1,2,3,3,4] the result is [4,3,2,1]. FindCropNo picks normal
		// crops from this list.
		for(int j = tmpNos.Count; j > 0; j--)
		{
			int nn = tmpNos[j - 1];
			if(!mNewCropNoList.Contains(nn))
			{
				mNewCropNoList.Add(nn);
			}
			if(mNewCropNoList.Count >= 10)
			{
				break;
			}
		}
	}
	
	public List<int> GetCropNoList()
	{
		return mCropNoList;
	}
	
	/// <summary>
	/// Distinct collectMineralNo values from radar levels at or below the user's level, in table
	/// order. FindMineralNo draws normal minerals from this list.
	/// </summary>
	public void CreateMineralData()
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		mMineralNoList = new List<int>();
		List<MineralRadarData> MineralRadarDatas = DataInfo.Instance.getMineralRadarDataList();
		for(int i = 0; i < MineralRadarDatas.Count; i++)
		{
			if(MineralRadarDatas[i].lv <= mUd.mineralRadarLv)
			{
				if(!mMineralNoList.Contains(MineralRadarDatas[i].collectMineralNo))
				{
					mMineralNoList.Add(MineralRadarDatas[i].collectMineralNo);
				}
			}
		}
	}
	
	public List<int> GetMineralNoList()
	{
		return mMineralNoList;
	}

	/// <summary>
	/// Returns 0 when no row matches both rating and skillNo.
	/// </summary>
	public int FindSkillPriceData(int rating, int skillNo)
	{
		int price = 0;
		List<SkillPriceData> SkillPriceDatas = DataInfo.Instance.getSkillPriceDataList();
		for(int i = 0; i < SkillPriceDatas.Count; i++)
		{
			if(SkillPriceDatas[i].rating == rating && SkillPriceDatas[i].skillNo == skillNo)
			{
				price = SkillPriceDatas[i].price;
				break;
			}
		}
		return price;
	}

	/// <summary>
	/// Groups skill rows by character number into mFarmerSkillTable and mExplorerSkillTable. A key
	/// that already exists is kept, so repeat calls and duplicate character rows leave the first
	/// list in place. FindSkillDataList reads these tables.
	/// </summary>
	public void CreateSkillData(){

		List<FarmerData> farmerDatas = DataInfo.Instance.getFarmerDataList();
		List<ExplorerData> explorerDatas = DataInfo.Instance.getExplorerDataList();
		List<SkillData> farmerSkillDatas = DataInfo.Instance.getFarmerSkillDataList();
		List<SkillData> explorerSkillDatas = DataInfo.Instance.getExplorerSkillDataList();
		//농부
		for(int i = 0; i < farmerDatas.Count; i++)
		{
			List<SkillData> tmpDatas = new List<SkillData>();
			for(int j = 0; j < farmerSkillDatas.Count; j++)
			{
				if(farmerDatas[i].no == farmerSkillDatas[j].no)
				{
					tmpDatas.Add(farmerSkillDatas[j]);
				}
			}
			if(!mFarmerSkillTable.ContainsKey(farmerDatas[i].no))
			{
				mFarmerSkillTable.Add(farmerDatas[i].no, tmpDatas);
			}
		}
		//탐사가
		for(int i = 0; i < explorerDatas.Count; i++)
		{
			List<SkillData> tmpDatas = new List<SkillData>();
			for(int j = 0; j < explorerSkillDatas.Count; j++)
			{
				if(explorerDatas[i].no == explorerSkillDatas[j].no)
				{
					tmpDatas.Add(explorerSkillDatas[j]);
				}
			}
			if(!mExplorerSkillTable.ContainsKey(explorerDatas[i].no))
			{
				mExplorerSkillTable.Add(explorerDatas[i].no, tmpDatas);
			}
		}

	}

	/// <summary>
	/// Rebuilds the bonus totals from the skills in the user data. Skill types in mSkillTypeMap are
	/// left out.
	/// </summary>
	public void CreateSkillValue()
	{
		// Both totals are cleared before the null check, so a missing farmer list leaves every
		// lookup at 0.
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		FARMER_SKILL_VALUE.Clear();
		EXPLORER_SKILL_VALUE.Clear();
		if(mUd.farmerList == null)
		{
			return;
		}
		for(int i = 0; i < mUd.farmerList.Count; i++)
		{
			for(int k = 0; k < mUd.farmerList[i].skillList.Count; k++)
			{
				// Each owned skill is resolved through the tables built by CreateSkillData, so
				// that method must have run first.
				SkillData mSkillData = FindSkillData(1, mUd.farmerList[i].no, mUd.farmerList[i].skillList[k]);
				if(!CheckSingleSkill(mSkillData.skillType))
				{
					if(FARMER_SKILL_VALUE.ContainsKey(mSkillData.skillType))
					{
						float tmpVal = FARMER_SKILL_VALUE[mSkillData.skillType];
						tmpVal += mSkillData.skillAbility;
						FARMER_SKILL_VALUE[mSkillData.skillType] = tmpVal;
					}
					else
					{
						FARMER_SKILL_VALUE.Add(mSkillData.skillType, mSkillData.skillAbility);
					}
				}
			}
		}
		for(int i = 0; i < mUd.explorerList.Count; i++)
		{
			for(int k = 0; k < mUd.explorerList[i].skillList.Count; k++)
			{
				SkillData mSkillData = FindSkillData(2, mUd.explorerList[i].no, mUd.explorerList[i].skillList[k]);
				if(!CheckSingleSkill(mSkillData.skillType))
				{
					if(EXPLORER_SKILL_VALUE.ContainsKey(mSkillData.skillType))
					{
						float tmpVal = EXPLORER_SKILL_VALUE[mSkillData.skillType];
						tmpVal += mSkillData.skillAbility;
						EXPLORER_SKILL_VALUE[mSkillData.skillType] = tmpVal;
					}
					else
					{
						EXPLORER_SKILL_VALUE.Add(mSkillData.skillType, mSkillData.skillAbility);
					}
				}
			}
		}

	}

	/// <summary>
	/// Picks up to six farmer numbers to offer for scouting and passes them, sorted, to
	/// SetScoutFarmerData. Farmers numbered above 30 are excluded unless the user owns them at
	/// enchant below 10. Those numbered 30 or below are excluded only when owned at enchant 10 or
	/// more.
	/// </summary>
	public void CreateScoutFarmerData()
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}

		List<FarmerData> fs = DataInfo.Instance.getFarmerDataList();
		List<FarmerData> tfarr1 = new List<FarmerData>();//진화된놈들
		for(int i = 0; i < fs.Count; i++)
		{
			UserFarmerData ufd = FindUserFarmerData(fs[i].no, 1);
			if(fs[i].no > 30)
			{
				if(ufd != null)
				{
					if(ufd.enchant >= 10)
					{
						if(!tfarr1.Contains(fs[i]))
						{
							tfarr1.Add(fs[i]);
						}
					}
				}
				else
				{
					if(!tfarr1.Contains(fs[i]))
					{
						tfarr1.Add(fs[i]);
					}
				}
			}
			else
			{
				if(ufd != null)
				{
					if(ufd.enchant >= 10)
					{
						if(!tfarr1.Contains(fs[i]))
						{
							tfarr1.Add(fs[i]);
						}
					}
				}
			}
		}
		//두배열빼기


		FarmerData[] tmparr1 = fs.ToArray ();
		FarmerData[] tmpfarr1 = (FarmerData[])tmparr1.Clone ();
		var tmpel2list = tmpfarr1.ToList();
		// rmtfl is every farmer not excluded above; it feeds the rating split below.
		List<FarmerData> rmtfl = tmpel2list.Except (tfarr1).ToList ();//진화가안된놈들-

		//이미가진놈빼야함
		List<FarmerData> tmpfs = new List<FarmerData>();
		for(int i = 0; i < fs.Count; i++)
		{
			for(int k = 0; k < mUd.farmerList.Count; k++)
			{
				if(fs[i].no == mUd.farmerList[k].no)
				{
					tmpfs.Add(fs[i]);
				}
			}
		}

		List<FarmerData> rmtfdl = tmpel2list.Except (tmpfs).ToList ();

		List<int> ren = new List<int>();
		List<FarmerData> tmpd = new List<FarmerData>();
		List<FarmerData> tmps = new List<FarmerData>();
		// Ratings 1–3 form one pool and ratings 4, 5, 6 and 9 the other. A farmer with any other
		// rating is never offered.
		for(int i = 0; i < rmtfl.Count; i++)
		{
			if(rmtfl[i].rating == 1 || rmtfl[i].rating == 2 || rmtfl[i].rating == 3)
			{
				tmpd.Add(rmtfl[i]);
			}
			else if(rmtfl[i].rating == 4 || rmtfl[i].rating == 5 || rmtfl[i].rating == 6 || rmtfl[i].rating == 9)
			{
				tmps.Add(rmtfl[i]);
			}
		}
		//기간한정캐릭터(기간지났으면안나오게됨)
		if(StartMain.mPeriodLimitFlag)
		{
			PeriodLimitData pdd = DataInfo.Instance.getPeriodLimitData();
			FarmerData ffrm = FindFarmerData(pdd.farmerNo);
			if(!tmps.Contains(ffrm))
			{
				tmps.Add(ffrm);
			}
		}


		List<FarmerData> tmpd1 = Util.ShuffleList (tmpd);
		List<FarmerData> tmps1 = Util.ShuffleList (tmps);

		int cnt1 = tmpd1.Count;
		int cnt2 = tmps1.Count;

		// Takes up to 4 distinct numbers from the shuffled first pool, then fills up to 6 in total
		// from the second. If the first pool has only 2, the second may supply up to 4. Either
		// pool may run short, so fewer than six can result.
		for(int i = 0; i < cnt1; i++)
		{
			if(!ren.Contains(tmpd1[i].no))
			{
				ren.Add (tmpd1[i].no);
			}
			if(ren.Count >= 4)
			{
				break;
			}
		}

		for(int i = 0; i < cnt2; i++)
		{
			if(!ren.Contains(tmps1[i].no))
			{
				ren.Add (tmps1[i].no);
			}
			if(ren.Count >= 6)
			{
				break;
			}
		}
		ren.Sort();

		SetScoutFarmerData(ren);
	}
	
	/// <summary>
	/// Orders farmers by ascending price. If either is null it reports them as equal, which fits
	/// List.Sort's Comparison signature.
	/// </summary>
	private int GoldPriceFarmerCompare(FarmerData t1, FarmerData t2) 
	{
		if (t1 != null && t2 != null) 
		{
			if(t1.price < t2.price)
			{
				return -1;
			}
			else if (t1.price > t2.price)
			{
				return 1;
			}
			else if (t1.price == t2.price)
			{
				return 0;
			}
			else
			{
				return 0;
			}
		}				
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Same selection as CreateScoutFarmerData, using explorers and the period limit's explorerNo.
	/// The chosen numbers are passed to SetScoutExplorerData in draw order, without sorting.
	/// </summary>
	public void CreateScoutExplorerData()
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}

		List<ExplorerData> es = DataInfo.Instance.getExplorerDataList();
		List<ExplorerData> tearr1 = new List<ExplorerData>();//진화된놈들
		for(int i = 0; i < es.Count; i++)
		{
			UserExplorerData ued = FindUserExplorerData(es[i].no, 1);
			if(es[i].no > 30)
			{
				if(ued != null)
				{
					if(ued.enchant >= 10)
					{
						if(!tearr1.Contains(es[i]))
						{
							tearr1.Add(es[i]);
						}
					}
				}
				else
				{
					if(!tearr1.Contains(es[i]))
					{
						tearr1.Add(es[i]);
					}
				}
			}
			else
			{
				if(ued != null)
				{
					if(ued.enchant >= 10)
					{
						if(!tearr1.Contains(es[i]))
						{
							tearr1.Add(es[i]);
						}
					}
				}
				
			}
		}
		//두배열빼기
		
		
		ExplorerData[] tmparr1 = es.ToArray ();
		ExplorerData[] tmpfarr1 = (ExplorerData[])tmparr1.Clone ();
		var tmpel2list = tmpfarr1.ToList();
		List<ExplorerData> rmtel = tmpel2list.Except (tearr1).ToList ();//진화가안된놈들-
		
		//이미가진놈빼야함
		List<ExplorerData> tmpes = new List<ExplorerData>();
		for(int i = 0; i < es.Count; i++)
		{
			for(int k = 0; k < mUd.explorerList.Count; k++)
			{
				if(es[i].no == mUd.explorerList[k].no)
				{
					tmpes.Add(es[i]);
				}
			}
		}
		
		List<ExplorerData> rmted = tmpel2list.Except (tmpes).ToList ();
		
		List<int> ren = new List<int>();
		List<ExplorerData> tmpd = new List<ExplorerData>();
		List<ExplorerData> tmps = new List<ExplorerData>();
		for(int i = 0; i < rmtel.Count; i++)
		{
			if(rmtel[i].rating == 1 || rmtel[i].rating == 2 || rmtel[i].rating == 3)
			{
				tmpd.Add(rmtel[i]);
			}
			else if(rmtel[i].rating == 4 || rmtel[i].rating == 5 || rmtel[i].rating == 6 || rmtel[i].rating == 9)
			{
				tmps.Add(rmtel[i]);
			}
		}
		//기간한정캐릭터(기간지났으면안나오게됨)
		if(StartMain.mPeriodLimitFlag)
		{
			PeriodLimitData pdd = DataInfo.Instance.getPeriodLimitData();
			ExplorerData ffrm = FindExplorerData(pdd.explorerNo);
			if(!tmps.Contains(ffrm))
			{
				tmps.Add(ffrm);
			}
		}

		List<ExplorerData> tmpd1 = Util.ShuffleList (tmpd);
		List<ExplorerData> tmps1 = Util.ShuffleList (tmps);

		
		int cnt2 = tmpd1.Count;
		int cnt3 = tmps1.Count;

		for(int i = 0; i < cnt2; i++)
		{
			if(!ren.Contains(tmpd1[i].no))
			{
				ren.Add (tmpd1[i].no);
			}
			if(ren.Count >= 4)
			{
				break;
			}
		}

		for(int i = 0; i < cnt3; i++)
		{
			if(!ren.Contains(tmps1[i].no))
			{
				ren.Add (tmps1[i].no);
			}
			if(ren.Count >= 6)
			{
				break;
			}
		}
		
		SetScoutExplorerData(ren);
	}
	
	/// <summary>
	/// Ascending price comparison for explorers; a null on either side compares as equal.
	/// </summary>
	private int GoldPriceExplorerCompare(ExplorerData t1, ExplorerData t2) 
	{
		if (t1 != null && t2 != null) 
		{
			if(t1.price < t2.price)
			{
				return -1;
			}
			else if (t1.price > t2.price)
			{
				return 1;
			}
			else if (t1.price == t2.price)
			{
				return 0;
			}
			else
			{
				return 0;
			}
		}				
		else
		{
			return 0;
		}
	}
	/// <summary>
	/// Null when no row matches both rating and skillNo.
	/// </summary>
	public SkillOpenData FindSkillOpenData(int rating, int skillNo)
	{
		SkillOpenData skOpenAbility = null;
		List<SkillOpenData> SkillOpenDatas = DataInfo.Instance.getSkillOpenDataList();
		for(int i = 0; i < SkillOpenDatas.Count; i++)
		{
			if(SkillOpenDatas[i].rating == rating && SkillOpenDatas[i].skillNo == skillNo)
			{
				skOpenAbility = SkillOpenDatas[i];
				break;
			}
		}
		return skOpenAbility;
	}

	/// <summary>
	/// Reads the totals built by CreateSkillValue. Returns 0 for a skill type with no total or a
	/// dataType other than 1 or 2.
	/// </summary>
	public float FindSkillValue(int dataType, int skillType)
	{
		float abl = 0f;
		if(dataType == 1)
		{
			if(FARMER_SKILL_VALUE.ContainsKey(skillType))
			{
				abl = FARMER_SKILL_VALUE[skillType];
			}
		}
		else if(dataType == 2)
		{
			
			if(EXPLORER_SKILL_VALUE.ContainsKey(skillType))
			{
				abl = EXPLORER_SKILL_VALUE[skillType];
			}
		}
		
		return abl;
	}

	/// <summary>
	/// dataType 1 reads the farmer table and 2 the explorer table. Any other value returns null.
	/// </summary>
	public List<SkillData> FindSkillDataList(int dataType, int charNo)
	{
		if(dataType == 1)
		{
			return (List<SkillData>)mFarmerSkillTable[charNo];
		}
		else if(dataType == 2)
		{
			return (List<SkillData>)mExplorerSkillTable[charNo];
		}
		return null;
	}

	/// <summary>
	/// Chooses the farmer or explorer info list by dataType and returns the row whose no equals
	/// skillType, or null.
	/// </summary>
	public SkillInfoData FindSkillInfoData(int dataType, int skillType)
	{
		List<SkillInfoData> SkillInfoDatas = null;
		if(dataType == 1)
		{
			SkillInfoDatas = DataInfo.Instance.getFarmerSkillInfoDataList();
		}
		else if(dataType == 2)
		{
			SkillInfoDatas = DataInfo.Instance.getExplorerSkillInfoDataList();
		}
		
		for(int i = 0; i < SkillInfoDatas.Count; i++)
		{
			if(SkillInfoDatas[i].no == skillType)
			{
				return SkillInfoDatas[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Finds skillNo in the character's skill list from FindSkillDataList; null when the character
	/// has no such skill.
	/// </summary>
	public SkillData FindSkillData(int dataType, int charNo, int skillNo)
	{
		List<SkillData> SkillDatas = FindSkillDataList(dataType, charNo);
		
		for(int i = 0; i < SkillDatas.Count; i++)
		{
			if(SkillDatas[i].skillNo == skillNo)
			{
				return SkillDatas[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Chooses a rare or normal crop. The rare weight is mRareCropRete × (1 + rate1 + rate2 + gear
	/// ability) and the normal weight is 100 minus that. With base 5, rate1 0.2, rate2 0.1 and no
	/// gear this gives {6.5, 93.5}.
	/// </summary>
	public Hashtable FindCropNo(float rate1, float rate2)
	{
		Hashtable ht = new Hashtable();
		double ddd1 = (double)mRareCropRete + (double)mRareCropRete * (double)rate1; 
		double ddd2 = (double)ddd1 + (double)mRareCropRete * (double)rate2; 
		double ddd4 = (double)ddd2 + (double)mRareCropRete * (double)FindGearSkillAbility(1, 2); 
		float[] rateTable = new float[2]{(float)ddd4, (float)(100-ddd4)};
		
		int mRandom = Rand(rateTable);
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		// During the tutorial, before the user's tutorial flag is set, the result is forced to a
		// normal crop.
		if(StartMain.Instance.isTutorial && mUd.tutorial == 0)
		{
			mRandom = 1;
		}
		//0 희귀작물
		if(mRandom == 0)
		{
			StartMain.Instance.PlayEffect("rare_crop_find");
			ht.Add("type", 2);
			// Rand returns a 0-based index into the rare crop table, and the +1 turns it into a
			// 1-based crop number.
			int mDiceNo = FindRareCropNo() + 1;
			ht.Add("cropNo", mDiceNo);
		}
		//1 일반작물
		else if(mRandom == 1)
		{
			if(mNewCropNoList.Count > 0)
			{
				ht.Add("type", 1);
				int rn = iRandom.Range(0, mNewCropNoList.Count);
				ht.Add("cropNo", mNewCropNoList[rn]);
			}
			else
			{
				// Null only when a normal crop is drawn and mNewCropNoList is empty, so callers
				// must handle no result.
				return null;
			}
		}
		
		return ht;
	}

	/// <summary>
	/// Draws an index into the rare crop table, weighted by each row's drop value. Returns -1 when
	/// all drops are 0.
	/// </summary>
	public int FindRareCropNo()
	{
		List<RareCropMineralData> RareCropMineralDatas = DataInfo.Instance.getRareCropDataList();
		float[] rateTable = new float[RareCropMineralDatas.Count];
		
		for(int i = 0; i < RareCropMineralDatas.Count; i++)
		{
			rateTable[i] = RareCropMineralDatas[i].drop;
		}
		
		int mRandom = Rand(rateTable);
		return mRandom;
	}
	
	/// <summary>
	/// Returns the ability value of the user's gear at its current level. Returns 0 when the user
	/// has no such gear or no table row exists for that level.
	/// </summary>
	public float FindGearSkillAbility(int gearType, int gearNo)
	{
		float gearAbl = 0f;
		
		UserGearLevelData userGearLevelData = FindUserGearData(gearType, gearNo);
		
		if(userGearLevelData == null)
		{
			return gearAbl;
		}
		
		GearData gearData = FindGearData(gearType, gearNo, userGearLevelData.level);
		
		if(gearData != null)
		{
			gearAbl = gearData.abilityValue;
		}
		
		return gearAbl;		
	}

	/// <summary>
	/// Same weighting as FindCropNo, using mRareMineralRete and gear (2, 2), with no tutorial
	/// override. Null when a normal mineral is drawn and mMineralNoList is empty.
	/// </summary>
	public Hashtable FindMineralNo(float rate1, float rate2)
	{
		Hashtable ht = new Hashtable();
		double ddd1 = (double)mRareMineralRete + (double)mRareMineralRete * (double)rate1; 
		double ddd2 = (double)ddd1 + (double)mRareMineralRete * (double)rate2; 
		double ddd4 = (double)ddd2 + (double)mRareMineralRete * (double)FindGearSkillAbility(2, 2); 
		float[] rateTable = new float[2]{(float)ddd4, (float)(100-ddd4)};
		
		int mRandom = Rand(rateTable);
		//0 희귀광물
		if(mRandom == 0)
		{
			StartMain.Instance.PlayEffect("rare_mineral_find");
			ht.Add("type", 2);
			int mDiceNo = FindRareMineralNo() + 1;
			ht.Add("mineralNo", mDiceNo);
		}
		//1 일반광물
		else if(mRandom == 1)
		{
			if(mMineralNoList.Count > 0)
			{
				ht.Add("type", 1);
				int rn = iRandom.Range(0, mMineralNoList.Count);
				ht.Add("mineralNo", mMineralNoList[rn]);
			}
			else
			{
				return null;
			}
		}

		return ht;
	}

	public int FindRareMineralNo()
	{
		List<RareCropMineralData> RareCropMineralDatas = DataInfo.Instance.getRareMineralDataList();
		float[] rateTable = new float[RareCropMineralDatas.Count];
		
		for(int i = 0; i < RareCropMineralDatas.Count; i++)
		{
			rateTable[i] = RareCropMineralDatas[i].drop;
		}
		
		int mRandom = Rand(rateTable);
		return mRandom;
	}

	/// <summary>
	/// Sums the counts of type-1 entries only, in the crop list for dataType 1 and the mineral list
	/// for dataType 2. Rare entries are not counted.
	/// </summary>
	public int FindUserCropMineralTotalCount(int dataType)
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		int total = 0;
		if(dataType == 1)
		{
			for(int i = 0; i < mUd.cropList.Count; i++)
			{
				if(mUd.cropList[i].type == 1)
				{
					total += mUd.cropList[i].count;
				}
			}
		}
		else if(dataType == 2)
		{
			for(int i = 0; i < mUd.mineralList.Count; i++)
			{
				if(mUd.mineralList[i].type == 1)
				{
					total += mUd.mineralList[i].count;
				}
			}
		}
		return total;
	}

	public ScienceLabData FindScienceLabData(int skillNo, int skillLv)
	{
		List<ScienceLabData> ScienceLabDatas = DataInfo.Instance.getScienceLabDataList();
		for(int i = 0; i < ScienceLabDatas.Count; i++)
		{
			if(ScienceLabDatas[i].skillNo == skillNo && ScienceLabDatas[i].skillLv == skillLv)
			{
				return ScienceLabDatas[i];
			}
		}
		return null;
	}

	public UserScienceLabData FindUserScienceLabData(int skillType, int skillNo)
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		
		for(int i = 0; i < mUd.scienceLabList.Count; i++)
		{
			if(mUd.scienceLabList[i].skillType == skillType && mUd.scienceLabList[i].skillNo == skillNo)
			{
				return mUd.scienceLabList[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Adds the abilities of the user's entries for skillNo under skill types 1 and 2, each taken
	/// from the table row at that entry's level. A missing entry contributes 0.
	/// </summary>
	public float FindScienceLabSkillAbility(int skillNo)
	{
		UserScienceLabData walletUserScienceLabData = FindUserScienceLabData(1, skillNo);
		UserScienceLabData batteryUserScienceLabData = FindUserScienceLabData(2, skillNo);
		
		if(walletUserScienceLabData == null && batteryUserScienceLabData == null)
		{
			return 0f;
		}
		
		float walletSkillAbility = 0f;
		float batterySkillAbility = 0f;
		
		if(walletUserScienceLabData == null)
		{
			walletSkillAbility = 0f;
		}
		else
		{
			ScienceLabData walletScienceLabData = FindScienceLabData(skillNo, walletUserScienceLabData.skillLv);
			walletSkillAbility = walletScienceLabData.skillAbility;
		}
		if(batteryUserScienceLabData == null)
		{
			batterySkillAbility = 0f;
		}
		else
		{
			ScienceLabData batteryScienceLabData = FindScienceLabData(skillNo, batteryUserScienceLabData.skillLv);
			batterySkillAbility = batteryScienceLabData.skillAbility;
		}
		
		return walletSkillAbility + batterySkillAbility;
	}

	/// <summary>
	/// mLoadageFlag stays true only while the normal crop and mineral total is below the base's
	/// loadage. With loadage 100, counts of 60 and 40 set it to false.
	/// </summary>
	public void CheckLoadageFlag()
	{
		if(mUd == null)
		{
			mUd = DataInfo.Instance.getUserData();
		}
		
		int cropCount = FindUserCropMineralTotalCount(1);
		int mineralCount = FindUserCropMineralTotalCount(2);
		
		SpaceBaseData mSBD = FindSpaceBaseData(mUd.spaceBaseLv);
		if(cropCount + mineralCount >= mSBD.loadage)
		{
			mLoadageFlag = false;
		}
		else
		{
			mLoadageFlag = true;
		}
	}

	/// <summary>
	/// Weighted pick: r is uniform in [0, sum) and weights are subtracted in order until r falls
	/// below one. For {30, 70} with r = 45, the first weight fails, r becomes 15 and index 1 is
	/// returned. A zero sum returns -1.
	/// </summary>
	public int Rand(float[] rateTable )
	{
		float sum = 0f;
		for ( int i =0 ; i < rateTable.Length ; i++ )
			sum += rateTable[i];
		if ( sum == 0f )
			return -1;
		float r = (float)random.NextDouble () * sum;        
		int dice = 0;
		for ( int i = 0; i < rateTable.Length; ++i )
		{
			if ( r < rateTable[i] )
			{
				return dice;
			}
			else
			{
				r -= rateTable[i];
			}
			dice++;
		}
		
		// Reached only if rounding leaves r at or above the last weight.
		return -1;
	}

	/// <summary>
	/// True when skillType appears in mSkillTypeMap; CreateSkillValue skips such types.
	/// </summary>
	public bool CheckSingleSkill(int skillType)
	{
		for(int i = 0; i < mSkillTypeMap.Length; i++)
		{
			if(mSkillTypeMap[i] == skillType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Weighted index from eventRates1 or eventRates2. Any other type returns 0, which is also a
	/// valid Rand index.
	/// </summary>
	public int GetEventRateFlag(int type)
	{
		int flag = 0;
		if(type == 1)
		{
			flag = Rand(eventRates1);
		}
		else if(type == 2)
		{
			flag = Rand(eventRates2);
		}
		
		return flag;
	}

	/// <summary>
	/// Subtracts three reductions, each computed from the original gold, so they add up rather than
	/// compound. With 1000 gold and values 0.1, 0.05 and 0.05 the result is about 1000 − 100 − 50 −
	/// 50 = 800.
	/// </summary>
	public BigInteger SumGoldBySkill(BigInteger gold)
	{
		BigInteger goldd = gold - gold.MulWithFloat(FindSkillValue(1, mAlienGoldSumSu));
		goldd = goldd - gold.MulWithFloat(FindSkillValue(2, 23));
		goldd = goldd - gold.MulWithFloat(FindScienceLabSkillAbility(2));
		return goldd;
	}

}
