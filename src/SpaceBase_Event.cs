/*
 * Runs the space-base store screen. It shows the base level and its load capacity, lists the
 * player's crops and minerals with their sell prices, and handles selling, mixing a mineral into
 * the next tier, and upgrading the base with gold plus a material or with cash. OnEnable loads the
 * user data, resets both UI groups and binds every list row. OnClick then dispatches on the
 * clicked object's name and reads the item's identity from the parent row name, which has the form
 * kind_type_no. Rows and grid containers are cached in dictionaries keyed by name, so each rebind
 * reuses them. ViewInfo rebuilds the upgrade panel and a stored multi-step mix plan, and the
 * "upgrade_price_mix" click later replays that plan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ScottGarland;
using UnityEngine;

public class SpaceBase_Event : EventManagerSingleTone<SpaceBase_Event>
{
	/// <summary>
	/// Selects which group ViewUIFlag leaves visible: MEMU_BAR shows the tab group with the lists,
	/// and INGAME shows the upgrade info group.
	/// </summary>
	public enum COME_IN_FLAG
	{
		MEMU_BAR,
		INGAME
	}

	/// <summary>
	/// One-shot static signal. The next OnEnable clears it and forces the first tab to be selected
	/// through TabViewChange.
	/// </summary>
	public static bool mTutorialEndFlag;

	public UILabel mLevel;

	public UI2DSprite mSpaceBaseIcon;

	public UILabel mInfo;

	public GameObject mUpgradeBtnObject;

	public GameObject mUpgradeBtn;

	public GameObject mMax;

	public GameObject mMaxLabel;

	public GameObject mInfoGroup;

	public GameObject mTabGroup;

	public GameObject mCropListPanel;

	public GameObject mMineralListPanel;

	public UILabel[] mCropTabLabel;

	public UILabel[] mMineralTabLabel;

	public GameObject mCropMineralObject;

	public GameObject mTotalAllSell;

	/// <summary>
	/// Tab toggles. Index 0 is the crop tab and index 1 the mineral tab; the tutorial code enables
	/// and disables their colliders by these indices.
	/// </summary>
	public GameObject[] mTabs;

	/// <summary>
	/// Prefab for normal (type 1) mineral rows at positions 0 to 13 of the total mineral list;
	/// later positions use mExplorerMineralObject15.
	/// </summary>
	public GameObject mExplorerMineralObject;

	public GameObject mExplorerMineralObject15;

	/// <summary>
	/// Grid containers created by CreateItemObject, keyed "crop" or "mineral", so each list panel
	/// gets exactly one grid.
	/// </summary>
	private Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject>();

	/// <summary>
	/// Crop rows keyed by their object name, such as "crop_1_03". RefreshListItem finds rows by
	/// rebuilding this same zero-padded name.
	/// </summary>
	private Dictionary<string, GameObject> mCropDic = new Dictionary<string, GameObject>();

	/// <summary>
	/// Mineral rows keyed like mCropDic, for example "mineral_1_12". Normal rows hold mix controls
	/// and special rows hold sell controls.
	/// </summary>
	private Dictionary<string, GameObject> mMineralDic = new Dictionary<string, GameObject>();

	private UserData mUserData;

	/// <summary>
	/// 1 means the crop tab is selected, and only then does "total_all_sell" sell crops; 2 means
	/// the mineral tab.
	/// </summary>
	private int mSelectTabNo = 1;

	public COME_IN_FLAG mComeInFlag;

	/// <summary>
	/// Rebuilt on each ViewInfo call and filled only when the next-level material is short. It is
	/// handed to the ShortageMaterial popup and read back in ShortageMaterialCallBack.
	/// </summary>
	private Hashtable mShortageMaterialTable;

	/// <summary>
	/// Maps a mineral number to the row that was mixed singly. AllMixMineral uses the entry to hide
	/// that row's "all_mix" child and then removes it; the ContainsKey check in MixMineral keeps
	/// repeated mixes from adding a duplicate key.
	/// </summary>
	private Hashtable mAllMixBtnMap = new Hashtable();

	/// <summary>
	/// Mix steps replayed by BatchMixCoroutine. Each Hashtable must carry the seven keys that
	/// coroutine reads, with the int or long types it casts them to.
	/// </summary>
	private List<Hashtable> addBatchMixTableList = new List<Hashtable>();

	/// <summary>
	/// Mix plan built by ViewInfo: an ordered list of steps, each consuming a lower tier to make
	/// the next one, replayed by UpgradeBatchMixCoroutine.
	/// </summary>
	private List<Hashtable> ugradeBatchMixTableList = new List<Hashtable>();

	/// <summary>
	/// Tier last mixed singly. When RefreshListItem next refreshes that normal mineral row, it
	/// resets this to 0 and shows the row's "all_mix" child again.
	/// </summary>
	private int mMixMineralNo;

	/// <summary>
	/// The order matters. mUserData must be loaded before any step reads it, and DefaultUI sets
	/// defaults that ViewUIFlag then overrides based on mComeInFlag.
	/// </summary>
	private void OnEnable()
	{
		mUserData = MonoSingleton<DataInfo>.Instance.getUserData();
		DefaultUI();
		OnOffTabCollider();
		CheckMaxLevel();
		ViewUIFlag();
		ViewCropMineralData();
		if (mTutorialEndFlag)
		{
			mTutorialEndFlag = false;
			TabViewChange();
		}
	}

	private void OnDisable()
	{
		// Stops any pending Invoke of that method name on this component, so nothing queued fires
		// while the screen is hidden.
		CancelInvoke("BindInvokeData");
	}

	private void OnOffTabCollider()
	{
		// During the tutorial the crop tab is never clickable, and the mineral tab is clickable
		// only at tutorial sub-step 7. Outside the tutorial every tab is enabled.
		if (MonoSingleton<StartMain>.Instance.isTutorial)
		{
			if (MonoSingleton<InGame_Tutorial>.Instance.subIndex == 7)
			{
				mTabs[0].GetComponent<BoxCollider2D>().enabled = false;
				mTabs[1].GetComponent<BoxCollider2D>().enabled = true;
			}
			else
			{
				mTabs[0].GetComponent<BoxCollider2D>().enabled = false;
				mTabs[1].GetComponent<BoxCollider2D>().enabled = false;
			}
			return;
		}
		for (int i = 0; i < mTabs.Length; i++)
		{
			mTabs[i].GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	/// <summary>
	/// Puts the toggles, mSelectTabNo and the total-sell button into the same state a "Tab1" click
	/// produces.
	/// </summary>
	private void TabViewChange()
	{
		mTabs[0].GetComponent<UIToggle>().Set(true);
		mTabs[1].GetComponent<UIToggle>().Set(false);
		mSelectTabNo = 1;
		mTotalAllSell.SetActive(true);
	}

	private void CheckMaxLevel()
	{
		// Level 20 counts as the maximum. At 19 the upgrade button is shown, and at 20 or above it
		// is replaced by the max markers.
		if (mUserData.spaceBaseLv >= 20)
		{
			mUpgradeBtnObject.SetActive(false);
			mMax.SetActive(true);
			mMaxLabel.SetActive(true);
		}
		else
		{
			mUpgradeBtnObject.SetActive(true);
			mMax.SetActive(false);
			mMaxLabel.SetActive(false);
		}
	}

	private void ViewUIFlag()
	{
		switch (mComeInFlag)
		{
		case COME_IN_FLAG.MEMU_BAR:
			mTabGroup.SetActive(true);
			mInfoGroup.SetActive(false);
			break;
		case COME_IN_FLAG.INGAME:
			mTabGroup.SetActive(false);
			mInfoGroup.SetActive(true);
			break;
		}
	}

	/// <summary>
	/// Both groups' alpha is forced back to 1, so each enable starts fully visible whatever state
	/// the fade animations left them in.
	/// </summary>
	private void DefaultUI()
	{
		mUpgradeBtn.SetActive(true);
		mInfoGroup.SetActive(false);
		mTabGroup.SetActive(true);
		mInfoGroup.GetComponent<AnimatedAlpha>().alpha = 1f;
		mTabGroup.GetComponent<AnimatedAlpha>().alpha = 1f;
	}

	/// <summary>
	/// ViewSpaceBase also calls ViewInfo, so every enable rebuilds the upgrade panel and the
	/// batch-mix plan as well as both lists.
	/// </summary>
	private void ViewCropMineralData()
	{
		ViewSpaceBase();
		ViewUserCropData();
		ViewUserMineralData();
	}

	/// <summary>
	/// Dispatches on gui.name. Most branches return early during the tutorial unless
	/// InGame_Tutorial is at the exact step and sub-step that branch expects.
	/// </summary>
	public override void OnClick(GameObject gui)
	{
		DebugMode.log(gui.name);
		if ("sell".Equals(gui.name) || "all_sell".Equals(gui.name))
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}
			// Parent row names have the form kind_type_no. For "crop_1_03" this gives dataType 1,
			// itemType 1 and itemNo 3, since int.Parse reads "03" as 3. Any other kind leaves
			// dataType at 0.
			string[] nameParts = gui.transform.parent.name.Split('_');
			int dataType = 0;
			if ("crop".Equals(nameParts[0]))
			{
				dataType = 1;
			}
			else if ("mineral".Equals(nameParts[0]))
			{
				dataType = 2;
			}
			int itemType = int.Parse(nameParts[1]);
			int itemNo = int.Parse(nameParts[2]);
			UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(dataType, itemNo, itemType);
			// A missing record or a zero count ends the click, so neither the popup nor the bulk
			// sale runs on an empty stack.
			if (userCropMineralData == null)
			{
				return;
			}
			if (userCropMineralData.count <= 0)
			{
				return;
			}
			// "sell" opens a popup that chooses the quantity, while "all_sell" sells the whole
			// stack at once through AllSellItem.
			if ("sell".Equals(gui.name))
			{
				Hashtable sellItemTable = new Hashtable();
				sellItemTable.Add("dataType", dataType);
				sellItemTable.Add("itemType", itemType);
				sellItemTable.Add("itemNo", itemNo);
				MonoSingleton<InGamePopup>.Instance.OpenPopUP("SellItem", null, null, sellItemTable);
			}
			else if ("all_sell".Equals(gui.name))
			{
				AllSellItem(dataType, itemType, itemNo);
			}
		}
		else if ("Tab1".Equals(gui.name) || "Tab2".Equals(gui.name))
		{
			// In the tutorial, tab clicks are accepted only at step 7 sub-step 8, and they also
			// advance the tutorial to Step7_3.
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 7 || MonoSingleton<InGame_Tutorial>.Instance.subIndex != 8)
				{
					return;
				}
				if (MonoSingleton<InGame_Tutorial>.Instance.subIndex == 8)
				{
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
					StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step7_3());
				}
			}
			if ("Tab1".Equals(gui.name))
			{
				mSelectTabNo = 1;
				mTotalAllSell.SetActive(true);
			}
			else if ("Tab2".Equals(gui.name))
			{
				mSelectTabNo = 2;
				mTotalAllSell.SetActive(false);
			}
		}
		else if ("total_all_sell".Equals(gui.name))
		{
			// In the tutorial this button works only at sub-step 3. At step 3 the click also
			// resets the sub-step to 0 and moves the pointer.
			if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.subIndex != 3)
			{
				return;
			}
			// Only the crop tab triggers the bulk sale; on the mineral tab the click does nothing
			// here.
			if (mSelectTabNo == 1)
			{
				StartCoroutine(AllSellCropCoroutine());
			}
			if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 3)
			{
				MonoSingleton<InGame_Tutorial>.Instance.subIndex = 0;
				MonoSingleton<InGame_Tutorial>.Instance.SetFingerPosition(new Vector3(358f, 467f));
			}
		}
		else if ("upgrade".Equals(gui.name))
		{
			// In the tutorial the upgrade view opens only at step 8 sub-step 11.
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 8 || MonoSingleton<InGame_Tutorial>.Instance.subIndex != 11)
				{
					return;
				}
				if (MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 8)
				{
					MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
				}
			}
			// ViewInfo refreshes the panel before the fade so the info group appears with current
			// numbers.
			mUpgradeBtn.SetActive(false);
			ViewInfo();
			StartCoroutine(ChangeUpgradeView(true));
		}
		else if ("back".Equals(gui.name))
		{
			if (!MonoSingleton<StartMain>.Instance.isTutorial)
			{
				BackBtnAction();
			}
		}
		else if ("close".Equals(gui.name))
		{
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if ("gold_upgrade_false".Equals(gui.name))
		{
			// Shown only when the next-level material is short. The popup offers to buy the
			// missing amount for cash, and ShortageMaterialCallBack performs the purchase.
			if (!MonoSingleton<StartMain>.Instance.isTutorial)
			{
				MonoSingleton<InGamePopup>.Instance.OpenPopUP("ShortageMaterial", null, ShortageMaterialCallBack, mShortageMaterialTable);
			}
		}
		else if ("gold_upgrade_true".Equals(gui.name))
		{
			// buyType 1 pays with gold plus the material. During the tutorial it is allowed only
			// at sub-step 11.
			if (!MonoSingleton<StartMain>.Instance.isTutorial || MonoSingleton<InGame_Tutorial>.Instance.subIndex == 11)
			{
				UpgradeSpaceBase(1);
			}
		}
		else if ("cash_upgrade".Equals(gui.name))
		{
			if (!MonoSingleton<StartMain>.Instance.isTutorial)
			{
				UpgradeSpaceBase(2);
			}
		}
		else if ("mix".Equals(gui.name))
		{
			// In the tutorial, a single mix requires step 7 and sub-step 9 together.
			if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 7)
			{
				return;
			}
			if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.subIndex != 9)
			{
				return;
			}
			// The row name supplies the tier. For "mineral_1_04", mineralType is 1 and mineralNo
			// is 4.
			int mineralType = int.Parse(gui.transform.parent.name.Split('_')[1]);
			int mineralNo = int.Parse(gui.transform.parent.name.Split('_')[2]);
			MixMineral(gui.transform.parent.gameObject, mineralType, mineralNo);
		}
		else if ("all_mix".Equals(gui.name))
		{
			if (!MonoSingleton<StartMain>.Instance.isTutorial)
			{
				int mineralNo = int.Parse(gui.transform.parent.name.Split('_')[2]);
				AllMixMineral(mineralNo);
			}
		}
		else if ("mineral_sell".Equals(gui.name))
		{
			if (MonoSingleton<StartMain>.Instance.isTutorial)
			{
				return;
			}
			// Same name parsing as "sell", but dataType is fixed at 2 because this button exists
			// only on mineral mix rows.
			int itemType = int.Parse(gui.transform.parent.name.Split('_')[1]);
			int itemNo = int.Parse(gui.transform.parent.name.Split('_')[2]);
			UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, itemNo, itemType);
			if (userCropMineralData != null && userCropMineralData.count > 0)
			{
				Hashtable sellItemTable = new Hashtable();
				sellItemTable.Add("dataType", 2);
				sellItemTable.Add("itemType", itemType);
				sellItemTable.Add("itemNo", itemNo);
				MonoSingleton<InGamePopup>.Instance.OpenPopUP("SellItem", null, null, sellItemTable);
			}
		}
		else if ("price_mix".Equals(gui.name))
		{
			if (!MonoSingleton<StartMain>.Instance.isTutorial)
			{
				// The button sits two levels below the row object, so the coroutine walks up two
				// parents to reach the row.
				StartCoroutine(BatchMixCoroutine(gui));
			}
		}
		else if ("upgrade_price_mix".Equals(gui.name) && !MonoSingleton<StartMain>.Instance.isTutorial)
		{
			StartCoroutine(UpgradeBatchMixCoroutine());
		}
	}

	/// <summary>
	/// Applies each stored step in order: it takes the step's gold, removes the consumed lower-tier
	/// count and adds the produced count. It then refreshes the totals and rebinds the mineral
	/// list.
	/// </summary>
	private IEnumerator BatchMixCoroutine(GameObject btn)
	{
		GameObject listItem = btn.transform.parent.parent.gameObject;
		int mineralType = int.Parse(listItem.name.Split('_')[1]);
		int mineralNo = int.Parse(listItem.name.Split('_')[2]);
		for (int i = 0; i < addBatchMixTableList.Count; i++)
		{
			Hashtable mixStep = addBatchMixTableList[i];
			int minusMineralNo = (int)mixStep["minusMineralNo"];
			int minusMineralType = (int)mixStep["minusMineralType"];
			long minusMineralCount = (long)mixStep["minusMineralCount"];
			int plusMineralNo = (int)mixStep["plusMineralNo"];
			int plusMineralType = (int)mixStep["plusMineralType"];
			long plusMineralCount = (long)mixStep["plusMineralCount"];
			long sumGold = (long)mixStep["sumGold"];
			// Gold and counts change one step at a time. If the coroutine stops early, only the
			// steps already applied have taken effect.
			MonoSingleton<DataManager>.Instance.SetUserGold(-sumGold);
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, minusMineralNo, minusMineralType, -(int)minusMineralCount);
			// Normal (type 1) output is credited to its own tier number. Output of any other type
			// is credited to item number 1 of that type.
			if (plusMineralType == 1)
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, plusMineralNo, plusMineralType, (int)plusMineralCount);
			}
			else
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, plusMineralType, (int)plusMineralCount);
			}
			// One fixed-update wait per step spreads the steps across frames instead of applying
			// them all at once.
			yield return new WaitForFixedUpdate();
		}
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();
		ViewUserMineralData();
	}

	/// <summary>
	/// Replays the plan built by ViewInfo for the next-level material. It ends with ViewInfo, which
	/// recomputes the counts and plan from the new holdings.
	/// </summary>
	private IEnumerator UpgradeBatchMixCoroutine()
	{
		for (int i = 0; i < ugradeBatchMixTableList.Count; i++)
		{
			Hashtable mixStep = ugradeBatchMixTableList[i];
			int minusMineralNo = (int)mixStep["minusMineralNo"];
			int minusMineralType = (int)mixStep["minusMineralType"];
			long minusMineralCount = (long)mixStep["minusMineralCount"];
			int plusMineralNo = (int)mixStep["plusMineralNo"];
			int plusMineralType = (int)mixStep["plusMineralType"];
			long plusMineralCount = (long)mixStep["plusMineralCount"];
			long sumGold = (long)mixStep["sumGold"];
			MonoSingleton<DataManager>.Instance.SetUserGold(-sumGold);
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, minusMineralNo, minusMineralType, -(int)minusMineralCount);
			if (plusMineralType == 1)
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, plusMineralNo, plusMineralType, (int)plusMineralCount);
			}
			else
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, plusMineralType, (int)plusMineralCount);
			}
			yield return new WaitForFixedUpdate();
		}
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();
		ViewInfo();
	}

	/// <summary>
	/// Sells every normal crop held, one crop per fixed update. It credits the summed gold in a
	/// single SetUserGold call at the end.
	/// </summary>
	private IEnumerator AllSellCropCoroutine()
	{
		List<int> itemList = MonoSingleton<DataManager>.Instance.GetCropNoList();
		long allSellGold = 0L;
		for (int i = 0; i < itemList.Count; i++)
		{
			CropData cd = MonoSingleton<DataManager>.Instance.FindCropData(itemList[i]);
			long standardSellPrice = cd.price;
			UserCropMineralData ucmd = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(1, itemList[i], 1);
			if (ucmd != null)
			{
				// Each crop sells at its adjusted price times its count. For example, a price of
				// 100 at 1.2 gives 120, a skill value of 0.1 makes that 132, and 5 held crops
				// bring 660.
				allSellGold += CropSellPriceSum(standardSellPrice) * ucmd.count;
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(1, itemList[i], 1, -ucmd.count);
			}
			yield return new WaitForFixedUpdate();
		}
		// Gold is credited only after the loop, so the player receives the total once all crops
		// have been removed.
		MonoSingleton<DataManager>.Instance.SetUserGold(allSellGold);
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();
		ViewSpaceBase();
	}

	/// <summary>
	/// Shows the upgrade button again and fades from the info group back to the tab group.
	/// </summary>
	public void BackBtnAction()
	{
		mUpgradeBtn.SetActive(true);
		StartCoroutine(ChangeUpgradeView(false));
	}

	/// <summary>
	/// Waits for the two 0.3-second fades to finish before moving the menu button. At tutorial step
	/// 8 it then starts Step8_3.
	/// </summary>
	private IEnumerator ChangeUpgradeView(bool viewFlag)
	{
		if (viewFlag)
		{
			yield return StartCoroutine(ViewOnOff(mTabGroup, mInfoGroup));
			MonoSingleton<MenuBar>.Instance.ViewMoveBtn(2);
			if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 8)
			{
				StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step8_3());
			}
		}
		else
		{
			yield return StartCoroutine(ViewOnOff(mInfoGroup, mTabGroup));
			MonoSingleton<MenuBar>.Instance.ViewMoveBtn(1);
		}
	}

	/// <summary>
	/// Handles the ShortageMaterial popup's answer. It reads the caller as a Hashtable with the
	/// four keys ViewInfo stores, charges the cash price and adds the missing material.
	/// </summary>
	private void ShortageMaterialCallBack(bool bOK, object caller)
	{
		if (!bOK)
		{
			return;
		}
		Hashtable shortageMaterialTable = caller as Hashtable;
		int no = (int)shortageMaterialTable["materialNo"];
		int type = (int)shortageMaterialTable["materialType"];
		int count = (int)shortageMaterialTable["materialCount"];
		int price = (int)shortageMaterialTable["price"];
		// With too little cash it plays the failure effect and changes nothing.
		if (mUserData.userCash < price)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			return;
		}
		MonoSingleton<DataManager>.Instance.SetUserCash(-price);
		// The material is added as dataType "type" (2 from ViewInfo) and itemType 1, with the
		// extra true argument passed through to SetUserCropMineralData.
		MonoSingleton<DataManager>.Instance.SetUserCropMineralData(type, no, 1, count, true);
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
		ViewInfo();
	}

	/// <summary>
	/// Sells a whole stack. Normal items pay gold at the skill-adjusted crop or mineral price,
	/// while special (type 2) items pay cash at their raw price with no sell-percent or skill
	/// adjustment.
	/// </summary>
	private void AllSellItem(int dataType, int itemType, int itemNo)
	{
		UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(dataType, itemNo, itemType);
		if (userCropMineralData == null)
		{
			return;
		}
		long standardSellPrice = 0L;
		if (itemType == 1)
		{
			if (dataType == 1)
			{
				CropData cropData = MonoSingleton<DataManager>.Instance.FindCropData(itemNo);
				standardSellPrice = cropData.price;
			}
			else if (dataType == 2)
			{
				MineralData mineralData = MonoSingleton<DataManager>.Instance.FindMineralData(itemNo);
				standardSellPrice = mineralData.sellGold;
			}
		}
		else if (itemType == 2)
		{
			RareCropMineralData rareCropMineralData = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(dataType, itemNo);
			standardSellPrice = rareCropMineralData.price;
		}
		long totalPrice = 0L;
		if (itemType == 1)
		{
			if (dataType == 1)
			{
				totalPrice = CropSellPriceSum(standardSellPrice) * userCropMineralData.count;
			}
			else if (dataType == 2)
			{
				totalPrice = MineralSellPriceSum(standardSellPrice) * userCropMineralData.count;
			}
			MonoSingleton<DataManager>.Instance.SetUserGold(totalPrice);
		}
		else if (itemType == 2)
		{
			// For example, a special item priced at 3 with 4 held pays 12 cash.
			totalPrice = standardSellPrice * userCropMineralData.count;
			MonoSingleton<DataManager>.Instance.SetUserCash(totalPrice);
		}
		// The stack is always emptied by subtracting its full count, whichever currency was paid.
		MonoSingleton<DataManager>.Instance.SetUserCropMineralData(dataType, itemNo, itemType, -userCropMineralData.count);
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
	}

	/// <summary>
	/// buyType 1 pays with gold plus material and buyType 2 with cash. On success it raises the
	/// level, refreshes the UI and runs the level-specific follow-ups below.
	/// </summary>
	private void UpgradeSpaceBase(int buyType)
	{
		// Looks up the data for the next level. A null result means there is no next level, so
		// nothing is charged.
		SpaceBaseData spaceBaseData = MonoSingleton<DataManager>.Instance.FindSpaceBaseData(mUserData.spaceBaseLv + 1);
		if (spaceBaseData == null)
		{
			return;
		}
		if (buyType == 1)
		{
			// The required amount passes through SumMineralBySkill, and the same adjusted value is
			// both checked here and deducted below.
			int nowMaterialCount = FindKeepUserItemCount(spaceBaseData.material);
			int needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(spaceBaseData.materialCount);
			if (nowMaterialCount < needMaterialCount)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
			// userGold is stored as a string and compared as a BigInteger. Both checks must pass
			// before either resource is deducted.
			if (BigInteger.Parse(mUserData.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(spaceBaseData.lvUpGold)))
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
			MonoSingleton<DataManager>.Instance.SetUserGold(-MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(spaceBaseData.lvUpGold)));
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, spaceBaseData.material, 1, -(int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(spaceBaseData.materialCount));
		}
		else if (buyType == 2)
		{
			if (mUserData.userCash < spaceBaseData.upgradeCash)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}
			MonoSingleton<DataManager>.Instance.SetUserCash(-spaceBaseData.upgradeCash);
		}
		MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
		// All refreshes after this read mUserData.spaceBaseLv, and CheckMaxLevel hides the upgrade
		// button once it reaches 20.
		MonoSingleton<DataManager>.Instance.SetSpaceBaseLevelUp();
		SendStats();
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			MonoSingleton<InGame_Event>.Instance.ViewSpaceBase();
			MonoSingleton<InGame_Event>.Instance.ViewExploreNameTagLevelData();
		}
		ViewSpaceBase();
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();
		CheckMaxLevel();
		MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
		if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 8)
		{
			MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
			StartCoroutine(MonoSingleton<InGame_Tutorial>.Instance.Step9());
		}
		// These branches test the tutorial value together with the level. For example, tutorial 1
		// at level 3 reveals the spaceship, runs Step13, resets the farm list scroll and leaves
		// the explore scene.
		if (mUserData.tutorial == 1 && mUserData.spaceBaseLv == 3)
		{
			MonoSingleton<InGame_Event>.Instance.SpaceShipOnOff(true);
			MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
			MonoSingleton<InGame_Tutorial>.Instance.Step13();
			MonoSingleton<InGame_Event>.Instance.mFarmList.transform.localPosition = new Vector3(0f, -50f, 0f);
			MonoSingleton<InGame_Event>.Instance.mFarmList.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 50f);
			if (MonoSingleton<InGame_Event>.Instance.mSceneFlag == InGame_Event.IN_GAME_SCENE.EXPLORE)
			{
				MonoSingleton<MenuBar>.Instance.GoFarm();
			}
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if (mUserData.tutorial == 2 && mUserData.spaceBaseLv == 4)
		{
			MonoSingleton<MenuBar>.Instance.BasementBtnOnOff(true);
			MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
			MonoSingleton<InGame_Tutorial>.Instance.Step14();
			MonoSingleton<InGame_Event>.Instance.mFarmList.transform.localPosition = new Vector3(0f, -50f, 0f);
			MonoSingleton<InGame_Event>.Instance.mFarmList.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 50f);
			if (MonoSingleton<InGame_Event>.Instance.mSceneFlag == InGame_Event.IN_GAME_SCENE.EXPLORE)
			{
				MonoSingleton<MenuBar>.Instance.GoFarm();
			}
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if (mUserData.spaceBaseLv == 5)
		{
			// At level 5 the review popup is delayed and the store closes, but only when the ad
			// plugin reports it is in use.
			if (Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd())
			{
				MonoSingleton<InGame_Event>.Instance.DelayReviewPopup();
				MonoSingleton<MenuBar>.Instance.CloseStore();
			}
		}
		else if (mUserData.spaceBaseLv >= 6 && mUserData.spaceBaseLv < 21)
		{
			// The episode number is the level minus 5. Level 6 opens episode 1 and level 20 opens
			// episode 15.
			int epNo = mUserData.spaceBaseLv - 5;
			MonoSingleton<SideStoryPopup>.Instance.mViewType = SideStoryPopup.VIEW_TYPE.UPGRADE;
			MonoSingleton<SideStoryPopup>.Instance.OpenPopUP(epNo);
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
	}

	/// <summary>
	/// Sends the upgrade statistic. Levels 5, 10, 15 and 20 map to 0, 1, 2 and 3, and every other
	/// level sends 0.
	/// </summary>
	private void SendStats()
	{
		int level = mUserData.spaceBaseLv;
		int skinNum = 0;
		switch (level)
		{
		case 5:
			skinNum = 0;
			break;
		case 10:
			skinNum = 1;
			break;
		case 15:
			skinNum = 2;
			break;
		case 20:
			skinNum = 3;
			break;
		}
		MonoSingleton<StartMain>.Instance.SendStats(StartMain.STATS.SPACE_UPGRADE, skinNum);
	}

	/// <summary>
	/// Toggles both groups immediately, with no fade animation.
	/// </summary>
	public void ViewOnOff(bool tabGroupFlag, bool infoGroupFlag)
	{
		mTabGroup.SetActive(tabGroupFlag);
		mInfoGroup.SetActive(infoGroupFlag);
	}

	/// <summary>
	/// Fades one group out over 0.3 seconds, swaps the active flags, then fades the other in over
	/// 0.3 seconds, for 0.6 seconds in total.
	/// </summary>
	public IEnumerator ViewOnOff(GameObject fadeOutObj, GameObject fadeInObj)
	{
		fadeOutObj.GetComponent<Animation>().Play("storeFadeOut");
		yield return new WaitForSeconds(0.3f);
		fadeOutObj.SetActive(false);
		fadeInObj.SetActive(true);
		fadeInObj.GetComponent<Animation>().Play("storeFadeIn");
		yield return new WaitForSeconds(0.3f);
	}

	private void ViewSpaceBase()
	{
		mLevel.text = $"Lv {mUserData.spaceBaseLv}";
		// The icon sprite name depends on the level, for example "spaceport_mini_7" at level 7.
		mSpaceBaseIcon.sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("SpaceBase", $"spaceport_mini_{mUserData.spaceBaseLv}");
		mSpaceBaseIcon.MakePixelPerfect();
		// MakePixelPerfect sets the sprite's native size, and the scale then halves it.
		mSpaceBaseIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		ViewInfo();
	}

	/// <summary>
	/// Fills the capacity line and the tab labels with crop and mineral usage as percentages of the
	/// current level's loadage.
	/// </summary>
	private void ViewTotalCount()
	{
		SpaceBaseData spaceBaseData = MonoSingleton<DataManager>.Instance.FindSpaceBaseData(mUserData.spaceBaseLv);
		int cropCount = MonoSingleton<DataManager>.Instance.FindUserCropMineralTotalCount(1);
		int mineralCount = MonoSingleton<DataManager>.Instance.FindUserCropMineralTotalCount(2);
		mInfo.text = string.Format(Localization.Get("INGAME_SCRIPT_39"), spaceBaseData.loadage.ToString("N0"), (cropCount + mineralCount).ToString("N0"));
		// Math.Round rounds midpoints to even here. With a loadage of 200 and 133 crops the ratio
		// is 66.5%, which shows as 66%; holdings above the loadage show above 100%.
		int cropPercent = (int)Math.Round((double)cropCount / (double)spaceBaseData.loadage * 100.0, 0);
		int mineralPercent = (int)Math.Round((double)mineralCount / (double)spaceBaseData.loadage * 100.0, 0);
		if (cropPercent < 0)
		{
			cropPercent = 0;
		}
		if (mineralPercent < 0)
		{
			mineralPercent = 0;
		}
		for (int i = 0; i < mCropTabLabel.Length; i++)
		{
			mCropTabLabel[i].text = $"{Localization.Get("INGAME_SCRIPT_40")} {cropPercent}%";
		}
		for (int j = 0; j < mMineralTabLabel.Length; j++)
		{
			mMineralTabLabel[j].text = $"{Localization.Get("INGAME_SCRIPT_41")} {mineralPercent}%";
		}
	}

	/// <summary>
	/// Rebuilds the upgrade panel for the next level. Unless invokeFlag is set, it also plans a
	/// chain of mixes that would produce the missing material and stores the plan in
	/// ugradeBatchMixTableList.
	/// </summary>
	public void ViewInfo(bool invokeFlag = false)
	{
		ViewTotalCount();
		SpaceBaseData spaceBaseData = MonoSingleton<DataManager>.Instance.FindSpaceBaseData(mUserData.spaceBaseLv);
		SpaceBaseData nextSpaceBaseData = MonoSingleton<DataManager>.Instance.FindSpaceBaseData(mUserData.spaceBaseLv + 1);
		// The current-level line shows the level and its loadage, formatted with thousands
		// separators.
		mInfoGroup.transform.FindChild("info").FindChild("now_info_Label").GetComponent<UILabel>().text = string.Format("Lv.{0}\n{1}", mUserData.spaceBaseLv, spaceBaseData.loadage.ToString("N0"));
		string nextInfoText = string.Empty;
		// Starts empty on every call, so it holds purchase data only while the material is
		// actually short.
		mShortageMaterialTable = new Hashtable();
		if (nextSpaceBaseData != null)
		{
			nextInfoText = string.Format("Lv.{0}\n{1}", nextSpaceBaseData.lv, nextSpaceBaseData.loadage.ToString("N0"));
			mInfoGroup.transform.FindChild("item").FindChild("icon").FindChild("img")
				.GetComponent<UISprite>().spriteName = $"item_2_{nextSpaceBaseData.material}";
			mInfoGroup.transform.FindChild("item").FindChild("name_Label").GetComponent<UILabel>().text =
				Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nextSpaceBaseData.material).name);
			// The owned count is matched by mineral number alone, through FindKeepUserItemCount.
			int nowMaterialCount = FindKeepUserItemCount(nextSpaceBaseData.material);
			int needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(nextSpaceBaseData.materialCount);
			string upgradeGold = MonoSingleton<DataManager>.Instance.SumGoldBySkill(BigInteger.Parse(nextSpaceBaseData.lvUpGold)).ToString();
			int upgradeCash = nextSpaceBaseData.upgradeCash;
			bool hasEnoughMaterial = false;
			bool hasEnoughGold = false;
			// The gold is compared as BigInteger, since both userGold and the skill-adjusted price
			// are handled as number strings.
			if (BigInteger.Parse(mUserData.userGold) >= BigInteger.Parse(upgradeGold))
			{
				hasEnoughGold = true;
			}
			if (nowMaterialCount >= needMaterialCount)
			{
				hasEnoughMaterial = true;
				mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false")
					.gameObject.SetActive(false);
			}
			else
			{
				// The missing count is need minus owned. For example, needing 10 and owning 4
				// stores 6 with the price computed by SumShortageMaterialPrice.
				int price = MonoSingleton<DataManager>.Instance.SumShortageMaterialPrice(upgradeCash, nowMaterialCount, needMaterialCount);
				mShortageMaterialTable.Add("materialNo", nextSpaceBaseData.material);
				mShortageMaterialTable.Add("materialType", 2);
				mShortageMaterialTable.Add("materialCount", needMaterialCount - nowMaterialCount);
				mShortageMaterialTable.Add("price", price);
				mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false")
					.gameObject.SetActive(true);
				mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false")
					.FindChild("price")
					.FindChild("Label")
					.GetComponent<UILabel>()
					.text = price.ToString();
			}
			// NGUI color tags: the price shows red by default and yellow when the gold is enough.
			string upgradeGoldText = $"[DF4343]{NumberSymbolic.parseNumberSymbol(upgradeGold)}[-]";
			if (hasEnoughGold)
			{
				upgradeGoldText = $"[FFFE8A]{NumberSymbolic.parseNumberSymbol(upgradeGold)}[-]";
			}
			mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_true")
				.FindChild("price")
				.FindChild("Label")
				.GetComponent<UILabel>()
				.text = upgradeGoldText;
			// The owned, slash and needed labels all turn from red to blue together once the
			// material is enough.
			string nowCountText = $"[DF4343]{nowMaterialCount.ToString("N0")}[-]";
			string slashText = "[DF4343]/[-]";
			string needCountText = $"[DF4343]{needMaterialCount.ToString("N0")}[-]";
			if (hasEnoughMaterial)
			{
				nowCountText = $"[54AEE8]{nowMaterialCount.ToString("N0")}[-]";
				needCountText = $"[54AEE8]{needMaterialCount.ToString("N0")}[-]";
				slashText = "[54AEE8]/[-]";
			}
			mInfoGroup.transform.FindChild("item").FindChild("now_count_Label").GetComponent<UILabel>().text = nowCountText;
			mInfoGroup.transform.FindChild("item").FindChild("Label").GetComponent<UILabel>().text = slashText;
			mInfoGroup.transform.FindChild("item").FindChild("need_count_Label").GetComponent<UILabel>().text = needCountText;
			mInfoGroup.transform.FindChild("item").FindChild("cash_upgrade").FindChild("price")
				.FindChild("Label")
				.GetComponent<UILabel>()
				.text = upgradeCash.ToString();
			if (!invokeFlag)
			{
				// Planning runs only when material is short and the target is above tier 1, since
				// tier 1 has no lower tier to mix from.
				if (!hasEnoughMaterial && nextSpaceBaseData.material > 1)
				{
					ugradeBatchMixTableList.Clear();
					long estimatedMixGold = 0L;
					// Rough gate: the sum over each tier from the target down to 2 of its adjusted
					// ratio times its mix gold. If the user's gold is below this, the detailed
					// plan is skipped.
					for (int i = nextSpaceBaseData.material; i > 1; i--)
					{
						MixMineralData mixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i);
						int changeRatio = mixMineralData.changeRatio;
						switch (mixMineralData.no)
						{
						case 12:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
							break;
						case 13:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
							break;
						case 14:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
							break;
						case 15:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
							break;
						}
						// Tiers 12 to 15 lower their ratio by their own skill values. For example,
						// a ratio of 10 with a skill value of 2 becomes 8.
						long oneMixRatio = 1 * changeRatio;
						estimatedMixGold += oneMixRatio * MonoSingleton<DataManager>.Instance.SumMixGold(mixMineralData.changeGold);
					}
					long finalPlusCount = 0L;
					BigInteger totalMixGold = new BigInteger();
					bool canBatchMix = true;
					if (BigInteger.Parse(mUserData.userGold) < estimatedMixGold)
					{
						canBatchMix = false;
					}
					else
					{
						List<Hashtable> needList = new List<Hashtable>();
						// Walks down the tiers: each level's shortfall times the ratio gives how
						// many of the tier below are needed, and whatever is held reduces what
						// must come from further down.
						long shortfallCount = needMaterialCount - nowMaterialCount;
						for (int j = nextSpaceBaseData.material; j > 1; j--)
						{
							MixMineralData minusMixData = MonoSingleton<DataManager>.Instance.FindMixMineralData(j - 1);
							MixMineralData plusMixData = MonoSingleton<DataManager>.Instance.FindMixMineralData(j);
							int changeRatio = plusMixData.changeRatio;
							switch (plusMixData.no)
							{
							case 12:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
								break;
							case 13:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
								break;
							case 14:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
								break;
							case 15:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
								break;
							}
							// For example, with a shortfall of 6 at ratio 3, 18 of the tier below
							// are needed. If 10 are held, 8 are still short, and with another
							// ratio of 3 that means 24 of the next tier down; 30 held covers it,
							// so the loop stops.
							long needCount = shortfallCount * changeRatio;
							UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, minusMixData.no, minusMixData.type);
							long ownedCount = 0L;
							if (userCropMineralData != null)
							{
								ownedCount = userCropMineralData.count;
							}
							// The full requirement is recorded, not the remainder after holdings,
							// because the mix loop later compares it with holdings again.
							long mineralCount = needCount;
							if (needCount <= ownedCount)
							{
								needCount -= needCount;
							}
							else
							{
								needCount -= ownedCount;
							}
							shortfallCount = needCount;
							Hashtable needInfo = new Hashtable();
							needInfo.Add("mineralNo", j - 1);
							needInfo.Add("mineralCount", mineralCount);
							needList.Add(needInfo);
							if (shortfallCount <= 0)
							{
								break;
							}
						}
						// The mix loop passes each entry's output on as the next entry's extra
						// input, so the list order decides which tier feeds which.
						needList.Sort(MonoSingleton<DataManager>.Instance.BatchMixCompare);
						long prevMixCount = 0L;
						for (int k = 0; k < needList.Count; k++)
						{
							Hashtable needInfo = needList[k];
							int mineralNo = (int)needInfo["mineralNo"];
							long mineralCount = (long)needInfo["mineralCount"];
							MixMineralData minusMixData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo);
							MixMineralData plusMixData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo + 1);
							int changeRatio = plusMixData.changeRatio;
							switch (plusMixData.no)
							{
							case 12:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
								break;
							case 13:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
								break;
							case 14:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
								break;
							case 15:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
								break;
							}
							UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, minusMixData.no, minusMixData.type);
							long ownedCount = 0L;
							if (userCropMineralData != null)
							{
								ownedCount = userCropMineralData.count;
							}
							// Continuing the example with tier 3 first: 24 of the 30 held are
							// mixed into 8 of tier 4. Tier 4 holds only 10 of its 18, so it uses
							// 10 plus 8, which mixes into 6 of tier 5.
							long usableCount = 0L;
							if (mineralCount <= ownedCount)
							{
								usableCount = mineralCount;
							}
							else
							{
								// When the holdings fall short of the planned amount, the output
								// of the previous mix step (prevMixCount) is added, because that step
								// produces this tier's input.
								usableCount = ownedCount + prevMixCount;
							}
							// Truncating division gives whole mixes only. For example, 25 at ratio
							// 8 gives 3 mixes consuming 24.
							long mixCount = (long)Math.Truncate((double)usableCount / (double)changeRatio);
							prevMixCount = mixCount;
							long consumedCount = mixCount * changeRatio;
							long stepGold = mixCount * MonoSingleton<DataManager>.Instance.SumMixGold(plusMixData.changeGold);
							// After the last step this holds the quantity of the target material
							// that the plan produces, which is shown in the mix info label.
							finalPlusCount = mixCount;
							// The step's gold is added to the total before the checks, so an
							// aborted step still counts in totalMixGold.
							totalMixGold += stepGold;
							// Any step that yields nothing, or that the user's gold cannot cover
							// alone or together with earlier steps, cancels the whole plan.
							if (mixCount <= 0)
							{
								canBatchMix = false;
								break;
							}
							if (BigInteger.Parse(mUserData.userGold) < stepGold)
							{
								canBatchMix = false;
								break;
							}
							if (BigInteger.Parse(mUserData.userGold) < totalMixGold)
							{
								canBatchMix = false;
								break;
							}
							Hashtable mixStep = new Hashtable();
							mixStep.Add("minusMineralNo", minusMixData.no);
							mixStep.Add("minusMineralType", minusMixData.type);
							mixStep.Add("minusMineralCount", consumedCount);
							mixStep.Add("plusMineralNo", plusMixData.no);
							mixStep.Add("plusMineralType", plusMixData.type);
							mixStep.Add("plusMineralCount", mixCount);
							mixStep.Add("sumGold", stepGold);
							ugradeBatchMixTableList.Add(mixStep);
						}
					}
					// Also catches the case where the rough gate failed and no steps were priced.
					if (totalMixGold <= 0)
					{
						canBatchMix = false;
					}
					// Shows the target icon, the produced count and the total gold, and the
					// "upgrade_price_mix" button then replays the stored steps.
					if (canBatchMix)
					{
						mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("icon").FindChild("img")
							.GetComponent<UISprite>()
							.spriteName = $"item_2_{nextSpaceBaseData.material}";
						mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("info_Label").GetComponent<UILabel>().text =
							string.Format(Localization.Get("INGAME_SCRIPT_82"), Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nextSpaceBaseData.material).name), finalPlusCount);
						mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("upgrade_price_mix").FindChild("price")
							.FindChild("Label")
							.GetComponent<UILabel>()
							.text = NumberSymbolic.parseNumberSymbol(totalMixGold.ToString());
						mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(true);
					}
					else
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
					}
				}
				else
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// With no next level the whole upgrade item block is hidden, and the next-level label
			// below is set empty.
			mInfoGroup.transform.FindChild("item").gameObject.SetActive(false);
		}
		mInfoGroup.transform.FindChild("info").FindChild("next_info_Label").GetComponent<UILabel>().text = nextInfoText;
	}

	/// <summary>
	/// Returns the count of the first held mineral whose number matches, ignoring its type, or 0
	/// when none matches.
	/// </summary>
	private int FindKeepUserItemCount(int itemNo)
	{
		int result = 0;
		for (int i = 0; i < mUserData.mineralList.Count; i++)
		{
			if (mUserData.mineralList[i].no == itemNo)
			{
				result = mUserData.mineralList[i].count;
				break;
			}
		}
		return result;
	}

	private void MixMineral(GameObject listItem, int mineralType, int mineralNo)
	{
		// Remembered so RefreshListItem can show this row's "all_mix" child again when the row is
		// next refreshed.
		mMixMineralNo = mineralNo;
		MixMineralData mixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo);
		MixMineralData nextMixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo + 1);
		UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, mixMineralData.no, mixMineralData.type);
		// The holding check uses the unadjusted ratio, while the deduction below uses the
		// skill-reduced count. For example, with a ratio of 10 and a skill value of 2, 10 must be
		// held but 8 are consumed.
		if (userCropMineralData == null || userCropMineralData.count < nextMixMineralData.changeRatio)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
		}
		else if (BigInteger.Parse(mUserData.userGold) < MonoSingleton<DataManager>.Instance.SumMixGold(nextMixMineralData.changeGold))
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
		}
		else
		{
			MonoSingleton<DataManager>.Instance.SetUserGold(-MonoSingleton<DataManager>.Instance.SumMixGold(nextMixMineralData.changeGold));
			// Each single mix charges one mix-gold amount and produces exactly 1 of the next tier.
			int count = nextMixMineralData.changeRatio;
			switch (nextMixMineralData.no)
			{
			case 12:
				count -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
				break;
			case 13:
				count -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
				break;
			case 14:
				count -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
				break;
			case 15:
				count -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
				break;
			}
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, mixMineralData.no, mixMineralData.type, -count);
			if (nextMixMineralData.type == 1)
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, nextMixMineralData.no, nextMixMineralData.type, 1);
			}
			else
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, nextMixMineralData.type, 1);
			}
			// Records the row so a later all-mix on this tier can hide its "all_mix" child.
			if (!mAllMixBtnMap.ContainsKey(mineralNo))
			{
				mAllMixBtnMap.Add(mineralNo, listItem);
			}
			if (InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}
			if (MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 7)
			{
				// At tutorial step 7 a successful mix advances the tutorial to sub-step 10 and
				// moves the pointer.
				MonoSingleton<InGame_Tutorial>.Instance.subIndex = 10;
				MonoSingleton<InGame_Tutorial>.Instance.SetFingerPosition(new Vector3(358f, 467f));
			}
		}
	}

	/// <summary>
	/// Mixes as many whole batches of one tier as the holdings allow, charging mix gold per batch.
	/// It refuses if the stack or the gold is insufficient.
	/// </summary>
	private void AllMixMineral(int mineralNo)
	{
		MixMineralData mixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo);
		MixMineralData nextMixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo + 1);
		int changeRatio = nextMixMineralData.changeRatio;
		switch (nextMixMineralData.no)
		{
		case 12:
			changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
			break;
		case 13:
			changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
			break;
		case 14:
			changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
			break;
		case 15:
			changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
			break;
		}
		UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, mixMineralData.no, mixMineralData.type);
		// Also rejects a missing stack or a stack smaller than one batch, so mixCount is always at
		// least 1 after this check.
		if (userCropMineralData == null || userCropMineralData.count < changeRatio)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			return;
		}
		// For example, 25 held at an adjusted ratio of 8 gives 3 mixes, consumes 24, leaves 1, and
		// produces 3 of the next tier.
		int mixCount = (int)Math.Truncate((double)userCropMineralData.count / (double)changeRatio);
		int consumedCount = mixCount * changeRatio;
		long mixGold = mixCount * MonoSingleton<DataManager>.Instance.SumMixGold(nextMixMineralData.changeGold);
		if (BigInteger.Parse(mUserData.userGold) < mixGold)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			return;
		}
		MonoSingleton<DataManager>.Instance.SetUserGold(-mixGold);
		MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, mixMineralData.no, mixMineralData.type, -consumedCount);
		if (nextMixMineralData.type == 1)
		{
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, nextMixMineralData.no, nextMixMineralData.type, mixCount);
		}
		else
		{
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, nextMixMineralData.type, mixCount);
		}
		// Only rows recorded by an earlier single mix have their "all_mix" child hidden here.
		if (mAllMixBtnMap.ContainsKey(mineralNo))
		{
			GameObject listItem = mAllMixBtnMap[mineralNo] as GameObject;
			listItem.transform.FindChild("all_mix").gameObject.SetActive(false);
			mAllMixBtnMap.Remove(mineralNo);
		}
		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
		ViewUserMineralData(true);
	}

	/// <summary>
	/// Rebinds the row for this tier and the row after it, looked up by keys in the form
	/// "mineral_{type}_{no}". For type 1 the next row is bound as a mix row, and for type 2 as a
	/// plain item row.
	/// </summary>
	private void RefreshMixMachineData(int itemType, int itemNo)
	{
		string key = $"mineral_{itemType}_{itemNo}";
		string nextKey = $"mineral_{itemType}_{itemNo + 1}";
		if (mMineralDic.ContainsKey(key))
		{
			GameObject listItem = mMineralDic[key];
			BindMixMachineData(listItem, itemNo);
		}
		if (mMineralDic.ContainsKey(nextKey))
		{
			GameObject nextListItem = mMineralDic[nextKey];
			if (itemType == 1)
			{
				BindMixMachineData(nextListItem, itemNo);
			}
			else if (itemType == 2)
			{
				ObjectData(nextListItem, 2, itemNo, itemType);
			}
		}
	}

	/// <summary>
	/// Creates the grid only the first time a key is seen and returns the cached one afterwards.
	/// </summary>
	private GameObject CreateItemObject(GameObject parentObject, string keyStr)
	{
		GameObject itemObject = null;
		if (!mItemDic.ContainsKey(keyStr))
		{
			itemObject = new GameObject("item");
			itemObject.name = "item";
			itemObject.transform.parent = parentObject.transform;
			itemObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			itemObject.transform.localScale = new Vector3(1f, 1f, 1f);
			UIGrid grid = itemObject.AddComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellWidth = 690f;
			grid.cellHeight = 135f;
			// Alphabetic sorting orders rows by object name, which is why BindUserData zero-pads
			// item numbers: "crop_1_02" must sort before "crop_1_10".
			grid.sorting = UIGrid.Sorting.Alphabetic;
			grid.pivot = UIWidget.Pivot.Top;
			mItemDic.Add(keyStr, itemObject);
		}
		else
		{
			itemObject = mItemDic[keyStr];
		}
		return itemObject;
	}

	public void ViewUserCropData()
	{
		GameObject itemObject = CreateItemObject(mCropListPanel, "crop");
		BindUserData(itemObject, "crop");
	}

	public void ViewUserMineralData(bool allMixFlag = false)
	{
		GameObject itemObject = CreateItemObject(mMineralListPanel, "mineral");
		BindUserData(itemObject, "mineral", allMixFlag);
	}

	/// <summary>
	/// Refreshes one existing row after a count change. Rows not yet in the dictionaries are
	/// skipped rather than created.
	/// </summary>
	public IEnumerator RefreshListItem(int dataType, int itemNo, int itemType)
	{
		string objTitle = string.Empty;
		if (dataType == 1)
		{
			objTitle = "crop";
		}
		else if (dataType == 2)
		{
			objTitle = "mineral";
		}
		// Waits for the end of the frame before rebinding the row.
		yield return new WaitForEndOfFrame();
		string strItemNo = string.Empty;
		if (itemNo < 10)
		{
			strItemNo = $"0{itemNo}";
		}
		else
		{
			strItemNo = itemNo.ToString();
		}
		string objectName = $"{objTitle}_{itemType}_{strItemNo}";
		if (dataType == 1)
		{
			if (mCropDic.ContainsKey(objectName))
			{
				GameObject listItem = mCropDic[objectName];
				ObjectData(listItem, dataType, itemNo, itemType);
			}
		}
		else if (dataType == 2 && mMineralDic.ContainsKey(objectName))
		{
			if (itemType == 1)
			{
				GameObject listItem = mMineralDic[objectName];
				// If this row's tier was the last one mixed singly, the marker is cleared and
				// "all_mix" shown again before the row is rebound.
				if (mMixMineralNo == itemNo)
				{
					mMixMineralNo = 0;
					listItem.transform.FindChild("all_mix").gameObject.SetActive(true);
				}
				BindMixMachineData(listItem, itemNo);
			}
			else if (itemType == 2)
			{
				GameObject listItem = mMineralDic[objectName];
				ObjectData(listItem, dataType, itemNo, itemType);
			}
		}
		ViewTotalCount();
	}

	/// <summary>
	/// Builds or updates a row for each listed item that passes CheckCropMineralHarvest, then asks
	/// the grid to re-layout.
	/// </summary>
	public void BindUserData(GameObject parentObj, string filename, bool allMixFlag = false)
	{
		List<Hashtable> itemList = null;
		int dataType = 1;
		if ("crop".Equals(filename))
		{
			dataType = 1;
			itemList = MonoSingleton<DataManager>.Instance.mTotalCropList;
		}
		else if ("mineral".Equals(filename))
		{
			dataType = 2;
			itemList = MonoSingleton<DataManager>.Instance.mTotalMineralList;
		}
		for (int i = 0; i < itemList.Count; i++)
		{
			Hashtable itemInfo = itemList[i];
			int itemNo = (int)itemInfo["no"];
			int itemType = (int)itemInfo["type"];
			// Skips normal crops that are not in the crop number list, so those never get a row.
			if (!CheckCropMineralHarvest(dataType, itemNo, itemType))
			{
				continue;
			}
			string strItemNo = string.Empty;
			// Pads numbers below 10 to two digits, for example 3 to "03", so alphabetic grid
			// sorting matches numeric order.
			if (itemNo < 10)
			{
				strItemNo = $"0{itemNo}";
			}
			else
			{
				strItemNo = itemNo.ToString();
			}
			string objectName = $"{filename}_{itemType}_{strItemNo}";
			GameObject listItem = null;
			if (dataType == 1)
			{
				if (!mCropDic.ContainsKey(objectName))
				{
					listItem = UnityEngine.Object.Instantiate(mCropMineralObject);
					listItem.name = objectName;
					listItem.transform.parent = parentObj.transform;
					listItem.transform.localPosition = new Vector3(0f, 0f, 0f);
					listItem.transform.localScale = new Vector3(1f, 1f, 1f);
					mCropDic.Add(objectName, listItem);
				}
				else
				{
					listItem = mCropDic[objectName];
				}
				ObjectData(listItem, dataType, itemNo, itemType);
			}
			else
			{
				if (dataType != 2)
				{
					continue;
				}
				if (!mMineralDic.ContainsKey(objectName))
				{
					if (itemType == 1)
					{
						// The prefab choice depends on the position i in the total mineral list,
						// not on the item number: the first 14 entries use one prefab and the rest
						// the other.
						listItem = ((i < 14) ? UnityEngine.Object.Instantiate(mExplorerMineralObject) : UnityEngine.Object.Instantiate(mExplorerMineralObject15));
					}
					else if (itemType == 2)
					{
						listItem = UnityEngine.Object.Instantiate(mCropMineralObject);
					}
					listItem.name = objectName;
					listItem.transform.parent = parentObj.transform;
					listItem.transform.localPosition = new Vector3(0f, 0f, 0f);
					listItem.transform.localScale = new Vector3(1f, 1f, 1f);
					mMineralDic.Add(objectName, listItem);
				}
				else
				{
					listItem = mMineralDic[objectName];
				}
				if (itemType == 1)
				{
					BindMixMachineData(listItem, itemNo);
				}
				else if (itemType == 2)
				{
					ObjectData(listItem, dataType, itemNo, itemType);
				}
			}
		}
		if (parentObj != null)
		{
			// Setting repositionNow lets the grid lay out rows added or reused during this pass.
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// Binds a sell row: icon, name, count, the current market price against the base price, and
	/// the total sale value in gold or cash.
	/// </summary>
	private void ObjectData(GameObject listItem, int dataType, int itemNo, int itemType)
	{
		string itemName = string.Empty;
		string iconPrefix = string.Empty;
		long standardSellPrice = 0L;
		UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(dataType, itemNo, itemType);
		int itemCount = 0;
		// No record means the row shows a count of 0 and a total of 0.
		if (userCropMineralData != null)
		{
			itemCount = userCropMineralData.count;
		}
		if (itemType == 1)
		{
			iconPrefix = "item";
			if (dataType == 1)
			{
				CropData cropData = MonoSingleton<DataManager>.Instance.FindCropData(itemNo);
				itemName = Localization.Get(cropData.name);
				standardSellPrice = cropData.price;
			}
			else if (dataType == 2)
			{
				MineralData mineralData = MonoSingleton<DataManager>.Instance.FindMineralData(itemNo);
				itemName = Localization.Get(mineralData.name);
				standardSellPrice = mineralData.sellGold;
			}
		}
		else if (itemType == 2)
		{
			iconPrefix = "special_item";
			RareCropMineralData rareCropMineralData = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(dataType, itemNo);
			itemName = Localization.Get(rareCropMineralData.name);
			standardSellPrice = rareCropMineralData.price;
		}
		listItem.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName =
			$"{iconPrefix}_{dataType}_{itemNo}";
		listItem.transform.FindChild("name_Label").GetComponent<UILabel>().text = itemName;
		listItem.transform.FindChild("count_Label").GetComponent<UILabel>().text = $"{itemCount} {Localization.Get("INGAME_SCRIPT_68")}";
		listItem.transform.FindChild("sell").GetComponent<ClickEventReceiver>().Reciver = base.gameObject;
		listItem.transform.FindChild("all_sell").GetComponent<ClickEventReceiver>().Reciver = base.gameObject;
		// The market price is the base price times the current sell percent, rounded half to even.
		// For example, 15 at 0.9 is 13.5, which shows as 14.
		long sellPrice = (long)Math.Round((double)standardSellPrice * InGame_Event.mSellItemPercent, 0);
		string priceText = string.Empty;
		// An up arrow in red marks a market price at or above the base price, and a down arrow in
		// blue marks a lower one.
		if (sellPrice >= standardSellPrice)
		{
			priceText = $"[d64c50ff]▲ {NumberSymbolic.parseNumberSymbol(sellPrice.ToString())}[-]\n[5c819bff]({Localization.Get("INGAME_SCRIPT_71")} {NumberSymbolic.parseNumberSymbol(standardSellPrice.ToString())})[-]";
		}
		else if (sellPrice < standardSellPrice)
		{
			priceText = $"[54aee8ff]▼ {NumberSymbolic.parseNumberSymbol(sellPrice.ToString())}[-]\n[5c819bff]({Localization.Get("INGAME_SCRIPT_71")} {NumberSymbolic.parseNumberSymbol(standardSellPrice.ToString())})[-]";
		}
		listItem.transform.FindChild("Label").GetComponent<UILabel>().text = priceText;
		long totalPrice = 0L;
		// Crop totals use the crop skill bonus and mineral totals the mineral skill bonus, per
		// unit times the count held.
		if (dataType == 1)
		{
			totalPrice = CropSellPriceSum(standardSellPrice) * itemCount;
			listItem.transform.FindChild("all_sell").gameObject.SetActive(true);
		}
		else if (dataType == 2)
		{
			totalPrice = MineralSellPriceSum(standardSellPrice) * itemCount;
			// Mineral rows move the single-sell button onto the bulk-sell slot and hide bulk sell,
			// leaving one sell button.
			listItem.transform.FindChild("sell").transform.localPosition = listItem.transform.FindChild("all_sell").transform.localPosition;
			listItem.transform.FindChild("all_sell").gameObject.SetActive(false);
		}
		string totalPriceText = string.Empty;
		// Normal items show their total with a gold icon, and special items with a cash icon in a
		// different color.
		if (itemType == 1)
		{
			listItem.transform.FindChild("price").FindChild("gold").gameObject.SetActive(true);
			listItem.transform.FindChild("price").FindChild("cash").gameObject.SetActive(false);
			totalPriceText = $"[FFFE8AFF]{NumberSymbolic.parseNumberSymbol(totalPrice.ToString())}[-]";
		}
		else if (itemType == 2)
		{
			listItem.transform.FindChild("price").FindChild("gold").gameObject.SetActive(false);
			listItem.transform.FindChild("price").FindChild("cash").gameObject.SetActive(true);
			totalPriceText = $"[5EB6E4FF]{NumberSymbolic.parseNumberSymbol(totalPrice.ToString())}[-]";
		}
		listItem.transform.FindChild("price").FindChild("Label").GetComponent<UILabel>().text = totalPriceText;
	}

	/// <summary>
	/// Binds a normal mineral row for tier "level": icon, name and held count, plus the mix recipe
	/// from the next tier's ratio and gold.
	/// </summary>
	private void BindMixMachineData(GameObject listItem, int level)
	{
		MixMineralData mixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(level);
		MixMineralData nextMixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(level + 1);
		listItem.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName =
			$"item_2_{mixMineralData.no}";
		listItem.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(mixMineralData.name);
		UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, mixMineralData.no, mixMineralData.type);
		if (userCropMineralData != null)
		{
			listItem.transform.FindChild("count_Label").GetComponent<UILabel>().text = $"{userCropMineralData.count.ToString("N0")}{Localization.Get("INGAME_SCRIPT_68")}";
		}
		else
		{
			listItem.transform.FindChild("count_Label").GetComponent<UILabel>().text = $"0{Localization.Get("INGAME_SCRIPT_68")}";
		}
		string infoText = string.Empty;
		// The top tier has no next entry, so its info text stays empty and its mix and sell
		// buttons are not wired to this component.
		if (nextMixMineralData != null)
		{
			infoText = string.Format(Localization.Get("INGAME_SCRIPT_24"), Localization.Get(mixMineralData.name), nextMixMineralData.changeRatio, MonoSingleton<DataManager>.Instance.SumMixGold(nextMixMineralData.changeGold), Localization.Get(nextMixMineralData.name));
			listItem.transform.FindChild("mineral_sell").GetComponent<ClickEventReceiver>().Reciver = base.gameObject;
			listItem.transform.FindChild("all_mix").GetComponent<ClickEventReceiver>().Reciver = base.gameObject;
			listItem.transform.FindChild("mix").GetComponent<ClickEventReceiver>().Reciver = base.gameObject;
		}
		listItem.transform.FindChild("info_Label").GetComponent<UILabel>().text = infoText;
		// After the labels are set, the row's Explore_AllMix_Checker is called to recheck its
		// all-mix price.
		listItem.GetComponent<Explore_AllMix_Checker>().CheckAllMixPirce();
	}

	/// <summary>
	/// Special items and all minerals are always listed. Normal crops are listed only when their
	/// number is in GetCropNoList, and any other dataType is rejected.
	/// </summary>
	private bool CheckCropMineralHarvest(int dataType, int no, int type)
	{
		if (type == 2)
		{
			return true;
		}
		if (dataType == 1)
		{
			List<int> cropNoList = MonoSingleton<DataManager>.Instance.GetCropNoList();
			for (int i = 0; i < cropNoList.Count; i++)
			{
				if (cropNoList[i] == no)
				{
					return true;
				}
			}
		}
		else if (dataType == 2)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The unit sale price of a normal crop: the market-rounded price, plus that price times the
	/// crop sell skill value, truncated. For example, 100 at 1.2 gives 120, and a skill value of
	/// 0.1 makes it 132.
	/// </summary>
	public long CropSellPriceSum(long standardSellPrice)
	{
		long sellPrice = (long)Math.Round((double)standardSellPrice * InGame_Event.mSellItemPercent, 0);
		double value = (double)sellPrice + (double)sellPrice * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 13);
		return (long)value;
	}

	/// <summary>
	/// Same calculation as CropSellPriceSum, but with the mineral sell skill value (2, 13) instead
	/// of the crop one.
	/// </summary>
	public long MineralSellPriceSum(long standardSellPrice)
	{
		long sellPrice = (long)Math.Round((double)standardSellPrice * InGame_Event.mSellItemPercent, 0);
		double value = (double)sellPrice + (double)sellPrice * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 13);
		return (long)value;
	}
}
