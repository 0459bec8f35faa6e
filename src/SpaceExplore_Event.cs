/*
 * Runs the space-exploration mini-game. Start computes the energy from the ship level and skills,
 * then either runs the tutorial or starts timers that spawn a fixed set of planets and garbage.
 * Those objects keep falling and recycling themselves. Every tap reaches OnClick, costs 5 energy
 * and, on a planet, rolls a reward whose odds depend on the ring's scale at that moment. Totals
 * build up in this object. At zero energy OpenPopUP saves them through SendRewardData and shows
 * the result popup, and its callback loads the in-game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ScottGarland;

public class SpaceExplore_Event : EventManager {
	public Sprite[] mPlanets;
	public Sprite[] mGarbages;

	public GameObject mUseEnergy;
	public GameObject mSpaceShip;

	public UILabel mEnergyCountLabel;
	public UILabel mCropCountLabel;
	public UILabel mMineralCountLabel;
	public UILabel mGoldCountLabel;
	public UILabel mCashCountLabel;

	public GameObject mPlanet;
	public GameObject mGarbage;

	public GameObject mExcellent;
	public GameObject mGreat;
	public GameObject mGood;
	public GameObject mBad;

	public GameObject mPlanetParent;

	private int mCropCount = 0;
	private int mMineralCount = 0;
	private BigInteger mGoldCount = new BigInteger("0");
	private int mCashCount = 0;
	private int mTicketCount = 0;
	private int mEnergy;

	private UserData ud;

	public bool mTutorialClick = false;

	private int mTempCount0 = 0;
	private int mTempCount1 = 0;
	private int mTempCount2 = 0;

	/// <summary>
	/// The weights sum to 100 in each table, and index i matches case i in GiveReward: crop,
	/// mineral, cash, ticket, gold. Only mBadRates has a sixth weight, for the fail case, so only
	/// it can miss.
	/// </summary>
	private float[] mPlanetRates = new float[]{30.0f, 70.0f};
	private float[] mExelRates = new float[]{5, 5, 12, 8, 70};
	private float[] mCollRates = new float[]{3, 3, 10, 7, 77};
	private float[] mGoodRates = new float[]{2, 2, 7, 6, 83};
	private float[] mBadRates = new float[]{1, 1, 5, 5, 30, 58};

	#region Start/StartInvoke
	void Start() {
		// The frame rate is raised to 60 for this scene, and OpenPopUPCallBack sets it back to 30.
		Time.timeScale = 1;

		MonoSingleton<StartMain>.Instance.PlayBgm("BGM_space_explore");
		MonoSingleton<StartMain>.Instance.SendStats(14, 0);

		Application.targetFrameRate = 60;

		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		MonoSingleton<DataManager>.Instance.SetMissionCountData(5, 1);
		ViewStartData();

		MonoSingleton<StartMain>.Instance.PlayEffect("space_explore_start");
		// A tutorial value of 1 starts the guided run, and any value below 2 is then raised to 2.
		// StartMain's isTutorial, not ud.tutorial, picks which spawn path runs below.
		if(ud.tutorial == 1)
			MonoSingleton<Space_Explore_Tutorial>.Instance.TutorialStart();

		if(ud.tutorial < 2)
			MonoSingleton<DataManager>.Instance.SetTutorialFlag(2);

		if(MonoSingleton<StartMain>.Instance.isTutorial)
			StartCoroutine(TutorialCheck());
		else
			StartInvoke();
	}

	void StartInvoke() {
		// With a 2-second delay, planets spawn at 2.0, 2.8 and 3.6 seconds and garbage at 2.0 and
		// 3.8 seconds; the counters below cancel after that.
		InvokeRepeating("DelayStartPlanet", 2f, 0.8f);
		InvokeRepeating("DelayStartGarbage", 2f, 1.8f);
	}
	#endregion

	#region Tutorial
	IEnumerator TutorialCheck() {
		yield return StartCoroutine(MonoSingleton<Space_Explore_Tutorial>.Instance.Step0());
		InvokeRepeating("TutorialDelayStartPlanet", 0f, 0.8f);
	}

	void TutorialDelayStartPlanet() {
		GameObject myObj = Instantiate(mPlanet) as GameObject;
		myObj.name = "planet";
		myObj.transform.parent = mPlanetParent.transform;
		myObj.transform.localPosition = new Vector3(0, 830, 1);
		myObj.transform.localScale = new Vector3(1, 1, 1);
		// The name and Reciver are what route a tap back to OnClick and choose its branch there.
		myObj.GetComponent<ClickEventReceiver>().Reciver = this.gameObject;

		// The counter is 1 after the first spawn, so the tutorial makes exactly one planet.
		mTempCount0++;
		if(mTempCount0 > 0)
			CancelInvoke("TutorialDelayStartPlanet");
	}
	#endregion

	#region Invoke
	void DelayStartPlanet() {
		GameObject myObj = Instantiate(mPlanet) as GameObject;
		myObj.name = "planet";
		myObj.transform.parent = mPlanetParent.transform;
		myObj.transform.localPosition = new Vector3(0, 830, 1);
		myObj.transform.localScale = new Vector3(1, 1, 1);
		myObj.GetComponent<ClickEventReceiver>().Reciver = this.gameObject;

		// The invoke is cancelled once the counter passes 2, so three planets exist; mTempCount2
		// above 1 likewise stops garbage at two.
		mTempCount1++;
		if(mTempCount1 > 2)
			CancelInvoke("DelayStartPlanet");
	}

	void DelayStartGarbage() {
		GameObject myObj = Instantiate(mGarbage) as GameObject;
		myObj.name = "garbage";
		myObj.transform.parent = mPlanetParent.transform;
		myObj.transform.localPosition = new Vector3(0, 830, 1);
		myObj.transform.localScale = new Vector3(1, 1, 1);
		myObj.GetComponent<ClickEventReceiver>().Reciver = this.gameObject;

		mTempCount2++;
		if(mTempCount2 > 1)
			CancelInvoke("DelayStartGarbage");
	}
	#endregion

	public override void OnClick(GameObject gui) {
		// Taps are ignored once the energy is spent, and during the tutorial except at subIndex 3,
		// the step that asks the player to tap.
		if(mEnergy <= 0 || MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<Space_Explore_Tutorial>.Instance.subIndex != 3)
			return;

		if("planet".Equals(gui.name))
			GiveReward(gui);
		else if("garbage".Equals(gui.name))
			ClickGarbage(gui);
	}

	private void ViewStartData() {
		mCropCountLabel.text = "0";
		mMineralCountLabel.text = "0";
		mGoldCountLabel.text = "0";
		mCashCountLabel.text = "0";

		SpaceShipData spaceShipData = MonoSingleton<DataManager>.Instance.FindSpaceShipData(ud.spaceShipLv);

		// Each skill adds a share of the base energy: 100 with values 0.1 and 0.05 and 0 gives
		// 115. Math.Round rounds halves to even, so 112.5 becomes 112.
		double planetEnergy = spaceShipData.maxEnerge + (spaceShipData.maxEnerge * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 17));
		double cropEnergy = planetEnergy + (spaceShipData.maxEnerge	* MonoSingleton<DataManager>.Instance.FindSkillValue(2, 20));
		double scienceLabPlanitEnergy = cropEnergy + (spaceShipData.maxEnerge * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(EScienceLabSkillType.PlanetSearchEnergy));

		mEnergy = (int)Math.Round(scienceLabPlanitEnergy, 0);
		mEnergyCountLabel.text = mEnergy.ToString();

		mSpaceShip.GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("SpaceShip", string.Format("spaceship_top_{0}", ud.spaceShipLv));
		mSpaceShip.GetComponent<UI2DSprite>().MakePixelPerfect();

		// This divides the level by 5 and rounds up: level 7 gives 2, which is "fire2", and level
		// 10 also gives 2. Only levels 1 to 20 pick a name.
		int cnt = ud.spaceShipLv / 5;
		int rest = ud.spaceShipLv % 5;
		int num = 0;
		if(rest == 0) {
			num = cnt;
		} else {
			num = cnt + 1;
		}
		string fireStr = string.Empty;
		switch(num) {
		case 1:
			fireStr = "fire1";
			break;
		case 2:
			fireStr = "fire2";
			break;
		case 3:
			fireStr = "fire3";
			break;
		case 4:
			fireStr = "fire4";
			break;
		}
		mSpaceShip.transform.FindChild(fireStr).gameObject.SetActive(true);
	}

	private void GiveReward(GameObject planetObj) {
		GameObject selectObj = planetObj.transform.FindChild("select").gameObject;

		// The bad table is the default. A planet tapped while its ring is inactive, or whose ring
		// scale is not above 0, gets it with no grade shown.
		float[] r = mBadRates;
		if(MonoSingleton<StartMain>.Instance.isTutorial) {
			mExcellent.SetActive(true);
			r = mExelRates;
		}else if(selectObj.activeSelf){
			// The bands run from the largest scale down: 2.7 is Bad, 2.2 Good, 1.8 Great, 1.5
			// Excellent, 1.2 Great, 0.8 Good and 0.3 Bad. The best odds lie just above 1.4.
			Vector3 scale = selectObj.transform.localScale;
			if(scale.x > 2.5f) {
				mBad.SetActive(true);
				r = mBadRates;
			}else if(scale.x > 2.0f) {
				mGood.SetActive(true);
				r = mGoodRates;
			}else if(scale.x > 1.6f) {
				mGreat.SetActive(true);
				r = mCollRates;
			}else if(scale.x > 1.4f) {
				mExcellent.SetActive(true);
				r = mExelRates;
			}else if(scale.x > 1.0f) {
				mGreat.SetActive(true);
				r = mCollRates;
			}else if(scale.x > 0.5f) {
				mGood.SetActive(true);
				r = mGoodRates;
			}else if(scale.x > 0.0f) {
				mBad.SetActive(true);
				r = mBadRates;
			}
		}

		// The index returned picks the reward case below.
		int result = MonoSingleton<DataManager>.Instance.Rand(r);

		MonoSingleton<StartMain>.Instance.PlayEffect("space_explore_get");
		switch(result) {
		case 0:
			int rcount = MonoSingleton<DataManager>.Instance.FindRareCropNo() + 1;
			int crop = iRandom.Range(5, 11);
			mCropCount += crop;
			mCropCountLabel.text = mCropCount.ToString();

			planetObj.transform.FindChild("reward").FindChild("crop").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", crop);
			planetObj.transform.FindChild("reward").FindChild("crop").gameObject.SetActive(true);
			break;
		case 1:
			int rmineral = MonoSingleton<DataManager>.Instance.FindRareMineralNo() + 1;
			int mineral = iRandom.Range(5, 11);
			mMineralCount += mineral;
			mMineralCountLabel.text = mMineralCount.ToString();

			planetObj.transform.FindChild("reward").FindChild("mineral").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", mineral);
			planetObj.transform.FindChild("reward").FindChild("mineral").gameObject.SetActive(true);
			break;
		case 2:
			int cash = iRandom.Range(3, 11);
			mCashCount += cash;
			mCashCountLabel.text = mCashCount.ToString();

			planetObj.transform.FindChild("reward").FindChild("cash").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", cash);
			planetObj.transform.FindChild("reward").FindChild("cash").gameObject.SetActive(true);
			break;
		case 3:
			mTicketCount++;
			planetObj.transform.FindChild("reward").FindChild("ticket").FindChild("Label").GetComponent<UILabel>().text = "+1";
			planetObj.transform.FindChild("reward").FindChild("ticket").gameObject.SetActive(true);
			break;
		case 4:
			int cropNo = 0;
			UserData userData = MonoSingleton<DataInfo>.Instance.getUserData();
			O2DefecatorData o2DefecatorData = MonoSingleton<DataManager>.Instance.FindO2DefecatorData(userData.o2DefecatorLv);
			// Only the last number in the list is kept, so "3,5,8" gives crop 8.
			foreach(string strNo in o2DefecatorData.collectCropNo.Split(',')) {
				cropNo = int.Parse(strNo);
			}
			CropData cropData = MonoSingleton<DataManager>.Instance.FindCropData(cropNo);
			// The product is worked out in long and then added as a BigInteger: price 20, 3
			// farmers and generator level 2 give 1200.
			BigInteger goldSum = (long)cropData.price * 10 * userData.farmerList.Count * (long)userData.h2OGeneratorLv;
			mGoldCount += goldSum;
			mGoldCountLabel.text = NumberSymbolic.parseNumberSymbol(mGoldCount.ToString());

			planetObj.transform.FindChild("reward").FindChild("gold").FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", NumberSymbolic.parseNumberSymbol(goldSum.ToString()));
			planetObj.transform.FindChild("reward").FindChild("gold").gameObject.SetActive(true);
			break;
		case 5:
			planetObj.transform.FindChild("reward").FindChild("fail").gameObject.SetActive(true);
			break;
		}

		// Each planet can be rewarded once per pass; ChangeImg turns the collider and ring back on
		// for the next pass.
		planetObj.GetComponent<BoxCollider2D>().enabled = false;
		planetObj.transform.FindChild("select").gameObject.SetActive(false);

		mEnergy -= 5;
		// Energy is clamped at zero, and the end popup opens on the tap that reaches it. OnClick
		// takes no tap after that, so the run is paid once.
		if(mEnergy <= 0) {
			mEnergy = 0;
			OpenPopUP();
		}
		mEnergyCountLabel.text = mEnergy.ToString();
		mUseEnergy.SetActive(true);

		//tutorial
		if(MonoSingleton<StartMain>.Instance.isTutorial && !mTutorialClick) {
			mTutorialClick = true;
			StartCoroutine(TutorialGetReward(planetObj));
		}
	}

	/// <summary>
	/// This resumes the planet that PlanetScroller2 froze, then starts the normal spawn timers,
	/// which add three planets and two garbage.
	/// </summary>
	IEnumerator TutorialGetReward(GameObject planetObj) {
		yield return StartCoroutine(MonoSingleton<Space_Explore_Tutorial>.Instance.Step2());
		planetObj.GetComponent<PlanetScroller2>().StartMove();
		StartInvoke();
	}

	private void ClickGarbage(GameObject gObj) {
		// Garbage gives nothing and keeps its collider, so each tap on it costs 5 energy.
		mBad.SetActive(true);
		mEnergy -= 5;
		if(mEnergy <= 0) {
			mEnergy = 0;
			OpenPopUP();
		}
		mEnergyCountLabel.text = mEnergy.ToString();
		mUseEnergy.SetActive(true);
	}

	private void OpenPopUP() {
		MonoSingleton<StartMain>.Instance.PlayEffect("space_explore_end");

		// Gold travels as a string because it is a BigInteger; these keys feed the
		// BasementExploreFinish popup.
		Hashtable ht2 = new Hashtable();
		ht2.Add("type", 2);
		ht2.Add("cropCount", mCropCount);
		ht2.Add("mineralCount", mMineralCount);
		ht2.Add("goldCount", mGoldCount.ToString());
		ht2.Add("cashCount", mCashCount);
		ht2.Add("ticketCount", mTicketCount);

		// Rewards are saved before the popup opens, not in its callback.
		SendRewardData();
		MonoSingleton<DataManager>.Instance.SetDayMissionCountData(5, 1);

		string subText = Localization.Get("INGAME_SCRIPT_11");
		MonoSingleton<MainPopup>.Instance.OpenPopUP("BasementExploreFinish", subText, OpenPopUPCallBack, ht2, false);

		if(MonoSingleton<StartMain>.Instance.isTutorial)
			StartCoroutine(MonoSingleton<Space_Explore_Tutorial>.Instance.Step3());
	}

	void OpenPopUPCallBack(bool bOK, object caller) {
		Application.targetFrameRate = 30;
		// The callback ignores bOK, so any close of the popup leaves for the in-game scene.
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_ingame", null, 0.5f);
	}

	private void SendRewardData() {
		if(mCropCount > 0) {
			// Crops are credited to the item after the one FindRareCropNo returns, and minerals
			// likewise below; zero totals are skipped.
			int rcount = MonoSingleton<DataManager>.Instance.FindRareCropNo() + 1;
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, rcount, 2, mCropCount, true, true, false);
		}

		if(mMineralCount > 0) {
			int rcount = MonoSingleton<DataManager>.Instance.FindRareMineralNo() + 1;
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, rcount, 2, mMineralCount, true, true, false);
		}

		if(mGoldCount > 0)
			MonoSingleton<DataManager>.Instance.SetUserGold(mGoldCount, false, false);

		if(mCashCount > 0)
			MonoSingleton<DataManager>.Instance.SetUserCash(mCashCount);

		if(mTicketCount > 0)
			MonoSingleton<DataManager>.Instance.SetTicketData(mTicketCount);
	}
}
