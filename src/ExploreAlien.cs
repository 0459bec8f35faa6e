/*
 * Runs one alien encounter: the alien appears, idles, and leaves after being clicked, with a
 * reward only if clicked early. Update turns the pending mAlienAction into a step coroutine: STEP1
 * plays the intro and loop for five seconds, STEP2 waits for a click, STEP3 plays the exit
 * animation and destroys the object. OnClick grants the reward while mRewardFlag is still set,
 * updates the shared explorer dictionaries in InGame_Event, and jumps to STEP3. GiveReward pays
 * one of five reward kinds chosen by DataManager and shows it on the mReward child objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Spine.Unity;
using ScottGarland;

public class ExploreAlien : MonoBehaviour
{
	public enum ALIEN_ACTION
	{
		NONE = 0,
		STEP1,
		STEP2,
		STEP3
	}		
	public ALIEN_ACTION mAlienAction;
	public GameObject mCharacterObj;
	public GameObject mReward;

	private string[] aniName = new string[3] { "alien_1", "alien_2", "alien_3" };
	private bool mClickFlag;
	private UserData ud;
	private int mExplorerNo;
	private int mExplorerType;
	/// <summary>
	/// True while ActionStep1 runs, so OnEnable can tell the intro was interrupted.
	/// </summary>
	private bool mActionStartFlag;
	/// <summary>
	/// Stays true only during the first five seconds; after that a click gives no reward.
	/// </summary>
	private bool mRewardFlag = true;

	// Use this for initialization
	void Start()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		// The object name must have at least four underscore-separated parts with integers at
		// positions 2 and 3, e.g. "a_b_5_2" gives explorer 5, type 2; otherwise Parse or the index
		// throws.
		mExplorerNo = int.Parse(gameObject.name.Split('_')[2]);
		mExplorerType = int.Parse(gameObject.name.Split('_')[3]);
		mAlienAction = ALIEN_ACTION.STEP1;

		MonoSingleton<DataManager>.Instance.SetMissionCountData(4, 1);
	} // Start()
	
	// Update is called once per frame
	void Update()
	{
		if (mAlienAction != ALIEN_ACTION.NONE)
		{
			ALIEN_ACTION action = mAlienAction;
			// Cleared before dispatch so each step starts once; steps set the next value
			// themselves.
			mAlienAction = ALIEN_ACTION.NONE;
			AlienAction(action);
		}
	} // Update()

	void OnEnable()
	{
		// An intro cut short by disabling the object skips straight to waiting for a click, and
		// the reward is forfeited.
		if (mActionStartFlag == true)
		{
			mActionStartFlag = false;
			mRewardFlag = false;

			StartCoroutine(ActionStep2());	
		}
	} // OnEnable()

	void OnClick()
	{
		mClickFlag = true;
		// Disabling the collider prevents a second click from paying again or re-adding dictionary
		// entries.
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		if (mRewardFlag == true)
		{
			GiveReward();
		}

		// Same "number_type" key as parsed from the name, e.g. "5_2".
		string key = string.Format("{0}_{1}", mExplorerNo, mExplorerType);

		if (MonoSingleton<InGame_Event>.Instance.mUFOImpedeExplorerDic.ContainsKey(key) == true)
		{
			GameObject temp = MonoSingleton<InGame_Event>.Instance.mUFOImpedeExplorerDic[key];
			// Passes whether a reward was given, then removes the entry so it is handled only
			// once.
			temp.GetComponent<Explorer>().SetAlienImpede(mRewardFlag);

			MonoSingleton<InGame_Event>.Instance.mUFOImpedeExplorerDic.Remove(key);
		}

		if (MonoSingleton<InGame_Event>.Instance.mExplorerDic.ContainsKey(key) == true)
		{
			GameObject temp = MonoSingleton<InGame_Event>.Instance.mExplorerDic[key];
			// Dictionary Add throws if the key is already present.
			MonoSingleton<InGame_Event>.Instance.mCheckUFOExplorerDic.Add(key, temp);
		}

		// Stops ActionStep1 or ActionStep2 so they cannot set another step; STEP3 is then started
		// by Update.
		StopAllCoroutines();
		mAlienAction = ALIEN_ACTION.STEP3;
	} // OnClick()

	void AlienAction(ALIEN_ACTION action)
	{
		switch (action)
		{
		case ALIEN_ACTION.STEP1:
			StartCoroutine(ActionStep1());
			break;
		case ALIEN_ACTION.STEP2:
			StartCoroutine(ActionStep2());
			break;
		case ALIEN_ACTION.STEP3:
			StartCoroutine(ActionStep3());
			break;
		}
	} // AlienAction()

	IEnumerator ActionStep1()
	{
		// Set at the start so OnEnable knows the intro is in progress if the object is disabled
		// now.
		mActionStartFlag = true;
		mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[0], false);
		yield return new WaitForSeconds(1f);

		mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[1], true);
		yield return new WaitForSeconds(4f);

		mActionStartFlag = false;
		// Once the intro ends, the reward window is closed.
		mRewardFlag = false;
		mAlienAction = ALIEN_ACTION.STEP2;
	} // ActionStep1()

	IEnumerator ActionStep2()
	{
		while (true)
		{
			// Polled once per frame; OnClick normally stops this coroutine first, so this path
			// matters only if the click lands between frames.
			if (mClickFlag == true)
			{
				mAlienAction = ALIEN_ACTION.STEP3;
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	} // ActionStep2()

	IEnumerator ActionStep3()
	{
		yield return new WaitForEndOfFrame();
		mCharacterObj.GetComponent<SkeletonAnimation>().state.SetAnimation(0, aniName[2], false);
		yield return new WaitForSeconds(3f);
		// Destroying the object ends the encounter; the reward objects only stay visible if they
		// are outside this object.
		Destroy(gameObject);
	} // ActionStep3()

	void GiveReward()
	{
	    // Values 0 to 4 select crop, mineral, cash, ticket or gold; any other value gives nothing
	    // but still counts as a rewarded click.
	    int randValue = MonoSingleton<DataManager>.Instance.GetEventRateFlag(1);
		switch (randValue)
		{
		case 0: //crop
		{
			int addCropNo = MonoSingleton<DataManager>.Instance.FindRareCropNo() + 1;
			int plusCount = iRandom.Range(1, 6);
			
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, addCropNo, 2, plusCount, true, true, false);
			// Each reward kind shows its own child of mReward, whose "Label" child shows the
			// amount.
			mReward.transform.FindChild("crop").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", plusCount);
			mReward.transform.FindChild("crop").gameObject.SetActive(true);
			
			break;
		}// case 0
		case 1: //mineral
		{
			int addMineralNo = MonoSingleton<DataManager>.Instance.FindRareMineralNo() + 1;
			int plusCount = iRandom.Range(1, 6);

			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, addMineralNo, 2, plusCount, true, true, false);
			mReward.transform.FindChild("mineral").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", plusCount);
			mReward.transform.FindChild("mineral").gameObject.SetActive(true);
			
			break;
		}// case 1
		case 2: //cash
		{
		    int rewardStatr = 3;
            int plusCount = iRandom.Range(rewardStatr, 6);
		    
		    MonoSingleton<DataManager>.Instance.SetUserCash(plusCount);

		    // The gold and cash display is refreshed only during the in-game event; the ticket
		    // display is always refreshed.
		    if (InGame_Event.isInGameEvent) {
		        MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		    }

		    mReward.transform.FindChild("cash").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", plusCount);
			mReward.transform.FindChild("cash").gameObject.SetActive(true);

			break;
		}// case 2
		case 3: //ticket
		{
		    MonoSingleton<DataManager>.Instance.SetTicketData(1);
		    MonoSingleton<MenuBar>.Instance.ViewTicketData();
		    mReward.transform.FindChild("ticket").FindChild("Label").GetComponent<UILabel>().text = "+1";
		    mReward.transform.FindChild("ticket").gameObject.SetActive(true);
		    break;
		}// case 3
		case 4: //gold
		{
            int cropNo = 0;
		    var tempO2data = MonoSingleton<DataManager>.Instance.FindO2DefecatorData(ud.o2DefecatorLv);

		    // Only the last comma-separated entry survives the loop, e.g. "3,7,12" yields crop 12.
		    foreach (string name in tempO2data.collectCropNo.Split(','))
		    {
		        cropNo = int.Parse(name);
		    }

		    var tempCropData = MonoSingleton<DataManager>.Instance.FindCropData(cropNo);

		    // e.g. price 50 with 4 farmers at generator level 3 gives 50*10*4*3 = 6000 gold; an
		    // empty farmer list gives 0.
		    BigInteger plusGold = tempCropData.price * 10 * ud.farmerList.Count * ud.h2OGeneratorLv;
		    MonoSingleton<DataManager>.Instance.SetUserGold(plusGold, false, false);

		    if (InGame_Event.isInGameEvent) {
		        MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		    }

		    mReward.transform.FindChild("gold").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", NumberSymbolic.parseNumberSymbol(plusGold.ToString()));
			mReward.transform.FindChild("gold").gameObject.SetActive(true);
			break;
		}// case 4
		} // switch (randValue)
	} // GiveReward()
}
