using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using Parse;



// 기간한정패키지 데이타
public class PeriodLimitData
{
	private DateTime			mStartDate;			// 시작 시간
	private DateTime			mEndDate;			// 종료 시간
	/// <summary>
	/// Numbers are kept as strings and parsed on each read. A value that does not parse makes the
	/// getter throw.
	/// </summary>
	private string				mFarmerNo = "0";	// 파머 번호
	private string				mExplorerNo = "0";	// 대원 번호

	// 시작 시간
	public DateTime startDate	{ get { return mStartDate; }  set { mStartDate = value; } }
	// 종료 시간
	public DateTime endDate		{ get { return mEndDate; }  set { mEndDate = value; } }
	// 파머 번호
	public int farmerNo			{ get { return int.Parse(mFarmerNo); } set { mFarmerNo = value.ToString(); } }
	// 대원 번호
	public int explorerNo		{ get { return int.Parse(mExplorerNo); } set { mExplorerNo = value.ToString(); } }
}


// 기지 data
public class SpaceBaseData
{
	/// <summary>
	/// Every numeric field starts as "0", so reading it before it is set gives 0.
	/// </summary>
	private string				mLv = "0";					// 이전 Lv
	private string				mLoadage = "0";				// 적재량
	/// <summary>
	/// Gold stays a string here, with no parse, so amounts too large for an int or a long can be
	/// kept.
	/// </summary>
	private string				mLvUpGold = "0";			// 레벨업하기 위한 골드 량
	private string				mMaterial = "0";			// 필요한 광물 번호
	private string				mMaterialCount = "0";		// 필요한 광물 량
	/// <summary>
	/// Stored as a string, so cash values above int range can still be set but fail to parse on
	/// read.
	/// </summary>
	private string				mUpgradeCash = "0";			// 캐쉬 량

	// 이전 Lv
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 적재량
	public int loadage			{ get { return int.Parse(mLoadage); } set { mLoadage = value.ToString(); } }
	// 레벨업하기 위한 골드 량
	public string lvUpGold			{ get { return mLvUpGold; } set { mLvUpGold = value.ToString(); } }
	// 필요한 광물 번호
	public int material			{ get { return int.Parse(mMaterial); } set { mMaterial = value.ToString(); } }
	// 필요한 광물 량
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
	// 캐쉬 량
	public int upgradeCash		{ get { return int.Parse(mUpgradeCash); } set { mUpgradeCash = value.ToString(); } }
}


// 작물 정보
public class CropData
{
	/// <summary>
	/// These start as string.Empty, so reading no or price before setting it throws a
	/// FormatException.
	/// </summary>
	private string				mNo = string.Empty;			// 작물 번호
	private string				mName = string.Empty;		// 작물 이름
	/// <summary>
	/// Price is parsed as a long, which allows values above int range.
	/// </summary>
	private string				mPrice = string.Empty;		// 가격

	// 작물 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 작물 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 가격
	public long price				{ get { return long.Parse(mPrice); } set { mPrice = value.ToString(); } }
}


// 광물 정보
public class MineralData
{
	private string				mNo = string.Empty;		// 광물 번호
	private string				mName = string.Empty;	// 광물 이름
	/// <summary>
	/// Parsed as a float with the current culture, so a value written with a decimal point may not
	/// read back where the decimal separator is a comma.
	/// </summary>
	private string				mDrop = "0";			// 채굴 확률
	private string				mSellGold = "0";		// 판매가

	// 광물 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 광물 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 채굴 확률
	public float drop			{ get { return float.Parse(mDrop); } set { mDrop = value.ToString(); } }
	// 판매가
	public int sellGold			{ get { return int.Parse(mSellGold); } set { mSellGold = value.ToString(); } }
}


// 광물 배합 정보
public class MixMineralData
{
	private string				mNo = "0";				// 광물 배합 번호
	private string				mType = "0";			// 배합 타입
	private string				mName = string.Empty;	// 배합 이름
	private string				mChangeGold = "0";		// 환전 골드 량
	private string				mChangeRatio = "0";		// 배합 확률

	// 광물 배합 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 배합 타입
	public int type				{ get { return int.Parse(mType); } set { mType = value.ToString(); } }
	// 배합 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 환전 골드 량
	public int changeGold		{ get { return int.Parse(mChangeGold); } set { mChangeGold = value.ToString(); } }
	// 배합 확률
	public int changeRatio		{ get { return int.Parse(mChangeRatio); } set { mChangeRatio = value.ToString(); } }
}


// 희귀 광물 정보
public class RareCropMineralData
{
	/// <summary>
	/// The number, drop and price start empty, so they must be set before they are read.
	/// </summary>
	private string				mNo = string.Empty;		// 희귀 작물 & 광물 번호
	private string				mName = string.Empty;	// 이름
	/// <summary>
	/// Empty until set, and float.Parse of an empty string throws.
	/// </summary>
	private string				mDrop = string.Empty;	// 발견 확률
	private string				mPrice = string.Empty;	// 판매가

	// 희귀 작물 & 광물 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 발견 확률
	public float drop			{ get { return float.Parse(mDrop); } set { mDrop = value.ToString(); } }
	// 판매가
	public int price			{ get { return int.Parse(mPrice); } set { mPrice = value.ToString(); } }
}


// 파머 정보
public class FarmerData
{
	private string				mNo = "0";				// 파머 No
	private string				mName = string.Empty;	// 이름
	private string				mRating = "0";			// 등급
	private string				mMaxLevel = "0";		// 최대 레벨
	private string				mMinProduce = "0";		// 최소 생산량
	private string				mMaxProduce = "0";		// 최대 생산량
	private string				mMinAutoAcquire = "0";	// 최소 자동 수집
	private string				mMaxAutoAcquire = "0";	// 최대 자동 수집
	/// <summary>
	/// The critical and rare rates are floats and follow the culture rules for decimal separators.
	/// </summary>
	private string				mCritical = "0";		// 크리티컬 확률
	private string				mRareRate = "0";		// 희귀 광물 확률
	private string				mBuyType = "0";			// 구입 종류
	/// <summary>
	/// Parsed as a long, unlike most other prices in these classes.
	/// </summary>
	private string				mPrice = "0";			// 구입 가격

	// 파머 No
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 등급
	public int rating			{ get { return int.Parse(mRating); } set { mRating = value.ToString(); } }
	// 최대 레벨
	public int maxLevel			{ get { return int.Parse(mMaxLevel); } set { mMaxLevel = value.ToString(); } }
	// 최소 생산량
	public int minProduce		{ get { return int.Parse(mMinProduce); } set { mMinProduce = value.ToString(); } }
	// 최대 생산량
	public int maxProduce		{ get { return int.Parse(mMaxProduce); } set { mMaxProduce = value.ToString(); } }
	// 최소 자동 수집
	public int minAutoAcquire	{ get { return int.Parse(mMinAutoAcquire); } set { mMinAutoAcquire = value.ToString(); } }
	// 최대 자동 수집
	public int maxAutoAcquire	{ get { return int.Parse(mMaxAutoAcquire); } set { mMaxAutoAcquire = value.ToString(); } }
	// 크리티컬 확률
	public float critical		{ get { return float.Parse(mCritical); } set { mCritical = value.ToString(); } }
	// 희귀 광물 확률
	public float rareRate		{ get { return float.Parse(mRareRate); } set { mRareRate = value.ToString(); } }
	// 구입 종류
	public int buyType			{ get { return int.Parse(mBuyType); } set { mBuyType = value.ToString(); } }
	// 구입 가격
	public long price				{ get { return long.Parse(mPrice); } set { mPrice = value.ToString(); } }
}


// skill 정보
public class SkillInfoData
{
	private string				mNo = "0";				// skill 번호
	private string				mName = string.Empty;	// skill 명
	private string              mInfo = string.Empty;   // skill 상단 정보 텍스트

	// skill 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// skill 명
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// skill 상단 정보 텍스트
	public string info {
        get { return mInfo; }
        // value.ToString() on a null value throws, so info cannot be set to null.
        set { mInfo = value.ToString(); }
    }
}


// skill 정보
public class SkillData
{
	private string				mNo = "0";				// skill 번호 No
	private string				mSkillNo = "0";			// skill 번호
	private string				mSkillType = "0";		// skill 종류
	/// <summary>
	/// Stored as a float, so skill values can hold fractions.
	/// </summary>
	private string				mSkillAbility = "0";	// skill 능력치

	// skill 번호 No
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// skill 번호
	public int skillNo			{ get { return int.Parse(mSkillNo); } set { mSkillNo = value.ToString(); } }
	// skill 종류
	public int skillType		{ get { return int.Parse(mSkillType); } set { mSkillType = value.ToString(); } }
	// skill 능력치
	public float skillAbility	{ get { return float.Parse(mSkillAbility); } set { mSkillAbility = value.ToString(); } }
}

// 장비 이름 정보
public class GearInfoData
{
	private string				mNo = "0";			// 장비 번호
	private string				mName = string.Empty;		// 장비 이름
	private string              mAbilityType = "0";            // 끼면 뜨는 능력

	// 장비 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 장비 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 끼면 뜨는 능력
	public int abilityType		{ get { return int.Parse(mAbilityType); } set { mAbilityType = value.ToString(); } }
}


// 장비 정보
public class GearData
{
	private string				mNo = "0";				// 장비 번호
	private string				mLevel = "0";			// 장비 레벨
	private string				mAbilityType = "0";		// 능력치 종류
	/// <summary>
	/// A float, unlike the int counts beside it.
	/// </summary>
	private string				mAbilityValue = "0";	// 능력치 수치
	private string				mMaterialNo = "0";		// 재료 번호
	private string				mMaterialCount = "0";	// 재료 갯수

	// 장비 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 장비 레벨
	public int level			{ get { return int.Parse(mLevel); } set { mLevel = value.ToString(); } }
	// 능력치 종류
	public int abilityType		{ get { return int.Parse(mAbilityType); } set { mAbilityType = value.ToString(); } }
	// 능력치 수치
	public float abilityValue	{ get { return float.Parse(mAbilityValue); } set { mAbilityValue = value.ToString(); } }
	// 재료 번호
	public int materialNo		{ get { return int.Parse(mMaterialNo); } set { mMaterialNo = value.ToString(); } }
	// 재료 갯수
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
}


// 우주선 Data
public class SpaceShipData
{
	private string				mLv = "0";					// 우주선 이전 레벨
	/// <summary>
	/// A float, so charge time can hold fractions.
	/// </summary>
	private string				mChargeTime = "0";			// 충전시간
	private string				mMaxEnerge = "0";			// 최대 에너지
	private string				mLvUpGold = "0";			// 레벨업하기 위한 골드 량
	private string				mMaterial = "0";			// 필요한 광물 번호
	private string				mMaterialCount = "0";		// 필요한 광물 량
	private string				mUpgradeCash = "0";			// 캐쉬 량

	// 우주선 이전 레벨
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 충전시간
	public float chargeTime	{ get { return float.Parse(mChargeTime); } set { mChargeTime = value.ToString(); } }
	// 최대 에너지
	public int maxEnerge	{ get { return int.Parse(mMaxEnerge); } set { mMaxEnerge = value.ToString(); } }
	// 레벨업하기 위한 골드 량
	public string lvUpGold			{ get { return mLvUpGold; } set { mLvUpGold = value.ToString(); } }
	// 필요한 광물 번호
	public int material			{ get { return int.Parse(mMaterial); } set { mMaterial = value.ToString(); } }
	// 필요한 광물 량
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
	// 캐쉬 량
	public int upgradeCash		{ get { return int.Parse(mUpgradeCash); } set { mUpgradeCash = value.ToString(); } }
}


// O2 디펙터 Data
public class O2DefecatorData
{
	private string				mLv = "0";					// O2수집기 이전 Lv
	/// <summary>
	/// Exposed as a string with no parse, unlike the other crop numbers.
	/// </summary>
	private string				mCollectCropNo = "0";		// 수집되는 작물 번호
	private string				mLvUpGold = "0";			// 레벨업하기 위한 골드 량
	private string				mMaterial = "0";			// 필요한 광물 번호
	private string				mMaterialCount = "0";		// 필요한 광물 량
	private string				mUpgradeCash = "0";			// 캐쉬 량

	// O2수집기 이전 Lv
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 수집되는 작물 번호
	public string collectCropNo	{ get { return mCollectCropNo; } set { mCollectCropNo = value.ToString(); } }
	// 레벨업하기 위한 골드 량
	public string lvUpGold			{ get { return mLvUpGold; } set { mLvUpGold = value.ToString(); } }
	// 필요한 광물 번호
	public int material			{ get { return int.Parse(mMaterial); } set { mMaterial = value.ToString(); } }
	// 필요한 광물 량
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
	// 캐쉬 량
	public int upgradeCash		{ get { return int.Parse(mUpgradeCash); } set { mUpgradeCash = value.ToString(); } }
}


// H2O 생성기 Data
public class H2OGeneratorData
{
	private string				mLv = "0";					// H2O드릴 이전 레벨
	/// <summary>
	/// A plain int count, unlike H2O drill level-up gold, which stays a string.
	/// </summary>
	private string				mCollectCount = "0";		// 이번에 수집된 작물 갯수
	private string				mLvUpGold = "0";			// 레벨업하기 위한 골드 량
	private string				mMaterial = "0";			// 필요한 광물 번호
	private string				mMaterialCount = "0";		// 필요한 광물 량
	private string				mUpgradeCash = "0";			// 캐쉬 량

	// H2O드릴 이전 레벨
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 이번에 수집된 작물 갯수
	public int collectCount		{ get { return int.Parse(mCollectCount); } set { mCollectCount = value.ToString(); } }
	// 레벨업하기 위한 골드 량
	public string lvUpGold			{ get { return mLvUpGold; } set { mLvUpGold = value.ToString(); } }
	// 필요한 광물 번호
	public int material			{ get { return int.Parse(mMaterial); } set { mMaterial = value.ToString(); } }
	// 필요한 광물 량
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
	// 캐쉬 량
	public int upgradeCash		{ get { return int.Parse(mUpgradeCash); } set { mUpgradeCash = value.ToString(); } }
}


// 대원 정보
public class ExplorerData
{
	private string				mNo = "0";					// 대원 No
	private string				mName = string.Empty;		// 이름
	private string				mRating = "0";				// 등급
	private string				mMaxLevel = "0";			// 최대 레벨
	private string				mMinCollect = "0";			// 최소 자동 수집
	private string				mMaxCollect = "0";			// 최대 자동 수집
	private string				mMinCollectSpeed = "0";		// 최소 수집 속도
	private string				mMaxCollectSpeed = "0";		// 최대 수집 속도
	private string				mCollectCount = "0";		// 연속 수집 횟수
	private string				mRareRate = "0";			// 희귀 광물 확률
	private string				mBuyType = "0";				// 구입 종류
	/// <summary>
	/// Parsed as a long, matching FarmerData.price.
	/// </summary>
	private string				mPrice = "0";				// 구입 가격

	// 대원 No
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 등급
	public int rating			{ get { return int.Parse(mRating); } set { mRating = value.ToString(); } }
	// 최대 레벨
	public int maxLevel			{ get { return int.Parse(mMaxLevel); } set { mMaxLevel = value.ToString(); } }
	// 최소 자동 수집
	public int minCollect		{ get { return int.Parse(mMinCollect); } set { mMinCollect = value.ToString(); } }
	// 최대 자동 수집
	public int maxCollect		{ get { return int.Parse(mMaxCollect); } set { mMaxCollect = value.ToString(); } }
	// 최소 수집 속도
	public int minCollectSpeed	{ get { return int.Parse(mMinCollectSpeed); } set { mMinCollectSpeed = value.ToString(); } }
	// 최대 수집 속도
	public int maxCollectSpeed	{ get { return int.Parse(mMaxCollectSpeed); } set { mMaxCollectSpeed = value.ToString(); } }
	// 연속 수집 횟수
	public int collectCount		{ get { return int.Parse(mCollectCount); } set { mCollectCount = value.ToString(); } }
	// 희귀 광물 확률
	public float rareRate		{ get { return float.Parse(mRareRate); } set { mRareRate = value.ToString(); } }
	// 구입 종류
	public int buyType			{ get { return int.Parse(mBuyType); } set { mBuyType = value.ToString(); } }
	// 구입 가격
	public long price				{ get { return long.Parse(mPrice); } set { mPrice = value.ToString(); } }
}


// 미네랄 레이다 Data
public class MineralRadarData
{
	private string				mLv = "0";					// 미네랄 레이다 이전 레벨
	private string				mCollectMineralNo = "0";	// 수집되는 광물 번호
	/// <summary>
	/// Gold upgrade cost stays a string, while cash upgrade is parsed as an int.
	/// </summary>
	private string				mGoldUpgrade = "0";			// 골드로 업그레이드
	private string				mCashUpgrade = "0";			// 캐쉬로 업그레이드
	
	// 미네랄 레이다 이전 레벨
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 수집되는 광물 번호
	public int collectMineralNo	{ get { return int.Parse(mCollectMineralNo); } set { mCollectMineralNo = value.ToString(); } }
	// 골드로 업그레이드
	public string goldUpgrade		{ get { return mGoldUpgrade; } set { mGoldUpgrade = value.ToString(); } }
	// 캐쉬로 업그레이드
	public int cashUpgrade		{ get { return int.Parse(mCashUpgrade); } set { mCashUpgrade = value.ToString(); } }
}


// 미네랄 인듀스 Data
public class MineralInduceData
{
	private string				mLv = "0";					// 미네랄 유도기 이전 레벨
	private string				mMinCollect = "0";			// 최소 수집량
	private string				mMaxCollect = "0";			// 최대 수집량
	private string				mGoldUpgrade = "0";			// 골드로 업그레이드
	private string				mCashUpgrade = "0";			// 캐쉬로 업그레이드
	
	// 미네랄 유도기 이전 레벨
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 최소 수집량
	public int minCollect		{ get { return int.Parse(mMinCollect); } set { mMinCollect = value.ToString(); } }
	// 최대 수집량
	public int maxCollect		{ get { return int.Parse(mMaxCollect); } set { mMaxCollect = value.ToString(); } }
	// 골드로 업그레이드
	public string goldUpgrade		{ get { return mGoldUpgrade; } set { mGoldUpgrade = value.ToString(); } }
	// 캐쉬로 업그레이드
	public int cashUpgrade		{ get { return int.Parse(mCashUpgrade); } set { mCashUpgrade = value.ToString(); } }
}


// 미네랄 저장고 Data
public class MineralDepositoryData
{
	private string				mLv = "0";					// 미네랄 저장고 이전 레벨
	private string				mGoldUpgrade = "0";			// 골드로 업그레이드
	private string				mCashUpgrade = "0";			// 캐쉬로 업그레이드
	
	// 미네랄 저장고 이전 레벨
	public int lv				{ get { return int.Parse(mLv); } set { mLv = value.ToString(); } }
	// 골드로 업그레이드
	public string goldUpgrade		{ get { return mGoldUpgrade; } set { mGoldUpgrade = value.ToString(); } }
	// 캐쉬로 업그레이드
	public int cashUpgrade		{ get { return int.Parse(mCashUpgrade); } set { mCashUpgrade = value.ToString(); } }
}


// 일일 미션 정보
public class DayMissionData
{
	private string				mNo = "0";					// 일일 미션 번호
	private string				mTitle = string.Empty;		// 타이틀
	/// <summary>
	/// Parsed as an int here, while MissionData keeps require as a string.
	/// </summary>
	private string				mRequire = "0";				// 요구 조건
	private string				mReward = "0";				// 보상 갯수
	
	// 일일 미션 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 타이틀
	public string title			{ get { return mTitle; } set { mTitle = value.ToString(); } }
	// 요구 조건
	public int require			{ get { return int.Parse(mRequire); } set { mRequire = value.ToString(); } }
	// 보상 갯수
	public int reward			{ get { return int.Parse(mReward); } set { mReward = value.ToString(); } }
}


// 미션 정보
public class MissionInfoData
{
	private string				mNo = "0";					// 미션 번호
	private string				mTitle = string.Empty;		// 미션 타이틀
	
	// 미션 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 미션 타이틀
	public string title			{ get { return mTitle; } set { mTitle = value.ToString(); } }
}


// 미션 정보 Data
public class MissionData
{
	private string				mNo = "0";					// 미션 번호
	private string				mStepNo = "0";				// 미션 단계 번호
	/// <summary>
	/// Left as a string and never parsed, so any text is allowed.
	/// </summary>
	private string				mRequire = "0";				// 요구 조건
	private string				mReward = "0";				// 보상 갯수
	
	// 미션 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 미션 단계 번호
	public int stepNo			{ get { return int.Parse(mStepNo); } set { mStepNo = value.ToString(); } }
	// 요구 조건
	public string require			{ get { return mRequire; } set { mRequire = value.ToString(); } }
	// 보상 갯수
	public int reward			{ get { return int.Parse(mReward); } set { mReward = value.ToString(); } }
}


// 대지여 퀴즈 정보 Data
public class QuizData
{
	private string				mNo = "0";					// 퀴즈 번호
	private string				mComment = string.Empty;	// 질문 풍선 안 텍스트
	/// <summary>
	/// The answer text is kept as it is set, with no parsing or trimming.
	/// </summary>
	private string				mAnswer = string.Empty;		// 정답
	private string				mReward = "0";				// 정답 맞출 시 제화 리워드 수량
	
	
	// 퀴즈 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 질문 풍선 안 텍스트
	public string comment			{ get { return mComment; } set { mComment = value.ToString(); } }
	// 정답
	public string answer			{ get { return mAnswer; } set { mAnswer = value.ToString(); } }
	// 정답 맞출 시 제화 리워드 수량
	public int reward			{ get { return int.Parse(mReward); } set { mReward = value.ToString(); } }
}



// 파머 & 대원 슬롯 확장 Data
public class FarmerExplorerSlotData
{
	/// <summary>
	/// The comment says this is the slot number minus 1. The getter returns the stored value as it
	/// is.
	/// </summary>
	private string				mSlot = "0";				// 슬롯 -1 번호
	private string				mPrice = "0";				// 가격
	
	// 슬롯 -1 번호
	public int slot				{ get { return int.Parse(mSlot); } set { mSlot = value.ToString(); } }
	// 가격
	public int price				{ get { return int.Parse(mPrice); } set { mPrice = value.ToString(); } }
}


// 외계인 일꾼 Data
public class AlienWorkerData
{
	private string				mNo = "0";					// 외계인 번호
	private string				mName = string.Empty;		// 이름
	/// <summary>
	/// Worker, material type and price fields are all parsed as ints.
	/// </summary>
	private string				mWorkeType = "0";			// 일꾼 타입
	private string				mMaterialType = "0";		// 재료 타입
	private string				mMaterialNo = "0";			// 재료 번호
	private string				mMaterialCount = "0";		// 재료 갯수
	private string				mCashPrice = "0";			// 제화 가격

	// 외계인 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 일꾼 타입
	public int workeType		{ get { return int.Parse(mWorkeType); } set { mWorkeType = value.ToString(); } }
	// 재료 타입
	public int materialType		{ get { return int.Parse(mMaterialType); } set { mMaterialType = value.ToString(); } }
	// 재료 번호
	public int materialNo		{ get { return int.Parse(mMaterialNo); } set { mMaterialNo = value.ToString(); } }
	// 재료 갯수
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
	// 제화 가격
	public int cashPrice		{ get { return int.Parse(mCashPrice); } set { mCashPrice = value.ToString(); } }
}


// 로봇 일꾼 Data
public class SpaceMachineData
{
	private string				mNo = "0";					// 로봇 번호
	private string				mName = string.Empty;		// 이름
	/// <summary>
	/// Same fields and parsing as AlienWorkerData.
	/// </summary>
	private string				mWorkeType = "0";			// 일꾼 타입
	private string				mMaterialType = "0";		// 재료 타입
	private string				mMaterialNo = "0";			// 재료 번호
	private string				mMaterialCount = "0";		// 재료 갯수
	private string				mCashPrice = "0";			// 제화 가격

	// 로봇 번호
	public int no				{ get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
	// 이름
	public string name			{ get { return mName; } set { mName = value.ToString(); } }
	// 일꾼 타입
	public int workeType		{ get { return int.Parse(mWorkeType); } set { mWorkeType = value.ToString(); } }
	// 재료 타입
	public int materialType		{ get { return int.Parse(mMaterialType); } set { mMaterialType = value.ToString(); } }
	// 재료 번호
	public int materialNo		{ get { return int.Parse(mMaterialNo); } set { mMaterialNo = value.ToString(); } }
	// 재료 갯수
	public int materialCount	{ get { return int.Parse(mMaterialCount); } set { mMaterialCount = value.ToString(); } }
	// 제화 가격
	public int cashPrice		{ get { return int.Parse(mCashPrice); } set { mCashPrice = value.ToString(); } }
}


/// <summary>
/// Holder of the data tables and of the player's data. DataManager's loaders set each table once
/// (Init*Data); everyone else reads it. getUserData is the same UserData object that
/// DataManager keeps in mUd. A table not loaded yet, like the mailbox before the letters arrive,
/// reads as an empty list.
/// </summary>
public class DataInfo : MonoSingleton<DataInfo>
{
	private List<SpaceBaseData>	mSpaceBaseDataList = new List<SpaceBaseData>();	// space base levels
	private List<CropData>	mCropDataList = new List<CropData>();	// crops
	private List<MineralData>	mMineralDataList = new List<MineralData>();	// minerals
	private List<MixMineralData>	mMixMineralDataList = new List<MixMineralData>();	// mineral mixing
	private List<RareCropMineralData>	mRareCropDataList = new List<RareCropMineralData>();	// rare crops
	private List<RareCropMineralData>	mRareMineralDataList = new List<RareCropMineralData>();	// rare minerals
	private List<FarmerData>	mFarmerDataList = new List<FarmerData>();	// farmers
	private List<SkillInfoData>	mFarmerSkillInfoDataList = new List<SkillInfoData>();	// farmer skill info
	private List<SkillData>	mFarmerSkillDataList = new List<SkillData>();	// farmer skills
	private List<FarmerData>	mFarmerAlienDataList = new List<FarmerData>();	// farm alien workers
	private List<FarmerData>	mFarmSpaceMachineDataList = new List<FarmerData>();	// farm space machines
	private List<GearInfoData>	mFarmGearInfoDataList = new List<GearInfoData>();	// farm gear info
	private List<GearData>	mFarmGearDataList = new List<GearData>();	// farm gear levels
	private List<GearInfoData>	mExploreGearInfoDataList = new List<GearInfoData>();	// explore gear info
	private List<GearData>	mExploreGearDataList = new List<GearData>();	// explore gear levels
	private List<SpaceShipData>	mSpaceShipDataList = new List<SpaceShipData>();	// space ship levels
	private List<O2DefecatorData>	mO2DefecatorDataList = new List<O2DefecatorData>();	// O2 defecator levels
	private List<H2OGeneratorData>	mH2OGeneratorDataList = new List<H2OGeneratorData>();	// H2O generator levels
	private List<ExplorerData>	mExplorerDataList = new List<ExplorerData>();	// explorers
	private List<SkillInfoData>	mExplorerSkillInfoDataList = new List<SkillInfoData>();	// explorer skill info
	private List<SkillData>	mExplorerSkillDataList = new List<SkillData>();	// explorer skills
	private List<ExplorerData>	mExplorerAlienDataList = new List<ExplorerData>();	// explore alien workers
	private List<ExplorerData>	mExploreSpaceMachineDataList = new List<ExplorerData>();	// explore space machines
	private List<MineralRadarData>	mMineralRadarDataList = new List<MineralRadarData>();	// mineral radar levels
	private List<MineralInduceData>	mMineralInduceDataList = new List<MineralInduceData>();	// mineral inducer levels
	private List<MineralDepositoryData>	mMineralDepositoryDataList = new List<MineralDepositoryData>();	// mineral depository levels
	private List<DayMissionData>	mDayMissionDataList = new List<DayMissionData>();	// daily missions
	private List<MissionInfoData>	mMissionInfoDataList = new List<MissionInfoData>();	// step missions
	private List<MissionData>	mMissionDataList = new List<MissionData>();	// step mission steps
	private List<QuizData>	mQuizDataList = new List<QuizData>();	// quizzes
	private List<FarmerExplorerSlotData>	mFarmerExplorerSlotDataList = new List<FarmerExplorerSlotData>();	// character slot prices
	private List<AlienWorkerData>	mAlienWorkerDataList = new List<AlienWorkerData>();	// alien worker prices
	private List<SpaceMachineData>	mSpaceMachineDataList = new List<SpaceMachineData>();	// space machine prices
	private List<ScienceLabData>	mScienceLabDataList = new List<ScienceLabData>();	// science lab skills
	private List<LevelUpPriceData>	mAlienLevelUpPriceDataList = new List<LevelUpPriceData>();	// alien worker level-up prices
	private List<EnchantData>	mEnchantDataListList = new List<EnchantData>();	// enchant levels
	private List<LevelUpPriceData>	mLevelUpPriceDataList = new List<LevelUpPriceData>();	// character level-up prices
	private List<LevelUpPriceData>	mMachineLevelUpPriceDataList = new List<LevelUpPriceData>();	// space machine level-up prices
	private List<SkillOpenData>	mSkillOpenDataList = new List<SkillOpenData>();	// skill opening levels
	private List<SkillPriceData>	mSkillPriceDataList = new List<SkillPriceData>();	// skill prices
	private PeriodLimitData	mPeriodLimitData = new PeriodLimitData();	// no sale running: a blank record
	private List<LetterData>	mLetterDataList = new List<LetterData>();
	private UserData	mUserData;

	// space base levels
	public void setSpaceBaseDataList(List<SpaceBaseData> data)	{ mSpaceBaseDataList = data; }
	public List<SpaceBaseData> getSpaceBaseDataList()	{ return mSpaceBaseDataList; }

	// crops
	public void setCropDataList(List<CropData> data)	{ mCropDataList = data; }
	public List<CropData> getCropDataList()	{ return mCropDataList; }

	// minerals
	public void setMineralDataList(List<MineralData> data)	{ mMineralDataList = data; }
	public List<MineralData> getMineralDataList()	{ return mMineralDataList; }

	// mineral mixing
	public void setMixMineralDataList(List<MixMineralData> data)	{ mMixMineralDataList = data; }
	public List<MixMineralData> getMixMineralDataList()	{ return mMixMineralDataList; }

	// rare crops
	public void setRareCropDataList(List<RareCropMineralData> data)	{ mRareCropDataList = data; }
	public List<RareCropMineralData> getRareCropDataList()	{ return mRareCropDataList; }

	// rare minerals
	public void setRareMineralDataList(List<RareCropMineralData> data)	{ mRareMineralDataList = data; }
	public List<RareCropMineralData> getRareMineralDataList()	{ return mRareMineralDataList; }

	// farmers
	public void setFarmerDataList(List<FarmerData> data)	{ mFarmerDataList = data; }
	public List<FarmerData> getFarmerDataList()	{ return mFarmerDataList; }

	// farmer skill info
	public void setFarmerSkillInfoDataList(List<SkillInfoData> data)	{ mFarmerSkillInfoDataList = data; }
	public List<SkillInfoData> getFarmerSkillInfoDataList()	{ return mFarmerSkillInfoDataList; }

	// farmer skills
	public void setFarmerSkillDataList(List<SkillData> data)	{ mFarmerSkillDataList = data; }
	public List<SkillData> getFarmerSkillDataList()	{ return mFarmerSkillDataList; }

	// farm alien workers
	public void setFarmerAlienDataList(List<FarmerData> data)	{ mFarmerAlienDataList = data; }
	public List<FarmerData> getFarmerAlienDataList()	{ return mFarmerAlienDataList; }

	// farm space machines
	public void setFarmSpaceMachineDataList(List<FarmerData> data)	{ mFarmSpaceMachineDataList = data; }
	public List<FarmerData> getFarmSpaceMachineDataList()	{ return mFarmSpaceMachineDataList; }

	// farm gear info
	public void setFarmGearInfoDataList(List<GearInfoData> data)	{ mFarmGearInfoDataList = data; }
	public List<GearInfoData> getFarmGearInfoDataList()	{ return mFarmGearInfoDataList; }

	// farm gear levels
	public void setFarmGearDataList(List<GearData> data)	{ mFarmGearDataList = data; }
	public List<GearData> getFarmGearDataList()	{ return mFarmGearDataList; }

	// explore gear info
	public void setExploreGearInfoDataList(List<GearInfoData> data)	{ mExploreGearInfoDataList = data; }
	public List<GearInfoData> getExploreGearInfoDataList()	{ return mExploreGearInfoDataList; }

	// explore gear levels
	public void setExploreGearDataList(List<GearData> data)	{ mExploreGearDataList = data; }
	public List<GearData> getExploreGearDataList()	{ return mExploreGearDataList; }

	// space ship levels
	public void setSpaceShipDataList(List<SpaceShipData> data)	{ mSpaceShipDataList = data; }
	public List<SpaceShipData> getSpaceShipDataList()	{ return mSpaceShipDataList; }

	// O2 defecator levels
	public void setO2DefecatorDataList(List<O2DefecatorData> data)	{ mO2DefecatorDataList = data; }
	public List<O2DefecatorData> getO2DefecatorDataList()	{ return mO2DefecatorDataList; }

	// H2O generator levels
	public void setH2OGeneratorDataList(List<H2OGeneratorData> data)	{ mH2OGeneratorDataList = data; }
	public List<H2OGeneratorData> getH2OGeneratorDataList()	{ return mH2OGeneratorDataList; }

	// explorers
	public void setExplorerDataList(List<ExplorerData> data)	{ mExplorerDataList = data; }
	public List<ExplorerData> getExplorerDataList()	{ return mExplorerDataList; }

	// explorer skill info
	public void setExplorerSkillInfoDataList(List<SkillInfoData> data)	{ mExplorerSkillInfoDataList = data; }
	public List<SkillInfoData> getExplorerSkillInfoDataList()	{ return mExplorerSkillInfoDataList; }

	// explorer skills
	public void setExplorerSkillDataList(List<SkillData> data)	{ mExplorerSkillDataList = data; }
	public List<SkillData> getExplorerSkillDataList()	{ return mExplorerSkillDataList; }

	// explore alien workers
	public void setExplorerAlienDataList(List<ExplorerData> data)	{ mExplorerAlienDataList = data; }
	public List<ExplorerData> getExplorerAlienDataList()	{ return mExplorerAlienDataList; }

	// explore space machines
	public void setExploreSpaceMachineDataList(List<ExplorerData> data)	{ mExploreSpaceMachineDataList = data; }
	public List<ExplorerData> getExploreSpaceMachineDataList()	{ return mExploreSpaceMachineDataList; }

	// mineral radar levels
	public void setMineralRadarDataList(List<MineralRadarData> data)	{ mMineralRadarDataList = data; }
	public List<MineralRadarData> getMineralRadarDataList()	{ return mMineralRadarDataList; }

	// mineral inducer levels
	public void setMineralInduceDataList(List<MineralInduceData> data)	{ mMineralInduceDataList = data; }
	public List<MineralInduceData> getMineralInduceDataList()	{ return mMineralInduceDataList; }

	// mineral depository levels
	public void setMineralDepositoryDataList(List<MineralDepositoryData> data)	{ mMineralDepositoryDataList = data; }
	public List<MineralDepositoryData> getMineralDepositoryDataList()	{ return mMineralDepositoryDataList; }

	// daily missions
	public void setDayMissionDataList(List<DayMissionData> data)	{ mDayMissionDataList = data; }
	public List<DayMissionData> getDayMissionDataList()	{ return mDayMissionDataList; }

	// step missions
	public void setMissionInfoDataList(List<MissionInfoData> data)	{ mMissionInfoDataList = data; }
	public List<MissionInfoData> getMissionInfoDataList()	{ return mMissionInfoDataList; }

	// step mission steps
	public void setMissionDataList(List<MissionData> data)	{ mMissionDataList = data; }
	public List<MissionData> getMissionDataList()	{ return mMissionDataList; }

	// quizzes
	public void setQuizDataList(List<QuizData> data)	{ mQuizDataList = data; }
	public List<QuizData> getQuizDataList()	{ return mQuizDataList; }

	// character slot prices
	public void setFarmerExplorerSlotDataList(List<FarmerExplorerSlotData> data)	{ mFarmerExplorerSlotDataList = data; }
	public List<FarmerExplorerSlotData> getFarmerExplorerSlotDataList()	{ return mFarmerExplorerSlotDataList; }

	// alien worker prices
	public void setAlienWorkerDataList(List<AlienWorkerData> data)	{ mAlienWorkerDataList = data; }
	public List<AlienWorkerData> getAlienWorkerDataList()	{ return mAlienWorkerDataList; }

	// space machine prices
	public void setSpaceMachineDataList(List<SpaceMachineData> data)	{ mSpaceMachineDataList = data; }
	public List<SpaceMachineData> getSpaceMachineDataList()	{ return mSpaceMachineDataList; }

	// science lab skills
	public void setScienceLabDataList(List<ScienceLabData> data)	{ mScienceLabDataList = data; }
	public List<ScienceLabData> getScienceLabDataList()	{ return mScienceLabDataList; }

	// alien worker level-up prices
	public void setAlienLevelUpPriceDataList(List<LevelUpPriceData> data)	{ mAlienLevelUpPriceDataList = data; }
	public List<LevelUpPriceData> getAlienLevelUpPriceDataList()	{ return mAlienLevelUpPriceDataList; }

	// enchant levels
	public void setEnchantDataListList(List<EnchantData> data)	{ mEnchantDataListList = data; }
	public List<EnchantData> getEnchantDataListList()	{ return mEnchantDataListList; }

	// character level-up prices
	public void setLevelUpPriceDataList(List<LevelUpPriceData> data)	{ mLevelUpPriceDataList = data; }
	public List<LevelUpPriceData> getLevelUpPriceDataList()	{ return mLevelUpPriceDataList; }

	// space machine level-up prices
	public void setMachineLevelUpPriceDataList(List<LevelUpPriceData> data)	{ mMachineLevelUpPriceDataList = data; }
	public List<LevelUpPriceData> getMachineLevelUpPriceDataList()	{ return mMachineLevelUpPriceDataList; }

	// skill opening levels
	public void setSkillOpenDataList(List<SkillOpenData> data)	{ mSkillOpenDataList = data; }
	public List<SkillOpenData> getSkillOpenDataList()	{ return mSkillOpenDataList; }

	// skill prices
	public void setSkillPriceDataList(List<SkillPriceData> data)	{ mSkillPriceDataList = data; }
	public List<SkillPriceData> getSkillPriceDataList()	{ return mSkillPriceDataList; }

	// period-limit sale (server)
	public void setPeriodLimitData(PeriodLimitData data)	{ mPeriodLimitData = data; }
	public PeriodLimitData getPeriodLimitData()	{ return mPeriodLimitData; }

	// mailbox letters (server)
	public void setLetterDataList(List<LetterData> data)	{ mLetterDataList = data; }
	public List<LetterData> getLetterDataList()	{ return mLetterDataList; }

	// the player's data
	public void setUserData(UserData data)	{ mUserData = data; }
	public UserData getUserData()	{ return mUserData; }
}
