/*
 * Runs Parse user and data calls from an OnGUI panel of buttons. Each button either starts a
 * coroutine that signs up or logs in a fixed user after a one-second wait, or builds a GameScore
 * or UserData object and passes it to SaveData on the BecomeParseServer singleton. testCallBack
 * and Update share state: the callback stores an object id in tempStr and raises flag. On the next
 * frame, Update logs the value, clears flag and writes tempStr to PlayerPrefs under "objectId".
 * GameScore and UserData keep their numbers, flags and times as strings behind typed properties
 * that convert on set and parse on get.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Parse;
using System.Threading.Tasks;
using System;

public class BecomeParseServerSample : MonoBehaviour 
{
	/// <summary>
	/// Raised by testCallBack and consumed by Update, which clears it and saves tempStr.
	/// </summary>
	private bool flag = false;

	/// <summary>
	/// Counts setData presses. It becomes score2 and is the base for both dictionary entries.
	/// </summary>
	private int ii = 0;
	private int jj = 0;

	string tempStr = string.Empty;

	private void Start() 
	{
		string objectId = Singleton<BecomeParseServer>.Instance.GetObjectId();

		if(!string.Empty.Equals(objectId))
		{
		}
	}

	private void Update() 
	{
		// Flag is cleared before the next callback can arrive. If two callbacks land between
		// frames, the second overwrites tempStr, and only that latest id is written.
		if(flag == true)
		{
			Debug.Log("flag : " + flag);

			flag = false;

			PlayerPrefs.SetString("objectId", tempStr);
		}
	}

	private void OnGUI() 
	{
		// Buttons stack vertically inside a 400x1280 area placed 50 pixels from the top, each
		// 100x100. GUILayout.Button returns true only on the click event, so one press starts one
		// coroutine or one save.
		GUILayout.BeginArea(new Rect(0, 50, 400, 1280));

		if(GUILayout.Button("가입", GUILayout.Width(100), GUILayout.Height(100)))
		{
			StartCoroutine (SignUpUser ());
		}

		if(GUILayout.Button("로그인", GUILayout.Width(100), GUILayout.Height(100)))
		{
			StartCoroutine (LoginUser ());
		}

		if(GUILayout.Button("Insert1", GUILayout.Width(100), GUILayout.Height(100)))
		{
			setData();
		}

		if(GUILayout.Button("Insert2", GUILayout.Width(100), GUILayout.Height(100)))
		{
			setData2();
		}

		if(GUILayout.Button("LoadData", GUILayout.Width(100), GUILayout.Height(100)))
		{
			getData();
		}

		GUILayout.EndArea();
	}

	private IEnumerator SignUpUser()
	{
		// The wait comes before the user object is built.
		yield return new WaitForSeconds(1F);

		var user = new ParseUser() 
		{
			Username = "SampleUser",
			Password = "PASSWORD_PLACEHOLDER",
			Email = "sample.user@mail.example"
		};

		// The returned task is kept but never awaited, so the log line below runs as soon as the
		// request starts, whatever its outcome.
		var signUpTask = user.SignUpAsync();

		Debug.Log("가입 완료");
	}

	private IEnumerator LoginUser()
	{
		yield return new WaitForSeconds(1F);

		// ContinueWith runs the lambda after the login task finishes. Meanwhile the coroutine goes
		// straight on to the log below, so that log can print before the lambda's output.
		ParseUser.LogInAsync("SampleUser", "PASSWORD_PLACEHOLDER").ContinueWith(t =>
		{
			Debug.Log(t.IsFaulted + " / " + t.IsCanceled);

			if(t.IsFaulted || t.IsCanceled)
			{
			}

			return;
		});

		Debug.Log("로그인 완료");
	}

	private void setData()
	{
		// Example: on the third press ii becomes 3, giving score2 = 3 and dictionary {number: 3,
		// number2: 103}. score is always 110007, stored as the string "110007" and parsed back on
		// read.
		GameScore gameScore = new GameScore();
		gameScore.name = "SampleUser";
		gameScore.score = 110007;
		ii++;
		gameScore.score2 = ii;
		IDictionary<string, object> tempDictionary = new Dictionary<string, object>();
		tempDictionary.Add("number", ii);
		tempDictionary.Add("number2", ii + 100);
		gameScore.dictionary = tempDictionary;

		Singleton<BecomeParseServer>.Instance.SaveData<GameScore>(gameScore);
	}

	private void setData2()
	{
		// Saved with its defaults: numeric fields "0", flags "false", ids and times empty, and
		// every list null.
		UserData userData = new UserData();
		Singleton<BecomeParseServer>.Instance.SaveData<UserData>(userData);
	}

	/// <summary>
	/// Only updates the shared fields. The PlayerPrefs write waits for the next Update.
	/// </summary>
	private void testCallBack(Task task, string objectId, object obj)
	{
		Debug.Log("완료 : " + objectId);

		tempStr = objectId;

		flag = true;
	}

	private void getData()
	{
		string objectId = Singleton<BecomeParseServer>.Instance.GetObjectId();

		if(!string.Empty.Equals(objectId))
		{
		}

	}
}

/// <summary>
/// Typed values pass through string fields. The dictionary is kept as the reference given, not
/// copied. A new instance has empty score strings, so reading score or score2 before setting it
/// makes int.Parse throw FormatException.
/// </summary>
public class GameScore
{
	private IDictionary<string, object> mDictionary;

	private string mName = string.Empty;
	private string mScore = string.Empty;
	private string mScore2 = string.Empty;

	public string name 
	{
		get { return mName; }

		// For a string, ToString returns the same text. A null value throws NullReferenceException
		// here instead of storing null.
		set { mName = value.ToString(); }
	}

	public int score 
	{
		get { return int.Parse(mScore); }

		set { mScore = value.ToString(); }
	}

	public int score2 
	{
		get { return int.Parse(mScore2); }

		set { mScore2 = value.ToString(); }
	}

	public IDictionary<string, object> dictionary
	{
		get { return mDictionary; }

		set { mDictionary = value; }
	}
}

/// <summary>
/// Scalar state lives in string fields whose defaults parse cleanly: "0" for numbers and "false"
/// for flags. Every typed getter therefore works on a fresh instance. Id and time fields start
/// empty and are returned as text. Every list field starts null and holds whatever reference is
/// assigned.
/// </summary>
public class UserData
{
	private string mLanguage = "0";
	private string mTutorial = "0";
	private string mIntro = "false";

	private string mUserID = string.Empty;
	private string mCouponUserID = string.Empty;
	private string mUserName = string.Empty;
	private string mUserCharacter = "0";
	private string mUserGold = "0";
	private string mUserCash = "0";

	private string mUserFarmerCount = "0";		
	private string mUserExplorerCount = "0";	

	private string mSpaceBaseLv = "0";
	private string mSpaceShipLv = "0";
	private string mH2OGeneratorLv = "0";
	private string mO2DefecatorLv = "0";
	private string mMineralRadarLv = "0";
	private string mMineralInduceLv = "0";
	private string mMineralDepositoryLv = "0";

	private string mCouponUserNo = string.Empty;
	private string mTicketCount = "0";

	private string mSpaceAdventureTime = string.Empty;
	private string mScoutFarmerRenewTime = string.Empty;
	private string mScoutExplorerRenewTime = string.Empty;

	private string mDailyMissionTime = string.Empty;

	private string mBuffGameSpeed = "0";
	private string mBuffDoubleCrop = "0";
	private string mBuffDoubleMineral = "0";
	private string mBuff1OpenTime = "0";
	private string mBuff2OpenTime = "0";
	private string mBuff5OpenTime = "0";

	private string mBilling = "0";
	private string mBillingReward = "0";

	private string mFarmerSlotBuy = "0";
	private string mExplorerSlotBuy = "0";

	private string mReservation = "false";

	private string mAlienPackageID = string.Empty;
	private string mMachinePackageID = string.Empty;

	private IList<UserCropMineralData> mCropList;
	private IList<UserCropMineralData> mMineralList;

	private IList<UserFarmerData> mFarmerList;
	private IList<UserExplorerData> mExplorerList;

	private IList<UserGearLevelData> mFarmGearList;
	private IList<UserGearLevelData> mExploreGearList;

	private IList<UserDayMissionData> mDayMissionList;
	private IList<UserMissionData> mMissionList;

	private IList<int> mQuizClearList;
	private IList<UserScienceLabData> mScienceLabList;

	private IList<int> mScoutFarmerList;
	private IList<int> mScoutExplorerList;

	private IList<UserFarmSpaceMachineData> mFarmSpaceMachineList;
	private IList<UserExploreSpaceMachineData> mExploreSpaceMachineList;

	private IList<UserAlienTraceData> mAlienTraceList;
	private IList<int> mAlienTraceRewardList;

	private IList<string> mPremiumPackageList;

	private IList<UserSideStoryData> mSideStoryDataList;

	private IList<int> mFarmerCharacterOutList;
	private IList<int> mExplorerCharacterOutList;

	public int language
	{
		get{return int.Parse(mLanguage);}

		set{mLanguage = value.ToString();}
	}

	public int tutorial 
	{
		get { return int.Parse(mTutorial); }

		set { mTutorial = value.ToString(); }
	}

	/// <summary>
	/// bool.ToString writes "True" or "False", and bool.Parse ignores case, so both set values and
	/// the lowercase default "false" read back correctly.
	/// </summary>
	public bool intro 
	{
		get { return bool.Parse(mIntro); }

		set { mIntro = value.ToString(); }
	}

	public string userID
	{
		get{return mUserID;}

		// As with name in GameScore, a null value throws here.
		set{mUserID = value.ToString();}
	}

	public string userName 
	{
		get { return mUserName; }

		set { mUserName = value.ToString(); }
	}

	public int userCharacter 
	{
		get { return int.Parse(mUserCharacter); }

		set { mUserCharacter = value.ToString(); }
	}

	/// <summary>
	/// Unlike userCash, gold is exposed as raw text and never parsed, so any string can be stored
	/// and read back.
	/// </summary>
	public string userGold
	{
		get{return mUserGold;}

		set{mUserGold = value.ToString();}
	}

	/// <summary>
	/// Kept as a string like the other numbers; the getter parses it on every read, so the cash
	/// read is the last value set.
	/// </summary>
	public long userCash 
	{
		get { return long.Parse(mUserCash); }

		set { mUserCash = value.ToString(); }
	}

	public int userFarmerCount
	{
		// An int set here always parses back. Only text placed in the field by other means could
		// fail.
		get{return int.Parse(mUserFarmerCount);}

		set
		{
			mUserFarmerCount = value.ToString();
		}
	}

	public int userExplorerCount
	{
		get{return int.Parse(mUserExplorerCount);}

		set
		{
			mUserExplorerCount = value.ToString();
		}
	}

	/// <summary>
	/// List properties neither copy nor check. Changes made through the caller's list are visible
	/// here.
	/// </summary>
	public IList<UserCropMineralData> cropList
	{
		get{return mCropList;}

		set{mCropList = value;}
	}

	public IList<UserCropMineralData> mineralList
	{
		get{return mMineralList;}

		set{mMineralList = value;}
	}

	public IList<UserFarmerData> farmerList
	{
		get{return mFarmerList;}

		set
		{
			mFarmerList = value;
		}
	}

	public IList<UserExplorerData> explorerList
	{
		get{return mExplorerList;}

		set
		{
			mExplorerList = value;
		}
	}

	public IList<UserGearLevelData> farmGearList
	{
		get{return mFarmGearList;}

		set{mFarmGearList = value;}
	}

	public IList<UserGearLevelData> exploreGearList
	{
		get{return mExploreGearList;}

		set{mExploreGearList = value;}
	}

	public int spaceBaseLv 
	{
		get { return int.Parse(mSpaceBaseLv); }

		set { mSpaceBaseLv = value.ToString(); }
	}

	public int spaceShipLv 
	{
		get { return int.Parse(mSpaceShipLv); }

		set { mSpaceShipLv = value.ToString(); }
	}

	public int h2OGeneratorLv 
	{
		get { return int.Parse(mH2OGeneratorLv); }

		set { mH2OGeneratorLv = value.ToString(); }
	}

	public int o2DefecatorLv 
	{
		get { return int.Parse(mO2DefecatorLv); }

		set { mO2DefecatorLv = value.ToString(); }
	}

	public int mineralRadarLv 
	{
		get { return int.Parse(mMineralRadarLv); }

		set { mMineralRadarLv = value.ToString(); }
	}

	public int mineralInduceLv 
	{
		get { return int.Parse(mMineralInduceLv); }

		set { mMineralInduceLv = value.ToString(); }
	}

	public int mineralDepositoryLv 
	{
		get { return int.Parse(mMineralDepositoryLv); }

		set { mMineralDepositoryLv = value.ToString(); }
	}

	public IList<UserDayMissionData> dayMissionList
	{
		get{return mDayMissionList;}

		set{mDayMissionList = value;}
	}

	public IList<UserMissionData> missionList
	{
		get{return mMissionList;}

		set{mMissionList = value;}
	}

	public string couponUserNo 
	{
		get { return mCouponUserNo; }

		set { mCouponUserNo = value.ToString(); }
	}

	public IList<int> quizClearList 
	{
		get { return mQuizClearList; }

		set { mQuizClearList = value; }
	}

	public IList<UserScienceLabData> scienceLabList
	{
		get{return mScienceLabList;}

		set{mScienceLabList = value;}
	}

	public int ticketCount
	{
		get{return int.Parse(mTicketCount);}

		set{mTicketCount = value.ToString();}
	}

	/// <summary>
	/// Time values are kept and returned as text with no parsing. The default is an empty string,
	/// not a time.
	/// </summary>
	public string spaceAdventureTime
	{
		get{return mSpaceAdventureTime;}

		set{mSpaceAdventureTime = value.ToString();}
	}

	public string scoutFarmerRenewTime
	{
		get{return mScoutFarmerRenewTime;}

		set{mScoutFarmerRenewTime = value.ToString();}
	}

	public string scoutExplorerRenewTime
	{
		get{return mScoutExplorerRenewTime;}

		set{mScoutExplorerRenewTime = value.ToString();}
	}

	public IList<int> scoutFarmerList
	{
		get{return mScoutFarmerList;}

		set{mScoutFarmerList = value;}
	}

	public IList<int> scoutExplorerList
	{
		get{return mScoutExplorerList;}

		set{mScoutExplorerList = value;}
	}

	public string dailyMissionTime
	{
		get{return mDailyMissionTime;}

		set{mDailyMissionTime = value.ToString();}
	}

	public IList<UserFarmSpaceMachineData> farmSpaceMachineList
	{
		get{return mFarmSpaceMachineList;}

		set{mFarmSpaceMachineList = value;}
	}

	public IList<UserExploreSpaceMachineData> exploreSpaceMachineList
	{
		get{return mExploreSpaceMachineList;}

		set{mExploreSpaceMachineList = value;}
	}

	public IList<UserAlienTraceData> alienTraceList
	{
		get{return mAlienTraceList;}

		set{mAlienTraceList = value;}
	}

	public IList<int> alienTraceRewardList 
	{
		get { return mAlienTraceRewardList; }

		set { mAlienTraceRewardList = value; }
	}

	public int buffGameSpeed
	{
		get{return int.Parse(mBuffGameSpeed);}

		set{mBuffGameSpeed = value.ToString();}
	}

	public int buffDoubleCrop
	{
		get{return int.Parse(mBuffDoubleCrop);}

		set{mBuffDoubleCrop = value.ToString();}
	}

	public int buffDoubleMineral
	{
		get{return int.Parse(mBuffDoubleMineral);}

		set{mBuffDoubleMineral = value.ToString();}
	}

	public int buff1OpenTime 
	{
		get { return int.Parse(mBuff1OpenTime); }

		set { mBuff1OpenTime = value.ToString(); }
	}

	public int buff2OpenTime 
	{
		get { return int.Parse(mBuff2OpenTime); }

		set { mBuff2OpenTime = value.ToString(); }
	}

	public int buff5OpenTime 
	{
		get { return int.Parse(mBuff5OpenTime); }

		set { mBuff5OpenTime = value.ToString(); }
	}

	public IList<string> premiumPackageList
	{
		get{return mPremiumPackageList;}

		set{mPremiumPackageList = value;}
	}

	public float billing 
	{
		// float.Parse and float.ToString both use the current culture. For example, 1.5 is written
		// as "1,5" under a comma-decimal culture and reads back only while that culture is still
		// active.
		get { return float.Parse(mBilling); }

		set { mBilling = value.ToString(); }
	}

	public int billingReward
	{
		get{return int.Parse(mBillingReward);}

		set{mBillingReward = value.ToString();}
	}

	public IList<UserSideStoryData> sideStoryDataList
	{
		get{return mSideStoryDataList;}

		set{mSideStoryDataList = value;}
	}

	public int farmerSlotBuy 
	{
		get { return int.Parse(mFarmerSlotBuy); }

		set { mFarmerSlotBuy = value.ToString(); }
	}

	public int explorerSlotBuy 
	{
		get { return int.Parse(mExplorerSlotBuy); }

		set { mExplorerSlotBuy = value.ToString(); }
	}

	public bool reservation 
	{
		// Same round trip as intro. The default "false" reads as false.
		get { return bool.Parse(mReservation); }

		set { mReservation = value.ToString(); }
	}

	public IList<int> farmerCharacterOutList
	{
		get{return mFarmerCharacterOutList;}

		set{mFarmerCharacterOutList = value;}
	}

	public IList<int> explorerCharacterOutList
	{
		get{return mExplorerCharacterOutList;}

		set{mExplorerCharacterOutList = value;}
	}

	public string alienPackageID
	{
		// Package ids are plain strings defaulting to empty.
		get{return mAlienPackageID;}

		set{mAlienPackageID = value.ToString();}
	}

	public string machinePackageID
	{
		get{return mMachinePackageID;}

		set{mMachinePackageID = value.ToString();}
	}
}
