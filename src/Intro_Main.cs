/*
 * Runs the title screen. It builds the localized title, registers server-load callbacks, seeds
 * defaults on first launch, and, once a server time is known, requests period-limited event data
 * and runs the login check. Server callbacks only enqueue results, and Update dequeues them so the
 * follow-up work runs inside Unity's frame loop. Login state is a PlayerPrefs integer mirrored
 * into DataManager.mLoginType; changeButtonView turns it into the visible button groups. DataLoad
 * fills the static data tables, loads user and letter data, and sets the static mLoadDataFlag,
 * which lets a later visit skip the touch-to-start step.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Parse;
using MiniJSON;
using BestHTTP;
using UnityEngine;
using Boomlagoon.JSON;
using System.Security.Cryptography;
using Facebook.Unity;
using LitJson;

public class Intro_Main : EventManagerSingleTone<Intro_Main>
{
    /// <summary>
    /// Set to true in Start and back to false in OnDestroy, so it is true only while a title screen
    /// instance is running.
    /// </summary>
    public static bool isIntroMainEvent = false;

    /// <summary>
    /// Static, so it outlives this component; CheckDetailData sets it once the data load passes its
    /// check, and StartGame reads it to skip the touch-to-start step.
    /// </summary>
    public static bool mLoadDataFlag = false;
    /// <summary>
    /// Read only by checkNextScene, where true sends the player to the asset loading scene instead
    /// of downloading here.
    /// </summary>
    public static bool mCheckAssetBundle = false;

    public GameObject mTitleParent;

    /// <summary>
    /// Instance of the localized title prefab, created in Awake; StartGame disables its Animation
    /// when the intro is skipped.
    /// </summary>
    GameObject mTitle;
    public GameObject mTouchToStart;
    public GameObject mGameStartGroup;
    public GameObject mLoginBtnGroup;
    public GameObject mAccount;
    public GameObject mCoupon;
    public GameObject mLetter;
    public GameObject mOption;
    /// <summary>
    /// Holds the stored "first_play" preference; false means this device has not launched before.
    /// </summary>
    bool mFirstPlayFlag;
    /// <summary>
    /// Three top-button slots, left to right; CheckTopBtn places the account and coupon buttons
    /// into them depending on the login type.
    /// </summary>
    Vector3[] mBtnPos = { new Vector3(92, 588, 0), new Vector3(165, 588, 0), new Vector3(236, 588, 0) };

    /// <summary>
    /// Filled by the server callbacks and drained by Update, at most one entry per queue per frame.
    /// </summary>
    Queue<ParseObject> mPeriodLimitDataSuccess = new Queue<ParseObject>();
    Queue<int> mFirstLoadSuccess = new Queue<int>();
    Queue<string> mFirstLoadFail = new Queue<string>();

    /// <summary>
    /// Awake runs before OnEnable and Start, so mTitle exists by the time StartGame may disable its
    /// animation.
    /// </summary>
    void Awake()
    {
        string tempTitleStr = string.Empty;

        // Each supported language picks its own title prefab name; any other language leaves the
        // name empty and still goes to GetPrefabRes.
        if ("KOR".Equals(Localization.language))
        {
            tempTitleStr = "title_kor";
        }
        else if ("JP".Equals(Localization.language))
        {
            tempTitleStr = "title_jp";
        }
        else if ("TW".Equals(Localization.language))
        {
            tempTitleStr = "title_tw";
        }
        else if ("CH".Equals(Localization.language))
        {
            tempTitleStr = "title_ch";
        }
        else if ("EN".Equals(Localization.language))
        {
            tempTitleStr = "title_en";
        }

        // The title is placed under mTitleParent at local (0, 400, 0) with unit scale, so the
        // prefab's own transform values are not kept.
        GameObject title = (GameObject)Instantiate(MonoSingleton<ResourceManager>.Instance.GetPrefabRes("Title", tempTitleStr));
        title.transform.parent = mTitleParent.transform;
        title.transform.localPosition = new Vector3(0, 400, 0);
        title.transform.localScale = new Vector3(1, 1, 1);
        mTitle = title;
    }

    /// <summary>
    /// Each enable replaces the static delegates on BecomeParseServer, so only the most recently
    /// enabled title screen receives server results.
    /// </summary>
    void OnEnable()
    {
        BecomeParseServer.firstLoadSuccessDelegate = new BecomeParseServer.firstLoadSuccess(this.BindFirstLoadSuccess);
        BecomeParseServer.firstLoadFailDelegate = new BecomeParseServer.firstLoadFail(this.BindFirstLoadFail);
        BecomeParseServer.periodLimitDataLoadDelegate = new BecomeParseServer.parsePeriodLimitDataDelegate(this.BindPeriodLimitData);

        // Runs before Start, so default user data and volume preferences exist before any login or
        // load step reads them.
        CheckFirstData();
    }

    // Use this for initialization
    void Start()
    {
        // CheckNetWork decides whether the title flow continues at all.
        isIntroMainEvent = true;

        CheckNetWork();
    }

    /// <summary>
    /// Only handles one queued item per queue per frame; several queued results are spread over
    /// several frames.
    /// </summary>
    void Update()
    {
        if (mPeriodLimitDataSuccess.Count > 0)
            PeriodLimitDataSuccessAction();

        if (mFirstLoadSuccess.Count > 0)
            BindFirstLoadSuccessAction();

        if (mFirstLoadFail.Count > 0)
            BindFirstLoadFailAction();
    }

    void OnDestroy()
    {
        isIntroMainEvent = false;
    }

    /// <summary>
    /// An empty StartMain.serverTime is treated as no connection: the network failure popup opens
    /// and StartGame is not called.
    /// </summary>
    void CheckNetWork()
    {
        if (string.Empty.Equals(StartMain.serverTime))
        {
            MonoSingleton<MainPopup>.Instance.OpenPopUP("NetworkFail");
        }
        else
        {
            StartGame();
        }
    }

    void StartGame()
    {
        // Resets the time scale to 1 so the scaled waits in the coroutines below actually elapse.
        Time.timeScale = 1f;
        MonoSingleton<StartMain>.Instance.setVolume();
        MonoSingleton<StartMain>.Instance.PlayBgm("BGM_main");
        BecomeOfferwallAds.Instance.ShowPopup("spacefarmertom");

        // Cleared before the request, and only set again by PeriodLimitDataSuccessAction once the
        // server row has been applied.
        StartMain.mPeriodLimitFlag = false;
        Singleton<BecomeParseServer>.Instance.LoadPeriodLimitData<PeriodLimitData>(new PeriodLimitData(), StartMain.serverTime);

        // On the first visit the player must tap to start, which runs CheckLogin; when data is
        // already loaded the tap is skipped, the title animation is stopped, and CheckLogin runs
        // at once.
        if (!mLoadDataFlag)
        {
            mTouchToStart.SetActive(true);
        }
        else
        {
            // Hides the tap prompt so it cannot start a second CheckLogin alongside this one.
            mTouchToStart.SetActive(false);
            mTitle.GetComponent<Animation>().enabled = false;

            StartCoroutine(CheckLogin());
        }
    }

    /// <summary>
    /// Server callback; only queues the row so PeriodLimitDataSuccessAction applies it during
    /// Update.
    /// </summary>
    void BindPeriodLimitData(ParseObject obj)
    {
        mPeriodLimitDataSuccess.Enqueue(obj);
    }

    /// <summary>
    /// Server callback; the queued value is only a marker, so each success results in one
    /// FirstLoadCoroutine.
    /// </summary>
    void BindFirstLoadSuccess()
    {
        mFirstLoadSuccess.Enqueue(1);
    }

    /// <summary>
    /// Removes one marker and starts a full DataLoad followed by a refresh of the login buttons.
    /// </summary>
    void BindFirstLoadSuccessAction()
    {
        mFirstLoadSuccess.Dequeue();
        StartCoroutine(FirstLoadCoroutine());
    }

    /// <summary>
    /// changeButtonView waits until DataLoad, and with it the user and letter loads, has finished.
    /// </summary>
    IEnumerator FirstLoadCoroutine()
    {
        yield return StartCoroutine(DataLoad());
        changeButtonView();
    }

    /// <summary>
    /// Server callback; the failed table name is queued, though the handler does not use it.
    /// </summary>
    void BindFirstLoadFail(string tableName)
    {
        mFirstLoadFail.Enqueue(tableName);
    }

    /// <summary>
    /// Each queued failure starts its own recovery coroutine, so two failures run the recovery
    /// twice.
    /// </summary>
    void BindFirstLoadFailAction()
    {
        mFirstLoadFail.Dequeue();

        StartCoroutine(BindFirstLoadFailCoroutine());
    }

    /// <summary>
    /// Recovery after a server load fails: any missing server object is created empty, the tables
    /// and local user data are loaded and saved to the server, and then login is checked again.
    /// </summary>
    IEnumerator BindFirstLoadFailCoroutine()
    {
        // The loading overlay stays up here; it is hidden by CheckDetailData when DataLoad passes
        // its check.
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);

        // Objects that did not arrive from the server are replaced by new empty ones of the
        // matching class so that SaveData has something to write into; existing objects are kept.
        if (Singleton<BecomeParseServer>.Instance.mSaveUserData == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserData = new ParseObject("UserData");
        }
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData1 == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData1 = new ParseObject("UserListData1");
        }
        if (Singleton<BecomeParseServer>.Instance.mSaveUserListData2 == null)
        {
            Singleton<BecomeParseServer>.Instance.mSaveUserListData2 = new ParseObject("UserListData2");
        }

        yield return StartCoroutine(DataLoad());

        // Real-time waits ignore Time.timeScale, so these pauses last three seconds and one second
        // even if the time scale changed.
        yield return new WaitForSecondsRealtime(3f);
        MonoSingleton<DataManager>.Instance.SaveData();

        yield return new WaitForSecondsRealtime(1f);

        yield return StartCoroutine(CheckLogin());
    }

    /// <summary>
    /// Applies one period-limited event row: both dates are shifted by a language-dependent number
    /// of hours and stored in DataInfo together with the farmer and explorer numbers.
    /// </summary>
    void PeriodLimitDataSuccessAction()
    {
        ParseObject obj = mPeriodLimitDataSuccess.Dequeue();

        PeriodLimitData tempData = new PeriodLimitData();

        double setTime = 0;

        // TW and CH add 8 hours, EN adds none, and every other language (KOR and JP included) adds
        // 9; for example a stored start of 00:00 becomes 09:00 when the language is KOR.
        if ("TW".Equals(Localization.language) || "CH".Equals(Localization.language))
            setTime = 8;
        else if ("EN".Equals(Localization.language))
            setTime = 0;
        else
            setTime = 9;

        DateTime startDate, endDate;

        var tempStartTime = obj.Get<DateTime>("startDate");
        startDate = tempStartTime.AddHours(setTime);

        var tempEndTime = obj.Get<DateTime>("endDate");
        endDate = tempEndTime.AddHours(setTime);

        tempData.startDate = startDate;
        tempData.endDate = endDate;
        tempData.farmerNo = obj.Get<int>("farmerNo");
        tempData.explorerNo = obj.Get<int>("explorerNo");
        MonoSingleton<DataInfo>.Instance.setPeriodLimitData(tempData);

        // Marks the period data as ready for other code reading StartMain.mPeriodLimitFlag.
        StartMain.mPeriodLimitFlag = true;
    }

    /// <summary>
    /// On the first launch this marks the device as played, writes default user data, and sets both
    /// volume preferences to 1.
    /// </summary>
    void CheckFirstData()
    {
        mFirstPlayFlag = PlayerPrefsManager.getPrefsBoolean("first_play");

        // getPrefsBoolean is expected to return false when the key was never written, which is the
        // first-launch case.
        if (!mFirstPlayFlag)
        {
            PlayerPrefsManager.setPrefsBoolean("first_play", true);
            MonoSingleton<DataManager>.Instance.DefaultUserData();
            PlayerPrefsManager.setPrefsFloat("bgm_volume", 1f);
            PlayerPrefsManager.setPrefsFloat("effect_volume", 1f);
        }
    }

    /// <summary>
    /// Restores the saved login type, then either loads data locally or hands loading to the
    /// server, and finally refreshes the buttons.
    /// </summary>
    IEnumerator CheckLogin()
    {
        var tempLoginType = PlayerPrefsManager.getPrefsInt("login_type");

        // Stored values 0 to 4 map to NONE, GUEST, FACEBOOK, GOOGLE_GAME and APPLE; any other
        // value leaves mLoginType unchanged.
        switch (tempLoginType)
        {
            case 0:
                MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.NONE;
                break;
            case 1:
                MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.GUEST;
                break;
            case 2:
                MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.FACEBOOK;
                break;
            case 3:
                MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.GOOGLE_GAME;
                break;
            case 4:
                MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.APPLE;
                break;
        }

        // Only the first pass loads data; later passes merely refresh letters for a known user.
        if (!mLoadDataFlag)
        {
            bool serverConnectFlag = false;

            // Only the three account-based login types with a stored user id read their data from
            // the server; guests and NONE load locally through DataLoad.
            if ((MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.FACEBOOK) ||
                (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.GOOGLE_GAME) ||
                (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.APPLE))
            {
                string userID = PlayerPrefsManager.getPrefsString("user_id");
                if (!string.Empty.Equals(userID))
                {
                    serverConnectFlag = true;
                    Singleton<BecomeParseServer>.Instance.LoadData("UserData", "userID", userID);
                    Singleton<BecomeParseServer>.Instance.LoadData("UserListData1", "userID", userID);
                    Singleton<BecomeParseServer>.Instance.LoadData("UserListData2", "userID", userID);
                }
            }

            // Exits without refreshing the buttons; the first-load success and failure handlers
            // registered in OnEnable are this class's paths that then run DataLoad and update the
            // view.
            if (serverConnectFlag)
                yield break;
            else
            {
                yield return StartCoroutine(DataLoad());
            }
        }
        else
        {
            // An empty user id means there is no one to fetch letters for, so the letter request
            // is skipped.
            if (!string.Empty.Equals(MonoSingleton<DataInfo>.Instance.getUserData().userID))
            {
                StartCoroutine(LetterDataLoad());
            }
        }

        // Reached on every path except the server-load exit.
        changeButtonView();
    }

    /// <summary>
    /// Public entry that applies a full UserData, with its alien and machine package ids, waits
    /// three scaled seconds, optionally closes the intro popup, hides the overlay, and then records
    /// the login type through saveLoginData.
    /// </summary>
    public IEnumerator SetAllUserData(UserData ud, string loginType, bool pupupFlag = false)
    {
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);

        MonoSingleton<DataManager>.Instance.SetAllUserData(ud, ud.alienPackageID, ud.machinePackageID);

        // Scaled time; StartGame has already set the time scale to 1.
        yield return new WaitForSeconds(3f);

        if (pupupFlag)
        {
            MonoSingleton<IntroMainPopup>.Instance.ClosePopUP(false);
        }
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);

        saveLoginData(loginType);
    }

    /// <summary>
    /// Shows the loading overlay, fills all twelve static data groups through DataManager, loads
    /// user and letter data, and lets CheckDetailData decide whether loading succeeded.
    /// </summary>
    IEnumerator DataLoad()
    {
        MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);

        MonoSingleton<DataManager>.Instance.InitSpaceBaseData();
        MonoSingleton<DataManager>.Instance.InitCropMineralData();
        MonoSingleton<DataManager>.Instance.InitFarmerData();
        MonoSingleton<DataManager>.Instance.InitGearData();
        MonoSingleton<DataManager>.Instance.InitFarmData();
        MonoSingleton<DataManager>.Instance.InitExplorerData();
        MonoSingleton<DataManager>.Instance.InitExploreData();
        MonoSingleton<DataManager>.Instance.InitMissionData();
        MonoSingleton<DataManager>.Instance.InitQuizData();
        MonoSingleton<DataManager>.Instance.InitShopData();
        MonoSingleton<DataManager>.Instance.InitScienceLabData();
        MonoSingleton<DataManager>.Instance.InitOtherData();

        // CheckDetailData must run after this, since it checks tables that the init calls above
        // filled.
        yield return StartCoroutine(CreateAndUserDataLoad());

        CheckDetailData();
    }

    /// <summary>
    /// Decides whether the load counts as complete; only then is the overlay hidden and
    /// mLoadDataFlag set.
    /// </summary>
    void CheckDetailData()
    {
        bool checkFlag = true;

        // Only debug builds check the tables: the counts of all 40 lists are collected, and any
        // list with zero or fewer entries fails the check.
        if (DebugMode.IsDebugBuild())
        {
            List<int> statCheck = new List<int>();

            var spaceBaseDataList = MonoSingleton<DataInfo>.Instance.getSpaceBaseDataList();
            var cropDataList = MonoSingleton<DataInfo>.Instance.getCropDataList();
            var mineralDataList = MonoSingleton<DataInfo>.Instance.getMineralDataList();
            var mixMineralDataList = MonoSingleton<DataInfo>.Instance.getMixMineralDataList();
            var rareCropDataList = MonoSingleton<DataInfo>.Instance.getRareCropDataList();
            var rareMineralDataList = MonoSingleton<DataInfo>.Instance.getRareMineralDataList();
            var farmerDataList = MonoSingleton<DataInfo>.Instance.getFarmerDataList();
            var farmerSkillInfoDataList = MonoSingleton<DataInfo>.Instance.getFarmerSkillInfoDataList();
            var farmerSkillDataList = MonoSingleton<DataInfo>.Instance.getFarmerSkillDataList();
            var farmAlienDataList = MonoSingleton<DataInfo>.Instance.getFarmerAlienDataList();
            var farmSpaceMachineDataList = MonoSingleton<DataInfo>.Instance.getFarmSpaceMachineDataList();
            var farmGearInfoDataList = MonoSingleton<DataInfo>.Instance.getFarmGearInfoDataList();
            var farmGearDataList = MonoSingleton<DataInfo>.Instance.getFarmGearDataList();
            var exploreGearInfoDataList = MonoSingleton<DataInfo>.Instance.getExploreGearInfoDataList();
            var exploreGearDataList = MonoSingleton<DataInfo>.Instance.getExploreGearDataList();
            var spaceShipDataList = MonoSingleton<DataInfo>.Instance.getSpaceShipDataList();
            var o2DefecatorDataList = MonoSingleton<DataInfo>.Instance.getO2DefecatorDataList();
            var h2OGeneratorDataList = MonoSingleton<DataInfo>.Instance.getH2OGeneratorDataList();
            var explorerDataList = MonoSingleton<DataInfo>.Instance.getExplorerDataList();
            var exploreSkillInfoDataList = MonoSingleton<DataInfo>.Instance.getExplorerSkillInfoDataList();
            var explorerSkillDataList = MonoSingleton<DataInfo>.Instance.getExplorerSkillDataList();
            var explorerAlienDataList = MonoSingleton<DataInfo>.Instance.getExplorerAlienDataList();
            var exploreSpaceMachineDataList = MonoSingleton<DataInfo>.Instance.getExploreSpaceMachineDataList();
            var mineralRadarDataList = MonoSingleton<DataInfo>.Instance.getMineralRadarDataList();
            var mineralInduceDataList = MonoSingleton<DataInfo>.Instance.getMineralInduceDataList();
            var mineralDepositoryDataList = MonoSingleton<DataInfo>.Instance.getMineralDepositoryDataList();
            var dayMissionDataList = MonoSingleton<DataInfo>.Instance.getDayMissionDataList();
            var missionInfoDataList = MonoSingleton<DataInfo>.Instance.getMissionInfoDataList();
            var missionDataList = MonoSingleton<DataInfo>.Instance.getMissionDataList();
            var quizDataList = MonoSingleton<DataInfo>.Instance.getQuizDataList();
            var farmerExplorerSlotDataList = MonoSingleton<DataInfo>.Instance.getFarmerExplorerSlotDataList();
            var alienWorkerDataList = MonoSingleton<DataInfo>.Instance.getAlienWorkerDataList();
            var spaceMachineDataList = MonoSingleton<DataInfo>.Instance.getSpaceMachineDataList();
            var sicenceLabDataList = MonoSingleton<DataInfo>.Instance.getScienceLabDataList();
            var alienLevelUpPriceDataList = MonoSingleton<DataInfo>.Instance.getAlienLevelUpPriceDataList();
            var mEnchantDataList = MonoSingleton<DataInfo>.Instance.getEnchantDataListList();
            var levelUpPriceDataList = MonoSingleton<DataInfo>.Instance.getLevelUpPriceDataList();
            var machineLevelUpPriceDataList = MonoSingleton<DataInfo>.Instance.getMachineLevelUpPriceDataList();
            var skillOpenDataList = MonoSingleton<DataInfo>.Instance.getSkillOpenDataList();
            var skillPriceDataList = MonoSingleton<DataInfo>.Instance.getSkillPriceDataList();

            statCheck.Add(spaceBaseDataList.Count);
            statCheck.Add(cropDataList.Count);
            statCheck.Add(mineralDataList.Count);
            statCheck.Add(mixMineralDataList.Count);
            statCheck.Add(rareCropDataList.Count);
            statCheck.Add(rareMineralDataList.Count);
            statCheck.Add(farmerDataList.Count);
            statCheck.Add(farmerSkillInfoDataList.Count);
            statCheck.Add(farmerSkillDataList.Count);
            statCheck.Add(farmAlienDataList.Count);
            statCheck.Add(farmSpaceMachineDataList.Count);
            statCheck.Add(farmGearInfoDataList.Count);
            statCheck.Add(farmGearDataList.Count);
            statCheck.Add(exploreGearInfoDataList.Count);
            statCheck.Add(exploreGearDataList.Count);
            statCheck.Add(spaceShipDataList.Count);
            statCheck.Add(o2DefecatorDataList.Count);
            statCheck.Add(h2OGeneratorDataList.Count);
            statCheck.Add(explorerDataList.Count);
            statCheck.Add(exploreSkillInfoDataList.Count);
            statCheck.Add(explorerSkillDataList.Count);
            statCheck.Add(explorerAlienDataList.Count);
            statCheck.Add(exploreSpaceMachineDataList.Count);
            statCheck.Add(mineralRadarDataList.Count);
            statCheck.Add(mineralInduceDataList.Count);
            statCheck.Add(mineralDepositoryDataList.Count);
            statCheck.Add(dayMissionDataList.Count);
            statCheck.Add(missionInfoDataList.Count);
            statCheck.Add(missionDataList.Count);
            statCheck.Add(quizDataList.Count);
            statCheck.Add(farmerExplorerSlotDataList.Count);
            statCheck.Add(alienWorkerDataList.Count);
            statCheck.Add(spaceMachineDataList.Count);
            statCheck.Add(sicenceLabDataList.Count);
            statCheck.Add(alienLevelUpPriceDataList.Count);
            statCheck.Add(mEnchantDataList.Count);
            statCheck.Add(levelUpPriceDataList.Count);
            statCheck.Add(machineLevelUpPriceDataList.Count);
            statCheck.Add(skillOpenDataList.Count);
            statCheck.Add(skillPriceDataList.Count);

            // Stops at the first empty list; one empty table is enough to leave the overlay on and
            // mLoadDataFlag false.
            for (int i = 0; i < statCheck.Count; ++i)
            {
                if (statCheck[i] <= 0)
                {
                    checkFlag = false;
                    break;
                }
            }
        }
        else
        {
            // Release builds always pass, whatever the tables hold.
            checkFlag = true;
        }

        // On failure nothing is reset here; the overlay simply stays visible.
        if (checkFlag)
        {
            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);

            mLoadDataFlag = true;
        }
    }

    /// <summary>
    /// Loads user data, waits two seconds, runs StartMain's create-and-load step, then loads
    /// letters.
    /// </summary>
    IEnumerator CreateAndUserDataLoad()
    {
        MonoSingleton<DataManager>.Instance.LoadUserData();

        // The fixed waits here and in LetterDataLoad stand in for a completion signal, so later
        // steps read whatever has arrived after the delay.
        yield return new WaitForSeconds(2f);

        MonoSingleton<StartMain>.Instance.DataCreateLoad();

        yield return StartCoroutine(LetterDataLoad());
    }

    /// <summary>
    /// Requests this user's letters whose giveFlag is 0, then updates the new-letter badge.
    /// </summary>
    IEnumerator LetterDataLoad()
    {
        Singleton<BecomeParseServer>.Instance.LoadAllData<LetterData>(new LetterData(), "userID", MonoSingleton<DataInfo>.Instance.getUserData().userID, "giveFlag", 0);

        // After two seconds the badge reflects whatever letter list DataInfo holds at that moment,
        // even if the request is still running.
        yield return new WaitForSeconds(2f);

        CheckLetterCount();
    }

    /// <summary>
    /// The "new" badge under the letter button is shown when the letter list has at least one entry
    /// and hidden when it is empty.
    /// </summary>
    public void CheckLetterCount()
    {
        if (MonoSingleton<DataInfo>.Instance.getLetterDataList().Count > 0)
        {
            mLetter.transform.FindChild("new").gameObject.SetActive(true);
        }
        else
        {
            mLetter.transform.FindChild("new").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With no login the login group is shown with the game login button visible and the apple
    /// button hidden; any other login type shows the start group.
    /// </summary>
    void changeButtonView()
    {
        if (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.NONE)
        {
            mGameStartGroup.SetActive(false);
            mLoginBtnGroup.SetActive(true);
            mLoginBtnGroup.transform.FindChild("game_login").gameObject.SetActive(true);
            mLoginBtnGroup.transform.FindChild("apple_login").gameObject.SetActive(false);
        }
        else
        {
            mGameStartGroup.SetActive(true);
            mLoginBtnGroup.SetActive(false);
        }

        CheckTopBtn();
    }

    /// <summary>
    /// Dispatches on the name of the pressed GameObject, so the names in the scene must match these
    /// strings exactly; unknown names do nothing.
    /// </summary>
    public override void OnClick(GameObject gui)
    {
        // Hides the prompt first so a second tap cannot start another CheckLogin.
        if ("touchtostart".Equals(gui.name))
        {
            mTouchToStart.SetActive(false);

            StartCoroutine(CheckLogin());
        }
        else if ("game_start".Equals(gui.name))
        {
            // Scene selection depends on the user's intro and name state, see DealyGameStart.
            StartCoroutine(DealyGameStart());
        }
        else if ("facebook_login".Equals(gui.name))
        {
            DebugMode.log("페이스북 로그인");
            MonoSingleton<LoginManager>.Instance.FacebookLogin();
        }
        else if ("game_login".Equals(gui.name))
        {
            DebugMode.log("구글");
            // Shows the overlay before the Google Play connection starts; this method does not
            // hide it again.
            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);
            LoginAction();
        }
        else if ("apple_login".Equals(gui.name))
        {
            DebugMode.log("애플 로그인");
            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);
            MonoSingleton<LoginManager>.Instance.AppleGameCenterLoginIn();
        }
        else if ("guest_login".Equals(gui.name))
        {
            string messageStr = Localization.Get("INGAME_SCRIPT_1");

            // A guest account is created only after the player confirms this message, through
            // guestLoginCallBack.
            MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", messageStr, guestLoginCallBack, null, true);
        }
        else if ("account".Equals(gui.name))
        {
            // Guests see the login support popup, and every other login type sees the account info
            // popup.
            if (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.GUEST)
                MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("LoginSupport");
            else
                MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("LoginInfo");
        }
        else if ("coupon".Equals(gui.name))
        {
            // Coupon and letter popups are gated on tutorial progress in CheckDefaultUserData.
            CheckDefaultUserData(gui.name);
        }
        else if ("letter".Equals(gui.name))
        {
            CheckDefaultUserData(gui.name);
        }
        else if ("option".Equals(gui.name))
        {
            MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("Option");
        }
    }

    /// <summary>
    /// While the user's tutorial value is zero or below, a message popup opens instead of the
    /// coupon or letter box; names other than coupon and letter do nothing.
    /// </summary>
    void CheckDefaultUserData(string flagStr)
    {
        if ("coupon".Equals(flagStr))
        {
            if (MonoSingleton<DataInfo>.Instance.getUserData().tutorial <= 0)
            {
                string messageStr = Localization.Get("INGAME_SCRIPT_72");

                MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", messageStr);
            }
            else
            {
                MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("Coupon");
            }
        }
        else if ("letter".Equals(flagStr))
        {
            if (MonoSingleton<DataInfo>.Instance.getUserData().tutorial <= 0)
            {
                string messageStr = Localization.Get("INGAME_SCRIPT_72");

                MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", messageStr);
            }
            else
            {
                MonoSingleton<IntroMainPopup>.Instance.OpenPopUP("Letterbox");
            }
        }
    }

    /// <summary>
    /// Hides letters for guests and shifts their account and coupon buttons one slot right, e.g.
    /// account to (165, 588) and coupon to (236, 588); account-based logins show letters and use
    /// slots 0 and 1. NONE leaves positions and letter visibility as they were.
    /// </summary>
    void CheckTopBtn()
    {
        string topBtnStr = string.Empty;

        if (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.GUEST)
        {
            topBtnStr = "main_btn_icon_x";
            mLetter.SetActive(false);
            mAccount.transform.localPosition = mBtnPos[1];
            mCoupon.transform.localPosition = mBtnPos[2];
        }
        else if ((MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.GOOGLE_GAME) ||
            (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.FACEBOOK) ||
            (MonoSingleton<DataManager>.Instance.mLoginType == DataManager.LoginType.APPLE))
        {
            topBtnStr = "main_btn_icon_o";
            mLetter.SetActive(true);
            mAccount.transform.localPosition = mBtnPos[0];
            mCoupon.transform.localPosition = mBtnPos[1];
        }
        // The account icon is set on every call, including NONE, where topBtnStr keeps its initial
        // value.
        mAccount.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = topBtnStr;
    }

    /// <summary>
    /// Only starts the Google Play connection; the result is handled outside this method.
    /// </summary>
    void LoginAction()
    {
        SA.Common.Pattern.Singleton<GooglePlayConnection>.Instance.Connect();
    }

    /// <summary>
    /// Picks the next scene: players who have not seen the intro go to the intro scene after their
    /// user data is reloaded, players without a name go to character creation, and all others get a
    /// fresh user and letter load before the in-game scene.
    /// </summary>
    IEnumerator DealyGameStart()
    {
        if (!MonoSingleton<DataInfo>.Instance.getUserData().intro)
        {
            MonoSingleton<DataManager>.Instance.LoadUserData();
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "scene_intro");
        }
        else if (string.Empty.Equals(MonoSingleton<DataInfo>.Instance.getUserData().userName))
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "scene_character_create");
        }
        else
        {
            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);

            // Debug builds first repeat the full data load through CheckData, so DataLoad and then
            // CreateAndUserDataLoad both run before the scene change.
            if (DebugMode.IsDebugBuild())
                yield return StartCoroutine(CheckData());

            yield return StartCoroutine(CreateAndUserDataLoad());

            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(false);

            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "scene_ingame");
        }
    }

    /// <summary>
    /// A refused confirmation does nothing; on acceptance the user id becomes "Guest_" followed by
    /// Util.GetUniqueKey() and the guest login is saved.
    /// </summary>
    public void guestLoginCallBack(bool bOK, object caller)
    {
        if (bOK)
        {
            string tempID = string.Format("Guest_{0}", Util.GetUniqueKey());
            MonoSingleton<DataManager>.Instance.SetUserId(tempID);
            saveLoginData("Guest");
        }
    }

    /// <summary>
    /// Maps a login name to the enum and to the integer CheckLogin reads back: Guest 1, FaceBook 2,
    /// Google 3, Apple 4.
    /// </summary>
    public void saveLoginData(string loginType)
    {
        // An unmatched name keeps mLoginType as it was but still stores 0, so the next CheckLogin
        // restores NONE.
        int typeNum = 0;
        if ("Guest".Equals(loginType))
        {
            MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.GUEST;
            typeNum = 1;
        }
        else if ("FaceBook".Equals(loginType))
        {
            MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.FACEBOOK;
            typeNum = 2;
            mLetter.SetActive(true);
        }
        else if ("Google".Equals(loginType))
        {
            MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.GOOGLE_GAME;
            typeNum = 3;
            mLetter.SetActive(true);
        }
        else if ("Apple".Equals(loginType))
        {
            MonoSingleton<DataManager>.Instance.mLoginType = DataManager.LoginType.APPLE;
            typeNum = 4;
            mLetter.SetActive(true);
        }

        // Saved before the view refresh, so the buttons and the stored preference agree.
        PlayerPrefsManager.setPrefsInt("login_type", typeNum);

        changeButtonView();
    }

    /// <summary>
    /// When mCheckAssetBundle is true the current scene is replaced by the asset loading scene and
    /// sceneName is not used; otherwise the asset bundle download runs here before sceneName is
    /// pushed.
    /// </summary>
    IEnumerator checkNextScene(string sceneName)
    {
        if (mCheckAssetBundle)
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_load_asset");
        }
        else
        {
            yield return StartCoroutine(MonoSingleton<LoadAssetBundle>.Instance.StartDownLoad(false));
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, sceneName);
        }
    }

    /// <summary>
    /// Resets the stored video ad count once the saved "video_ad_key" time lies before the current
    /// server time; an empty key skips the check.
    /// </summary>
    void checkVideoAdCount()
    {
        string currentDateTime = PlayerPrefsManager.getPrefsString("video_ad_key");
        if (!string.Empty.Equals(currentDateTime))
        {
            DateTime currentTime = DateTime.Parse(StartMain.serverTime);
            DateTime tempTime = DateTime.Parse(currentDateTime);

            // Stored time minus server time; for example a stored 10:00 against a server time of
            // 11:00 gives -3600 seconds and resets the count to 0.
            TimeSpan dateDiff = tempTime - currentTime;

            double secondsTime = dateDiff.TotalSeconds;

            // DateTime.Parse throws a FormatException if either string is not a date, so both
            // preferences must hold parseable times.
            if (secondsTime < 0)
            {
                PlayerPrefsManager.setPrefsInt("video_ad_count", 0);
            }
        }
    }

    /// <summary>
    /// Debug-only loop that repeats DataLoad until DataManager's static load counter reaches 40
    /// after a pass; a counter already at 40 or more skips the loop.
    /// </summary>
    IEnumerator CheckData()
    {
        if(DataManager.mLoadDataCount >= 40)
            yield break;
        while (true)
        {
            // The counter is reset before each pass, so only the counts from the latest DataLoad
            // decide whether the loop ends.
            DataManager.mLoadDataCount = 0;
            yield return StartCoroutine(DataLoad());
            if(DataManager.mLoadDataCount >= 40)
                yield break;
        }
    }
}
