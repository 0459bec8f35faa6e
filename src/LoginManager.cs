/*
 * Signs the player in through Facebook, Google Play or Apple Game Center, then asks
 * BecomeParseServer for three per-user tables: UserData, UserListData1 and UserListData2. Each
 * request is tagged with the login type. BecomeParseServer reports back through the static
 * delegates installed in OnEnable. Those handlers only queue Hashtables or set per-table flags,
 * and Update does the real work on later frames. A missing UserData row starts the new-user save
 * in LoadAndSaveUserData, and a full set of three loaded tables is parsed by DataLoadSuccessAction
 * into one UserData that goes either to the intro scene or to a LoadData popup. Letter lists
 * loaded in bulk are converted and passed to DataInfo.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using SA.Common.Models;

public class LoginManager : MonoSingleton<LoginManager>
{
    /// <summary>
    /// Per-provider guards. Once a provider's sign-in has started the three table loads, the flag
    /// makes later success callbacks from that provider return early. LoadDataCallBack clears the
    /// Google and Apple flags when the LoadData popup answers false. The Facebook flag is only set,
    /// in FacebookOnAuth.
    /// </summary>
    private bool mGoogleLoginFlag = false;
    private bool mAppleLoginFlag = false;
    private bool mFacebookLoginFlag = false;

    /// <summary>
    /// One flag per table, set by dataLoadSuccess when that table's row arrives. Update starts the
    /// merge only when all three are true. A table that reports only not-found or failure leaves
    /// its flag false, so no merge runs for that sign-in.
    /// </summary>
    private bool mUserDataLoadFlag = false;
    private bool mUserList1DataLoadFlag = false;
    private bool mUserList2DataLoadFlag = false;

    /// <summary>
    /// Server callbacks become Hashtable entries in these queues and are handled later from Update.
    /// mDataSave, mDataLoadNotFound and mDataAllLoadSuccess are drained one entry per frame.
    /// mDataLoadSuccess is read in full by DataLoadSuccessAction and then cleared.
    /// </summary>
    private Queue<Hashtable> mDataSave = new Queue<Hashtable>();
    private Queue<Hashtable> mDataLoadNotFound = new Queue<Hashtable>();
    private Queue<Hashtable> mDataLoadSuccess = new Queue<Hashtable>();
    private Queue<Hashtable> mDataAllLoadSuccess = new Queue<Hashtable>();

    /// <summary>
    /// Each frame handles at most one entry from each of the three one-at-a-time queues, so a burst
    /// of N not-found results takes N frames to process.
    /// </summary>
    private void Update()
    {
        if (mDataSave.Count > 0)
        {
            DataSaveSuccessAction();
        }

        if (mDataLoadNotFound.Count > 0)
        {
            DataLoadNotFoundAction();
        }

        if (mDataAllLoadSuccess.Count > 0)
        {
            DataAllLoadSuccessAction();
        }
        
        // The flags are cleared before the merge call so the next frame does not merge the same
        // results again. If DataLoadSuccessAction throws, the flags are already false and the
        // queued entries wait until another full set of three arrives.
        if(mUserDataLoadFlag && mUserList1DataLoadFlag && mUserList2DataLoadFlag)
        {
            mUserDataLoadFlag = false;
            mUserList1DataLoadFlag = false;
            mUserList2DataLoadFlag = false;
            DataLoadSuccessAction();
        }
    }

    void OnEnable()
    {
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        // OnLoadedData runs after every Facebook user-data request, including the one
        // FacebookLogin makes directly when a session already exists.
        SPFacebook.OnUserDataRequestCompleteAction += OnLoadedData;
        
        // Plain assignment to these static delegates replaces whatever handler they held before,
        // so this instance receives the server results after it is enabled.
        BecomeParseServer.dataSaveSuccess = dataSaveSuccess;
		BecomeParseServer.dataLoadFail = dataLoadFail;
        BecomeParseServer.dataLoadSuccess = dataLoadSuccess;
        BecomeParseServer.dataLoadNotFound = dataLoadNotFound;
		BecomeParseServer.allDataLoadDelegate = dataAllLoadSuccess;
    }

    void OnDisable()
    {
        SPFacebook.OnUserDataRequestCompleteAction -= OnLoadedData;
    }

    /* 
     * Facebook
     */
    public void FacebookLogin()
    {
		// With an existing session, the auth step and mFacebookLoginFlag are bypassed and
		// LoadUserData is called at once. Its completion reaches OnLoadedData, which requests the
		// three tables.
		if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
			SA.Common.Pattern.Singleton<SPFacebook>.Instance.LoadUserData();
        }
        else
        {
            // FacebookOnAuth is added just before Login and removes itself on its first call, so
            // each Login attempt gets exactly one auth callback from this subscription.
            SPFacebook.OnAuthCompleteAction += FacebookOnAuth;
			SA.Common.Pattern.Singleton<SPFacebook>.Instance.Login();
        }
    }

    private void FacebookOnAuth(FB_Result result)
    {
        // Unsubscribing first keeps this a one-shot handler even when it returns early below.
        SPFacebook.OnAuthCompleteAction -= FacebookOnAuth;
        DebugMode.log("FacebookOnAuth : " + result.IsSucceeded);

		if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
            // Returns without loading when an earlier auth has already set the flag and started
            // the Facebook load.
            if (mFacebookLoginFlag)
            {
                return;
            }
            mFacebookLoginFlag = true;
			SA.Common.Pattern.Singleton<SPFacebook>.Instance.LoadUserData();
        }
		else
        {
			SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
        }
    }

    private void OnLoadedData(FB_Result res)
    {
		if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
			// All three requests carry the same user ID and the tag "FaceBook".
			// DataLoadNotFoundAction and LoadDataCallBack compare against that exact spelling, so
			// the tag has to change in every place together.
			Singleton<BecomeParseServer>.Instance.LoadData("UserData", "userID", SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId, "FaceBook");
			Singleton<BecomeParseServer>.Instance.LoadData("UserListData1", "userID", SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId, "FaceBook");
			Singleton<BecomeParseServer>.Instance.LoadData("UserListData2", "userID", SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId, "FaceBook");
        }
    }

    /* 
     * Google
     */
    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            // Both a successful result and STATE_CONNECTED are required. A success reported in any
            // other connection state requests nothing.
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                // mGoogleLoginFlag is cleared in LoadDataCallBack when the LoadData popup returns
                // false, which lets a later connection request the tables again.
                if (mGoogleLoginFlag)
                {
                    return;
                }
                mGoogleLoginFlag = true;
				GooglePlayerTemplate googleUser = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player;
				Singleton<BecomeParseServer>.Instance.LoadData("UserData", "userID", googleUser.playerId, "Google");
				Singleton<BecomeParseServer>.Instance.LoadData("UserListData1", "userID", googleUser.playerId, "Google");
				Singleton<BecomeParseServer>.Instance.LoadData("UserListData2", "userID", googleUser.playerId, "Google");
            }
        } else
        {
            // Only logs the result code; no table is requested and the guard flag is left
            // unchanged.
            Debug.LogError("Cnnection failed with code: " + result.code.ToString());
        }
    }

    /* 
     * Apple
     */
    public void AppleGameCenterLoginIn()
    {
        // Subscribing before Init means a result raised during Init still reaches OnAuthFinished,
        // which removes itself on its first call.
        GameCenterManager.OnAuthFinished += OnAuthFinished;
        GameCenterManager.Init();
    }

    private void OnAuthFinished(SA.Common.Models.Result res)
    {
        // Removed before any branch so the handler fires once per AppleGameCenterLoginIn call.
        GameCenterManager.OnAuthFinished -= OnAuthFinished;

        if(res.IsSucceeded)
        {
            // A second successful auth while the flag is set does not request the tables again.
            if (mAppleLoginFlag)
            {
                return;
            }
            mAppleLoginFlag = true;
            Singleton<BecomeParseServer>.Instance.LoadData("UserData", "userID", GameCenterManager.Player.Id, "Apple");
			Singleton<BecomeParseServer>.Instance.LoadData("UserListData1", "userID", GameCenterManager.Player.Id, "Apple");
			Singleton<BecomeParseServer>.Instance.LoadData("UserListData2", "userID", GameCenterManager.Player.Id, "Apple");
        }
        else
        {
            // On failure the loading indicator is hidden and a GameCenterLogin popup is opened.
            // mAppleLoginFlag is left as it was.
            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
            MonoSingleton<MainPopup>.Instance.OpenPopUP("GameCenterLogin", null, null, null, false);
        }
    }

    /*
     * Success Save
     */
    private void dataSaveSuccess(string type, string objectId)
    {
        // Only records the result; Update removes these entries later, one per frame.
        Hashtable ht = new Hashtable();
        ht.Add("type", type);
        ht.Add("objectId", objectId);
        mDataSave.Enqueue(ht);
    }

    private void DataSaveSuccessAction()
    {
        Hashtable ht = mDataSave.Dequeue();
    }

    private void dataLoadNotFound(string type, Parse.ParseObject obj, string loginType)
    {//새로운 데이터 
        Hashtable ht = new Hashtable();
        ht.Add("type", type);
        ht.Add("obj", obj);
        ht.Add("loginType", loginType);
        mDataLoadNotFound.Enqueue(ht);
    }

    /* New User Action */
    private void DataLoadNotFoundAction()
    {
        // Only a missing UserData row starts the new-user path. Not-found results for
        // UserListData1 or UserListData2 are dequeued and dropped here.
        Hashtable ht = mDataLoadNotFound.Dequeue();
        string type = ht["type"] as string;
        Parse.ParseObject obj = ht["obj"] as Parse.ParseObject;
        string loginType = ht["loginType"] as string;
        if("UserData".Equals(type))
        {
            string userID = string.Empty;

            // The index saved under PlayerPrefs "login_type" is 2 for FaceBook, 3 for Google and 4
            // for Apple. An unrecognised tag keeps 0 and an empty userID, and the steps below
            // still run with those values.
            int loginTypeIndex = 0;

            if("Google".Equals(loginType))
            {
                loginTypeIndex = 3;
                GooglePlayerTemplate googleUser = SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.player;
                // The user ID is read again from the provider's current session, not from obj.
                userID = googleUser.playerId;
            } else if("FaceBook".Equals(loginType))
            {
                loginTypeIndex = 2;
                userID = SA.Common.Pattern.Singleton<SPFacebook>.Instance.UserId;
            } else if ("Apple".Equals(loginType))
            {
                loginTypeIndex = 4;
                userID = GameCenterManager.Player.Id;
            }
            
            MonoSingleton<DataManager>.Instance.SetUserId(userID);
			// In the intro scene, Intro_Main stores the login data itself. In any other scene only
			// the numeric index is saved here.
			if("scene_intro_main".Equals(BCSceneManager.Instance.CurrentScene().name))
			{
				BCSceneManager.Instance.CurrentScene().scene.GetComponent<Intro_Main>().saveLoginData(loginType);
			} else
			{
				PlayerPrefsManager.setPrefsInt("login_type", loginTypeIndex);
			}
            // The save runs as a coroutine, so this method returns at once and the next queued
            // entry can be handled on the following frame.
            StartCoroutine(LoadAndSaveUserData());
        }
    }

    /* LoadAndSaveUserData
     * 조회후 저장된 값으로 파이스 서버의 데이터를 업데이트 한다
     */
    public IEnumerator LoadAndSaveUserData()
    {
        // The loading indicator stays visible until SaveData has been called, three real-time
        // seconds later.
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);
        // Each of the three save objects is created only when it is null, so objects
        // BecomeParseServer already holds are kept. New ones get the table name as their Parse
        // class name.
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData = new Parse.ParseObject("UserData");
        }

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1 = new Parse.ParseObject("UserListData1");
        }

        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData2 == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2 = new Parse.ParseObject("UserListData2");
        }

        MonoSingleton<DataManager>.Instance.LoadUserData();

        // WaitForSecondsRealtime counts unscaled time, so a Time.timeScale of 0 does not stretch
        // the gap between LoadUserData and SaveData.
        yield return new WaitForSecondsRealtime(3.0f);

        MonoSingleton<DataManager>.Instance.SaveData();
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
    }

	private void dataLoadFail(string type, Parse.ParseObject obj, string loginType)
    {
    }

    /// <summary>
    /// Each result is queued and the matching table flag is set. A type outside the three table
    /// names is queued but sets no flag, so it joins the next merge without triggering one. Two
    /// results for the same table are both queued, and the later one's values win in the merge.
    /// </summary>
    private void dataLoadSuccess(string type, Parse.ParseObject obj, string loginType)
    {
        Hashtable ht = new Hashtable();
        ht.Add("type", type);
        ht.Add("obj", obj);
        ht.Add("loginType", loginType);

        if("UserData".Equals(type))
        {
            mUserDataLoadFlag = true;
        } 
        if("UserListData1".Equals(type))
        {
            mUserList1DataLoadFlag = true;
        }
        if ("UserListData2".Equals(type))
        {
            mUserList2DataLoadFlag = true;
        }

        mDataLoadSuccess.Enqueue(ht);
    }

    private void DataLoadSuccessAction()
    {
        // All three tables write into this one object, and each branch below fills only its own
        // fields.
        UserData userData = new UserData();

        // Ends up holding the tag of the last queued entry, and that tag is the one passed on to
        // Intro_Main or the popup.
        string loginType = string.Empty;

        // Merges every queued load result into one UserData, so all three tables must have arrived
        // before this runs. The queue is emptied after the merge, so a later login merges only its
        // own results.
        foreach (Hashtable ht in mDataLoadSuccess)
        {
            string type = ht["type"] as string;
            Parse.ParseObject obj = ht["obj"] as Parse.ParseObject;
            loginType = ht["loginType"] as string;
            if ("UserData".Equals(type))
            {
                userData.language = obj.Get<int>("language");

                userData.tutorial = obj.Get<int>("tutorial");
                userData.intro = obj.Get<bool>("intro");
                userData.userID = obj.Get<string>("userID");
                userData.userName = obj.Get<string>("userName");
                userData.userCharacter = obj.Get<int>("userCharacter");
                userData.userGold = obj.Get<string>("userGold");
                userData.userCash = obj.Get<int>("userCash");
                userData.userFarmerCount = obj.Get<int>("userFarmerCount");
                userData.userExplorerCount = obj.Get<int>("userExplorerCount");
                userData.spaceBaseLv = obj.Get<int>("spaceBaseLv");
                userData.spaceShipLv = obj.Get<int>("spaceShipLv");
                userData.h2OGeneratorLv = obj.Get<int>("h2OGeneratorLv");
                userData.o2DefecatorLv = obj.Get<int>("o2DefecatorLv");
                userData.mineralRadarLv = obj.Get<int>("mineralRadarLv");
                userData.mineralInduceLv = obj.Get<int>("mineralInduceLv");
                userData.mineralDepositoryLv = obj.Get<int>("mineralDepositoryLv");
                userData.ticketCount = obj.Get<int>("ticketCount");
                userData.spaceAdventureTime = obj.Get<string>("spaceAdventureTime");
                userData.scoutFarmerRenewTime = obj.Get<string>("scoutFarmerRenewTime");
                userData.scoutExplorerRenewTime = obj.Get<string>("scoutExplorerRenewTime");
                userData.dailyMissionTime = obj.Get<string>("dailyMissionTime");

                userData.buffGameSpeed = obj.Get<int>("buffGameSpeed");
                userData.buffDoubleCrop = obj.Get<int>("buffDoubleCrop");
                userData.buffDoubleMineral = obj.Get<int>("buffDoubleMineral");
                userData.buff1OpenTime = obj.Get<int>("buff1OpenTime");
                userData.buff2OpenTime = obj.Get<int>("buff2OpenTime");
                userData.buff5OpenTime = obj.Get<int>("buff5OpenTime");

                userData.billing = obj.Get<int>("billing");
                userData.billingReward = obj.Get<int>("billingReward");
                userData.farmerSlotBuy = obj.Get<int>("farmerSlotBuy");
                userData.explorerSlotBuy = obj.Get<int>("explorerSlotBuy");

                userData.reservation = obj.Get<bool>("reservation");
				// couponUserID is the only optional key in the UserData row. When present it is
				// written to PlayerPrefs under "BecomeUserID" rather than into userData. Every
				// other field here is read without a ContainsKey check.
				if(obj.ContainsKey("couponUserID"))
				{
					string couponUserID = obj.Get<string>("couponUserID");
					PlayerPrefs.SetString("BecomeUserID", couponUserID);
				}
            }
            else if ("UserListData1".Equals(type))
            {
                // Gear maps use the gear number as a decimal string key and the level as the
                // value. For example, {"7": 3} gives no 7, level 3. A non-numeric key makes
                // int.Parse throw.
                IDictionary<string, int> farmGearList = obj.Get<IDictionary<string, int>>("farmGearList");
                List<UserGearLevelData> fgl = new List<UserGearLevelData>();
                foreach (KeyValuePair<string, int> kv in farmGearList)
                {
                    UserGearLevelData tempData = new UserGearLevelData();
                    tempData.no = int.Parse(kv.Key);
                    tempData.level = kv.Value;
                    fgl.Add(tempData);
                }
                userData.farmGearList = fgl;

                IDictionary<string, int> exploreGearList = obj.Get<IDictionary<string, int>>("exploreGearList");
                List<UserGearLevelData> egl = new List<UserGearLevelData>();
                foreach (KeyValuePair<string, int> kv in exploreGearList)
                {
                    UserGearLevelData tempData = new UserGearLevelData();
                    tempData.no = int.Parse(kv.Key);
                    tempData.level = kv.Value;
                    egl.Add(tempData);
                }
                userData.exploreGearList = egl;

                // Day-mission values are "count_clear". For example, "12_1" gives count "12", kept
                // as text, and clear 1. Extra segments are ignored. A value with no underscore
                // throws IndexOutOfRangeException.
                IDictionary<string, string> dayMissionList = obj.Get<IDictionary<string, string>>("dayMissionList");
                List<UserDayMissionData> dml = new List<UserDayMissionData>();
                foreach (KeyValuePair<string, string> kv in dayMissionList)
                {
                    UserDayMissionData tempData = new UserDayMissionData();
                    tempData.no = int.Parse(kv.Key);
                    tempData.count = kv.Value.Split('_')[0];
                    tempData.clear = int.Parse(kv.Value.Split('_')[1]);
                    dml.Add(tempData);
                }
                userData.dayMissionList = dml;

                // Mission values are "count_step_clear". For example, "4_2_0" gives count "4" as
                // text, stepNo 2 and clear 0. The value needs all three segments.
                IDictionary<string, string> missionList = obj.Get<IDictionary<string, string>>("missionList");
                List<UserMissionData> ml = new List<UserMissionData>();
                foreach (KeyValuePair<string, string> kv in missionList)
                {
                    UserMissionData tempData = new UserMissionData();
                    tempData.no = int.Parse(kv.Key);
                    tempData.count = kv.Value.Split('_')[0];
                    tempData.stepNo = int.Parse(kv.Value.Split('_')[1]);
                    tempData.clear = int.Parse(kv.Value.Split('_')[2]);
                    ml.Add(tempData);
                }
                userData.missionList = ml;

                // List items arrive as object and are converted one by one. Convert.ToInt32 also
                // accepts boxed long or double, and rounds a double to the nearest integer, with
                // ties going to the even number.
                IList<object> quizClearList = obj.Get<IList<object>>("quizClearList");
                List<int> quizClear = new List<int>();
                for (int i = 0; i < quizClearList.Count; i++)
                {
                    quizClear.Add(Convert.ToInt32(quizClearList[i]));
                }
                userData.quizClearList = quizClear;

                // Only key segments 3 and 4 are read. For example, "x_x_x_2_5" gives skillType 2
                // and skillNo 5, and the value is the skill level. A key with fewer than five
                // segments throws.
                IDictionary<string, int> scienceLabList = obj.Get<IDictionary<string, int>>("scienceLabList");
                List<UserScienceLabData> scienceLab = new List<UserScienceLabData>();
                foreach (KeyValuePair<string, int> kv in scienceLabList)
                {
                    UserScienceLabData tempData = new UserScienceLabData();
                    tempData.skillType = int.Parse(kv.Key.Split('_')[3]);
                    tempData.skillNo = int.Parse(kv.Key.Split('_')[4]);
                    tempData.skillLv = kv.Value;
                    scienceLab.Add(tempData);
                }
                userData.scienceLabList = scienceLab;

                IList<object> scoutFarmerList = obj.Get<IList<object>>("scoutFarmerList");
                List<int> scoutFarmer = new List<int>();
                for (int i = 0; i < scoutFarmerList.Count; i++)
                {
                    scoutFarmer.Add(Convert.ToInt32(scoutFarmerList[i]));
                }
                userData.scoutFarmerList = scoutFarmer;

                IList<object> scoutExplorerList = obj.Get<IList<object>>("scoutExplorerList");
                List<int> scoutExplorer = new List<int>();
                for (int i = 0; i < scoutExplorerList.Count; i++)
                {
                    scoutExplorer.Add(Convert.ToInt32(scoutExplorerList[i]));
                }
                userData.scoutExplorerList = scoutExplorer;

                IDictionary<string, string> alienTraceList = obj.Get<IDictionary<string, string>>("alienTraceList");
                List<UserAlienTraceData> alienTrace = new List<UserAlienTraceData>();
                foreach (KeyValuePair<string, string> kv in alienTraceList)
                {
                    UserAlienTraceData tempData = new UserAlienTraceData();
                    tempData.no = int.Parse(kv.Key);
                    // Trace values are underscore-joined numbers, and empty segments are skipped.
                    // So "3_8_" gives [3, 8] and "" gives an empty list.
                    string[] traceList = kv.Value.Split('_');
                    List<int> tempList = new List<int>();
                    for (int i = 0; i < traceList.Length; i++)
                    {
                        if (!string.Empty.Equals(traceList[i]))
                        {
                            tempList.Add(int.Parse(traceList[i]));
                        }
                    }
                    tempData.traceList = tempList;
                    alienTrace.Add(tempData);
                }
                userData.alienTraceList = alienTrace;

                IList<object> alienTraceRewardList = obj.Get<IList<object>>("alienTraceRewardList");
                List<int> alienTraceReward = new List<int>();
                for (int i = 0; i < alienTraceRewardList.Count; i++)
                {
                    alienTraceReward.Add(Convert.ToInt32(alienTraceRewardList[i]));
                }
                userData.alienTraceRewardList = alienTraceReward;

                // Premium package entries are kept as strings, converted with Convert.ToString.
                IList<object> premiumPackageList = obj.Get<IList<object>>("premiumPackageList");
                List<string> premiumPackage = new List<string>();
                for (int i = 0; i < premiumPackageList.Count; i++)
                {
                    premiumPackage.Add(Convert.ToString(premiumPackageList[i]));
                }
                userData.premiumPackageList = premiumPackage;

                IDictionary<string, string> sideStoryDataList = obj.Get<IDictionary<string, string>>("sideStoryDataList");
                List<UserSideStoryData> sideStoryData = new List<UserSideStoryData>();
                foreach (KeyValuePair<string, string> kv in sideStoryDataList)
                {
                    UserSideStoryData tempData = new UserSideStoryData();
                    // Key segment 2 is the story number. The value is "facebook_twitter": "1_0"
                    // gives facebookReward 1 and twitterReward 0.
                    tempData.no = int.Parse(kv.Key.Split('_')[2]);
                    tempData.facebookReward = int.Parse(kv.Value.Split('_')[0]);
                    tempData.twitterReward = int.Parse(kv.Value.Split('_')[1]);
                    sideStoryData.Add(tempData);
                }
                userData.sideStoryDataList = sideStoryData;
                // alienPackageID and machinePackageID are optional. When absent, the fields keep
                // whatever a new UserData holds.
                if (obj.ContainsKey("alienPackageID"))
                {
                    userData.alienPackageID = obj.Get<string>("alienPackageID");
                }

				if(obj.ContainsKey("machinePackageID"))
				{
					userData.machinePackageID = obj.Get<string>("machinePackageID");
				}

            }
            else if ("UserListData2".Equals(type))
            {
                IDictionary<string, int> cropList = obj.Get<IDictionary<string, int>>("cropList");
                List<UserCropMineralData> cl = new List<UserCropMineralData>();
                foreach (KeyValuePair<string, int> kv in cropList)
                {
                    UserCropMineralData tempData = new UserCropMineralData();
                    // Crop and mineral keys carry the number in segment 2 and the type in segment
                    // 3, with the count as the value. For example, "x_x_12_1" with value 40 gives
                    // no 12, type 1, count 40.
                    tempData.no = int.Parse(kv.Key.Split('_')[2]);
                    tempData.count = kv.Value;
                    tempData.type = int.Parse(kv.Key.Split('_')[3]);
                    cl.Add(tempData);
                }
                userData.cropList = cl;

                IDictionary<string, int> mineralList = obj.Get<IDictionary<string, int>>("mineralList");
                List<UserCropMineralData> ml = new List<UserCropMineralData>();
                foreach (KeyValuePair<string, int> kv in mineralList)
                {
                    UserCropMineralData tempData = new UserCropMineralData();
                    tempData.no = int.Parse(kv.Key.Split('_')[2]);
                    tempData.count = kv.Value;
                    tempData.type = int.Parse(kv.Key.Split('_')[3]);
                    ml.Add(tempData);
                }
                userData.mineralList = ml;

                // The out lists are optional and default to empty. They must be built before
                // farmerList and explorerList, because CheckOutList reads them from userData while
                // those lists are parsed.
                List<int> farmerCharacterOutList = new List<int>();
				if(obj.ContainsKey("farmerCharacterOutList")) {
					IList<object> farmerOutList = obj.Get<IList<object>>("farmerCharacterOutList");
	                
	                for (int i = 0; i < farmerOutList.Count; i++)
	                {
	                    farmerCharacterOutList.Add(Convert.ToInt32(farmerOutList[i]));
	                }
				}
                userData.farmerCharacterOutList = farmerCharacterOutList;

                List<int> explorerCharacterOutList = new List<int>();
                if(obj.ContainsKey("explorerCharacterOutList"))
                {
                    IList<object> explorerOutList = obj.Get<IList<object>>("explorerCharacterOutList");

                    for (int i = 0; i < explorerOutList.Count; i++)
                    {
                        explorerCharacterOutList.Add(Convert.ToInt32(explorerOutList[i]));
                    }
                }
                userData.explorerCharacterOutList = explorerCharacterOutList;


                // Farmer values are "stats/skills". Stat segments 1 to 4 are rating, level, stored
                // position and enchant; segment 0 is not read. Key segment 2 is posIndex, also
                // stored as type, and segment 3 is the character number.
                IDictionary<string, string> farmerList = obj.Get<IDictionary<string, string>>("farmerList");
                List<UserFarmerData> fourl = new List<UserFarmerData>();
                int charBuyCount = 0;
                foreach (KeyValuePair<string, string> kv in farmerList)
                {
                    string statStr = kv.Value.Split('/')[0];
                    string skillListStr = kv.Value.Split('/')[1];
                    int posIndex = int.Parse(kv.Key.Split('_')[2]);
                    int charNo = int.Parse(kv.Key.Split('_')[3]);
                    UserFarmerData tempData = new UserFarmerData();
                    tempData.no = charNo;
                    tempData.type = int.Parse(kv.Key.Split('_')[2]);
                    tempData.rating = int.Parse(statStr.Split('_')[1]);
                    tempData.level = int.Parse(statStr.Split('_')[2]);
                    // Position is a running count, in the order the dictionary enumerates, for
                    // posIndex 2 and for posIndex 1 characters not in the out list. A posIndex 1
                    // character in the out list keeps stat segment 3. For example, entries (1, not
                    // out), (2), (1, out, stored 6) get positions 1, 2 and 6. Any other posIndex
                    // leaves position at its default.
                    if (1 == posIndex)
                    {
                        if (!CheckOutList(userData.farmerCharacterOutList, charNo))//OutList
                        {
                            charBuyCount += 1;
                            tempData.position = charBuyCount;
                        }
                        else
                        {
                            tempData.position = int.Parse(statStr.Split('_')[3]);
                        }
                    }
                    else if (2 == posIndex)
                    {
                        charBuyCount += 1;
                        tempData.position = charBuyCount;
                    }
                    tempData.enchant = int.Parse(statStr.Split('_')[4]);
                    // Skill numbers are underscore-joined and empty segments are skipped, so an
                    // empty skills part gives an empty list.
                    string[] skillList = skillListStr.Split('_');
                    List<int> tempList = new List<int>();
                    for (int i = 0; i < skillList.Length; i++)
                    {
                        if (!string.Empty.Equals(skillList[i]))
                        {
                            tempList.Add(int.Parse(skillList[i]));
                        }
                    }
                    tempData.skillList = tempList;
                    fourl.Add(tempData);
                }
                userData.farmerList = fourl;

                IDictionary<string, string> explorerList = obj.Get<IDictionary<string, string>>("explorerList");
                IDictionary<string, int> explorerCollectList = obj.Get<IDictionary<string, int>>("explorerCollectList");
                List<UserExplorerData> eourl = new List<UserExplorerData>();
                // Explorers follow the same position rules as farmers, with their own counter and
                // the explorer out list.
                int collectBuyCount = 0;
                foreach (KeyValuePair<string, string> kv in explorerList)
                {
                    string statStr = kv.Value.Split('/')[0];
                    string skillListStr = kv.Value.Split('/')[1];
                    int posIndex = int.Parse(kv.Key.Split('_')[2]);
                    int charNo = int.Parse(kv.Key.Split('_')[3]);
                    UserExplorerData tempData = new UserExplorerData();
                    tempData.no = charNo;
                    tempData.type = int.Parse(kv.Key.Split('_')[2]);
                    tempData.rating = int.Parse(statStr.Split('_')[1]);
                    tempData.level = int.Parse(statStr.Split('_')[2]);
                    if (1 == posIndex)
                    {
                        if (!CheckOutList(userData.explorerCharacterOutList, charNo))
                        {
                            collectBuyCount += 1;
                            tempData.position = collectBuyCount;
                        }
                        else
                        {
                            tempData.position = int.Parse(statStr.Split('_')[3]);
                        }
                    }
                    else if (2 == posIndex)
                    {
                        collectBuyCount += 1;
                        tempData.position = collectBuyCount;
                    }
                    tempData.enchant = int.Parse(statStr.Split('_')[4]);
                    string[] skillList = skillListStr.Split('_');
                    List<int> tempList = new List<int>();
                    int j;
                    for (j = 0; j < skillList.Length; j++)
                    {
                        if (!string.Empty.Equals(skillList[j]))
                        {
                            tempList.Add(int.Parse(skillList[j]));
                        }
                    }
                    tempData.skillList = tempList;
                    //Collect List
                    List<UserExplorerMineralData> collList = new List<UserExplorerMineralData>();
                    // Each explorer scans the whole explorerCollectList and takes the entries
                    // whose key segment 3 equals its number and segment 4 its type. Segment 5 is
                    // the mineral number, segment 6 the mineral type, and the value the count. For
                    // example, "x_x_x_9_1_4_2" with value 15 goes to explorer 9 of type 1 as
                    // mineral 4, type 2, count 15.
                    foreach (KeyValuePair<string, int> collKV in explorerCollectList)
                    {
                        if (int.Parse(collKV.Key.Split('_')[3]) == tempData.no)
                        {
                            if (int.Parse(collKV.Key.Split('_')[4]) == tempData.type)
                            {
                                UserExplorerMineralData tempMine = new UserExplorerMineralData();
                                tempMine.no = int.Parse(collKV.Key.Split('_')[5]);
                                tempMine.count = collKV.Value;
                                tempMine.type = int.Parse(collKV.Key.Split('_')[6]);
                                collList.Add(tempMine);
                            }
                        }
                    }
                    tempData.collectList = collList;
                    eourl.Add(tempData);
                }
                userData.explorerList = eourl;

                IDictionary<string, string> farmSpaceList = obj.Get<IDictionary<string, string>>("farmSpaceMachineList");

                List<UserFarmSpaceMachineData> fsl = new List<UserFarmSpaceMachineData>();
                foreach (KeyValuePair<string, string> kv in farmSpaceList)
                {
                    UserFarmSpaceMachineData tempData = new UserFarmSpaceMachineData();
                    // Key segment 3 is the machine number, and the value is "level_floor_x_y_z".
                    // For example, "2_1_0.5_0_3" gives level 2, floor 1 and position (0.5, 0, 3).
                    // float.Parse without a culture argument reads the decimal separator by the
                    // device's current culture.
                    tempData.no = int.Parse(kv.Key.Split('_')[3]);
                    tempData.level = int.Parse(kv.Value.Split('_')[0]);
                    tempData.floor = int.Parse(kv.Value.Split('_')[1]);
                    tempData.posX = float.Parse(kv.Value.Split('_')[2]);
                    tempData.posY = float.Parse(kv.Value.Split('_')[3]);
                    tempData.posZ = float.Parse(kv.Value.Split('_')[4]);
                    fsl.Add(tempData);
                }
                userData.farmSpaceMachineList = fsl;

                IDictionary<string, string> exploreSpaceMachineList = obj.Get<IDictionary<string, string>>("exploreSpaceMachineList");
                IDictionary<string, int> exploreMachineCollectList = obj.Get<IDictionary<string, int>>("exploreSpaceMachineCollectList");

                List<UserExploreSpaceMachineData> esl = new List<UserExploreSpaceMachineData>();
                foreach (KeyValuePair<string, string> kv in exploreSpaceMachineList)
                {
                    UserExploreSpaceMachineData tempData = new UserExploreSpaceMachineData();
                    tempData.no = int.Parse(kv.Key.Split('_')[3]);
                    tempData.level = int.Parse(kv.Value.Split('_')[0]);
                    tempData.floor = int.Parse(kv.Value.Split('_')[1]);
                    tempData.posX = float.Parse(kv.Value.Split('_')[2]);
                    tempData.posY = float.Parse(kv.Value.Split('_')[3]);
                    tempData.posZ = float.Parse(kv.Value.Split('_')[4]);
                    List<UserExplorerMineralData> collList = new List<UserExplorerMineralData>();
                    // Machine collect keys match on segment 4 only, the machine number, with no
                    // type check. Segments 5 and 6 give the mineral number and type.
                    foreach (KeyValuePair<string, int> collKV in exploreMachineCollectList)
                    {
                        if (int.Parse(collKV.Key.Split('_')[4]) == tempData.no)
                        {
                            UserExplorerMineralData tempMine = new UserExplorerMineralData();
                            tempMine.no = int.Parse(collKV.Key.Split('_')[5]);
                            tempMine.count = collKV.Value;
                            tempMine.type = int.Parse(collKV.Key.Split('_')[6]);
                            collList.Add(tempMine);
                        }
                    }
                    tempData.collectList = collList;
                    esl.Add(tempData);
                }
                userData.exploreSpaceMachineList = esl;
            }

			// Hides the loading indicator; this runs once for each queued entry.
			MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);
        }
        // If any parse above throws, this Clear is not reached and the entries stay queued for the
        // next merge.
        mDataLoadSuccess.Clear();

        // The route depends on the userName DataInfo already holds. When it is empty, the merged
        // data goes straight to Intro_Main if the intro scene is current, and nowhere otherwise.
        // When it is non-empty, the LoadData popup opens, receives the data and login tag in ht,
        // and answers through LoadDataCallBack.
        if(string.Empty.Equals(MonoSingleton<DataInfo>.Instance.getUserData().userName))
		{
			if("scene_intro_main".Equals(BCSceneManager.Instance.CurrentScene().name))
			{
				StartCoroutine(BCSceneManager.Instance.CurrentScene().scene.GetComponent<Intro_Main>().SetAllUserData(userData, loginType, false));
			}
		} else
        {
            Hashtable ht = new Hashtable();
            ht.Add("ud", userData);
            ht.Add("loginType", loginType);
            MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("LoadData", null, LoadDataCallBack, ht, false);
        }
    }

    /// <summary>
    /// Linear search for charNo; an empty list gives false.
    /// </summary>
    private bool CheckOutList(IList<int> outList, int charNo)
    {
        for(int i = 0; i < outList.Count; i++)
        {
            if(charNo == outList[i])
            {
                return true;
            }
        }
        return false;
    }

    private void LoadDataCallBack(bool bOK, object caller)
    {
        if(bOK)
        {

        }
        else
        {
            // caller is the Hashtable built in DataLoadSuccessAction, and its "loginType" picks
            // which provider's sign-in is undone.
            Hashtable ht = caller as Hashtable;
            string loginType = ht["loginType"] as string;

            if ("FaceBook".Equals(loginType))
            {
                SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
            }
            else if ("Google".Equals(loginType))
            {
                // The guard is cleared before Disconnect so that the next successful connection
                // requests the tables again.
                mGoogleLoginFlag = false;
                SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Disconnect();
            }
            else if ("Apple".Equals(loginType))
            {
                // For Apple only the guard is cleared, so a later successful Game Center auth
                // loads the tables again.
                mAppleLoginFlag = false;
            }
        }
    }

    private void dataAllLoadSuccess(string type, IEnumerable<Parse.ParseObject> objs)
    {
        // Only records the bulk result; Update converts it later, one entry per frame.
        Hashtable ht = new Hashtable();
        ht.Add("type", type);
        ht.Add("objs", objs);
        mDataAllLoadSuccess.Enqueue(ht);
    }

    private void DataAllLoadSuccessAction()
    {
        Hashtable ht = mDataAllLoadSuccess.Dequeue();
        string type = ht["type"] as string;
        IEnumerable<Parse.ParseObject> objs = ht["objs"] as IEnumerable<Parse.ParseObject>;

        // Only "LetterData" results are converted. Other types, or a null objs, are dequeued and
        // dropped.
        if ("LetterData".Equals(type) && objs != null)
        {
            List<LetterData> letterDataList = new List<LetterData>();

            foreach (Parse.ParseObject obj in objs)
            {
                LetterData letterData = new LetterData();
                // The Parse ObjectId serves as the letter's number. count is read as long.
                letterData.no = obj.ObjectId;
                letterData.type = obj.Get<int>("type");
                letterData.count = obj.Get<long>("count");
                letterData.title = obj.Get<string>("title");
                letterData.comment = obj.Get<string>("comment");
                // DateTime.ToString() with no format follows the device's current culture, so the
                // stored text differs between locales.
                letterData.expireDate = obj.Get<DateTime>("expireDate").ToString();
                letterDataList.Add(letterData);
            }

            MonoSingleton<DataInfo>.Instance.setLetterDataList(letterDataList);
        }
    }
}
