/*
 * Runs a store panel with three lists: owned farmers, scout offers and farm gear. It spends gold,
 * cash or rare materials through the DataManager singleton to buy, enchant and upgrade, and to buy
 * slots and refresh the scout offers. OnEnable reads the user data and fills each list into a
 * UIGrid container built once per list. Row objects are pooled in dictionaries keyed by name, so
 * rebinding updates rows in place. OnClick routes button names to the actions, and each action
 * rebinds the lists it changed. The static mRefreshFlag gates the free scout refresh: this class
 * only clears it, and a repeating CheckRefreshFlag invoke waits for it to turn true before
 * swapping the countdown timer for the free button.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Parse;
using ScottGarland;

/// <summary>
/// Receives button clicks through the OnClick override of EventManager; the buttons on the rows are
/// pointed at this object when the rows are bound.
/// </summary>
public class Farming_Farmer_Event : EventManager 
{
	/// <summary>
	/// Holds the "value_Label" and "buy_slot" children that ViewFarmerData fills with the slot
	/// count and the slot price.
	/// </summary>
	public GameObject mTopObj;
	/// <summary>
	/// Each of these labels gets the same "owned/capacity" text in ViewFarmerData.
	/// </summary>
	public UILabel[] mTab1Label;
	/// <summary>
	/// Parent under which CreateItemObject builds the "UserFarmer" grid container.
	/// </summary>
	public GameObject mUserFarmerListPanel;
	/// <summary>
	/// Parent of the "ScoutFarmer" grid container; RefreshScoutFarmerData destroys that container
	/// by looking up its child named "item".
	/// </summary>
	public GameObject mFarmerScoutListPanel;
	/// <summary>
	/// Parent of the "FarmGear" grid; its own parent must have a child "Label", which
	/// BindFarmGearData shows when the gear list is empty.
	/// </summary>
	public GameObject mFarmGearListPanel;

	/// <summary>
	/// Countdown display; SetRefreshTime writes its "time_Label", and it is shown only while the
	/// "free" child of mRefreshBtn is hidden.
	/// </summary>
	public GameObject mTimer;
	/// <summary>
	/// Its "free" child being active is what OnClick reads to decide between a free refresh and a
	/// paid one.
	/// </summary>
	public GameObject mRefreshBtn;
	/// <summary>
	/// Row prefab instantiated for both owned and scout farmer rows; each copy must carry
	/// Farmer_Sorting_Data for the grid sorters.
	/// </summary>
	public GameObject mFarmerObjects;
	public GameObject mFarmGearObjects;
	/// <summary>
	/// At least three tabs are expected, since the tutorial branch of OnOffTabCollider indexes 0 to
	/// 2 directly.
	/// </summary>
	public GameObject[] mTabs;
	public GameObject mRareItem;

	/// <summary>
	/// Maps "UserFarmer", "ScoutFarmer" and "FarmGear" to their grid containers; removing a key
	/// makes the next bind build a fresh container.
	/// </summary>
	private Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Owned farmer rows keyed "farmer_NN", kept across rebinds so a repeated bind reuses the same
	/// objects.
	/// </summary>
	private Dictionary<string, GameObject> mUserFarmerDic = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Scout offer rows, keyed the same way as the owned rows but in their own dictionary, so a
	/// farmer can have a row in both lists.
	/// </summary>
	private Dictionary<string, GameObject> mScoutFarmerDic = new Dictionary<string, GameObject> ();

	/// <summary>
	/// Gear rows keyed "farm_gear_N"; they are never removed here, so a rebind only updates them.
	/// </summary>
	private Dictionary<string, GameObject> mFarmGearDic = new Dictionary<string, GameObject> ();

	/// <summary>
	/// Fetched again on every OnEnable; all binders and purchase checks read from it.
	/// </summary>
	private UserData ud;
	/// <summary>
	/// Static, so the value is shared by every instance and survives this panel being disabled.
	/// </summary>
	public static bool mRefreshFlag;

	// Use this for initialization
	void OnEnable () 
	{
		// Must run first, because every View call below reads ud.
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		OnOffTabCollider ();
		ViewRareCount ();
		ViewAllFarmerData();
		ViewFarmGearData ();

		// If the free refresh is already available, show it now; otherwise poll every 0.1 s,
		// starting at once, until the flag turns true.
		if (mRefreshFlag)
		{
			mRefreshBtn.transform.FindChild("free").gameObject.SetActive(true);
			mTimer.SetActive (false);
		}
		else
		{
			InvokeRepeating("CheckRefreshFlag", 0f, 0.1f);
		}
	}

	void OnOffTabCollider()
	{
		// During the tutorial only the first tab can be clicked; otherwise every tab is enabled.
		if (MonoSingleton<StartMain>.Instance.isTutorial)
		{
			mTabs[0].GetComponent<BoxCollider2D>().enabled = true;
			mTabs[1].GetComponent<BoxCollider2D>().enabled = false;
			mTabs[2].GetComponent<BoxCollider2D>().enabled = false;
		}
		else
		{
			for (int i = 0; i < mTabs.Length; i++)
			{
				mTabs[i].GetComponent<BoxCollider2D>().enabled = true;
			}
		}
	}

	/// <summary>
	/// The owned list is bound before the scout list; scout rows check ownership through
	/// FindUserFarmerData to choose between buy buttons and an enchant offer.
	/// </summary>
	void ViewAllFarmerData()
	{
		ViewFarmerData();
		ViewUserFarmerData();
		ViewScoutFarmerData ();
	}

	/// <summary>
	/// Rebuilds the scout list from scratch: the old container and its rows are destroyed, and both
	/// the container entry and the row dictionary are dropped.
	/// </summary>
	IEnumerator RefreshScoutFarmerData()
	{
		if (mFarmerScoutListPanel.transform.FindChild ("item") != null) 
		{
			Destroy (mFarmerScoutListPanel.transform.FindChild ("item").gameObject);
		}

		mItemDic.Remove ("ScoutFarmer");
		mScoutFarmerDic.Clear ();

		// Unity destroys objects only at the end of the current frame, so the old "item" container
		// is gone before a new one with the same name is created.
		yield return new WaitForEndOfFrame();

		ViewScoutFarmerData ();
	}

	/// <summary>
	/// Gear rows are reused rather than destroyed, so waiting one frame and then rebinding in place
	/// is enough.
	/// </summary>
	IEnumerator RefreshGearData()
	{
		yield return new WaitForEndOfFrame();
		
		ViewFarmGearData ();
	}
	
	/// <summary>
	/// Dispatches on the clicked object's name; the row number comes from the parent row's name.
	/// For example, "farmer_07" split on '_' gives index 1 = "07", which is 7, and "farm_gear_3"
	/// gives index 2 = "3", which is 3.
	/// </summary>
	public override void OnClick (GameObject gui)
	{
		DebugMode.log (gui.name);

		if ("close".Equals (gui.name)) 
		{
			// Closing is blocked while the tutorial runs.
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}

			MonoSingleton<MenuBar>.Instance.CloseStore();
		} 
		else if ("buy_gold".Equals (gui.name) || "buy_cash".Equals (gui.name)) 
		{
			// buyType 1 pays in gold and 2 pays in cash; BuyScoutFarmer checks and deducts the
			// matching currency.
			int buyType = 1;
			int no = int.Parse (gui.transform.parent.name.Split (new char[] { '_' })[1]);
			
			if ("buy_gold".Equals (gui.name))
			{
				// In the tutorial, a gold purchase is allowed only at tutorial step 4, and cash
				// purchases are blocked entirely.
				if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 4)
				{
					return;
				}

				buyType = 1;
			}
			else if ("buy_cash".Equals (gui.name))
			{
				if (MonoSingleton<StartMain>.Instance.isTutorial)
				{
					return;
				}

				buyType = 2;
			}
			
			BuyScoutFarmer (buyType, no);
		}
		else if ("enchant".Equals (gui.name))
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}

			int no = int.Parse (gui.transform.parent.name.Split (new char[] { '_' })[1]);
			
			EnchantFarmer (no);
		}
		else if ("upgrade".Equals (gui.name))
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}

			int no = int.Parse (gui.transform.parent.name.Split (new char[] { '_' })[2]);
			
			UpgradeFarmGear (no);
		}
		else if ("buy_slot".Equals (gui.name))
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}

			BuyFarmerSlot ();
		}
		else if ("refresh".Equals (gui.name)) 
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}

			// A free refresh also resets the paid-refresh counter, so the next paid one costs 10
			// again.
			if (gui.transform.FindChild ("free").gameObject.activeSelf)
			{
				PlayerPrefsManager.setPrefsInt("farmer_refresh_count", 0);
				FarmerRefreshSetData();
			}
			else
			{
				int freeCount = PlayerPrefsManager.getPrefsInt("farmer_refresh_count");
				// The cost rises by 10 per paid refresh since the last free one: a count of 0
				// costs 10, and a count of 2 costs 30.
				int needCash = (freeCount + 1) * 10;
				string explanation = Localization.Get ("INGAME_SCRIPT_25");
				// needCash is passed to the popup; FarmerRefreshCallBack casts its caller argument
				// back to int as the cost.
				MonoSingleton<InGamePopup>.Instance.OpenPopUP("FarmerExplorerRefresh", explanation , FarmerRefreshCallBack, needCash, false);
			}
		}
		else if ("book".Equals (gui.name))
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}

			MonoSingleton<MenuBar>.Instance.GoBooks();
		}
	}
	
	/// <summary>
	/// A missing record shows as 0; "N0" adds group separators and no decimals, so 12345 shows as
	/// "12,345" in an English culture.
	/// </summary>
	private void ViewRareCount()
	{
		// The record (1, 1, 2) shown as the crop count here is the same one EnchantFarmer spends.
		UserCropMineralData crop = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(1, 1, 2);
		UserCropMineralData mineral = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, 1, 2);

		int cropCount = 0;
		if (crop != null)
		{
			cropCount = crop.count;
		}
		
		int mineralCount = 0;
		if (mineral != null)
		{
			mineralCount = mineral.count;
		}
		
		mRareItem.transform.FindChild ("crop").FindChild ("count_Label").GetComponent<UILabel>().text = cropCount.ToString("N0");
		mRareItem.transform.FindChild ("mineral").FindChild ("count_Label").GetComponent<UILabel>().text = mineralCount.ToString("N0");
	}

	/// <summary>
	/// Does nothing when the popup is declined. The cash check comes before any change, so a
	/// shortfall only plays the fail effect.
	/// </summary>
	private void FarmerRefreshCallBack(bool bOK, System.Object caller)
	{
		if (bOK)
		{
			int needCash = (int)caller;
			if(needCash > ud.userCash)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
				return;
			}

			FarmerRefreshSetData();

			// The counter rises only after a successful paid refresh, which makes the next one 10
			// dearer.
			int freeCount = PlayerPrefsManager.getPrefsInt("farmer_refresh_count") + 1;
			PlayerPrefsManager.setPrefsInt("farmer_refresh_count", freeCount);
			
			MonoSingleton<DataManager>.Instance.SetUserCash((-needCash));

			if (InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}

			MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn ();
		}
	}

	/// <summary>
	/// Starts a new scout cycle: it stores the next renew time, rebuilds the offers, switches the
	/// button to the timer and restarts polling. mEventStartFlag stays raised until
	/// ScoutFarmerCashRefresh finishes.
	/// </summary>
	void FarmerRefreshSetData()
	{
		InGame_Event.mEventStartFlag = true;

		MonoSingleton<StartMain>.Instance.PlayEffect ("scout_refresh");
		
		// StartMain.serverTime must be a string DateTime.Parse accepts; the renew time is stored
		// in "yyyy-MM-dd HH:mm:ss" so SetRefreshTime can parse it back.
		DateTime serverTime = DateTime.Parse(StartMain.serverTime);
		DateTime rt = serverTime.AddMinutes(20);
		MonoSingleton<DataManager>.Instance.SetScoutFarmerRenewTime(rt.ToString("yyyy-MM-dd HH:mm:ss"));
		
		StartCoroutine (ScoutFarmerCashRefresh ());
		
		mRefreshFlag = false;
		
		mRefreshBtn.transform.FindChild ("free").gameObject.SetActive (false);
		mTimer.SetActive (true);
		MonoSingleton<InGame_Event>.Instance.StartCheckScoutFarmerInvoke ();
		// Polling restarts because CheckRefreshFlag cancels its own invoke once it sees the flag
		// set.
		InvokeRepeating("CheckRefreshFlag", 0f, 0.1f);

		MonoSingleton<MenuBar>.Instance.ViewFarmNewsIcon (false);
	}

	/// <summary>
	/// Generates new scout data, waits half a second, then runs the full rebuild to completion
	/// before lowering mEventStartFlag.
	/// </summary>
	IEnumerator ScoutFarmerCashRefresh()
	{
		MonoSingleton<DataManager>.Instance.CreateScoutFarmerData();
	
		yield return new WaitForSeconds (0.5f);

		yield return StartCoroutine (RefreshScoutFarmerData ());

		InGame_Event.mEventStartFlag = false;
	}

	void CheckRefreshFlag()
	{
		// Only acts on the flag's rising edge; it shows the free button and news icon, then stops
		// polling.
		if (mRefreshFlag)
		{
			mRefreshBtn.transform.FindChild("free").gameObject.SetActive(true);
			mTimer.SetActive (false);
			MonoSingleton<MenuBar>.Instance.ViewFarmNewsIcon(true);
			CancelInvoke("CheckRefreshFlag");
		}
	}

	/// <summary>
	/// Formats the time left until ud.scoutFarmerRenewTime as "m:ss". For example, a renew time of
	/// 10:20:00 and a server time of 10:05:30 give 870 s, minus 1 is 869, which is 14 min 29 s and
	/// shows "14:29". Minutes are taken modulo the hour, and the int cast drops fractions.
	/// </summary>
	public void SetRefreshTime()
	{
		DateTime serverTime = DateTime.Parse(StartMain.serverTime);
		DateTime rt = DateTime.Parse(ud.scoutFarmerRenewTime);
		TimeSpan ts = rt - serverTime;
		
		double seconds = ts.TotalSeconds;
		seconds -= 1;
		
		int remaindMin = (int)seconds % 3600 / 60;
		int remaindSec = (int)seconds % 3600 % 60;
		
		string rs = string.Empty;
		// Pads single-digit seconds, so 4 shows as "04".
		if (remaindSec < 10)
		{
			rs = string.Format("0{0}", remaindSec);
		}
		else
		{
			rs = remaindSec.ToString();
		}
		
		mTimer.transform.FindChild("time_Label").GetComponent<UILabel>().text = string.Format("{0}:{1}", remaindMin, rs);
	}

	/// <summary>
	/// Looks up the next level; if no GearData exists for it, the gear is maxed and nothing
	/// happens. The material cost is the base materialCount adjusted by SumStudyMineralBySkill.
	/// </summary>
	void UpgradeFarmGear(int itemNo)
	{
		UserGearLevelData ugld = MonoSingleton<DataManager>.Instance.FindUserGearData(1, itemNo); 
		GearData gData = MonoSingleton<DataManager>.Instance.FindGearData(1, itemNo, ugld.level + 1);
		
		if (gData != null)
		{
			UserCropMineralData ucmd = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(1, gData.materialNo, 2);
			RareCropMineralData crmd = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(1, gData.materialNo);
			
			string rName = Localization.Get(crmd.name);
			int needCount = (int)MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gData.materialCount);
			
			// With no material record at all, the message shows the full amount needed.
			if (ucmd == null)
			{
				string s = string.Format (Localization.Get ("INGAME_SCRIPT_26"), rName, needCount);
				MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", s, null, null, false);
			}
			else
			{
				if (ucmd.count < needCount)
				{
					MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
					
					// Shows only the shortfall: needing 50 while holding 30 shows 20.
					int needForMsg = needCount - ucmd.count;
					string s = string.Format (Localization.Get ("INGAME_SCRIPT_26"), rName, needForMsg);
					MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", s, null, null, false);
				}
				else
				{
					MonoSingleton<StartMain>.Instance.PlayEffect ("machine_upgrade");

					// Spends the material before raising the level, refreshes the rare counts,
					// then rebinds the gear rows a frame later.
					MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, gData.materialNo, 2, -needCount, false, false, false);
					MonoSingleton<DataManager>.Instance.SetUserGearLevelUp (1, itemNo);
					ViewRareCount ();
		
					StartCoroutine (RefreshGearData ());
				}
			}
		}
	}

	private void BuyFarmerSlot()
	{
		// The price row is looked up at purchased-slot count + 4, so with 0 purchases row 4 is
		// used; ViewFarmerData shows the price from this same index. With no row, nothing happens.
		FarmerExplorerSlotData fesData = MonoSingleton<DataManager>.Instance.FindSlotData(ud.farmerSlotBuy + 4);
		
		if (fesData != null)
		{
			if (ud.userCash < fesData.price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
				return;
			}

			MonoSingleton<DataManager>.Instance.SetUserCash ((-fesData.price));
			// Records the purchase and raises capacity by exactly one slot.
			MonoSingleton<DataManager>.Instance.SetUserFarmerSlotBuyCount ();
			MonoSingleton<DataManager>.Instance.SetUserFarmerCount (ud.userFarmerCount + 1);
		
			ViewFarmerData ();

			if (InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}
		}
	}

	/// <summary>
	/// Both the funds check and the capacity check finish before anything is deducted, so a failure
	/// leaves the data unchanged.
	/// </summary>
	private void BuyScoutFarmer(int buyType, int itemNo)
	{
		FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerData(itemNo);
		
		if (buyType == 1)
		{
			// ud.userGold is a string, so gold is compared as a ScottGarland BigInteger; cash is
			// compared as a plain number.
			if (BigInteger.Parse(ud.userGold) < (BigInteger)fd.price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
				return;
			}
		}
		else if (buyType == 2)
		{
			if (ud.userCash < fd.price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
				return;
			}
		}

		// Owned type-1 farmers are counted against ud.userFarmerCount; this is the same pair
		// ViewFarmerData shows as "owned / capacity".
		int farmerCount = MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(1);
		
		if (farmerCount >= ud.userFarmerCount)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
			string s = Localization.Get ("INGAME_SCRIPT_27");
			MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", s, null, null, false);
			return;
		}

		if (buyType == 1)
		{
			MonoSingleton<DataManager>.Instance.SetUserGold((ScottGarland.BigInteger)(-fd.price), false, false);
		}
		else if (buyType == 2)
		{
			MonoSingleton<DataManager>.Instance.SetUserCash((-fd.price));
		}

		// The farmer is added before it is removed from the scout list, so the rebind below shows
		// it in the owned list and drops the offer.
		MonoSingleton<DataManager>.Instance.SetUserFarmerData(itemNo, 1);

		RemoveScoutFarmer (itemNo);

		ViewAllFarmerData ();

		// Only during the in-game event are the currency bar and the farm floor redrawn for the
		// new farmer.
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			MonoSingleton<InGame_Event>.Instance.CreateFarmFloor(true, false);
		}

		MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn ();
		MonoSingleton<DataManager>.Instance.CheckLevelUpNewIcon ();

		if (MonoSingleton<StartMain>.Instance.isTutorial)
		{
			// At tutorial step 4 a purchase resets the sub-step and moves the guide finger to the
			// next target.
			if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 4)
			{
				MonoSingleton<InGame_Tutorial>.Instance.subIndex = 0;
				MonoSingleton<InGame_Tutorial>.Instance.SetFingerPosition(new Vector3(358f, 467f));
			}
		}
	}

	/// <summary>
	/// Enchanting spends the same rare record (1, 1, 2) that ViewRareCount shows as the crop count,
	/// priced by the next enchant level. A shortfall plays only the fail effect, with no popup.
	/// </summary>
	private void EnchantFarmer(int farmerNo)
	{
		UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(farmerNo, 1);
		EnchantData ed = MonoSingleton<DataManager>.Instance.FindEnchantData(ufd.enchant + 1);
		
		UserCropMineralData ucmd = MonoSingleton<DataManager>.Instance.FindUserCropMineralData (1, 1, 2);
		
		int rCount = 0;
		if (ucmd != null)
		{
			rCount = ucmd.count;
		}
		
		if (rCount < ed.price)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
			
			return;
		}
		
		MonoSingleton<DataManager>.Instance.SetUserCropMineralData (1, 1, 2, -ed.price, false, false, false);
		
		ViewRareCount ();
		
		MonoSingleton<DataManager>.Instance.SetUserFarmerEnchant(farmerNo, 1);

		// Enchanting uses up the scout offer, just as buying does.
		RemoveScoutFarmer (farmerNo);
		
		ViewAllFarmerData ();
		
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			
			// The in-game farmer object is keyed "{no}_1", for example "7_1", and has to be
			// refreshed so its visual matches the new enchant level.
			string keyStr = string.Format("{0}_{1}", farmerNo, 1);
			GameObject go = MonoSingleton<InGame_Event>.Instance.mFarmerDic[keyStr];
			go.GetComponent<Farmer>().CheckFlamme();
		}
	}

	/// <summary>
	/// temps collects every scout id except farmerNo and is what gets passed to SetScoutFarmerData.
	/// List.Remove drops only the first match from ud.scoutFarmerList in place.
	/// </summary>
	private void RemoveScoutFarmer(int farmerNo)
	{
		List<int> temps = new List<int> ();
		
		for (int i = 0; i < ud.scoutFarmerList.Count; i++) 
		{
			if (ud.scoutFarmerList[i] != farmerNo)
			{
				temps.Add(ud.scoutFarmerList[i]);
			}
		}
		ud.scoutFarmerList.Remove(farmerNo);
		
		string keyStr = "farmer_{0}";
		// Numbers below 10 are zero-padded to match the row names: 7 becomes "farmer_07" and 12
		// becomes "farmer_12".
		if (farmerNo < 10)
		{
			keyStr = "farmer_0{0}";
		}
		keyStr = string.Format (keyStr, farmerNo);
		
		// The row must already exist in mScoutFarmerDic, because the indexer throws when the key
		// is missing.
		GameObject go = mScoutFarmerDic [keyStr];
		Destroy(go);
		mScoutFarmerDic.Remove(keyStr);
		
		MonoSingleton<DataManager>.Instance.SetScoutFarmerData(temps);
	}

	private void ViewFarmerData()
	{
		mTopObj.transform.FindChild("value_Label").GetComponent<UILabel> ().text = string.Format ("{0} / {1}",  MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(1), ud.userFarmerCount);
		
		// If no slot row exists at capacity + 1, there is nothing left to buy and the buy_slot
		// button is hidden; otherwise it shows the price of the next purchase.
		FarmerExplorerSlotData cSlot = MonoSingleton<DataManager>.Instance.FindSlotData (ud.userFarmerCount + 1);
		FarmerExplorerSlotData fesData;
		
		if (cSlot != null)
		{
			fesData = MonoSingleton<DataManager>.Instance.FindSlotData(ud.farmerSlotBuy + 4);
			mTopObj.transform.FindChild("buy_slot").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = fesData.price.ToString();
		}
		else
		{
			mTopObj.transform.FindChild("buy_slot").gameObject.SetActive(false);
		}
		
		for (int i = 0; i < mTab1Label.Length; i++)
		{
			mTab1Label[i].text = string.Format("{0} : {1}/{2}", Localization.Get("INGAME_SCRIPT_28"), MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(1), ud.userFarmerCount);
		}

		MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount ();
	}
	
	/// <summary>
	/// Returns the grid container for a list, creating it once per key. Each container is a
	/// vertical UIGrid with 690 x 150 cells pivoted at the top. Later calls return the cached
	/// object until its key is removed from mItemDic.
	/// </summary>
	private GameObject CreateItemObject(GameObject parentObject, string keyStr)
	{
		GameObject go = null;
		
		if (!mItemDic.ContainsKey(keyStr))
		{
			go = new GameObject("item");
			go.name = "item";
			go.transform.parent = parentObject.transform;
			go.transform.localPosition = new Vector3(0f, 0f, 0f);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			
			UIGrid grid = go.AddComponent<UIGrid> ();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellWidth = 690f;
			grid.cellHeight = 150f;
			
			grid.pivot = UIWidget.Pivot.Top;
			
			// Owned farmers sort with Compare and scout offers with ScoutCompare; gear rows sort
			// alphabetically by object name.
			if ("UserFarmer".Equals(keyStr))
			{
				grid.sorting = UIGrid.Sorting.Custom;
				grid.onCustomSort = Compare;
			}
			else if ("ScoutFarmer".Equals(keyStr))
			{
				grid.sorting = UIGrid.Sorting.Custom;
				grid.onCustomSort = ScoutCompare;
			}
			else 
			{
				grid.sorting = UIGrid.Sorting.Alphabetic;
			}
			
			mItemDic.Add(keyStr, go);
		}
		else
		{
			go = mItemDic[keyStr];
		}

		return go;
	}

	void ViewUserFarmerData()
	{
		GameObject go = CreateItemObject(mUserFarmerListPanel, "UserFarmer");
		
		BindFarmerData(ud.farmerList, go);
	}

	/// <summary>
	/// Outside the tutorial, every id in ud.scoutFarmerList becomes an offer. In the tutorial,
	/// farmer 4 is offered only when the sub-step is 5, which also advances it to 6; any other
	/// sub-step gives an empty list.
	/// </summary>
	void ViewScoutFarmerData()
	{
		List<FarmerData> temp = new List<FarmerData> ();

		if (MonoSingleton<StartMain>.Instance.isTutorial)
		{
			if (MonoSingleton<InGame_Tutorial>.Instance.subIndex == 5)
			{
				MonoSingleton<InGame_Tutorial>.Instance.subIndex = 6;
				
				FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerData(4);
				temp.Add(fd);
			}
		}
		else
		{
			for (int i = 0; i < ud.scoutFarmerList.Count; i++)
			{
				FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerData(ud.scoutFarmerList[i]);
				temp.Add(fd);
			}
		}

		GameObject go = CreateItemObject(mFarmerScoutListPanel, "ScoutFarmer");
		
		// Binding only adds or updates rows; rows are removed by RemoveScoutFarmer or by
		// RefreshScoutFarmerData clearing everything.
		BindScoutFarmerData(temp, go);
	}
	
	private void ViewFarmGearData()
	{
		GameObject go = CreateItemObject(mFarmGearListPanel, "FarmGear");
		
		BindFarmGearData(ud.farmGearList, go);
	}
	
	/// <summary>
	/// Binds only entries of type 1. Farmers for which IsCharacterOutData is true lose their row
	/// instead of being shown, and the other rows are created or reused by their zero-padded key
	/// and then filled from FarmerData.
	/// </summary>
	private void BindFarmerData(IList<UserFarmerData> itemList, GameObject parentObj)
	{
		for( int i=0; i<itemList.Count; i++ )
		{
			if (itemList[i].type == 1)
			{
				string keyTemp = "farmer_{0}";
				
				if (itemList[i].no < 10)
				{
					keyTemp = "farmer_0{0}";
				}
				
				string keyStr = string.Format(keyTemp, itemList[i].no);
				
				if (!MonoSingleton<DataManager>.Instance.IsCharacterOutData(1, itemList[i].no))
				{
					GameObject obj = null;
					if (!mUserFarmerDic.ContainsKey(keyStr))
					{
						obj = Instantiate(mFarmerObjects) as GameObject;
						obj.name = keyStr;
						obj.transform.parent = parentObj.transform;
						obj.transform.localPosition = new Vector3(0f, 0f, 0f);
						obj.transform.localScale = new Vector3(1f, 1f, 1f);
						
						mUserFarmerDic.Add(keyStr, obj);
					}
					else
					{
						obj = mUserFarmerDic[keyStr];
					}
					
					FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerData(itemList[i].no);
					
					// Ratings 1 to 4 switch on stars star1 to starN in group1; ratings of 5 or
					// more use a single sprite in group2.
					if (fd.rating < 5)
					{
						obj.transform.FindChild("star").FindChild("group1").gameObject.SetActive(true);
						obj.transform.FindChild("star").FindChild("group2").gameObject.SetActive(false);
						
						for (int j = 1; j <= fd.rating; j++)
						{
							obj.transform.FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", j)).gameObject.SetActive(true);
						}
					}
					else
					{
						obj.transform.FindChild("star").FindChild("group1").gameObject.SetActive(false);
						obj.transform.FindChild("star").FindChild("group2").gameObject.SetActive(true);
						
						string starStr = string.Empty;
						// A rating outside 5 to 9 leaves the sprite name empty.
						switch(fd.rating)
						{
						case 5:
							starStr = "p10_icon_star_5";
							break;
						case 6:
							starStr = "p10_icon_star_6";
							break;
						case 7:
							starStr = "p10_icon_star_7";
							break;
						case 8:
							starStr = "p23_1_icon_star_8";
							break;
						case 9:
							starStr = "p23_1_icon_star_9";
							break;
						}
						
						obj.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = starStr;
						obj.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
					}
					
					obj.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", itemList[i].no);
					obj.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().MakePixelPerfect();

					// The badge appears only for enchant levels above 0, shown as "+3" for level
					// 3.
					if (itemList[i].enchant > 0)
					{
						obj.transform.FindChild("icon").FindChild("enchant").gameObject.SetActive(true);
						obj.transform.FindChild("icon").FindChild("enchant").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", itemList[i].enchant);
					}
					else
					{
						obj.transform.FindChild("icon").FindChild("enchant").gameObject.SetActive(false);
					}
				
					obj.transform.FindChild("icon").FindChild("scoutEnchant").gameObject.SetActive(false);
					
					obj.transform.FindChild("icon").FindChild("level_Label").GetComponent<UILabel>().text = string.Format("Lv. {0}", itemList[i].level);
					obj.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(fd.name);
					obj.transform.FindChild("info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", fd.minProduce, fd.maxProduce);
					obj.transform.FindChild("info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", fd.minAutoAcquire, fd.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
					// critical is a fraction scaled to a percent, so 0.25 shows "25%".
					obj.transform.FindChild("info").FindChild("value3_Label").GetComponent<UILabel>().text= string.Format("{0}%", fd.critical * 100f);
					obj.transform.FindChild("buy_gold").gameObject.SetActive(false);
					obj.transform.FindChild("buy_cash").gameObject.SetActive(false);
					obj.transform.FindChild("info").gameObject.SetActive(true);
					obj.transform.FindChild("enchant_info").gameObject.SetActive(false);
					obj.transform.FindChild("enchant").gameObject.SetActive(false);
					
					// Stores the sort keys Compare reads: rating, enchant and level from the
					// user's record.
					obj.GetComponent<Farmer_Sorting_Data>().FarmerSetData(itemList[i].rating, itemList[i].enchant, itemList[i].level);
				}
				else
				{
					if (mUserFarmerDic.ContainsKey(keyStr))
					{
						GameObject temp = mUserFarmerDic[keyStr];
						Destroy(temp);
						mUserFarmerDic.Remove(keyStr);
					}
				}
			}
		}
		
		if (parentObj != null)
		{
			// Asks the UIGrid to lay out and re-sort its children on its next update, so rows
			// added or changed above take their place.
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// Scout rows show buy buttons when the farmer is not owned or when IsCharacterOutData is true.
	/// Otherwise they show an offer for the next enchant level, with its level, ability bonus and
	/// rare-material price.
	/// </summary>
	private void BindScoutFarmerData(List<FarmerData> farmerDataList, GameObject parentObj)
	{
		for( int i=0; i<farmerDataList.Count; i++ )
		{
			string keyTemp = "farmer_{0}";
			
			if (farmerDataList[i].no < 10)
			{
				keyTemp = "farmer_0{0}";
			}
			
			string keyStr = string.Format(keyTemp, farmerDataList[i].no);
			
			GameObject obj = null;
			if (!mScoutFarmerDic.ContainsKey(keyStr))
			{
				obj = Instantiate(mFarmerObjects) as GameObject;
				obj.name = keyStr;
				obj.transform.parent = parentObj.transform;
				obj.transform.localPosition = new Vector3(0f, 0f, 0f);
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				
				mScoutFarmerDic.Add(keyStr, obj);
			}
			else
			{
				obj = mScoutFarmerDic[keyStr];
			}
			
			FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerData(farmerDataList[i].no);
			UserFarmerData ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(farmerDataList[i].no, 1);

			obj.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", farmerDataList[i].no);
			obj.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().MakePixelPerfect();

			obj.transform.FindChild("icon").FindChild("enchant").gameObject.SetActive(false);
			obj.transform.FindChild("icon").FindChild("scoutEnchant").gameObject.SetActive(false);
			
			obj.transform.FindChild("icon").FindChild("level_Label").gameObject.SetActive(false);
			
			obj.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(fd.name);
			
			if (fd.rating < 5)
			{
				obj.transform.FindChild("star").FindChild("group1").gameObject.SetActive(true);
				obj.transform.FindChild("star").FindChild("group2").gameObject.SetActive(false);
				
				for (int j = 1; j <= fd.rating; j++)
				{
					obj.transform.FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", j)).gameObject.SetActive(true);
				}
			}
			else
			{
				obj.transform.FindChild("star").FindChild("group1").gameObject.SetActive(false);
				obj.transform.FindChild("star").FindChild("group2").gameObject.SetActive(true);
				
				string starStr = string.Empty;
				switch(fd.rating)
				{
				case 5:
					starStr = "p10_icon_star_5";
					break;
				case 6:
					starStr = "p10_icon_star_6";
					break;
				case 7:
					starStr = "p10_icon_star_7";
					break;
				case 8:
					starStr = "p23_1_icon_star_8";
					break;
				case 9:
					starStr = "p23_1_icon_star_9";
					break;
				}
				
				obj.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = starStr;
				obj.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
			}
			
			if (ufd == null || MonoSingleton<DataManager>.Instance.IsCharacterOutData(1, farmerDataList[i].no))
			{
				obj.transform.FindChild("info").gameObject.SetActive(true);
				obj.transform.FindChild("info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", fd.minProduce, fd.maxProduce);
				obj.transform.FindChild("info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", fd.minAutoAcquire, fd.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
				obj.transform.FindChild("info").FindChild("value3_Label").GetComponent<UILabel>().text= string.Format("{0}%", fd.critical * 100f);
				
				if (farmerDataList[i].buyType == 1)
				{
					obj.transform.FindChild("buy_gold").gameObject.SetActive(true);
					obj.transform.FindChild("buy_cash").gameObject.SetActive(false);
					// Gold prices go through NumberSymbolic for a shortened display; cash prices
					// are shown as plain numbers.
					obj.transform.FindChild("buy_gold").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(farmerDataList[i].price.ToString());
				}
				else if (farmerDataList[i].buyType == 2)
				{
					obj.transform.FindChild("buy_gold").gameObject.SetActive(false);
					obj.transform.FindChild("buy_cash").gameObject.SetActive(true);
					obj.transform.FindChild("buy_cash").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = farmerDataList[i].price.ToString();
				}
				
				obj.transform.FindChild("enchant_info").gameObject.SetActive(false);
				obj.transform.FindChild("enchant").gameObject.SetActive(false);
			}
			else
			{
				obj.transform.FindChild("info").gameObject.SetActive(false);
				obj.transform.FindChild("buy_gold").gameObject.SetActive(false);
				obj.transform.FindChild("buy_cash").gameObject.SetActive(false);
				
				EnchantData ed = MonoSingleton<DataManager>.Instance.FindEnchantData(ufd.enchant + 1);
				obj.transform.FindChild("enchant_info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("+{0} {1}", ed.level, Localization.Get("INGAME_SCRIPT_16"));
				obj.transform.FindChild("enchant_info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0} +{1}%", Localization.Get("INGAME_SCRIPT_29"), ed.ability * 100f);
				obj.transform.FindChild("enchant_info").gameObject.SetActive(true);
				
				obj.transform.FindChild("enchant").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = ed.price.ToString();
				obj.transform.FindChild("enchant").gameObject.SetActive(true);
				
				obj.transform.FindChild("icon").FindChild("scoutEnchant").gameObject.SetActive(true);
			}

			// Every button on the row is pointed at this object, whose OnClick handles the
			// "buy_gold", "buy_cash" and "enchant" names.
			obj.transform.FindChild("buy_gold").GetComponent<ClickEventReceiver>().Reciver = gameObject;
			obj.transform.FindChild("buy_cash").GetComponent<ClickEventReceiver>().Reciver = gameObject;
			obj.transform.FindChild("enchant").GetComponent<ClickEventReceiver>().Reciver = gameObject;

			// buyFlag is 1 for an unowned farmer and 2 for an owned one, so ScoutCompare lists
			// purchasable offers before enchant offers of the same rating.
			int buyFlag = 1;
			if (ufd != null)
				buyFlag = 2;

			obj.GetComponent<Farmer_Sorting_Data>().ScoutFarmerSetData(farmerDataList[i].no, farmerDataList[i].rating, buyFlag);
		}
		
		if (parentObj != null)
		{
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// When the list is empty, only the sibling "Label" is shown and no rows are touched. Otherwise
	/// each gear row shows its icon and name; it shows its level and ability text only above level
	/// 0, and an upgrade button unless the level has reached FindGearLevel.
	/// </summary>
	void BindFarmGearData(IList<UserGearLevelData> itemList, GameObject parentObj)
	{
		GameObject label = mFarmGearListPanel.transform.parent.FindChild ("Label").gameObject;

		if (itemList.Count > 0)
		{
			label.SetActive (false);
			
			for( int i=0; i<itemList.Count; i++ )
			{
				string keyStr = string.Format ("farm_gear_{0}", itemList [i].no);
				GameObject obj = null;
				
				if (!mFarmGearDic.ContainsKey(keyStr))
				{
					obj = Instantiate(mFarmGearObjects) as GameObject;
					obj.name = keyStr;
					obj.transform.parent = parentObj.transform;
					obj.transform.localPosition = new Vector3(0f, 0f, 0f);
					obj.transform.localScale = new Vector3(1f, 1f, 1f);
					
					mFarmGearDic.Add(keyStr, obj);
				}
				else
				{
					obj = mFarmGearDic[keyStr];
				}
				
				GearInfoData gData = MonoSingleton<DataManager>.Instance.FindGearInfoData(1, itemList [i].no);
				GearData cgdata = MonoSingleton<DataManager>.Instance.FindGearData(1, itemList [i].no, itemList [i].level);
				GearData ngdata = MonoSingleton<DataManager>.Instance.FindGearData(1, itemList [i].no, itemList[i].level + 1);
				
				obj.transform.FindChild ("icon").FindChild ("img").GetComponent<UISprite> ().spriteName = string.Format ("eq1_{0}", itemList [i].no);
				obj.transform.FindChild ("name_Label").GetComponent<UILabel> ().text = Localization.Get(gData.name);
				
				string lvStr = string.Empty;
				string info = string.Format("[5daef2]{0}[-]", Localization.Get("INGAME_SCRIPT_18"));
				
				string value = string.Empty;
				
				if (itemList [i].level > 0) 
				{
					// Ability type 5 is shown as a raw value; other types are scaled by 100, so
					// 0.1 shows "10".
					if (cgdata.abilityType == 5)
					{
						float fvalue = cgdata.abilityValue;
						value = fvalue.ToString();
					}
					else
					{
						value = (cgdata.abilityValue * 100f).ToString();
					}

					lvStr = string.Format ("Lv. {0}", itemList [i].level);
					// FARM_GEAR_INFO is indexed from abilityType - 1, so ability types start at 1.
					info = string.Format (Localization.Get (Strings.FARM_GEAR_INFO [cgdata.abilityType - 1]), value);
				}
				
				obj.transform.FindChild ("level_Label").GetComponent<UILabel> ().text = lvStr;
				obj.transform.FindChild ("info_Label").GetComponent<UILabel> ().text = info;
				
				if (itemList [i].level >= MonoSingleton<DataManager>.Instance.FindGearLevel (1, itemList [i].no)) 
				{
					obj.transform.FindChild ("upgrade").gameObject.SetActive (false);
				} 
				else 
				{
					// The button shows the next level's material icon and its adjusted count, the
					// same count UpgradeFarmGear will check.
					obj.transform.FindChild ("upgrade").FindChild ("icon").GetComponent<UISprite> ().spriteName = string.Format ("special_item_1_{0}", ngdata.materialNo);
					obj.transform.FindChild ("upgrade").FindChild ("Label").GetComponent<UILabel> ().text = MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill (ngdata.materialCount).ToString ();
					obj.transform.FindChild ("upgrade").GetComponent<ClickEventReceiver>().Reciver = gameObject;
				}
			}
			
			if (parentObj != null)
			{
				parentObj.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		else
		{
			label.SetActive (true);
		}
	}

	/// <summary>
	/// Sorts owned rows by rating, then enchant, then level, all descending. For example, ratings 3
	/// and 5 return 1, so the 5-star row comes first. A null transform counts as equal.
	/// </summary>
	public int Compare(Transform t1, Transform t2)
	{
		if (t1 != null && t2 != null)
		{
			Farmer_Sorting_Data fsd1 = t1.GetComponent<Farmer_Sorting_Data>();
			Farmer_Sorting_Data fsd2 = t2.GetComponent<Farmer_Sorting_Data>();
			
			if (fsd1.mRataing < fsd2.mRataing)
			{
				return 1;
			}
			else if (fsd1.mRataing > fsd2.mRataing)
			{
				return -1;
			}
			else 
			{
				if (fsd1.mEnchant < fsd2.mEnchant)
				{
					return 1;
				}
				else if (fsd1.mEnchant > fsd2.mEnchant)
				{
					return -1;
				}
				else 
				{
					if (fsd1.mLevel < fsd2.mLevel)
					{
						return 1;
					}
					else if (fsd1.mLevel > fsd2.mLevel)
					{
						return -1;
					}
					else
					{
						return 0;
					}
				}
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Sorts scout rows ascending by rating, then by buy flag (unowned first), then by farmer
	/// number; mRataing is the field name as it stands.
	/// </summary>
	public int ScoutCompare(Transform t1, Transform t2)
	{
		if (t1 != null && t2 != null)
		{
			Farmer_Sorting_Data fsd1 = t1.GetComponent<Farmer_Sorting_Data>();
			Farmer_Sorting_Data fsd2 = t2.GetComponent<Farmer_Sorting_Data>();
			
			if (fsd1.mRataing < fsd2.mRataing)
			{
				return -1;
			}
			else if (fsd1.mRataing > fsd2.mRataing)
			{
				return 1;
			}
			else
			{
				if (fsd1.mBuyFlag < fsd2.mBuyFlag)
				{
					return -1;
				}
				else if (fsd1.mBuyFlag > fsd2.mBuyFlag)
				{
					return 1;
				}
				else 
				{
					if (fsd1.mNo < fsd2.mNo)
					{
						return -1;
					}
					else if (fsd1.mNo > fsd2.mNo)
					{
						return 1;
					}
					else
					{
						return 0;
					}
				}
			}
		}

		return 0;
	}
}
