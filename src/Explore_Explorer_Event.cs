/*
 * Runs an explorer screen with three scrolling lists: explorers the user holds, a scout list of
 * explorers to hire or enchant, and explore gear to upgrade. When the screen is enabled it reads
 * the user data from DataInfo and shows the rare crop and mineral counts. It then builds every
 * list and either shows the free refresh button or polls the static mRefreshFlag. Each list row is
 * cached in a string-keyed dictionary and reused when the list is bound again, and each list's
 * grid container is created once and cached in mItemDic. Button clicks reach OnClick, which reads
 * item numbers from the row names and calls purchase, enchant, upgrade, slot or refresh actions.
 * Those actions change DataManager state and then bind the affected lists again.
 */
using UnityEngine;
using System;
using System.Collections;
using ScottGarland;
using System.Collections.Generic;

/// <summary>
/// Receives clicks through the OnClick override; ClickEventReceiver components on row buttons are
/// pointed at this object so their clicks land here.
/// </summary>
public class Explore_Explorer_Event : EventManager
{
	// Dictionary object
	private Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Rows for held explorers, keyed "explorer_NN" with the number padded to two digits, so
	/// explorer 7 is "explorer_07".
	/// </summary>
	private Dictionary<string, GameObject> mUserExplorerDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Scout rows under the same key format; RemoveScoutExplorer and RefreshExplorerDataAction take
	/// entries out of it.
	/// </summary>
	private Dictionary<string, GameObject> mScoutExplorerDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Gear rows keyed "explore_gear_{no}", reused on every gear rebind.
	/// </summary>
	private Dictionary<string, GameObject> mExploreGearDic = new Dictionary<string, GameObject>();

	public GameObject mTopObj;
	/// <summary>
	/// Every label in this array gets the same "caption : held/capacity" text from
	/// ViewExplorerData.
	/// </summary>
	public UILabel[] mTab1Label;
	public GameObject mUserExplorerListPanel;
	public GameObject mExplorerScoutListPanel;
	public GameObject mExploreGearListPanel;
	public GameObject mTimer;
	public GameObject mRefreshBtn;

	/// <summary>
	/// Row prefab cloned for both held and scout explorer rows; its children are looked up by name,
	/// so the names used below must exist in it.
	/// </summary>
	public GameObject mExplorerObject;
	public GameObject mExploreGearObject;

	/// <summary>
	/// Holds "crop" and "mineral" children whose count labels ViewRareCount fills.
	/// </summary>
	public GameObject mRareItem;

	private UserData ud;

	/// <summary>
	/// Static, so it is shared by every instance; true means a free scout refresh is available.
	/// This class only clears it, and CheckRefreshFlag reacts once it becomes true.
	/// </summary>
	public static bool mRefreshFlag = false;
	
	/// <summary>
	/// ud must be fetched first because every View method below reads it. Rows from an earlier
	/// enable are reused through the dictionaries rather than created again.
	/// </summary>
	void OnEnable()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
			
		ViewRareCount();
		
		ViewAllData();
		
		ViewExploreGearData();
			
		if(mRefreshFlag)
		{
			mRefreshBtn.transform.FindChild("free").gameObject.SetActive(true);
			mTimer.SetActive(false);
		}
		else
		{
			// Polls every 0.1 s starting at once; CheckRefreshFlag cancels the polling when the
			// flag turns true.
			InvokeRepeating( "CheckRefreshFlag", 0, 0.1f);
		}
	}
	
	/// <summary>
	/// Refreshes the held/capacity counters first, then binds the held list and the scout list.
	/// </summary>
	private void ViewAllData()
	{
		// 탐험가 보유현항 갱신.
		ViewExplorerData();

		// 탐험가 데이타 갱신.(보유중)
		ViewUserExplorerData();

		// 스카우트 팀원 리스트 갱신.
		ViewScoutExplorerData();
	}

	/// <summary>
	/// Public entry that rebuilds the scout list through a coroutine so the old container can be
	/// destroyed first.
	/// </summary>
	public void RefreshExplorerData()
	{
		StartCoroutine(RefreshExplorerDataAction());
	}
	
	/// <summary>
	/// Destroys the scout grid container and forgets its cached rows. It waits for the end of the
	/// frame because Unity carries out Destroy late in the frame. The old "item" object is then
	/// gone before CreateItemObject adds a new one under the same panel.
	/// </summary>
	IEnumerator RefreshExplorerDataAction()
	{
		if(mExplorerScoutListPanel.transform.FindChild("item") != null)
		{
			Destroy(mExplorerScoutListPanel.transform.FindChild("item").gameObject);
		}
		
		mItemDic.Remove("ScoutExplorer");
		// The cached rows were children of the destroyed container, so every scout entry has to
		// go.
		mScoutExplorerDic.Clear();
		
		yield return new WaitForEndOfFrame();
		
		ViewScoutExplorerData();
	}
	
	/// <summary>
	/// Defers the gear rebind after an upgrade until the end of the current frame.
	/// </summary>
	IEnumerator RefreshGearData()
	{
		yield return new WaitForEndOfFrame();
		
		ViewExploreGearData();
	}

	/// <summary>
	/// Dispatches on the clicked object's name. For the row buttons the item number is read from
	/// the parent row's name split on '_'. For example, parent "explorer_07" gives part 1 = "07"
	/// and number 7, and "explore_gear_3" gives part 2 = "3".
	/// </summary>
	public override void OnClick(GameObject gui)
	{
		DebugMode.log(gui.name);
		
		if("close".Equals(gui.name))
		{
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if("buy_gold".Equals(gui.name) || "buy_cash".Equals(gui.name))
		{
			// Default only; the checks below overwrite it with 1 for gold or 2 for cash.
			int buyType = 1;
			int itemNo = int.Parse(gui.transform.parent.name.Split(new char[]{'_'})[1]);
			
			if("buy_gold".Equals(gui.name))
			{
				buyType = 1;
			}
			else if("buy_cash".Equals(gui.name))
			{
				buyType = 2;
			}
			
			BuyScoutExplorer(buyType, itemNo);
		}
		else if("enchant".Equals(gui.name))
		{
			int explorerNo = int.Parse(gui.transform.parent.name.Split(new char[]{'_'})[1]);
			
			EnchantExplorer(explorerNo);
		}
		else if("upgrade".Equals(gui.name))
		{
			int itemNo = int.Parse(gui.transform.parent.name.Split(new char[]{'_'})[2]);
			
			UpgradeExploreGear(itemNo);
		}
		else if("buy_slot".Equals(gui.name))
		{
			BuyExplorerSlot();
		}
		else if("refresh".Equals(gui.name))
		{
			// A visible "free" child means the refresh costs nothing, and the paid-refresh counter
			// starts again from zero.
			if(gui.transform.FindChild("free").gameObject.activeSelf)
			{
				PlayerPrefsManager.setPrefsInt("explorer_refresh_count",0);
				
				ExplorerRefreshSetData();
			}
			else
			{
				int refreshCount = PlayerPrefsManager.getPrefsInt("explorer_refresh_count");
				// Price grows by 10 per paid refresh since the last free one: a count of 0 costs
				// 10 and a count of 2 costs 30. The price is handed to the popup as the caller
				// object and returns in ExplorerRefreshCallBack.
				int price = (refreshCount + 1) * 10;
				
				string msg = Localization.Get("INGAME_SCRIPT_12");
				
				MonoSingleton<InGamePopup>.Instance.OpenPopUP("FarmerExplorerRefresh", msg, new InGamePopup.CALLBACK(ExplorerRefreshCallBack), price, false);				
			}
		}
		else if("book".Equals(gui.name))
		{
			// The book button is ignored while the tutorial runs.
			if(MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;	
			}
			
			MonoSingleton<MenuBar>.Instance.GoBooks();
		}
	}
	
	/// <summary>
	/// Shows the user's counts for the rare crop (1,1,2) and rare mineral (2,1,2); a missing record
	/// counts as zero. "N0" adds the culture's group separators and no decimals.
	/// </summary>
	private void ViewRareCount()
	{
		UserCropMineralData cropData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(1, 1, 2);
		UserCropMineralData mineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, 1, 2);
		
		int cropCount = 0;
		
		if(cropData != null)
		{
			cropCount = cropData.count;
		}
		
		int mineralCount = 0;
		
		if(mineralData != null)
		{
			mineralCount = mineralData.count;
		}
		
		mRareItem.transform.FindChild("crop").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}", cropCount.ToString("N0"));
		mRareItem.transform.FindChild("mineral").FindChild("count_Label").GetComponent<UILabel>().text = string.Format("{0}", mineralCount.ToString("N0"));
	}
	
	/// <summary>
	/// Runs when the paid-refresh popup closes. caller is the price boxed in OnClick, and a
	/// cancelled popup changes nothing. With too little cash it plays the fail effect and leaves
	/// the list and counter untouched. Otherwise it refreshes, raises the stored counter by one and
	/// deducts the cash.
	/// </summary>
	private void ExplorerRefreshCallBack(bool bOK, object caller)
	{
		if(bOK)
		{
			int price = (int)caller;
			
			if(price > ud.userCash)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");	
				
				return;
			}
			
			ExplorerRefreshSetData();
			
			int refreshCount = PlayerPrefsManager.getPrefsInt("explorer_refresh_count");
			refreshCount++;
			
			PlayerPrefsManager.setPrefsInt("explorer_refresh_count",refreshCount);
			
			MonoSingleton<DataManager>.Instance.SetUserCash(-price);	
			
			// The gold and cash bar is redrawn only while InGame_Event.isInGameEvent is set.
			if(InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
				MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
			}
		}
	}

	/// <summary>
	/// Sets the next free renewal 20 minutes after the server time, stored as "yyyy-MM-dd
	/// HH:mm:ss". It then regenerates the scout list, clears mRefreshFlag, swaps the free button
	/// for the timer and starts polling again. InGame_Event.mEventStartFlag is raised here and
	/// lowered by ScoutExplorerCashRefresh.
	/// </summary>
	private void ExplorerRefreshSetData()
	{
		InGame_Event.mEventStartFlag = true;
		
		MonoSingleton<StartMain>.Instance.PlayEffect("scout_refresh");
		
		// StartMain.serverTime must be a string DateTime.Parse accepts under the current culture,
		// or this throws FormatException.
		DateTime sTime = DateTime.Parse(StartMain.serverTime);
		DateTime rTime = sTime.AddMinutes(20); //20분후에 갱신
		
		MonoSingleton<DataManager>.Instance.SetScoutExplorerRenewTime(rTime.ToString("yyyy-MM-dd HH:mm:ss"));
			
		StartCoroutine(ScoutExplorerCashRefresh());
			
		mRefreshFlag = false;
			
		mRefreshBtn.transform.FindChild("free").gameObject.SetActive(false);
			
		mTimer.SetActive(true);
			
		// Asks InGame_Event to start its own scout-renewal check before this screen resumes its
		// flag polling.
		MonoSingleton<InGame_Event>.Instance.StartCheckScoutExplorerInvoke();
			
		InvokeRepeating( "CheckRefreshFlag", 0, 0.1f);
			
		MonoSingleton<MenuBar>.Instance.ViewExploreNewsIcon(false); 
	}

	/// <summary>
	/// Generates new scout data, waits half a second, then rebuilds the list. mEventStartFlag is
	/// cleared once the rebuild coroutine has been started, while that coroutine still has its
	/// end-of-frame wait ahead of it.
	/// </summary>
	IEnumerator ScoutExplorerCashRefresh()
	{
		MonoSingleton<DataManager>.Instance.CreateScoutExplorerData();
		
		yield return new WaitForSeconds(0.5f);
		
		RefreshExplorerData();
		
		InGame_Event.mEventStartFlag = false;
	}
	
	/// <summary>
	/// When the flag is set, shows the free button, hides the timer and lights the news icon.
	/// CancelInvoke by name stops every pending repeat of this method on this component, including
	/// ones started by both OnEnable and ExplorerRefreshSetData.
	/// </summary>
	void CheckRefreshFlag()
	{
		if(mRefreshFlag)
		{
			mRefreshBtn.transform.FindChild("free").gameObject.SetActive(true);
			mTimer.SetActive(false);
			
			MonoSingleton<MenuBar>.Instance.ViewExploreNewsIcon(true);
			
			CancelInvoke("CheckRefreshFlag");
		}
	}
	
	/// <summary>
	/// Writes the time left until ud.scoutExplorerRenewTime as minutes:seconds. Example: renewal
	/// 12:20:00 and server 12:05:30 give 870 s, minus 1 is 869, so tMin = 14 and tSec = 29, shown
	/// as "14:29". Whole hours are dropped by the % 3600.
	/// </summary>
	public void SetRefreshTime()
	{
		DateTime sTime = DateTime.Parse(StartMain.serverTime);
		DateTime rTime = DateTime.Parse(ud.scoutExplorerRenewTime);
		
		TimeSpan distTime = rTime - sTime;
		
		double tTime = distTime.TotalSeconds;
		
		// The shown value is one second less than the real difference.
		tTime -= 1;
		
		int tMin = ((int)tTime % 3600) / 60;
		int tSec = ((int)tTime % 3600) % 60;
		
		string tSecTxt = string.Empty;
		
		// Pads single-digit seconds, so 5 shows as "05"; minutes are not padded.
		if(tSec < 10)
		{
			tSecTxt = string.Format("0{0}", tSec);
		}
		else
		{
			tSecTxt = tSec.ToString();
		}
		
		mTimer.transform.FindChild("time_Label").GetComponent<UILabel>().text = string.Format("{0}:{1}", tMin, tSecTxt);
	}
	
	/// <summary>
	/// The price comes from slot data at explorerSlotBuy + 4, so with no slots bought yet it reads
	/// entry 4. With no such entry nothing happens. A successful buy deducts cash, counts the
	/// purchase and raises capacity by one.
	/// </summary>
	private void BuyExplorerSlot()
	{
		FarmerExplorerSlotData nextSlorData = MonoSingleton<DataManager>.Instance.FindSlotData(ud.explorerSlotBuy + 4);
		
		if(nextSlorData != null)
		{
			if(ud.userCash < nextSlorData.price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				
				string message = Localization.Get("INGAME_SCRIPT_66");
				
				MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", message);
				
				return;
			}
			else 
			{
				MonoSingleton<DataManager>.Instance.SetUserCash(-nextSlorData.price);
				MonoSingleton<DataManager>.Instance.SetUserExplorerSlotBuyCount();
				MonoSingleton<DataManager>.Instance.SetUserExplorerCount(ud.userExplorerCount+1);
			}
			
			ViewExplorerData();
		
			if(InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}
		}
	}
	
	/// <summary>
	/// Upgrades gear of type 2 using the data for the next level; a null result means there is no
	/// next level and the click does nothing. The material cost is the table count adjusted by
	/// SumStudyMineralBySkill. On success it deducts the material, levels the gear, updates the
	/// rare counts and rebinds the gear list one frame later.
	/// </summary>
	private void UpgradeExploreGear(int itemNo)
	{
		UserGearLevelData userGearLevelData = MonoSingleton<DataManager>.Instance.FindUserGearData(2, itemNo);
		
		GearData gearData = MonoSingleton<DataManager>.Instance.FindGearData(2, itemNo, userGearLevelData.level + 1);
		
		if(gearData != null)
		{
			UserCropMineralData userMaterialData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, gearData.materialNo, 2);
			
			RareCropMineralData RareCropMineralData = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(2, gearData.materialNo);
			
			string rareMineralName = Localization.Get(RareCropMineralData.name);
			// The cast to int drops any fraction in the skill-adjusted total.
			int rareMineralCount = (int)MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gearData.materialCount);

			// With no record of the material at all, the message reports the full amount required.
			if(userMaterialData == null)
			{
				string msg = string.Format(Localization.Get("INGAME_SCRIPT_13"), rareMineralName, rareMineralCount);
				
				MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", msg);
			}
			else 
			{
				if(userMaterialData.count < rareMineralCount)
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					// Reports only the shortfall: needing 30 with 12 held shows 18.
					int count = rareMineralCount - userMaterialData.count;						
					string msg = string.Format(Localization.Get("INGAME_SCRIPT_13"), rareMineralName, count);
					
					MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", msg);
					
					return;
				}
				else 
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
					
					MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, gearData.materialNo, 2, -rareMineralCount);
					MonoSingleton<DataManager>.Instance.SetUserGearLevelUp(2, itemNo);
				}
				
				ViewRareCount();
				
				StartCoroutine(RefreshGearData());
			}
		}
	}

	/// <summary>
	/// The funds check comes before the capacity check, and money is deducted only after both pass.
	/// Gold is held as a string, so it is compared as a BigInteger; cash is compared as an int.
	/// </summary>
	private void BuyScoutExplorer(int buyType, int itemNo)
	{
		ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(itemNo);
		
		if(buyType == 1)
		{
			if(BigInteger.Parse(ud.userGold) < (BigInteger)explorerData.price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
		}
		else if(buyType == 2)
		{
			if(ud.userCash < explorerData.price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
		}
		
		//현재 거주중인 탐험가의 수가 숙소보유량보다 같거나 많으면, 탐험가 고용 불가.
		if(MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(2) >= ud.userExplorerCount)
		{
			string message = Localization.Get("INGAME_SCRIPT_14");
			
			MonoSingleton<MainPopup>.Instance.OpenPopUP("Message", message);
			
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			
			return;
		}
		
		// Deducts from the currency that buyType chose.
		if(buyType == 1)
		{
			MonoSingleton<DataManager>.Instance.SetUserGold(-explorerData.price);
		}
		else if(buyType == 2)
		{
			MonoSingleton<DataManager>.Instance.SetUserCash(-explorerData.price);
		}
		
		// Grants the explorer once payment has been taken.
		MonoSingleton<DataManager>.Instance.SetUserExplorerData(itemNo, 1);
		
		// Removes the hired entry from the scout list before ViewAllData, so the rebuilt scout
		// list no longer has its row.
		RemoveScoutExplorer(itemNo);
		
		ViewAllData();
		
		if(InGame_Event.isInGameEvent)
		{
			// In-game, the explore floor is rebuilt so the new explorer appears there.
			StartCoroutine(MonoSingleton<InGame_Event>.Instance.CreateExploreFloor(true));
			MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
	}
	
	/// <summary>
	/// Enchanting costs the rare mineral (2,1,2) that ViewRareCount shows, at the price of the next
	/// enchant level (current + 1). Without enough of it the fail effect plays and nothing changes.
	/// A successful enchant also removes the explorer from the scout list.
	/// </summary>
	private void EnchantExplorer(int explorerNo)
	{
		UserExplorerData userData = MonoSingleton<DataManager>.Instance.FindUserExplorerData(explorerNo, 1);
		
		EnchantData enhantData = MonoSingleton<DataManager>.Instance.FindEnchantData(userData.enchant + 1);
		
		UserCropMineralData mineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, 1, 2);
		
		int mineralCount = 0;
		
		if(mineralData != null)
		{
			mineralCount = mineralData.count;
		}
		
		if(mineralCount < enhantData.price)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			return;
		}
		
		MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, 2, -enhantData.price);
		
		MonoSingleton<DataManager>.Instance.SetUserExplorerEnchant(explorerNo, 1);
		
		ViewRareCount();
		
		RemoveScoutExplorer(explorerNo);
		
		ViewAllData();
		
		if(InGame_Event.isInGameEvent)
		{		
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			
			// The key "{no}_1" matches key2 built in BindExplorerData for type-1 explorers, for
			// example "7_1". The indexer requires the in-game object to exist.
			string key = string.Format("{0}_{1}", explorerNo, 1);
		
			GameObject explorerObj = MonoSingleton<InGame_Event>.Instance.mExplorerDic[key];
			
			explorerObj.GetComponent<Explorer>().CheckFlamme();
		}
	}
	
	/// <summary>
	/// Keeps every scout number except explorerNo and destroys that row. A number of 7 maps to the
	/// key "explorer_07" and 12 maps to "explorer_12". The row must be in mScoutExplorerDic,
	/// because the dictionary indexer throws KeyNotFoundException otherwise. The filtered list is
	/// then stored back through DataManager.
	/// </summary>
	private void RemoveScoutExplorer(int explorerNo)
	{
		List<int> tempData = new List<int>();
		
		for(int i = 0; i < ud.scoutExplorerList.Count; i++)
		{
			if(ud.scoutExplorerList[i] != explorerNo)
			{
				tempData.Add(ud.scoutExplorerList[i]);
			}
		}
		
		
		string explorerNoStr = "explorer_{0}";
		
		if(explorerNo < 10)
		{
			explorerNoStr = "explorer_0{0}";
		}

		string key = string.Format(explorerNoStr, explorerNo);

		GameObject parentObj = mScoutExplorerDic[key];
		
		Destroy(parentObj);
		
		mScoutExplorerDic.Remove(key);
		
		MonoSingleton<DataManager>.Instance.SetScoutExplorerData(tempData);
	}

	/// <summary>
	/// Writes "held / capacity" to the top bar and the tab labels. A slot record at
	/// userExplorerCount + 1 means one more slot can be bought. Its price is read from entry
	/// explorerSlotBuy + 4, the same entry BuyExplorerSlot charges.
	/// </summary>
	private void ViewExplorerData()
	{
		mTopObj.transform.FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0} / {1}", MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(2), ud.userExplorerCount);

		FarmerExplorerSlotData userSlotData = MonoSingleton<DataManager>.Instance.FindSlotData(ud.userExplorerCount + 1);
		
		if(userSlotData != null)
		{
			FarmerExplorerSlotData nextSlotData = MonoSingleton<DataManager>.Instance.FindSlotData(ud.explorerSlotBuy + 4);
			
			mTopObj.transform.FindChild("buy_slot").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = nextSlotData.price.ToString();
		}
		else 
		{
			mTopObj.transform.FindChild("buy_slot").gameObject.SetActive(false);
		}
		
		for(int i = 0; i < mTab1Label.Length; i++)
		{
			mTab1Label[i].text = string.Format("{0} : {1}/{2}", Localization.Get("INGAME_SCRIPT_15"), MonoSingleton<DataManager>.Instance.FindUserFarmerExplorerCount(2), ud.userExplorerCount);
		}
		
		MonoSingleton<MenuBar>.Instance.ViewFarmerExplorerCount();
	}

	/// <summary>
	/// Returns the cached grid for keyStr, or creates one named "item" under parentObject:
	/// vertical, 690 by 150 cells, pivot at the top. The held and scout grids sort with Compare and
	/// ScoutCompare, and the gear grid sorts by object name.
	/// </summary>
	private GameObject CreateItemObject(GameObject parentObject, string keyStr)
	{
		GameObject tempObjet = null;
		
		if(!mItemDic.ContainsKey(keyStr))
		{
			tempObjet = new GameObject("item");
			
			tempObjet.name = "item";
			tempObjet.transform.parent = parentObject.transform;
			tempObjet.transform.localPosition = new Vector3(0, 0, 0);
			tempObjet.transform.localScale = new Vector3(1, 1, 1);
			
			UIGrid uiGrid = tempObjet.AddComponent<UIGrid>();
			
			uiGrid.arrangement = UIGrid.Arrangement.Vertical;
			uiGrid.cellWidth = 690;
			uiGrid.cellHeight = 150;
			uiGrid.pivot = UIWidget.Pivot.Top;
			
			if("UserExplorer".Equals(keyStr))
			{
				uiGrid.sorting = UIGrid.Sorting.Custom;
				uiGrid.onCustomSort = Compare;
			}
			else if("ScoutExplorer".Equals(keyStr))
			{
				uiGrid.sorting = UIGrid.Sorting.Custom;
				uiGrid.onCustomSort = ScoutCompare;
			}
			else 
			{
				uiGrid.sorting = UIGrid.Sorting.Alphabetic;
			}
			
			mItemDic.Add(keyStr, tempObjet);
		}
		else 
		{
			tempObjet = mItemDic[keyStr];
		}
		
		return tempObjet;
	}
	
	/// <summary>
	/// Binds ud.explorerList into the held-explorer grid.
	/// </summary>
	private void ViewUserExplorerData()
	{
		GameObject parentObj = CreateItemObject(mUserExplorerListPanel, "UserExplorer");
		
		BindExplorerData(ud.explorerList, parentObj);
	}

	/// <summary>
	/// Turns each scout number into its ExplorerData. Display order is set by ScoutCompare on the
	/// grid, not by the list order.
	/// </summary>
	private void ViewScoutExplorerData()
	{
		List<ExplorerData> itemList = new List<ExplorerData>();

		for(int i = 0; i < ud.scoutExplorerList.Count; i++)
		{
			ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(ud.scoutExplorerList[i]);
			
			itemList.Add(explorerData);
		}
		
		GameObject parentObj = CreateItemObject(mExplorerScoutListPanel, "ScoutExplorer");
		
		BindScoutExplorerData(itemList, parentObj);
	}
	
	/// <summary>
	/// Binds ud.exploreGearList into the gear grid.
	/// </summary>
	private void ViewExploreGearData()
	{
		GameObject parentObj = CreateItemObject(mExploreGearListPanel, "ExploreGear");
		
		BindExploreGearData(ud.exploreGearList, parentObj);
	}

	/// <summary>
	/// Handles only entries of type 1. An explorer for which IsCharacterOutData is true loses its
	/// row. Any other explorer gets a new or reused row with stars, icon, enchant badge, level,
	/// name and stats. The sort values are stored on the row, and the grid is told to reposition
	/// once at the end.
	/// </summary>
	private void BindExplorerData(IList<UserExplorerData> itemList, GameObject parentObj)
	{
		for(int i = 0; i < itemList.Count; i++)
		{
			if(itemList[i].type == 1)
			{
				string explorerNoStr = "explorer_{0}";
		
				if(itemList[i].no < 10)
				{
					explorerNoStr = "explorer_0{0}";
				}
				
				string key = string.Format(explorerNoStr, itemList[i].no);
				
				if(MonoSingleton<DataManager>.Instance.IsCharacterOutData(2, itemList[i].no))
				{
					if(mUserExplorerDic.ContainsKey(key))
					{
						GameObject goItem = mUserExplorerDic[key];
						
						Destroy(goItem);
						
						mUserExplorerDic.Remove(key);
					}
				}
				else 
				{
					GameObject parentObject = null;
					
					if(!mUserExplorerDic.ContainsKey(key))
					{
						parentObject = (GameObject)GameObject.Instantiate(mExplorerObject);	
						
						parentObject.name = key;
						parentObject.transform.parent = parentObj.transform;
						parentObject.transform.localPosition = new Vector3(0, 0, 0);
						parentObject.transform.localScale = new Vector3(1, 1, 1);
						
						mUserExplorerDic.Add(key, parentObject);
					}
					else 
					{
						parentObject = mUserExplorerDic[key];
					}
					
					ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(itemList[i].no);
					
					// Ratings below 5 light individual stars in group1; ratings of 5 or more use a
					// single sprite in group2.
					if(explorerData.rating < 5)
					{
						parentObject.transform.FindChild("star").FindChild("group1").gameObject.SetActive(true);
						parentObject.transform.FindChild("star").FindChild("group2").gameObject.SetActive(false);
						
						// Only switches stars on: a rating of 3 enables star1 to star3.
						for(int j = 1; j <= explorerData.rating; j++)
						{
							parentObject.transform.FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", j)).gameObject.SetActive(true);
						}
					}
					else 
					{
						parentObject.transform.FindChild("star").FindChild("group1").gameObject.SetActive(false);
						parentObject.transform.FindChild("star").FindChild("group2").gameObject.SetActive(true);
						
						string iconName = string.Empty;
						
						// A rating outside 5 to 9 leaves iconName empty.
						switch(explorerData.rating)
						{
							case 5: iconName = "p10_icon_star_5";break;
							case 6: iconName = "p10_icon_star_6";break;
							case 7: iconName = "p10_icon_star_7";break;
							case 8: iconName = "p23_1_icon_star_8";break;
							case 9: iconName = "p23_1_icon_star_9";break;
						}
						
						parentObject.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = iconName;
						parentObject.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
					}
					
					parentObject.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", itemList[i].no);
					parentObject.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
					
					if(itemList[i].enchant > 0)
					{
						parentObject.transform.FindChild("icon").FindChild("enchant").gameObject.SetActive(true);
						parentObject.transform.FindChild("icon").FindChild("enchant").FindChild("Label").GetComponent<UILabel>().text = string.Format("+{0}", itemList[i].enchant);
					}
					else 
					{
						parentObject.transform.FindChild("icon").FindChild("enchant").gameObject.SetActive(false);
					}
					
					parentObject.transform.FindChild("icon").FindChild("level_Label").GetComponent<UILabel>().text = string.Format("Lv. {0}", itemList[i].level);
					
					parentObject.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(explorerData.name);
					
					parentObject.transform.FindChild("info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", explorerData.minCollect, explorerData.maxCollect);
					parentObject.transform.FindChild("info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", explorerData.minCollectSpeed, explorerData.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
					parentObject.transform.FindChild("info").FindChild("value3_Label").GetComponent<UILabel>().text = explorerData.collectCount.ToString("N0");
					
					// Held rows hide the buy and enchant controls and show stats and the work/rest
					// action panel.
					parentObject.transform.FindChild("buy_gold").gameObject.SetActive(false);
					parentObject.transform.FindChild("buy_cash").gameObject.SetActive(false);
					
					parentObject.transform.FindChild("info").gameObject.SetActive(true);
					parentObject.transform.FindChild("enchant_info").gameObject.SetActive(false);
					parentObject.transform.FindChild("enchant").gameObject.SetActive(false);
					parentObject.transform.FindChild("action").gameObject.SetActive(true);
					
					// Looks up the explorer's in-game object by "no_type", for example "7_1".
					// Without one, the work and rest panels keep their previous state.
					string key2 = string.Format("{0}_{1}", itemList[i].no, itemList[i].type);
					
					if(MonoSingleton<InGame_Event>.Instance.mExplorerDic.ContainsKey(key2))
					{
						GameObject explorerObj = MonoSingleton<InGame_Event>.Instance.mExplorerDic[key2];
							
						Explorer explorer = explorerObj.GetComponent<Explorer>();
						
						// 탐색중인지, 휴식중인지 체크후 패널 on/off
						if(!explorer.CheckCollectCount())
						{
							parentObject.transform.FindChild("action").FindChild("work").gameObject.SetActive(true);
							parentObject.transform.FindChild("action").FindChild("rest").gameObject.SetActive(false);
						}
						else 
						{
							parentObject.transform.FindChild("action").FindChild("work").gameObject.SetActive(false);
							parentObject.transform.FindChild("action").FindChild("rest").gameObject.SetActive(true);
						}
					}
					
					// These rating, enchant and level values are what Compare reads when the grid
					// sorts.
					parentObject.GetComponent<Explorer_Sorting_Data>().ExplorerSetData(itemList[i].rating,itemList[i].enchant,itemList[i].level);
				}
			}
		}
		
		if(parentObj != null)
		{
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// An explorer that is not owned, or for which IsCharacterOutData is true, shows stats and a
	/// gold or cash buy button chosen by buyType. Any other explorer shows the cost and effect of
	/// its next enchant level. Every button's receiver is set to this object so its clicks reach
	/// OnClick.
	/// </summary>
	private void BindScoutExplorerData(List<ExplorerData> explorerDataList, GameObject parentObj)
	{
		for(int i = 0; i < explorerDataList.Count; i++)
		{
			string explorerNoStr = "explorer_{0}";
			
			if(explorerDataList[i].no < 10)
			{
				explorerNoStr = "explorer_0{0}";
			}
			
			string key = string.Format(explorerNoStr, explorerDataList[i].no);
			
			GameObject parentObject = null;
			
			if(!mScoutExplorerDic.ContainsKey(key))
			{
				parentObject = (GameObject)GameObject.Instantiate(mExplorerObject);	
				
				parentObject.name = key;
				parentObject.transform.parent = parentObj.transform;
				parentObject.transform.localPosition = new Vector3(0, 0, 0);
				parentObject.transform.localScale = new Vector3(1, 1, 1);
				
				mScoutExplorerDic.Add(key, parentObject);
			}
			else 
			{
				parentObject = mScoutExplorerDic[key];
			}
			
			ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(explorerDataList[i].no);
			
			UserExplorerData userExplorerData = MonoSingleton<DataManager>.Instance.FindUserExplorerData(explorerDataList[i].no, 1);
			
			parentObject.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", explorerDataList[i].no);
			parentObject.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().MakePixelPerfect();
			parentObject.transform.FindChild("icon").FindChild("enchant").gameObject.SetActive(false);
			parentObject.transform.FindChild("icon").FindChild("level_Label").gameObject.SetActive(false);
			
			parentObject.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(explorerData.name);
			
			if(explorerData.rating < 5)
			{
				parentObject.transform.FindChild("star").FindChild("group1").gameObject.SetActive(true);
				parentObject.transform.FindChild("star").FindChild("group2").gameObject.SetActive(false);
				
				for(int j = 1; j <= explorerData.rating; j++)
				{
					parentObject.transform.FindChild("star").FindChild("group1").FindChild(string.Format("star{0}", j)).gameObject.SetActive(true);
				}
			}
			else 
			{
				parentObject.transform.FindChild("star").FindChild("group1").gameObject.SetActive(false);
				parentObject.transform.FindChild("star").FindChild("group2").gameObject.SetActive(true);
				
				string iconName = string.Empty;
				
				switch(explorerData.rating)
				{
					case 5: iconName = "p10_icon_star_5";break;
					case 6: iconName = "p10_icon_star_6";break;
					case 7: iconName = "p10_icon_star_7";break;
					case 8: iconName = "p23_1_icon_star_8";break;
					case 9: iconName = "p23_1_icon_star_9";break;
				}
				
				parentObject.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().spriteName = iconName;
				parentObject.transform.FindChild("star").FindChild("group2").FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
			}
			
			parentObject.transform.FindChild("action").gameObject.SetActive(false);
			
			if(userExplorerData == null || MonoSingleton<DataManager>.Instance.IsCharacterOutData(2, explorerDataList[i].no))
			{
				parentObject.transform.FindChild("info").gameObject.SetActive(true);
				parentObject.transform.FindChild("info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", explorerData.minCollect, explorerData.maxCollect);
				parentObject.transform.FindChild("info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", explorerData.minCollectSpeed, explorerData.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
				parentObject.transform.FindChild("info").FindChild("value3_Label").GetComponent<UILabel>().text = explorerData.collectCount.ToString("N0");
				
				//탐험가 구매하기.
				if(explorerDataList[i].buyType == 1)
				{
					parentObject.transform.FindChild("buy_gold").gameObject.SetActive(true);
					parentObject.transform.FindChild("buy_cash").gameObject.SetActive(false);
					
					// Gold prices go through NumberSymbolic.parseNumberSymbol; cash prices on the
					// other branch are shown as plain integers.
					parentObject.transform.FindChild("buy_gold").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(explorerDataList[i].price.ToString());
				}
				else if(explorerDataList[i].buyType == 2)
				{
					parentObject.transform.FindChild("buy_gold").gameObject.SetActive(false);
					parentObject.transform.FindChild("buy_cash").gameObject.SetActive(true);
					
					parentObject.transform.FindChild("buy_cash").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = explorerDataList[i].price.ToString();
				}
			
				parentObject.transform.FindChild("enchant_info").gameObject.SetActive(false);
				parentObject.transform.FindChild("enchant").gameObject.SetActive(false);
			}
			else 
			{
				parentObject.transform.FindChild("info").gameObject.SetActive(false);
				parentObject.transform.FindChild("buy_gold").gameObject.SetActive(false);
				parentObject.transform.FindChild("buy_cash").gameObject.SetActive(false);
				
				// Reads the enchant level above the owned one; its price here is the same amount
				// EnchantExplorer charges.
				EnchantData enchantData = MonoSingleton<DataManager>.Instance.FindEnchantData(userExplorerData.enchant + 1);
				
				parentObject.transform.FindChild("enchant_info").FindChild("value1_Label").GetComponent<UILabel>().text = string.Format("+{0} {1}", enchantData.level, Localization.Get("INGAME_SCRIPT_16"));
				// The ability fraction is multiplied by 100 for the percent label.
				parentObject.transform.FindChild("enchant_info").FindChild("value2_Label").GetComponent<UILabel>().text = string.Format("{0} +{1}%", Localization.Get("INGAME_SCRIPT_17"), enchantData.ability * 100);
				
				parentObject.transform.FindChild("enchant_info").gameObject.SetActive(true);
				
				parentObject.transform.FindChild("enchant").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = enchantData.price.ToString();
				parentObject.transform.FindChild("enchant").gameObject.SetActive(true);
			}
			
			parentObject.transform.FindChild("buy_gold").GetComponent<ClickEventReceiver>().Reciver = gameObject;
			parentObject.transform.FindChild("buy_cash").GetComponent<ClickEventReceiver>().Reciver = gameObject;
			
			parentObject.transform.FindChild("enchant").GetComponent<ClickEventReceiver>().Reciver = gameObject;
			
			// 1 for explorers not yet owned and 2 for owned ones; ScoutCompare uses it to order
			// rows of equal rating.
			int buyFlag = 1;
			
			if(userExplorerData != null)
			{
				buyFlag = 2;
			}
			
			parentObject.GetComponent<Explorer_Sorting_Data>().ScoutExplorerSetData(explorerDataList[i].no, explorerDataList[i].rating, buyFlag);
		}
		
		if(parentObj != null)
		{
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}
	
	/// <summary>
	/// With an empty list it only shows the "Label" sibling under the panel's parent. Otherwise it
	/// binds each gear row and repositions the grid. Level 0 rows show no level and a default
	/// caption wrapped in NGUI colour markup.
	/// </summary>
	private void BindExploreGearData(IList<UserGearLevelData> itemList, GameObject parentObj)
	{
		GameObject emptyObj = mExploreGearListPanel.transform.parent.FindChild("Label").gameObject;
		
		if(itemList.Count > 0)
		{
			emptyObj.SetActive(false);
			
			for(int i = 0; i < itemList.Count; i++)
			{
				string key = string.Format("explore_gear_{0}", itemList[i].no);

				GameObject parentObject = null;
			
				if(!mExploreGearDic.ContainsKey(key))
				{
					parentObject = (GameObject)GameObject.Instantiate(mExploreGearObject);	
				
					parentObject.name = key;
					parentObject.transform.parent = parentObj.transform;
					parentObject.transform.localPosition = new Vector3(0, 0, 0);
					parentObject.transform.localScale = new Vector3(1, 1, 1);
				
					mExploreGearDic.Add(key, parentObject);
				}
				else 
				{
					parentObject = mExploreGearDic[key];
				}
				
				GearInfoData gearInfoData = MonoSingleton<DataManager>.Instance.FindGearInfoData(2, itemList[i].no);
				GearData gearData = MonoSingleton<DataManager>.Instance.FindGearData(2, itemList[i].no, itemList[i].level);
				GearData gearData2 = MonoSingleton<DataManager>.Instance.FindGearData(2, itemList[i].no, itemList[i].level + 1);
				
				parentObject.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("eq2_{0}", itemList[i].no);
				
				parentObject.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(gearInfoData.name);
				
				string levelTxt = string.Empty;
				string infoTxt = string.Format("[5daef2]{0}[-]", Localization.Get("INGAME_SCRIPT_18"));
				
				string abilityTxt = string.Empty;
				
				if(itemList[i].level > 0)
				{
					// Ability type 5 shows its raw value; every other type is scaled by 100.
					if(gearData.abilityType == 5)
					{
						float tmpversion = gearData.abilityValue;
						abilityTxt = tmpversion.ToString();
					}
					else 
					{
						abilityTxt = (gearData.abilityValue * 100).ToString();
					}
					
					levelTxt = string.Format("Lv. {0}", itemList[i].level);
					
					// Types start at 1, so abilityType 1 uses EXPLORE_GEAR_INFO[0].
					infoTxt = string.Format(Localization.Get(Strings.EXPLORE_GEAR_INFO[gearData.abilityType-1]), abilityTxt);
				}
				
				parentObject.transform.FindChild("level_Label").GetComponent<UILabel>().text = levelTxt;
				parentObject.transform.FindChild("info_Label").GetComponent<UILabel>().text = infoTxt;

				// At or above the maximum level from FindGearLevel the upgrade button is hidden
				// and the rest of the row is skipped, so gearData2 is never read there.
				if(itemList[i].level >= MonoSingleton<DataManager>.Instance.FindGearLevel(2, itemList[i].no))
				{
					parentObject.transform.FindChild("upgrade").gameObject.SetActive(false);
					
					continue;
				}
				
				// The upgrade button shows the next level's material and its skill-adjusted count,
				// matching what UpgradeExploreGear will charge.
				parentObject.transform.FindChild("upgrade").FindChild("icon").GetComponent<UISprite>().spriteName = string.Format("special_item_2_{0}", gearData2.materialNo);
				parentObject.transform.FindChild("upgrade").FindChild("Label").GetComponent<UILabel>().text = MonoSingleton<DataManager>.Instance.SumStudyMineralBySkill(gearData2.materialCount).ToString();
				
				parentObject.transform.FindChild("upgrade").GetComponent<ClickEventReceiver>().Reciver = gameObject;
			}
			
			if(parentObj != null)
			{
				parentObj.GetComponent<UIGrid>().repositionNow = true;
			}
		}
		else 
		{
			emptyObj.SetActive(true);
		}
	}

	/// <summary>
	/// Sorts held explorers by rating, then enchant, then level, all highest first. Returning 1
	/// when t1 is lower moves t1 later, so rating 5 against 3 returns -1 and the 5-star row comes
	/// first. A null transform counts as equal.
	/// </summary>
	public int Compare(Transform t1, Transform t2)
    {
		if(t1 != null && t2 != null)
		{
			Explorer_Sorting_Data stat1 = t1.GetComponent<Explorer_Sorting_Data>();
        	Explorer_Sorting_Data stat2 = t2.GetComponent<Explorer_Sorting_Data>();
			
			// 별
			if(stat1.mRataing < stat2.mRataing)
			{
				return 1;
			}
			else if(stat1.mRataing > stat2.mRataing)
			{
				return -1;
			}
			// 인챈트
			else 
			{
				if(stat1.mEnchant < stat2.mEnchant)
				{
					return 1;
				}
				else if(stat1.mEnchant > stat2.mEnchant)
				{
					return -1;
				}
				// 레벨
				else 
				{
					if(stat1.mLevel < stat2.mLevel)
					{
						return 1;
					}
					else if(stat1.mLevel > stat2.mLevel)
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
	/// Sorts scout rows in ascending order: by rating, then unowned (flag 1) before owned (flag 2),
	/// then by explorer number. For two 3-star rows, the unowned one comes first. A null transform
	/// counts as equal.
	/// </summary>
	public int ScoutCompare(Transform t1, Transform t2)
    {
		if(t1 != null && t2 != null)
		{
			Explorer_Sorting_Data stat1 = t1.GetComponent<Explorer_Sorting_Data>();
        	Explorer_Sorting_Data stat2 = t2.GetComponent<Explorer_Sorting_Data>();	
			
			// 별
			if(stat1.mRataing < stat2.mRataing)
			{
				return -1;
			}
			else if(stat1.mRataing > stat2.mRataing)
			{
				return 1;
			}
			else 
			{
				// 구매여부
				if(stat1.mBuyFlag < stat2.mBuyFlag)
				{
					return -1;
				}
				else if(stat1.mBuyFlag > stat2.mBuyFlag)
				{
					return 1;
				}
				// 번호로 정렬
				else 
				{
					if(stat1.mNo < stat2.mNo)
					{
						return -1;
					}
					else if(stat1.mNo > stat2.mNo)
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
