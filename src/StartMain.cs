/*
 * A Unity component, reached through MonoSingleton, that boots the game and serves as a shared hub
 * for app-wide services. Awake chooses the UI language and frame settings and hooks fades and
 * scene events into BCSceneManager. Start then fetches the server time before pushing the splash
 * scene. Other code enqueues mission toasts, alien-trace popups and video-ad rewards, and Update
 * drains each queue one item at a time, gated by flags that the toast coroutines clear while
 * shown. Purchase, restore and ad events are subscribed in OnEnable and routed to rewards, UI
 * refreshes and SendStats analytics, while a server clock string is advanced once per real-time
 * second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.adjust.sdk;
using ScottGarland;

public class StartMain : MonoSingleton<StartMain>
{
	public GameObject gObjBlack;
	public GameObject mDataLoad;
	public GameObject mQuizToast;
	public GameObject mMissionToast;
	public GameObject mAlienTrace;
	public GameObject mTutorialToast;
	
	/// <summary>
	/// Set while GameStart waits for the first server time. bindServerTime only shows or hides the
	/// loading overlay while this is true, and clears it on any reply that reaches the servertime
	/// check.
	/// </summary>
	public static bool mGameStartFlag = false;
	/// <summary>
	/// True once a server time has been bound. It is cleared on pause so that resume and GameStart
	/// know to fetch the time again.
	/// </summary>
	public static bool serverTimeFlag = false;
	public static bool isBindServerTime = false;
	
	private bool mNowFeverFlag = false;
	
    private static bool mCreateDataFlag = false;
	private static bool mCreateSkillDataFlag = false;

    public bool isTutorial = false;
    public static bool mEventFlag = false;
	/// <summary>
	/// Stays zero until set elsewhere. Update calls CheckAppVersion only once this is positive, and
	/// the update popup opens when it exceeds mClientVersion.
	/// </summary>
	public static int mServerVersion = 0;
	public static int mClientVersion = 1;
	public static int mBooksLimitNo = 33;

	public Hashtable mAssetBundleTable = new Hashtable();
	public Hashtable mAssetBundleNameTable = new Hashtable();
	
	public string mFarmerPosData = string.Empty;
	public string mExplorerPosData = string.Empty;
	
	/// <summary>
	/// Pending mission toasts, each stored as a title/comment table. ShowMissionToast keeps at most
	/// four waiting.
	/// </summary>
	public Queue<Hashtable> mDayMissionToastStack = new Queue<Hashtable>();
	public Queue<Hashtable> mAlienTraceStack = new Queue<Hashtable>();
	
	/// <summary>
	/// Gate read by Update: true means no quiz or mission toast is on screen, so the next queued
	/// mission toast may start. QuizToast and MissionToast both clear it while visible.
	/// </summary>
	private bool mDayMissionToastFlag = true;
	private bool mAlienTraceFlag = true;
	
	/// <summary>
	/// Server clock as yyyy-MM-dd HH:mm:ss text. bindServerTime shifts it for the UI language and
	/// ServerTimeCoroutine advances it.
	/// </summary>
	public static string serverTime = string.Empty;
    private bool mStartVersionCheck = false;

	private string mBgmName = string.Empty;
	private string mEffectName = string.Empty;
	
	public string ASSET_DOWN_URL = string.Empty;

    public static bool mPeriodLimitFlag = false;
	/// <summary>
	/// BillingPurchase reads this to pick the reward path: 1 calls BillingInAppPurchase, 2 the
	/// Package variant and 3 the PeriodLimit variant. Any other value grants nothing there, and it
	/// is reset to 0 after every purchase.
	/// </summary>
	public static int mBillingType = 0;

	public enum IGWORK_STATS_TYPE
	{
		RETENTION,
		FIRST_TIME_EXPERIENCE,
		BUY
	}

	// SendStats type codes that callers name (the others are passed as numbers)
	public static class STATS
	{
		public const int SPACE_UPGRADE = 1;			// MACHINE_1_KEY: space base level 5/10/15/20
		public const int BUY_BUFF_FOR_USER = 19;	// ITEM_KEY: the shop's buff items
	}
	
	/// <summary>
	/// Rewards are queued by the ad-finished event and granted in Update, one per frame, so the
	/// reward code runs inside the frame loop.
	/// </summary>
	private Queue<VIDEO_AD> mVideoAdRewardQueue = new Queue<VIDEO_AD>();
	public enum VIDEO_AD
	{
		GAME_SPEED,
		GIVE_GOLD
	}
	
	/// <summary>
	/// The reward type that is enqueued when an ad finishes. It must hold the intended type by the
	/// time the ad completes.
	/// </summary>
	public VIDEO_AD mVideoAd;
	/// <summary>
	/// Countdown in roughly one-second steps, used by ShowTutorialToast. Setting it to 0 makes the
	/// toast hide on the next 0.1 s poll, and it is restored to 10 afterwards.
	/// </summary>
	public int mTutorialToastShowTime = 10;

	private void Awake()
	{
		//IDO는 오염이 심해서 1회만 삭제한다.
        bool flag = PlayerPrefsManager.getPrefsBoolean("first_play");
        // When first_play reads false, every saved preference is wiped before anything below reads
        // or writes one.
        if( !flag )
        {
            PlayerPrefs.DeleteAll();
        }

        ASSET_DOWN_URL = "http://assets.example/BoySchool/Android/";
		int languageIndex = 0;

		// English with index 2 is the default for any system language not matched below. The
		// chosen index is saved as the language preference.
		Localization.language = "EN";
		languageIndex = 2;

		if( Application.systemLanguage.Equals(SystemLanguage.Korean) )
		{
			Localization.language = "KOR";
            languageIndex = 1;
        }
		else if( Application.systemLanguage.Equals(SystemLanguage.English) )
		{
			Localization.language = "EN";
            languageIndex = 2;
        }
		else if( Application.systemLanguage.Equals(SystemLanguage.Japanese) )
		{
			Localization.language = "JP";
            languageIndex = 3;
        }
		else if( Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional) )
		{
			Localization.language = "TW";
            languageIndex = 4;
        }
		else if( Application.systemLanguage.Equals(SystemLanguage.ChineseSimplified) )
		{
			Localization.language = "CH";
            languageIndex = 5;
        }

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// vSync is turned off so that the 30 fps target takes effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;

        BecomeInappManager.Instance.Init();

        mEventFlag = PlayerPrefsManager.getPrefsBoolean("total_event");
        PlayerPrefsManager.setPrefsInt("language", languageIndex);
		// Registers the fade, exit and scene-change callbacks before Start pushes the first scene.
		sceneManagerInit();
		
	}
	
	private void Update()
    {
		// MissionToast clears mDayMissionToastFlag before its first yield, so only one toast
		// starts even though this check runs every frame. Starting it by name lets
		// CloseMissionToast stop it by name.
		if( mDayMissionToastStack.Count > 0 && mDayMissionToastFlag == true )
		{
			StartCoroutine("MissionToast");
		}

		if( mAlienTraceStack.Count > 0 && mAlienTraceFlag == true )
		{
			// AlienTrace clears mAlienTraceFlag before its first yield, so traces play one after
			// another rather than overlapping.
			StartCoroutine(AlienTrace());
		}
		
		if( mServerVersion > 0 )
		{
			// Runs every frame once a server version is known; CheckAppVersion's own latch keeps
			// the popup from reopening.
			CheckAppVersion();
		}

		if( mVideoAdRewardQueue.Count > 0 )
		{
			// Only one reward is granted per frame; any further queued rewards follow on later
			// frames.
			VideoAdReward();
		}
	}
	
	private void Start()
	{
		StartCoroutine(GameStart());
	}

	private void CheckAppVersion()
	{
		if( mStartVersionCheck == true ) return;

		// Example: with server 2 and client 1, the VersionUpdate popup opens once. Equal or lower
		// server versions do nothing, and the check repeats every frame.
		if( mServerVersion > mClientVersion )
		{
			mStartVersionCheck = true;
			MainPopup.Instance.OpenPopUP("VersionUpdate", null, null, null, false);
		}
	}
	
	private IEnumerator GameStart()
	{
		// Marks startup so that bindServerTime knows to hide or keep the loading overlay shown on
		// the next line.
		mGameStartFlag = true;
		mDataLoad.SetActive(true);
		
		if( serverTimeFlag == false )
		{
			// Waits for the time request only when no time is bound yet; bindServerTime runs as
			// its callback.
			yield return StartCoroutine(WWWNetwork.Instance.getServerTime(bindServerTime));
		}
		
		// The splash scene is pushed whether or not the time request succeeded.
		yield return new WaitForEndOfFrame();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "scene_splash", null, 0.5f);
	}

	private void OnEnable()
	{
		// Handlers are added here and removed in OnDisable in matching pairs, which keeps a
		// re-enabled object from receiving each event twice.
		BecomeVideoAds.BecomeVideoAdsFinished += BecomeVideoAdsFinished;
		
		BecomeInappManager.PurchaseSucceedEvent += BillingPurchase;
		BecomeInappManager.RestoreSucceedEvent += ResotrePurchase;
		
		InappRewardManager.InAppPurchase += InAppPurchase;
		InappRewardManager.InAppReward += InAppReward;
	}

	private void OnDisable()
	{
		BecomeVideoAds.BecomeVideoAdsFinished -= BecomeVideoAdsFinished;
		
		BecomeInappManager.PurchaseSucceedEvent -= BillingPurchase;
		BecomeInappManager.RestoreSucceedEvent -= ResotrePurchase;
		
		InappRewardManager.InAppPurchase -= InAppPurchase;
		InappRewardManager.InAppReward -= InAppReward;
	}

	private void OnApplicationPause(bool pause)
	{
		// Going to the background drops both time flags and stops the per-second clock, so resume
		// fetches a fresh server time.
		if( pause == true )
		{
			serverTimeFlag = false;
			isBindServerTime = false;
			StopCoroutine("ServerTimeCoroutine");
		}
		else
		{
			if( serverTimeFlag == false )
			{
				StartCoroutine(WWWNetwork.Instance.getServerTime(bindServerTime));
			}

            // Version data is reloaded on resume only after the parse server has initialised.
            if( BecomeParseServer.isInitialize )
            {
                BecomeParseServer.Instance.LoadVersionData(new VersionData());
            }
		}
	}

	/// <summary>
	/// Whether or not the restored product id is in the user's premium package list, this leaves
	/// InGame_Event.isAbsenceCheckFlag false.
	/// </summary>
	private void ResotrePurchase(BecomeInappManager.Product productData)
	{
        UserData userData = MonoSingleton<DataInfo>.Instance.getUserData();

		if( userData.premiumPackageList.Count <= 0 )
		{
			InGame_Event.isAbsenceCheckFlag = false;
			return;
		}

		for( int i = 0; i < userData.premiumPackageList.Count; i++ )
		{
			if( productData.product_id.Equals(userData.premiumPackageList[i]) )
			{
				InGame_Event.isAbsenceCheckFlag = false;
				return;
			}
		}

		InGame_Event.isAbsenceCheckFlag = false;
	}

	private void BillingPurchase(BecomeInappManager.Product productData)
	{
		if( mBillingType == 1 )
		{
			InappRewardManager.Instance.BillingInAppPurchase(productData.product_id);
		}
		else if( mBillingType == 2 )
		{
			InappRewardManager.Instance.BillingInAppPurchasePackage(productData.product_id);
		}
		else if( mBillingType == 3 )
		{
			InappRewardManager.Instance.BillingInAppPurchasePeriodLimit(productData.product_id);
		}

		// Resetting before the stats call means a later purchase grants nothing unless a type is
		// set again.
		mBillingType = 0;
		
		// Reports the purchase using its row index in Strings.INAPP_KEY.
		InAppSendStats(productData.product_id);
		InGame_Event.isAbsenceCheckFlag = false;
	}
	
	/// <summary>
	/// Refreshes the UI after a purchase reward and does nothing outside the in-game scene. Type 1
	/// refreshes currency, type 2 handles a package, and type 3 refreshes after a delay and then
	/// closes the popup.
	/// </summary>
	private void InAppPurchase(int type, string product_id)
	{
        if( InGame_Event.isInGameEvent == true )
        {
			switch( type )
			{
                case 1:
					MenuBar.Instance.ViewGoldCashUI();
					break;

				case 2:
					MenuBar.Instance.ViewGoldCashUI();
					MenuBar.Instance.ViewSpaseBaseData();
					
					GameObject obj = MenuBar.Instance.GetStoreGameObject();
					if( obj != null && MenuBar.Instance.CheckStoreObject("shop") )
					{
						obj.GetComponent<Shop_Event>().ViewRareCount();
							
						// Package product ids are matched by substring: an alien pack reloads
						// worker data and a machine pack reloads machine data.
						if( product_id.IndexOf("sft_alien_pck") >= 0 )
						{
							StartCoroutine(obj.GetComponent<Shop_Event>().RefreshWorkerData());
						}
						else if( product_id.IndexOf("sft_machine_pck") >= 0 )
						{
							StartCoroutine(obj.GetComponent<Shop_Event>().RefreshMachineData());
						}
					}
					
					if( InGame_Event.isInGameEvent == true )
					{
						GameObject obj1 = InGamePopup.Instance.checkGameObject("Package");
						if( obj1.activeSelf ) 
						{
							obj1.GetComponent<PackagePopup_Event>().ViewAllData();
						}
					}

					MenuBar.Instance.ViewFarmerExplorerCount();
					break;

				case 3:
					StartCoroutine(DelayViewRefresh());
					break;
			}
		}
	}
	
	/// <summary>
	/// The half-second wait lets the refreshed counts appear before the popup is closed.
	/// </summary>
	private IEnumerator DelayViewRefresh()
	{
		MenuBar.Instance.ViewGoldCashUI();
		MenuBar.Instance.ViewFarmerExplorerCount();
		yield return new WaitForSeconds(0.5f);
		InGamePopup.Instance.ClosePopUP(false);
	}
	
	/// <summary>
	/// Mirrors InAppPurchase for reward grants; types 2 and 3 also re-evaluate the menu bar's
	/// new-item markers.
	/// </summary>
	private void InAppReward(int type)
	{
        if( InGame_Event.isInGameEvent == true )
        {
            switch( type )
            {
                case 1:
                    MenuBar.Instance.ViewGoldCashUI();
                    MenuBar.Instance.ViewFarmerExplorerCount();

                    // Only the Package popup rechecks its first-purchase state.
                    if( InGame_Event.isInGameEvent == true &&  "Package".Equals(InGamePopup.Instance.checkGameobject.name) )
                    {
                        InGamePopup.Instance.checkGameobject.GetComponent<PackagePopup_Event>().CheckFirstBilling();
                    }
                    break;

                case 2:
                    DataManager.Instance.CheckMenuBarNewBtn();
                    MenuBar.Instance.ViewGoldCashUI();
                    MenuBar.Instance.ViewFarmerExplorerCount();
                    break;

                case 3:
                    DataManager.Instance.CheckMenuBarNewBtn();
                    MenuBar.Instance.ViewGoldCashUI();
                    MenuBar.Instance.ViewFarmerExplorerCount();
                    break;
            }
        }
	}
	
	/// <summary>
	/// Linear search of INAPP_KEY by its first column. If no row matches, idx stays 0 and row 0 is
	/// reported.
	/// </summary>
	private void InAppSendStats(string product_id)
	{
		int idx = 0;
		for( int i = 0; i < Strings.INAPP_KEY.Length; i++ )
		{
			string[] productKey = Strings.INAPP_KEY[i];
			if( product_id.Equals(productKey[0]) )
			{
				idx = i;
				break;
			}
		}

		SendStats(20, idx);
	}
	
	public void ShowQuizToast()
	{
		// Quiz toasts give way to pending mission toasts and are suppressed during the tutorial.
		if( mDayMissionToastStack.Count > 0 )
		{
			return;
		}
		
		if( isTutorial == false )
		{
			StartCoroutine("QuizToast");
		}
	}
	
	private IEnumerator QuizToast()
	{
		UserData ud = MonoSingleton<DataInfo>.Instance.getUserData();
		List<QuizData> quizDataList = MonoSingleton<DataInfo>.Instance.getQuizDataList();

		List<QuizData> delateTempList = new List<QuizData>();
		
		// Collects every quiz whose no appears in the user's cleared list. Except then removes
		// those, so only uncleared quizzes can be drawn.
		for( int i = 0; i < quizDataList.Count; i++ )
		{
			for( int j = 0; j < ud.quizClearList.Count; j++ )
			{
				if( quizDataList[i].no == ud.quizClearList[j] )
				{
					delateTempList.Add(quizDataList[i]);
				}
			}
		}
		
		QuizData[] tempArray = quizDataList.ToArray();
		QuizData[] tempCopyArray = (QuizData[])tempArray.Clone();
		List<QuizData> copyQuizDataList = tempCopyArray.ToList();
		List<QuizData> deleteNewQuizDataList = copyQuizDataList.Except(delateTempList).ToList();
		
		// Picks a random index into the uncleared list. Except uses default equality, which
		// matches here because both lists hold the same QuizData objects.
		int rand = iRandom.Range(0, deleteNewQuizDataList.Count);
		QuizData quizData = deleteNewQuizDataList[rand];
		
		PlayEffect("open_toast");
		
		mQuizToast.transform.FindChild("Label").GetComponent<UILabel>().text = Localization.Get(quizData.comment);
		mQuizToast.GetComponent<Animation>().Play("quiz_toast_show");
		mQuizToast.SetActive(true);
		
		// Clearing the mission flag holds queued mission toasts until this one finishes. The quiz
		// toast stays 15 real seconds, unaffected by Time.timeScale, then gets 1.2 s for its close
		// animation.
		mDayMissionToastFlag = false;
		yield return new WaitForSecondsRealtime(15f);
		mQuizToast.GetComponent<Animation>().Play("quiz_toast_close");
		yield return new WaitForSeconds(1.2f);
		mQuizToast.SetActive(false);
		mDayMissionToastFlag = true;
	}
	
	public IEnumerator CloseQuizToast()
	{
		// Stops QuizToast by name, which works only because ShowQuizToast starts it by name.
		StopCoroutine("QuizToast");
		mQuizToast.GetComponent<Animation>().Play("quiz_toast_close");
		yield return new WaitForSeconds(1.2f);
		mQuizToast.SetActive(false);
		mDayMissionToastFlag = true;
	}

	/// <summary>
	/// Closes whichever of the quiz and mission toasts is visible; both may close at once.
	/// </summary>
	public void CloseToast()
	{
		if( mQuizToast.activeSelf )
		{
			StartCoroutine(CloseQuizToast());
		}
		
		if( mMissionToast.activeSelf )
		{
			StartCoroutine(CloseMissionToast());
		}
	}
	
	public void ShowMissionToast(int type, string message)
	{
		PlayEffect("mission_success");
		
		string titleStr = string.Empty;
		// Types 1 and 2 pick a localized title; other types leave the title empty.
		if( type == 1 )
		{
			titleStr = Localization.Get("INGAME_SCENE_85");
		}
		else if( type == 2 )
		{
			titleStr = Localization.Get("INGAME_SCENE_86");
		}
		
		Hashtable table = new Hashtable();
		table.Add("title", titleStr);
		table.Add("comment", message);
		
		// Caps the backlog: with 4 waiting, the oldest is dropped before adding, so the queue
		// stays at 4. With 3 waiting, it grows to 4 without a drop.
		if( mDayMissionToastStack.Count > 3 )
		{
			mDayMissionToastStack.Dequeue();
		}
		
		mDayMissionToastStack.Enqueue(table);
	}
	
	private IEnumerator MissionToast()
	{
		Hashtable table = mDayMissionToastStack.Dequeue();
		string titleStr = (string)table["title"];
		string commentStr = (string)table["comment"];
		
		mMissionToast.transform.FindChild("title_Label").GetComponent<UILabel>().text = titleStr;
		mMissionToast.transform.FindChild("comment_Label").GetComponent<UILabel>().text = commentStr;
		mMissionToast.GetComponent<Animation>().Play("mission_toast_show");
		mMissionToast.SetActive(true);
		
		mDayMissionToastFlag = false;
		// Each mission toast shows for 1.2 s plus 1.2 s of closing before the flag lets Update
		// start the next one.
		yield return new WaitForSeconds(1.2f);
		mMissionToast.GetComponent<Animation>().Play("mission_toast_close");
		yield return new WaitForSeconds(1.2f);
		mMissionToast.SetActive(false);
		mDayMissionToastFlag = true;
	}
	
	public IEnumerator CloseMissionToast()
	{
		StopCoroutine("MissionToast");
		mMissionToast.GetComponent<Animation>().Play("mission_toast_close");
		yield return new WaitForSeconds(1.2f);
		mMissionToast.SetActive(false);
		mDayMissionToastFlag = true;
	}
	
	public IEnumerator ShowTutorialToast(string toastMessage)
	{
		mTutorialToast.transform.FindChild("Label").GetComponent<UILabel>().text = toastMessage;
		mTutorialToast.SetActive(true);
		mTutorialToast.GetComponent<Animation>().Play("tutorial_toast_show");
		
		// Polls every 0.1 s, and each 10 polls (about a second) lower mTutorialToastShowTime by
		// one, so starting from 10 the toast hides after roughly 10 s. The first check also
		// catches an external reset to 0 within one poll.
		int timeSec = 0;
		while( true )
		{
			if( mTutorialToastShowTime <= 0 )
			{
				// Restored to 10 before hiding so the next tutorial toast gets the full time.
				mTutorialToastShowTime = 10;
				StartCoroutine(HideTutorialToast());
                yield break;
            }

            timeSec++;
			if( timeSec >= 10 )
			{
				timeSec = 0;
				mTutorialToastShowTime--;
				if( mTutorialToastShowTime <= 0 )
				{
					mTutorialToastShowTime = 10;
					StartCoroutine(HideTutorialToast());
                    yield break;
                }
            }

			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public IEnumerator HideTutorialToast()
	{
		mTutorialToast.GetComponent<Animation>().Play("tutorial_toast_hide");
		yield return new WaitForSeconds(0.5f);
		
		//우주 탐험 튜토리얼에서는 3.11 시점에서 터치 가능하도록 변경한다.
		if( "scene_space_explore".Equals(BCSceneManager.Instance.CurrentScene().name) && Space_Explore_Tutorial.Instance.subIndex == 2 )
		{
			Space_Explore_Tutorial.Instance.subIndex = 3;
		}
		
		mTutorialToast.SetActive(false);
	}
	
	public void SetHideTutorialToast()
	{
		// Makes a running ShowTutorialToast hide on its next poll. If none is running, the next
		// toast sees 0 on its first check and hides at once.
		mTutorialToastShowTime = 0;
	}
	
	public void ShowAlienTrace(Hashtable table)
	{
		// Tables must carry int values under the keys groupNo and tarceNo, spelled exactly as
		// AlienTrace reads them.
		mAlienTraceStack.Enqueue(table);
	}
	
	private IEnumerator AlienTrace()
	{
		Hashtable tableHash = mAlienTraceStack.Dequeue();
		int groupNo = (int)tableHash["groupNo"];
		int traceNo = (int)tableHash["tarceNo"];
		
		string titleText = string.Empty;
		// Groups 1 to 3 get a localized title; any other group leaves the title empty.
		switch( groupNo )
		{
			case 1:
				titleText = Localization.Get("INGAME_SCRIPT_63");
				break;

			case 2:
				titleText = Localization.Get("INGAME_SCRIPT_64");
				break;

			case 3:
				titleText = Localization.Get("INGAME_SCRIPT_65");
				break;
		}

		mAlienTrace.transform.FindChild("title_Label").GetComponent<UILabel>().text = titleText;
		// The icon sprite name is built from both numbers; for example, group 2 and trace 3 give
		// alien_mark_2_3.
		mAlienTrace.transform.FindChild("icon").GetComponent<UISprite>().spriteName = string.Format("alien_mark_{0}_{1}", groupNo, traceNo);
		mAlienTrace.SetActive(true);
		mAlienTrace.GetComponent<Animation>().Play("alien_trace_show");
		// Blocks Update from starting the next trace. Each trace shows for 2 s plus 0.5 s of
		// closing.
		mAlienTraceFlag = false;
		yield return new WaitForSeconds(2.0f);
		mAlienTrace.GetComponent<Animation>().Play("alien_trace_close");
		yield return new WaitForSeconds(0.5f);
		mAlienTrace.SetActive(false);
		mAlienTraceFlag = true;
	}

    /// <summary>
    /// Rebuilds the crop, mineral, gear and skill tables on every call. Only the combined
    /// crop/mineral table is built once per process, guarded by the static mCreateDataFlag.
    /// </summary>
    public void DataCreateLoad()
    {
	    DataManager.Instance.CreateCropData();
	    DataManager.Instance.CreateMineralData();
	    DataManager.Instance.CreateGearLevelMap();
	    DataManager.Instance.CreateSkillData();
	    DataManager.Instance.CreateSkillValue();

	    if( mCreateDataFlag == false )
	    {
		    mCreateDataFlag = true;
		    DataManager.Instance.CreateTotalCropMineralData();
	    }
    }
    
	public void EventFeverStart()
	{
		// Defers the fever start: sceneChangedEnd starts fever time once a later scene change
		// finishes in game.
		mNowFeverFlag = true;
	}
	
	public void initAdCompleteCallBack()
	{
		if( "scene_intro_main".Equals(BCSceneManager.Instance.CurrentScene().name) )
		{
		}
	}
	
	private void sceneManagerInit()
	{
		BCSceneManager.Instance.onFadeIn = fadeIn;
		BCSceneManager.Instance.onFadeOut = fadeOut;
		// Exit and scene-change events are added with +=, so calling this method twice would
		// register each handler twice.
		BCSceneManager.Instance.Exit += exit;
		BCSceneManager.Instance.SceneChageStart += sceneChangedStart;
		BCSceneManager.Instance.SceneChageEnd += sceneChangedEnd;
	}

	private void initAdComplete(bool flag)
	{
		
	}
	
	private void BecomeVideoAdsFinished()
	{
		Debug.LogError("[B21Plugin] 동영상광고 보상");
		// Only queues the type held in mVideoAd; VideoAdReward grants it later from Update.
		mVideoAdRewardQueue.Enqueue(mVideoAd);
	}

	private void VideoAdReward()
	{
		VIDEO_AD rewardType = mVideoAdRewardQueue.Dequeue();
		InGame_Event.mCheckEventFlag = false;

		// In game, the speed reward starts the buff at once and locks the shop's first buff slot;
		// outside the game it is stored through DataManager instead.
		if( rewardType == VIDEO_AD.GAME_SPEED )
		{
			if( InGame_Event.isInGameEvent == true )
			{
				InGame_Event.Instance.StartGameSpeedBuff(1);
				
				GameObject obj = MenuBar.Instance.GetStoreGameObject();
				if( obj != null && MenuBar.Instance.CheckStoreObject("shop") )
				{
					obj.GetComponent<Shop_Event>().mBuffItems[0].transform.FindChild("buff_1").gameObject.SetActive(false);
					obj.GetComponent<Shop_Event>().mBuffItems[0].transform.FindChild("lock").gameObject.SetActive(true);
				}
			}
			else
			{
				DataManager.Instance.SetGameSpeedBuffData(1, 600);
			}
		}
		else if( rewardType == VIDEO_AD.GIVE_GOLD )
		{
			UserData ud = MonoSingleton<DataInfo>.Instance.getUserData();

			int collectCropNo = 0;
			// The loop keeps only the last comma-separated entry; for example, "3,5,7" yields crop
			// 7.
			string[] comma = MonoSingleton<DataManager>.Instance.FindO2DefecatorData(ud.o2DefecatorLv).collectCropNo.Split(',');
			foreach (string i in comma) {
				collectCropNo = int.Parse(i);
			}
			CropData cropData = MonoSingleton<DataManager>.Instance.FindCropData(collectCropNo);
			// Gold equals crop price × 100 × farmer count × h2OGeneratorLv. For example, price 20,
			// 4 farmers and level 3 give 24,000, and an empty farmer list gives 0.
			BigInteger amount = cropData.price * 100L * ud.farmerList.Count * ud.h2OGeneratorLv;

			MonoSingleton<DataManager>.Instance.SetUserGold(amount, true, false);
			MonoSingleton<DataManager>.Instance.SetBuffData(5, 600);
			if( InGame_Event.isInGameEvent == true )
			{
				MenuBar.Instance.ViewGoldCashUI();
				InGame_Event.Instance.Buff5CoroutineStart();
				
				GameObject obj = MenuBar.Instance.GetStoreGameObject();
				if( obj != null && MenuBar.Instance.CheckStoreObject("shop") )
				{
					// Locks the buff_5 item at shop index 4, just as index 0 is locked for the
					// speed reward.
					obj.GetComponent<Shop_Event>().mBuffItems[4].transform.FindChild("buff_5").gameObject.SetActive(false);
					obj.GetComponent<Shop_Event>().mBuffItems[4].transform.FindChild("lock").gameObject.SetActive(true);
				}
			}
		}

		InGame_Event.isAbsenceCheckFlag = false;
	}

	public void exit()
	{
		Application.Quit();
	}

	private void sceneChangedStart(string newSceneName)
	{

	}

	private void sceneChangedEnd(string newSceneName)
	{
		// Starts a fever deferred by EventFeverStart only when a scene change ends in game;
		// otherwise the request waits for a later change.
		if( InGame_Event.isInGameEvent == true && mNowFeverFlag )
		{
			mNowFeverFlag = false;
			InGame_Event.Instance.NowStartFeverTime();
		}
	}
	
	public void onClickBackBtn()
	{
		
	}
	
	public IEnumerator fadeIn(GameObject obj = null, float duration = 0.5f)
	{
		// Uses the given object or falls back to gObjBlack, tweens its alpha toward 1, then waits
		// the duration so a caller yielding on it resumes after the fade.
		GameObject tempObj = null;
		
		if( obj != null ) 
		{
			tempObj = obj;
		}
		else
		{
			tempObj = gObjBlack;
		}

		tempObj.SetActive(true);
		TweenAlpha.Begin(tempObj, duration, 1f, 0f);

		yield return new WaitForSeconds(duration);
	}
	
	public IEnumerator fadeOut(GameObject obj = null, float duration = 0.5f)
	{
		GameObject tempObj = null;
		
		if( obj != null ) 
		{
			tempObj = obj;
		}
		else
		{
			tempObj = gObjBlack;
		}

		// Tweens toward alpha 0 and deactivates the object only after the duration, so the fade
		// can finish before it disappears.
		TweenAlpha.Begin(tempObj, duration, 0f, 0f);

		yield return new WaitForSeconds(duration);
		tempObj.SetActive(false);
	}
	
	public void bindServerTime(string packet)
	{
		JSONObject EncData = new JSONObject(packet, -2, false, false);
		if( EncData == null )
		{
			Debug.LogError("Failed Result:"+packet);
			return;
		}

		JSONObject Result = EncData["Item"][0];
		// Only msgcode 10000 continues. Any other code leaves the loading overlay shown and keeps
		// the previous server time.
		WWWNetwork.Instance.MsgCode = int.Parse(WWWNetwork.Instance.GetJsonField(EncData, "msgcode"));
		WWWNetwork.Instance.Msg = WWWNetwork.Instance.GetJsonField(EncData, "msg");
		if( WWWNetwork.Instance.MsgCode != 10000 )
		{
			mDataLoad.SetActive(true);
			return;
		}
		
		string time = Result["servertime"].str;

		// An empty time keeps the overlay up during startup and leaves serverTimeFlag false, so
		// the next resume retries.
		if( string.Empty.Equals(time) || time == null )
		{
			if( mGameStartFlag == true ) 
			{
				mDataLoad.SetActive(true);
			}

			mGameStartFlag = false;
		}
		else
		{
			if( mGameStartFlag == true ) 
			{
				mDataLoad.SetActive(false);
			}

			mGameStartFlag = false;
			serverTimeFlag = true;
			
			// Shifts the time by UI language: TW and CH subtract one hour, EN nine, and others
			// keep it as sent. For example, 12:00:00 under EN becomes 03:00:00.
			if( "TW".Equals(Localization.language) || "CH".Equals(Localization.language) )
			{
				DateTime firebaseTime = DateTime.Parse(time);
				DateTime firebaseTempTime = firebaseTime.AddHours(-1);
				serverTime = firebaseTempTime.ToString("yyyy-MM-dd HH:mm:ss");
			}
			else if( "EN".Equals(Localization.language) )
			{
				DateTime firebaseTime = DateTime.Parse(time);
				DateTime firebaseTempTime = firebaseTime.AddHours(-9);
				serverTime = firebaseTempTime.ToString("yyyy-MM-dd HH:mm:ss");
			}
			else
			{
				serverTime = time;
			}
			
			// Normalises the text to yyyy-MM-dd HH:mm:ss, the form ServerTimeCoroutine parses back
			// every second.
			serverTime = DateTime.Parse(serverTime).ToString("yyyy-MM-dd HH:mm:ss");
			isBindServerTime = true;
			
			// Stopping before starting keeps a single ticking coroutine when the time is rebound.
			StopCoroutine("ServerTimeCoroutine");
			StartCoroutine("ServerTimeCoroutine");
		}
	}
	
	/// <summary>
	/// Advances serverTime by one second per real-time second through a parse/format round trip. It
	/// is stopped only by name, from OnApplicationPause or bindServerTime.
	/// </summary>
	private IEnumerator ServerTimeCoroutine()
	{
		while(true)
		{
			DateTime serverDateTime = DateTime.Parse(serverTime);
			var serverDateTemp = serverDateTime.AddSeconds(1);
			serverTime = serverDateTemp.ToString("yyyy-MM-dd HH:mm:ss");
			
			yield return new WaitForSecondsRealtime(1f);
		}
	}
	
	public void PlayBgm(string bgmName)
    {
		if( !mBgmName.Equals(bgmName) )
		{
			// The name is stored before the volume check, so a muted request still counts and a
			// later call with the same name does nothing.
			mBgmName = bgmName;
			if( PlayerPrefsManager.getPrefsFloat("bgm_volume") <= 0 )
			{
				return;
			}
			
			AudioController.StopMusic();
			AudioController.PlayMusic(bgmName, 1f, 0f, 0f);
		}
	}
	
	public void PlayEffect(string effectName)
	{
		AudioController.Play(effectName);
	}
	
	public void setVolume()
	{
		// Applies the saved volume preferences to the Bgm and Effect categories.
		float bgmVolume = PlayerPrefsManager.getPrefsFloat("bgm_volume");
		float effectVolume = PlayerPrefsManager.getPrefsFloat("effect_volume");
		
		AudioController.SetCategoryVolume("Bgm", bgmVolume);
		AudioController.SetCategoryVolume("Effect", effectVolume);
	}
	
	private bool findSoundName(AudioCategory category, string audioClipName)
	{
		// Linear match of the clip name against the category's items.
		for( int i = 0; i < category.AudioItems.Length; i++ )
		{
			if( category.AudioItems[i].Name.Equals(audioClipName) )
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void addAudioClip(AudioClip audioClip, AudioCategory category)
	{
		// Wraps one clip as a single-subitem AudioItem named after the clip; only the Bgm category
		// loops it.
		AudioItem item = new AudioItem();
		item.Name = audioClip.name;
		if( "Bgm".Equals(category.Name) )
		{
			item.Loop = AudioItem.LoopMode.LoopSubitem;
		}

		item.subItems = new AudioSubItem[1];

		AudioSubItem subItem = new AudioSubItem();
		subItem.Clip = audioClip;

		item.subItems[0] = subItem;

		AudioController.AddToCategory(category, item);
	}
	
	public void endPlayEffect()
	{
		AudioController.StopAll();
	}
	
	public void SendIgworkStats(IGWORK_STATS_TYPE stateType, string sendDataString)
	{
		// Routes the key to the matching BecomeOfferwallAds report for the given type.
		switch( stateType )
		{
			case IGWORK_STATS_TYPE.RETENTION:
				BecomeOfferwallAds.Instance.SendRetention(sendDataString);
				break;

			case IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE:
				BecomeOfferwallAds.Instance.SendFirstTimeExperience(sendDataString);
				break;

			case IGWORK_STATS_TYPE.BUY:
				BecomeOfferwallAds.Instance.SendBuy(sendDataString);
				break;
		}
	}
	
	/// <summary>
	/// Reads row param of the Strings table chosen by type: column 0 goes to the offerwall report,
	/// column 1 is the Adjust event token, and for type 20 column 2 is a revenue amount. Types 1 to
	/// 13, 17 and 18 report first-time experience, 14 to 16 retention, and 19 to 20 buy.
	/// </summary>
	public void SendStats(int type, int param)
	{
		IGWORK_STATS_TYPE igworkType = IGWORK_STATS_TYPE.RETENTION;
		string igworkKey = string.Empty;
		int sendType = 0;
		string sendKey = string.Empty;
		double sendAmount = 0f;

		int cnt = 2;
		if( type == 18 ) 
		{
			cnt = 3;
		}
		
		string[] temp = new string[cnt];

		switch( type )
		{
			case 1:
				temp = Strings.MACHINE_1_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 2:
				temp = Strings.MACHINE_2_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 3:
				temp = Strings.MACHINE_3_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 4:
				temp = Strings.MACHINE_4_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 5:
				temp = Strings.MACHINE_5_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 6:
				temp = Strings.MACHINE_6_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 7:
				temp = Strings.MACHINE_7_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 8:
				temp = Strings.FARMER_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 9:
				temp = Strings.FARME_ALIEN_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 10:
				temp = Strings.FARME_MACHINE_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 11:
				temp = Strings.EXPLORER_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 12:
				temp = Strings.EXPLORE_ALIEN_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 13:
				temp = Strings.EXPLORE_MACHINE_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 14:
				temp = Strings.EVENT_KEY[param];
				igworkType = IGWORK_STATS_TYPE.RETENTION;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 15:
				temp = Strings.DAY_MISSION_KEY[param];
				igworkType = IGWORK_STATS_TYPE.RETENTION;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 16:
				temp = Strings.MISSION_KEY[param];
				igworkType = IGWORK_STATS_TYPE.RETENTION;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 17:
				temp = Strings.ALIEN_TRACE_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 18:
				temp = Strings.QUIZ_KEY[param];
				igworkType = IGWORK_STATS_TYPE.FIRST_TIME_EXPERIENCE;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 19:
				temp = Strings.ITEM_KEY[param];
				igworkType = IGWORK_STATS_TYPE.BUY;
				igworkKey = temp[0];
				sendType = 1;
				sendKey = temp[1];
				break;

			case 20:
				temp = Strings.INAPP_KEY[param];
				igworkType = IGWORK_STATS_TYPE.BUY;
				igworkKey = temp[0];
				sendType = 2;
				sendKey = temp[1];
				// Revenue is parsed from the table text; double.Parse follows the current
				// culture's number format.
				sendAmount = double.Parse(temp[2]);
				break;

		}

		SendIgworkStats(igworkType, igworkKey);

        // A type outside 1 to 20 leaves sendType at 0, so no Adjust event is sent.
        if( sendType == 1 )
        {
            AdjustEvent adjustEvent = new AdjustEvent (sendKey);
            Adjust.trackEvent (adjustEvent);
        }
        else if( sendType == 2 )
        {
            AdjustEvent adjustEvent = new AdjustEvent (sendKey);
		    // Revenue is reported in KRW, using the amount taken from INAPP_KEY.
		    adjustEvent.setRevenue (sendAmount, "KRW");
            Adjust.trackEvent (adjustEvent);
		}
	}
	
	public void ShowNativeToast(string title, string message)
	{
		// The title is not used; only the message reaches the Android toast.
		AndroidToast.ShowToastNotification(message, 1);
	}
	
	private IEnumerator IosShowToast(string title, string message)
	{
		// Shows a native alert and dismisses it after 3 real seconds.
		IOSNativePopUpManager.showMessage(title, message);
		yield return new WaitForSecondsRealtime(3f);
		IOSNativePopUpManager.dismissCurrentAlert();
	}
}
