/*
 * Skill-adjusted cost formulas, "new" icon checks for upgrades and character level-ups, alien
 * trace picking and table loading for the DataManager singleton. The cost helpers subtract
 * fractions of the base amount returned by FindSkillValue and FindScienceLabSkillAbility. The icon
 * checks read the cached user data mUd, loading it from DataInfo on first use. They compare owned
 * materials, gold (parsed from a string into a BigInteger), cash or mineral counts against the
 * next-level table row, then switch indicators on MenuBar, InGame_Event and per-character objects.
 * Each static Load method increments the shared mLoadDataCount before handing its parsed list to
 * the DataInfo singleton.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;

// 데이터 읽기 / 쓰기 담당
// 유저 데이터 동기화
// 레벨 계산
// 가격 계산
// 생산량 계산
// 제작 계산
// 확률 계산
// 각종 기계 계산
// 인게임 이벤트 계산	
// 각종 기본 계산은 다 여기서 나간다.

public partial class DataManager : MonoSingleton<DataManager> 
{
	#region 로그인 타입
	/// <summary>
	/// Every member has an explicit number, so the numeric values stay the same if members are
	/// reordered or new ones are inserted.
	/// </summary>
	public enum LoginType
	{
		NONE = 0,
		GUEST = 1, // 게스트
		FACEBOOK = 2, // 페이스북
		GOOGLE_GAME = 3, // 구글 게임
		APPLE = 4, // 애플
	}
	#endregion

	// 스킬 적용 미네랄 계산
	public long SumMineralBySkill(long mineral) // 고정값 미네랄
	{
		// Each of the three reductions is a fraction of the original mineral, not of the running
		// total, so the fractions add up rather than compound: 1000 with values 0.1, 0.05 and 0.02
		// gives 1000 - 100 - 50 - 20 = 830.
		double minus = mineral - (mineral * FindSkillValue(1, 21));
		double minus2 = minus - (mineral * FindSkillValue(2, 24));
		double minus3 = minus2 - (mineral * FindScienceLabSkillAbility(3));
		// The cast truncates toward zero, and unlike SumMixGold there is no floor at 0, so
		// fractions summing past 1 give a negative cost.
		return (long)minus3;
	}

	public long SumStudyMineralBySkill(long mineral) // 학습 미네랄 스킬 검사
	{
		// Same additive pattern as SumMineralBySkill, but with the study-related skill slots
		// (1,22), (2,25) and lab ability 11.
		double minus = mineral - (mineral * FindSkillValue(1, 22));
		double minus2 = minus - (mineral * FindSkillValue(2, 25));
		double minus3 = minus2 - (mineral * FindScienceLabSkillAbility(11));
		return (long)minus3;
	}

	// 스킬에 의한 증감
	public long CheckScienceSkillSum(long number, int skillNo, bool sumFlag)
	{
		// The ability value is read as a fraction of number: with 200 and an ability of 0.1,
		// sumFlag true gives 220 and false gives 180, truncated by the final cast.
		double result = 0;
		if(sumFlag == true)
		{
			result = number + (number * FindScienceLabSkillAbility(skillNo));
		}
		else
		{
			result = number - (number * FindScienceLabSkillAbility(skillNo));
		}
		return (long)result;
	}

	public int SumShortageMaterialPrice(int cashPrice, int nowCount, int nextCount)
	{		
		int result = 0;
		// The price scales with the missing share of the material, times a third: cashPrice 300,
		// nowCount 2, nextCount 5 gives 300 * 0.6 * 0.33 = about 59.4. When nowCount equals
		// nextCount the factor is 0, and when it exceeds nextCount the result goes negative.
		double temp = cashPrice * (1 - ((double)nowCount / nextCount)) * 0.33f;		
		// Math.Truncate drops the fraction toward zero, so 59.4 becomes 59 before the int
		// conversion.
		result = (int)(Math.Truncate(temp));
		return result;
	}

	public System.Collections.Hashtable CheckAlienTrace()
	{
		System.Collections.Hashtable resultTable = null;		
		
		// Groups are scanned in order, and the first one holding between 1 and 10 entries wins.
		// Empty groups and groups over 10 entries are skipped.
		for(int i = 0; i < ALIEN_TRACE_VALUE.Count; i++)
		{
			// The table is indexed from 1, so loop index i reads group i + 1, which is also the
			// group number returned.
			List<int> getKeyValue = ALIEN_TRACE_VALUE[i + 1];
			if(getKeyValue.Count > 0 && getKeyValue.Count <= 10)
			{
				// A random entry of the qualifying group is chosen, and break stops the scan after
				// that single pick.
				int rand = iRandom.Range(0, getKeyValue.Count);

				resultTable = new System.Collections.Hashtable();
				resultTable.Add("groupNo", i + 1);
				resultTable.Add("tarceNo", getKeyValue[rand]);
				break;
			}
		}
		// The result is null when no group qualifies, so callers must check for null before
		// reading "groupNo" or "tarceNo".
		return resultTable;
	}

	public void CheckMenuBarNewBtn()
{	
	// Nothing happens outside the in-game event mode, so no icon or name tag is touched then.
	if(InGame_Event.isInGameEvent)
	{
		// mUd is filled lazily from DataInfo, and the same check appears in the other methods here
		// that read user data.
		if(mUd == null)
		{
			mUd = MonoSingleton<DataInfo>.Instance.getUserData();
		}

		// 건축 뉴 아이콘 검사
		SpaceBaseData spaceData = FindSpaceBaseData(mUd.spaceBaseLv + 1);
		// A null row means the base is already at its highest level in the table, so nothing can
		// be upgraded.
		if(spaceData != null)
		{
			// 재료와 골드 체크		
			if(FindKeepUserItemCount(spaceData.material) >= spaceData.materialCount 
				&& BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(spaceData.lvUpGold)))
			{
				MonoSingleton<MenuBar>.Instance.ViewSpaceBaseNewsIcon(true);
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(1);
			}
			else
			{
				MonoSingleton<MenuBar>.Instance.ViewSpaceBaseNewsIcon(false);
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(1);
			}
		}
		else
		{
			// Only the menu bar icon is hidden here, and explore name tag 1 keeps whatever state
			// it had.
			MonoSingleton<MenuBar>.Instance.ViewSpaceBaseNewsIcon(false);
		}

		// 임무 뉴 아이콘 검사
		if(PlayerPrefsManager.getPrefsInt("mission_news") > 0)
		{
			MonoSingleton<MenuBar>.Instance.ViewMissionNewsIcon(true);
		}
		else
		{
			MonoSingleton<MenuBar>.Instance.ViewMissionNewsIcon(false);
		}

		// H2O 업그레이드 가능한지 찾아보자
		H2OGeneratorData h2OData = FindH2OGeneratorData(mUd.h2OGeneratorLv + 1);
		// The farm name tags are numbered 1 for H2O, 2 for O2 and 3 for the spaceship. The explore
		// tags are numbered 1 for the space base, then 2 to 4 for depository, radar and induce.
		if(h2OData != null)
		{
			if(FindKeepUserItemCount(h2OData.material) >= h2OData.materialCount 
				&& BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(h2OData.lvUpGold)))
			{
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOn(1);
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(1);
			}
		}
		else
		{
			MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(1);
		}

		// O2 업그레이드 가능한지 찾아보자
		O2DefecatorData o2Data = FindO2DefecatorData(mUd.o2DefecatorLv + 1);
		if(o2Data != null)
		{
			if(FindKeepUserItemCount(o2Data.material) >= o2Data.materialCount 
				&& BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(o2Data.lvUpGold)))
			{
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOn(2);
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(2);
			}
		}
		else
		{
			MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(2);
		}

		// 우주선 업그레이드 가능한지 찾아보자
		SpaceShipData spaceshipData = FindSpaceShipData(mUd.spaceShipLv + 1);
		if(spaceshipData != null)
		{
			if(FindKeepUserItemCount(spaceshipData.material) >= spaceshipData.materialCount 
				&& BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(spaceshipData.lvUpGold)))
			{
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOn(3);
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(3);
			}
		}
		else
		{
			MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagRightOff(3);
		}
		
		// 미네랄 디폿
		MineralDepositoryData mineralDepositoryData = FindMineralDepositoryData(mUd.mineralDepositoryLv + 1);
		// The mineral depository, radar and induce checks compare only skill-adjusted gold
		// (goldUpgrade), with no material count.
		if(mineralDepositoryData != null)
		{
			// 골드 체크
			if(BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(mineralDepositoryData.goldUpgrade)))
			{
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(2);
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(2);
			}
		}
		else
		{
			MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(2);
		}

		// 미네랄 레이더
		MineralRadarData mineralRadarData = FindMineralRadarData(mUd.mineralRadarLv + 1);
		if(mineralRadarData != null)
		{
			// 골드 체크
			if(BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(mineralRadarData.goldUpgrade)))
			{
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(3);
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(3);
			}
		}
		else
		{
			MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(3);
		}

		// 미네랄 인듀스
		MineralInduceData mineralInduceData = FindMineralInduceData(mUd.mineralInduceLv + 1);
		if(mineralInduceData != null)
		{
			// 골드 체크
			if(BigInteger.Parse(mUd.userGold) >= SumGoldBySkill(BigInteger.Parse(mineralInduceData.goldUpgrade)))
			{
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOn(4);
			}
			else
			{
				MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(4);
			}
		}
		else
		{
			MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagRightOff(4);
		}
	}
}


/// <summary>
/// Returns the count of the first mineralList entry whose no matches itemNo, or 0 when the user
/// holds none, so a missing item counts as zero owned.
/// </summary>
private int FindKeepUserItemCount(int itemNo)
{
	if(mUd == null)
	{
		mUd = MonoSingleton<DataInfo>.Instance.getUserData();
	}		

	int result = 0;
	// This is a linear search that stops at the first match, so a duplicate entry for the same
	// item number is never read.
	for(int i = 0; i < mUd.mineralList.Count; i++)
	{			
		if(mUd.mineralList[i].no == itemNo)
		{
			result = mUd.mineralList[i].count;
			break;
		}
	}
	return result;
}	

// 케릭터 인게임 이벤트 처리
public void CheckLevelUpNewIcon()
{
	if(mUd == null)
	{
		mUd = MonoSingleton<DataInfo>.Instance.getUserData();
	}

	// 파머 체크
	for(int i = 0; i < mUd.farmerList.Count; i++)
	{
		bool isNew = false;
		FarmerData farmerData = null;
		// Type 1 is looked up in the regular farmer table and type 2 in the alien table. The same
		// type split drives the price check below.
		if(mUd.farmerList[i].type == 1)
		{
			farmerData = FindFarmerData(mUd.farmerList[i].no);
		}else if(mUd.farmerList[i].type == 2)
		{
			farmerData = FindFarmerAlienData(mUd.farmerList[i].no);
		}

		// Level-up is offered only below maxLevel, so a character at max level always gets isNew
		// false.
		if(farmerData.maxLevel > mUd.farmerList[i].level)
		{
			// 오호라 업 그레이드를 할 수 있다!
			long price = 0; // 가격 초기화
			if(mUd.farmerList[i].type == 1)
			{
				// 파밍에서 이다.	
				LevelUpPriceData levelPriceData = FindCharacterLevelUpData(mUd.farmerList[i].level + 1);
				if(levelPriceData != null)
				{
					// 가격 검사 : 골드 또는 캐시
					if(levelPriceData.type == 1)
					{						
						if(BigInteger.Parse(mUd.userGold) >= (BigInteger)levelPriceData.price)
						{
							isNew = true;

						}else
						{
							isNew = false;
						}
					}else if(levelPriceData.type == 2)
					{
						if(mUd.userCash >= levelPriceData.price)
						{
							isNew = true;
						}else
						{
							isNew = false;
						}
					}
				}else
				{
					isNew = false;
				}
			}else if(mUd.farmerList[i].type == 2)
			{
				// 파밍에서 이다. - 외계인은 미네랄로 검사한다.
				price = FindAlienLevelUpPirce(mUd.farmerList[i].level + 1);
				// 1은 미네랄이다.
				UserCropMineralData userCropMineralData = FindUserCropMineralData(1, 1, 2);
				if(userCropMineralData != null)
				{
					if(userCropMineralData.count >= price)
					{
						isNew = true;
					}else
					{
						isNew = false;
					}
				}else
				{
					isNew = false;
				}
			}
		}else
		{
			isNew = false;
		}

		// 파머는 출격을 안하고 있을때 뉴아이콘을 켜준다.
		if(mUd.farmerList[i].type == 1)
		{
			// Only type 1 characters that are not currently deployed get their icon changed. The
			// result computed for type 2 is not applied here.
			if(IsCharacterOutData(1, mUd.farmerList[i].no) == false)
			{
				// The dictionary key is "no_type", e.g. "7_1", and it must match how InGame_Event
				// filled mFarmerDic, or the indexer throws KeyNotFoundException.
				string keyName = string.Format("{0}_{1}", mUd.farmerList[i].no, mUd.farmerList[i].type);
				GameObject go = MonoSingleton<InGame_Event>.Instance.mFarmerDic[keyName];			
				go.GetComponent<Farmer>().OnOffNewIcon(isNew);
			}
		}		
	}
	

	// 익스플로러 체크
	for(int i = 0; i < mUd.explorerList.Count; i++)
	{
		bool isNew = false;
		ExplorerData explorerData = null;
		if(mUd.explorerList[i].type == 1)
		{
			explorerData = FindExplorerData(mUd.explorerList[i].no);
		}else if(mUd.explorerList[i].type == 2)
		{
			explorerData = FindExplorerAlienData(mUd.explorerList[i].no);
		}

		// This mirrors the farmer loop above, using the explorer and explorer-alien tables and the
		// same level-up price rules.
		if(explorerData.maxLevel > mUd.explorerList[i].level)
		{
			// 오호라 업 그레이드를 할 수 있다!
			long price = 0; // 가격 초기화
			if(mUd.explorerList[i].type == 1)
			{
				// 탐험에서 이다.	
				LevelUpPriceData levelPriceData = FindCharacterLevelUpData(mUd.explorerList[i].level + 1);
				if(levelPriceData != null)
				{
					// 가격 검사 : 골드 또는 캐시
					if(levelPriceData.type == 1)
					{						
						if(BigInteger.Parse(mUd.userGold) >= (BigInteger)levelPriceData.price)
						{
							isNew = true;

						}else
						{
							isNew = false;
						}
					}else if(levelPriceData.type == 2)
					{
						if(mUd.userCash >= levelPriceData.price)
						{
							isNew = true;
						}else
						{
							isNew = false;
						}
					}
				}else
				{
					isNew = false;
				}
			}else if(mUd.explorerList[i].type == 2) // 탐험에서 이다. - 외계인 찾기
			{			

				price = FindAlienLevelUpPirce(mUd.explorerList[i].level + 1);
				// 1은 미네랄이다.
				UserCropMineralData userCropMineralData = FindUserCropMineralData(1, 1, 2);
				if(userCropMineralData != null)
				{
					if(userCropMineralData.count >= price)
					{
						isNew = true;
					}else
					{
						isNew = false;
					}
				}else
				{
					isNew = false;
				}
			}
		}else
		{
			isNew = false;
		}

		// 익스플로러는 출격을 안하고 있을때 뉴아이콘을 켜준다.
		if(mUd.explorerList[i].type == 1)
		{
			// The explorer side passes 1 as the first argument where the farmer loop passes 2 (its
			// value here is 2), and it reads its object from mExplorerDic rather than mFarmerDic.
			if(IsCharacterOutData(2, mUd.explorerList[i].no) == false)
			{				
				string keyName = string.Format("{0}_{1}", mUd.explorerList[i].no, mUd.explorerList[i].type);
				GameObject go = MonoSingleton<InGame_Event>.Instance.mExplorerDic[keyName];			
				go.GetComponent<Explorer>().OnOffNewIcon(isNew);
			}
		}		
	}
}

public long SumMixGold(int gold)
{
	// The same additive reduction as SumMineralBySkill applies, using skill slots (1,18), (2,21)
	// and lab ability 5.
	double minus = gold - (gold * FindSkillValue(1, 18));
	double minus2 = minus - (gold * FindSkillValue(2, 21));	
	double minus3 = minus2 - (gold * FindScienceLabSkillAbility(5));

	// 음수면 가격이상, 이럴땐 가격0으로 리턴
	if(minus3 < 0)
	{
		// Reductions summing past 100% are clamped, so 1000 with 0.5, 0.4 and 0.2 gives -100,
		// which becomes 0.
		minus3 = 0;
	}
	
	return (long)minus3;
}

// 외계생명체 결정량 비율 찾기 함수
// 1 : 0.1, 2 : 0.05, 3:0.025 
public float[] FindAlienTraceRates()
{
	int gradeNo = 0;
	// The grades are checked in order 1, 2, 3, and the first grade whose trace list has fewer than
	// 10 entries is the one still being filled.
	for(int i = 1; i <= 3; i++) // 1 ~ 3등급 검색 한다.
	{
		UserAlienTraceData data = FindUserAlienTraceData(i);
		
		// 꽉 차지 않았으면 검색실시
		if(data.traceList.Count <  10)
		{
			gradeNo = i;
			break;
		}
	}

	// 나와야할 게이지 결정
	float per = 0;
	// If all three grades are full, gradeNo stays 0, no case matches, and per stays 0.
	switch (gradeNo) 
	{
	case 1:	per = 0.1f; break;
	case 2:	per = 0.05f; break;
	case 3:	per = 0.025f; break;
	}

	// 비율 저장
	float[] traceRates = new float[2];
	traceRates [0] = per;
	// The second slot is 100 minus the first, so grade 2 yields {0.05, 99.95}.
	traceRates [1] = 100 - per;

	return traceRates;	
}



// 제작랩에서 사용 - 미네랄 번호 순으로 정렬하는 비교 함수
public int BatchMixCompare(System.Collections.Hashtable t1, System.Collections.Hashtable t2)
{
	// If either table is null, the pair compares as equal (0), so its order relative to the other
	// is not defined by this comparer.
	if(t1 != null && t2 != null)
	{            
		// Hashtable에서 값 얻기 
	int pro1 = (int)t1["mineralNo"];
	int pro2 = (int)t2["mineralNo"];

	// This gives ascending order by mineral number: 3 against 5 returns -1, so the table with 3
	// sorts first.
	if(pro1 < pro2)
	{
		return -1;
	}
	
	if(pro1 > pro2)
	{
		return 1;
	}
	return 0;
	}
	return 0;
}

// 각종 데이터
#region 건축
// 건축물 데이터
private static void LoadSpaceBaseData(List<SpaceBaseData> data)
{
	// Each loader is static, so it touches only the static counter and the DataInfo singleton,
	// never instance state such as mUd. The count rises once per table delivered, before the list
	// is stored.
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setSpaceBaseDataList(data);
}
#endregion

#region 파밍
// 작물 데이터
private static void LoadCropData(List<CropData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setCropDataList(data);
}

// 미네랄 데이터
private static void LoadMineralData(List<MineralData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMineralDataList(data);
}

// 미네랄 제조 데이터
private static void LoadMixMineralData(List<MixMineralData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMixMineralDataList(data);
}

// 희귀작물 데이터
private static void LoadRareCropMineralData(List<RareCropMineralData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setRareCropDataList(data);
}


// 희귀 미네랄
private static void LoadRareMineralData(List<RareCropMineralData> data)
{
	// The rare mineral table uses the same row type as the rare crop table, and is stored through
	// a separate DataInfo setter.
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setRareMineralDataList(data);
}

// 파머 데이터
private static void LoadFarmerData(List<FarmerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmerDataList(data);
}
private static void LoadSkillInfoFarmerData(List<SkillInfoData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmerSkillInfoDataList(data);
}
private static void LoadSkillFarmerData(List<SkillData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmerSkillDataList(data);
}
private static void LoadFarmerAlienData(List<FarmerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmerAlienDataList(data);
}
/// <summary>
/// The farm space machine table is typed as FarmerData rows, just as the explore space machine
/// table below uses ExplorerData rows.
/// </summary>
private static void LoadFarmSpaceMachineData(List<FarmerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmSpaceMachineDataList(data);
}

// 우주선 데이터
private static void LoadSpaceShipData(List<SpaceShipData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setSpaceShipDataList(data);
}

// O2 제조기 데이터
private static void LoadO2DefecatorData(List<O2DefecatorData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setO2DefecatorDataList(data);
}

// H2O 제조기 데이터
private static void LoadH2OGeneratorData(List<H2OGeneratorData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setH2OGeneratorDataList(data);
}
#endregion

#region 탐험
// 익스플로러 데이터
private static void LoadExplorerData(List<ExplorerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExplorerDataList(data);
}
private static void LoadSkillInfoExplorerData(List<SkillInfoData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExplorerSkillInfoDataList(data);
}
private static void LoadSkillExplorerData(List<SkillData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExplorerSkillDataList(data);
}
private static void LoadExplorerAlienData(List<ExplorerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExplorerAlienDataList(data);
}
private static void LoadExploreSpaceMachineData(List<ExplorerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExploreSpaceMachineDataList(data);
}

// 미네랄 레이더 데이터
private static void LoadMineralRadarData(List<MineralRadarData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMineralRadarDataList(data);
}

// 미네랄 인듀스 데이터
private static void LoadMineralInduceData(List<MineralInduceData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMineralInduceDataList(data);
}

// 미네랄 저장소 데이터
private static void LoadMineralDepositoryData(List<MineralDepositoryData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMineralDepositoryDataList(data);
}
#endregion

#region 기어 정보
/// <summary>
/// The gear tables come in info and data pairs per area (farm and explore), and each pair goes to
/// its own DataInfo setters.
/// </summary>
private static void LoadGearInfoFarmData(List<GearInfoData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmGearInfoDataList(data);
}
private static void LoadGearFarmData(List<GearData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmGearDataList(data);
}

private static void LoadGearInfoExploreData(List<GearInfoData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExploreGearInfoDataList(data);
}
private static void LoadGearExploreData(List<GearData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setExploreGearDataList(data);
}
#endregion

#region 임무
private static void LoadDayMissionData(List<DayMissionData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setDayMissionDataList(data);
}
private static void LoadMissionInfoData(List<MissionInfoData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMissionInfoDataList(data);
}
private static void LoadMissionData(List<MissionData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMissionDataList(data);
}
#endregion

#region 퀴즈
private static void LoadQuizData(List<QuizData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setQuizDataList(data);
}
#endregion

#region 캐릭터슬롯
private static void LoadFarmerExplorerSlotData(List<FarmerExplorerSlotData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setFarmerExplorerSlotDataList(data);
}
#endregion

#region 외계인 조수
// 외계인 조수 데이터
private static void LoadAlienWorkerData(List<AlienWorkerData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setAlienWorkerDataList(data);
}

// 조종기 데이터
private static void LoadSpaceMachineData(List<SpaceMachineData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setSpaceMachineDataList(data);
}

// 연구소 데이터
private static void LoadScienceLabData(List<ScienceLabData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setScienceLabDataList(data);
}

#endregion

// 외계인 레벨업 가격 데이터
private static void LoadAlienLevelUpPriceData(List<LevelUpPriceData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setAlienLevelUpPriceDataList(data);
}

// 인챈트 데이터
private static void LoadEnchantData(List<EnchantData> data)
{
	// The setter name setEnchantDataListList is the one DataInfo exposes for the enchant table.
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setEnchantDataListList(data);
}

// 레벨업 가격 데이터
private static void LoadLevelUpPriceData(List<LevelUpPriceData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setLevelUpPriceDataList(data);
}

// 기계 레벨업 가격 데이터
private static void LoadMachineLevelUpPriceData(List<LevelUpPriceData> data)
{
	// Character, alien and machine level-up prices share the LevelUpPriceData row type but are
	// stored in three separate DataInfo lists.
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setMachineLevelUpPriceDataList(data);
}

// 스킬 오픈 데이터
private static void LoadSkillOpenData(List<SkillOpenData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setSkillOpenDataList(data);
}
// 스킬 가격 데이터
private static void LoadSkillPriceData(List<SkillPriceData> data)
{
	DataManager.mLoadDataCount++;
	MonoSingleton<DataInfo>.Instance.setSkillPriceDataList(data);
}
}
