/*
 * Runs the shop screen. On enable it caches the user's data, fills the gold price labels and
 * selects a tab from the static mTabTitle. It then builds or refreshes the worker, machine and
 * jewel lists under NGUI grids and syncs the buff tiles and material counts. OnClick routes each
 * click by the clicked object's name, or by its parent's name for list rows, to purchases,
 * billing, rewards, buffs or tab changes. After a purchase it charges through DataManager, grants
 * the item and rebuilds the affected list with a coroutine that destroys the grid container and
 * waits a frame before recreating it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;

public class Shop_Event : EventManager {
	
	/// <summary>
	/// Tab identifiers in the same order as the mTabs array: ViewUIFlag turns on toggle index 0, 1,
	/// 2 or 3 for these values in this order.
	/// </summary>
	public enum TAB_TITLE {
		ALIEN_WORKER,
		SPACE_MACHINE,
		ITEM,
		JEWEL
	}
	
	/// <summary>
	/// Static, so other code can choose the tab before the shop is enabled; ViewUIFlag reads it on
	/// enable and OnDisable puts it back to ITEM, so an unset open lands on the item tab.
	/// </summary>
	public static TAB_TITLE mTabTitle = TAB_TITLE.ITEM;
	
	/// <summary>
	/// Toggles indexed 0..3 to match TAB_TITLE; ViewUIFlag expects at least four entries.
	/// </summary>
	public UIToggle[] mTabs;
	
	public GameObject mWorkerListPanel;
	public GameObject mMachineListPanel;
	public GameObject mItemListPanel;
	public GameObject mCashListPanel;
	
	public GameObject mWorkerMachine;
	public GameObject mCash;
	public GameObject mCashOnePlusOne;
	public GameObject mPremium;
	public GameObject mPackage;
	public GameObject mSlotPremium;
	/// <summary>
	/// Buff tiles indexed by buff number minus one (tile 0 holds child "buff_1", tile 4 holds
	/// "buff_5"), each with a "lock" child that CheckBuff and BuyBuffItem show in place of the
	/// button.
	/// </summary>
	public GameObject[] mBuffItems;
	public GameObject mShopItem5;
	public GameObject mShopItem6;
	public GameObject mShopItem7;
	/// <summary>
	/// Blocks the reward handlers in OnClick after one reward request; nothing in this class sets
	/// it back to false, so only the first reward click while this component lives reaches
	/// InappRewardManager.
	/// </summary>
	public GameObject[] mBuyRewards;
	public GameObject mRareItem;
	private bool mRewardFlag = false;
	
	/// <summary>
	/// Grid containers keyed "Worker", "Machine" and "Cash"; CreateItemObject reuses an entry while
	/// it exists, so the refresh coroutines remove their key to force a new container.
	/// </summary>
	private Dictionary<string, GameObject> mItemDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Row objects keyed "worker_{workeType}_{no}" or "machine_{workeType}_{no}", matching the
	/// names given to the rows, which OnClick later splits to find what to buy.
	/// </summary>
	private Dictionary<string, GameObject> mWorkerDic = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> mMachineDic = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> mCashDic = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> mPremiumPackageDic = new Dictionary<string, GameObject>();
	/// <summary>
	/// Cached on every enable and read by the purchase, buff and price code; those methods assume
	/// OnEnable has run first.
	/// </summary>
	private UserData ud;
	
	private void OnEnable() {
		
		ud = DataInfo.Instance.getUserData();
		
		#region 아이템 구입 골드값 갱신
		
		ViewGoldItem();
		
		#endregion
		
		#region UI 탭 초기화
		
		ViewUIFlag();
		
		#endregion
		
		// The worker list is built directly the first time; on later enables the coroutine first
		// tears down the old grid so rows for workers bought elsewhere disappear.
		if(this.mWorkerDic.Count == 0) {
			#region 상점 구인 외계인 데이터
			
			ViewWorkerData();
			
			#endregion
		} else {
			StartCoroutine(RefreshWorkerData());
		}
		
		#region 상점 우주선 데이터
		
		ViewMachineData();
		
		#endregion
		
		#region 상점 케쉬템 데이터
		
		ViewCashItemData();
		
		#endregion
		
		#region 구매한 아이템 버프 표시
		
		this.CheckBuff();
		
		#endregion
		
		#region 필요 보석수 갱신(금액 구매 보상)
		
		ViewRareCount();
		
		#endregion
	}
	
	private void OnDisable() {
		
		// Resets the static tab so the next open defaults to ITEM unless a caller sets mTabTitle
		// again first.
		mTabTitle = TAB_TITLE.ITEM;
		
		// Stops any Invoke calls scheduled on this component so none fire while the shop is
		// hidden.
		CancelInvoke();
	}
	
	private void ViewGoldItem() {
		
		#region 아이템 구입 골드값 갱신
		
		// The three gold labels show SumBuffItemGold for types 0, 1 and 2, which use multipliers
		// 100, 150 and 800; types 1 and 2 are also what GiveBuffItemGold pays out for buff items 6
		// and 7.
		mShopItem5.transform.FindChild("gold_Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(SumBuffItemGold(0).ToString());
		mShopItem6.transform.FindChild("gold_Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(SumBuffItemGold(1).ToString());
		mShopItem7.transform.FindChild("gold_Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(SumBuffItemGold(2).ToString());
		
		#endregion
	}

	
	/// <summary>
	/// UI 탭 초기화.
	/// </summary>
	private void ViewUIFlag() {
		
		#region UI 탭 초기화
		
		// Each case turns on exactly one toggle, the one whose index equals the enum's position,
		// and turns every other toggle off.
		switch(mTabTitle) {
		case TAB_TITLE.ALIEN_WORKER:
			for(int i = 0; i < mTabs.Length; i++) {
				if(i == 0) {
					mTabs[i].Set(true, true);
				} else {
					mTabs[i].Set(false, true);
				}
			}
			break;
		case TAB_TITLE.SPACE_MACHINE:
			for(int i = 0; i < mTabs.Length; i++) {
				if(i == 1) {
					mTabs[i].Set(true, true);
				} else {
					mTabs[i].Set(false, true);
				}
			}
			break;
		case TAB_TITLE.ITEM:
			for(int i = 0; i < mTabs.Length; i++) {
				if(i == 2) {
					mTabs[i].Set(true, true);
				} else {
					mTabs[i].Set(false, true);
				}
			}
			break;
		case TAB_TITLE.JEWEL:
			for(int i = 0; i < mTabs.Length; i++) {
				if(i == 3) {
					mTabs[i].Set(true, true);
				} else {
					mTabs[i].Set(false, true);
				}
			}
			break;
		}
		
		#endregion
	}

	/// <summary>
	/// Refreshs the worker data.
	/// </summary>
	/// <returns>The worker data.</returns>
	public IEnumerator RefreshWorkerData() {
		
		#region 상점 구인 외계인 데이터

		// Destroy in Unity is deferred to the end of the frame, so the old "item" container still
		// exists until the yield below; without the wait, the FindChild("item") in a later refresh
		// could find the dying object.
		Destroy(mWorkerListPanel.transform.FindChild("item").gameObject);
		// Removing the key and clearing the row cache makes CreateItemObject and BindWorkerData
		// build a new container and new rows instead of reusing references to destroyed objects.
		mItemDic.Remove("Worker");
		mWorkerDic.Clear();
		
		yield return new WaitForEndOfFrame();
		
		ViewWorkerData();
		
		#endregion
	}

	/// <summary>
	/// Refreshs the machine data.
	/// </summary>
	/// <returns>The machine data.</returns>
	public IEnumerator RefreshMachineData() {
		
		#region 상점 우주선 데이터
		
		// Same teardown as RefreshWorkerData, applied to the machine grid, its "Machine" key and
		// the machine row cache.
		Destroy(mMachineListPanel.transform.FindChild("item").gameObject);
		mItemDic.Remove("Machine");
		mMachineDic.Clear();
		
		yield return new WaitForEndOfFrame();

		ViewMachineData();

		#endregion
	}
	
	public override void OnClick(GameObject gui) {
		DebugMode.log(gui.name);
		
		#region 닫기
		
		if("close".Equals(gui.name)) {
			MenuBar.Instance.CloseStore();
		}
		
		#endregion
		
		#region 상점 구인 + 우주선 + 아이템(골드)
		
		else if("buy_material".Equals(gui.name)) {
			// The parent is a row named "worker_{workeType}_{no}" or "machine_{workeType}_{no}".
			// For "worker_2_5" this gives type string "worker", 2 (passed on as the charType or
			// machineType argument) and 5 (passed as charNo or machineNo), so the call is
			// BuyWorker(1, 5, 2).
			string workeStrType = gui.transform.parent.name.Split('_')[0];
			int materialType = int.Parse(gui.transform.parent.name.Split('_')[1]);
			int workeMachineType = int.Parse(gui.transform.parent.name.Split('_')[2]);

			if("worker".Equals(workeStrType)) {
				// Buy type 1 pays with crop or mineral materials; the "buy_cash" branch below
				// passes 2 to pay with cash.
				BuyWorker(1, workeMachineType, materialType);
			} else if("machine".Equals(workeStrType)) {
				BuyMechine(1, workeMachineType, materialType);
			}
		}
			
		#endregion
		
		#region 상점 구인 + 우주선 + 아이템(CASH)
		
		else if("buy_cash".Equals(gui.name)) {
			string workeStrType = gui.transform.parent.name.Split('_')[0];
			int cashMaterialType = int.Parse(gui.transform.parent.name.Split('_')[1]);
			int workeMachineCashType = int.Parse(gui.transform.parent.name.Split('_')[2]);
			
			if("worker".Equals(workeStrType)) {
				BuyWorker(2, workeMachineCashType, cashMaterialType);
			} else if("machine".Equals(workeStrType)) {
				BuyMechine(2, workeMachineCashType, cashMaterialType);
			}
		}
		
		#endregion

		#region 과금은 파랑 과금
		
		else if("billing_buy".Equals(gui.name)) {
			// The billing type is set on StartMain before the purchase starts; the product code is
			// the parent object's name, so the parent must be named after the code
			// (ViewCashItemData names cash rows by column 0 of the billing table).
			StartMain.mBillingType = 1;
			string code = gui.transform.parent.name;
			
			BecomeInappManager.Instance.InappPurchase(code);
		}
		
		#endregion

		#region 과금은 핑크 조건별 지급
		
		else if("get_buy".Equals(gui.name)) {
			StartMain.mBillingType = 2;
			string code = gui.transform.parent.name;
			
			BecomeInappManager.Instance.InappPurchase(code);			
		}
		
		#endregion
		
		#region 첫구매 보상
		
		else if("get_first_buy".Equals(gui.name)) {
			
			// Sets the one-way latch before the request, so repeated clicks on any of the four
			// reward buttons cannot send a second request.
			if(mRewardFlag) return;
			mRewardFlag = true;
			
			InappRewardManager.Instance.BuyReward(1);
		}
		
		#endregion
		
		#region 두번째 구매 보상
		
		else if("get_second_buy".Equals(gui.name)) {
			
			if(mRewardFlag) return;
			mRewardFlag = true;
			
			InappRewardManager.Instance.BuyReward(2);
		}
		
		#endregion
		
		#region 세번째 구매 보상
		
		else if("get_third_buy".Equals(gui.name)) {
			
			if(mRewardFlag) return;
			mRewardFlag = true;

			InappRewardManager.Instance.BuyReward(3);
		}
		
		#endregion
		
		#region 네번째 구매 보상
		
		else if("get_fourth_buy".Equals(gui.name)) {
			
			if(mRewardFlag) return;
			mRewardFlag = true;

			InappRewardManager.Instance.BuyReward(4);
		}
		
		#endregion
		
		#region 버프 구매
		
		else if(gui.name.IndexOf("buff_") >= 0) {
			// Names such as "buff_3" give item number 3; the name must contain an underscore
			// followed by an integer, or int.Parse throws.
			int itemNo = int.Parse(gui.name.Split('_')[1]);

			BuyBuffItem(itemNo);
		}
		
		#endregion
		
		#region 탭변경
		
		else if("Tab1".Equals(gui.name) ||
		        "Tab2".Equals(gui.name) ||
		        "Tab3".Equals(gui.name) ||
		        "Tab4".Equals(gui.name)) {

			// The material counter panel is shown only on the first two tabs (workers and
			// machines), whose rows are priced in materials; the other tabs hide it.
			if("Tab1".Equals(gui.name) ||
			   "Tab2".Equals(gui.name)) {
				RareCountOnOff(true);
			} else {
				RareCountOnOff(false);
			}
		}
		
		#endregion
		
		#region 패키지
		
		else if("package".Equals(gui.name)) {
			InGamePopup.Instance.OpenPopUP("Package", null, null, false, false);
		}
		
		#endregion
	}

	public void ViewRareCount() {
		
		// Reads the user's entries with first argument 1 and 2 and the same other arguments (1,
		// 2); a null lookup counts as 0.
		UserCropMineralData cropData = DataManager.Instance.FindUserCropMineralData(1, 1, 2);
		UserCropMineralData mineralData = DataManager.Instance.FindUserCropMineralData(2, 1, 2);
		
		int cropCount = 0;
		if(cropData != null) cropCount = cropData.count;
		
		int mineralCount = 0;
		if(mineralData != null) mineralCount = mineralData.count;
		
		// "N0" prints the count with no decimals and the current culture's group separators, for
		// example 12345 as "12,345" in en-US.
		mRareItem.transform.FindChild("crop").FindChild("count_Label").GetComponent<UILabel>().text = cropCount.ToString("N0");
		mRareItem.transform.FindChild("mineral").FindChild("count_Label").GetComponent<UILabel>().text = mineralCount.ToString("N0");
	}
	
	private void RareCountOnOff(bool flag) {
		mRareItem.SetActive(flag);
	}
	
	/// <summary>
	/// Buys the buff item.
	/// </summary>
	/// <param name="itemNo">Item no.</param>
	private void BuyBuffItem(int itemNo) {

		#region 버프 50%, 버프 프리미엄은 무조건 광고보기 100% 단가

		// Buffs 1 and 5 are paid for by watching a video ad rather than cash: the ad kind is
		// recorded on StartMain, the InGame_Event flags are set, and the method returns before any
		// cash check or charge.
		if(itemNo == 1 || itemNo == 5) {

			switch(itemNo) {
				case 1:
					StartMain.Instance.mVideoAd = StartMain.VIDEO_AD.GAME_SPEED;
					break;
				case 5:
					StartMain.Instance.mVideoAd = StartMain.VIDEO_AD.GIVE_GOLD;
					break;
			}

			InGame_Event.mCheckEventFlag = true;
			InGame_Event.isAbsenceCheckFlag = true;
			
			BecomeVideoAds.Instance.ShowVideo();

			return;
		}

		#endregion
		
		#region 그외 버프 아이템 처리
		
		// Cost in cash: 100 for items 2, 3, 4 and 6, and 500 for item 7; any other number leaves
		// the cost at 0.
		int cash = 0;

		switch(itemNo) {
			case 2:
			case 3:
			case 4:
			case 6:
				cash = 100;
				break;
			case 7:
				cash = 500;
				break;
		}

		// When cash is short the purchase stops with only the failure effect, and nothing is
		// charged or granted.
		if(ud.userCash < cash) {
			
			StartMain.Instance.PlayEffect("buy_fail");
			
			return;
		}

		// Cash is taken before the buff is applied; the menu's gold and cash display is redrawn
		// only while the in-game event flag is set.
		DataManager.Instance.SetUserCash(-cash);

		if(InGame_Event.isInGameEvent) {
			MenuBar.Instance.ViewGoldCashUI();
		}

		int buffType = 0;
		
		switch(itemNo) {
		case 2:
			InGame_Event.Instance.StartGameSpeedBuff(2);
			// The purchased tile swaps its buy button for the lock right away, matching what
			// CheckBuff shows on the next enable once the buff is active; items 6 and 7 have no
			// tile to lock.
			mBuffItems[1].transform.FindChild("buff_2").gameObject.SetActive(false);
			mBuffItems[1].transform.FindChild("lock").gameObject.SetActive(true);
			buffType = 0;
			break;
		case 3:
			InGame_Event.Instance.StartDoubleCropBuff();
			mBuffItems[2].transform.FindChild("buff_3").gameObject.SetActive(false);
			mBuffItems[2].transform.FindChild("lock").gameObject.SetActive(true);
			buffType = 1;
			break;
		case 4:
			InGame_Event.Instance.StartDoubleMineralBuff();
			mBuffItems[3].transform.FindChild("buff_4").gameObject.SetActive(false);
			mBuffItems[3].transform.FindChild("lock").gameObject.SetActive(true);
			buffType = 2;
			break;
		case 6:
			GiveBuffItemGold(1);
			buffType = 3;
			break;
		case 7:
			GiveBuffItemGold(2);
			buffType = 4;
			break;
		}

		// buffType numbers the paid items 0 to 4 in the order 2, 3, 4, 6, 7 for the statistics
		// call.
		StartMain.Instance.SendStats(StartMain.STATS.BUY_BUFF_FOR_USER, buffType);
		
		#endregion
	}

	/// <summary>
	/// 구매한 아이템 버프 표시
	/// </summary>
	public void CheckBuff() {
		
		#region 구매한 아이템 버프 표시
		
		// Each tile shows its buff button when the matching user field is 0 or less and the lock
		// when it is positive, so exactly one of the two children is active per tile.
		if(ud.buff1OpenTime > 0) {
			mBuffItems[0].transform.FindChild("buff_1").gameObject.SetActive(false);
			mBuffItems[0].transform.FindChild("lock").gameObject.SetActive(true);
		} else {
			mBuffItems[0].transform.FindChild("buff_1").gameObject.SetActive(true);
			mBuffItems[0].transform.FindChild("lock").gameObject.SetActive(false);
		}
		
		if(ud.buff2OpenTime > 0) {
			mBuffItems[1].transform.FindChild("buff_2").gameObject.SetActive(false);
			mBuffItems[1].transform.FindChild("lock").gameObject.SetActive(true);
		} else {
			mBuffItems[1].transform.FindChild("buff_2").gameObject.SetActive(true);
			mBuffItems[1].transform.FindChild("lock").gameObject.SetActive(false);
		}
		
		if(ud.buffDoubleCrop > 0) {
			mBuffItems[2].transform.FindChild("buff_3").gameObject.SetActive(false);
			mBuffItems[2].transform.FindChild("lock").gameObject.SetActive(true);
		} else {
			mBuffItems[2].transform.FindChild("buff_3").gameObject.SetActive(true);
			mBuffItems[2].transform.FindChild("lock").gameObject.SetActive(false);
		}
		
		if(ud.buffDoubleMineral > 0) {
			mBuffItems[3].transform.FindChild("buff_4").gameObject.SetActive(false);
			mBuffItems[3].transform.FindChild("lock").gameObject.SetActive(true);
		} else {
			mBuffItems[3].transform.FindChild("buff_4").gameObject.SetActive(true);
			mBuffItems[3].transform.FindChild("lock").gameObject.SetActive(false);
		}
		
		if(ud.buff5OpenTime > 0) {
			mBuffItems[4].transform.FindChild("buff_5").gameObject.SetActive(false);
			mBuffItems[4].transform.FindChild("lock").gameObject.SetActive(true);
		} else {
			mBuffItems[4].transform.FindChild("buff_5").gameObject.SetActive(true);
			mBuffItems[4].transform.FindChild("lock").gameObject.SetActive(false);
		}
		
		#endregion
	}
	
	/// <summary>
	/// Gives the buff item gold.
	/// </summary>
	/// <param name="type">Type.</param>
	private void GiveBuffItemGold(int type) {
		// Uses the same formula as the labels filled by ViewGoldItem, so the gold granted equals
		// the amount shown at purchase time; the gold setter is called with flags true and false.
		BigInteger gold = SumBuffItemGold(type);
		DataManager.Instance.SetUserGold(gold, true, false);

		if(InGame_Event.isInGameEvent) {
			MenuBar.Instance.ViewGoldCashUI();
		}
	}
	
	/// <summary>
	/// 상점 아이템의 구매 단가(지급 골드량)를 지정
	///  O2 수집기 → 수집 가능 작물 중 마지막 작물 단가 → 농장 보유 일꾼 수 → 물증식기의 레벨 순으로 곱해진다.
	/// </summary>
	/// <returns>The buff item gold.</returns>
	/// <param name="type">Type.</param>
	private BigInteger SumBuffItemGold(int type) {

		// Only the last entry of the comma-separated crop list survives the loop. For "3,7,12"
		// cropNo ends as 12; every entry must parse as an integer.
		int cropNo = 0;
		O2DefecatorData o2Data = DataManager.Instance.FindO2DefecatorData(ud.o2DefecatorLv);
		string[] collectCropNos = o2Data.collectCropNo.Split(',');
		foreach(var item in collectCropNos) {
			cropNo = int.Parse(item);
		}

		CropData cropData = DataManager.Instance.FindCropData(cropNo);

		int multiple = 1;
		// Types 0, 1 and 2 map to 100, 150 and 800; any other type keeps the multiplier at 1.
		switch(type) {
			case 0:
				multiple = 100;
				break;
			case 1:
				multiple = 150;
				break;
			case 2:
				multiple = 800;
				break;
		}

		// Crop price times multiplier times number of farmers times H2O generator level. For
		// example, price 50, type 1, 4 farmers and level 3 give 50 × 150 × 4 × 3 = 90,000. The
		// product is formed before the cast to BigInteger.
		BigInteger sumGold = (BigInteger)(cropData.price * multiple * ud.farmerList.Count * ud.h2OGeneratorLv);
		
		return sumGold;
	}
	
	/// <summary>
	/// Buys the Worker.
	/// </summary>
	/// <param name="buyType">Buy type.</param>
	/// <param name="charNo">Char no.</param>
	/// <param name="charType">Char type.</param>
	private void BuyWorker(int buyType, int charNo, int charType) {
		// charNo and charType come from the third and second segments of the row name, so the
		// lookup is by the worker's no and its workeType.
		AlienWorkerData worker = DataManager.Instance.FindAlienWorkerData(charNo, charType);
		
		if(buyType == 1) {
			
			UserCropMineralData userMaterial = DataManager.Instance.FindUserCropMineralData(worker.materialType, worker.materialNo, 2);
			int have = 0;
			if(userMaterial != null) have = userMaterial.count;
			
			// The row label shows materialCount, and the purchase needs at least that many of the
			// listed material, counting a missing entry as 0.
			if(have < worker.materialCount) {
				
				StartMain.Instance.PlayEffect("buy_fail");
				
				return;
			} else {
				// The deduction uses worker.materialType, the same type as the lookup above.
				DataManager.Instance.SetUserCropMineralData(worker.materialType, worker.materialNo, 2, -worker.materialCount);
				
				// Redraws the material counter, since the counts it shows may have just dropped.
				ViewRareCount();
			}
			
		} else if(buyType == 2) {
			
			if(ud.userCash < worker.cashPrice) {
				
				StartMain.Instance.PlayEffect("buy_fail");
				
				return;
			} else {
				DataManager.Instance.SetUserCash(-worker.cashPrice);

				if(InGame_Event.isInGameEvent) {
					MenuBar.Instance.ViewGoldCashUI();
				}
			}
		}
		
		// Grants the worker with type 2, the same type ViewWorkerData treats as owned, so the
		// refresh below drops it from the shop list.
		if(worker.workeType == 1) {
			DataManager.Instance.SetUserFarmerData(charNo, 2);
		} else if(worker.workeType == 2) {
			DataManager.Instance.SetUserExplorerData(charNo, 2);
		}
		
		#region 상점 구인 외계인 데이터

		// Rebuilds the worker grid from scratch with a one-frame gap; see RefreshWorkerData.
		StartCoroutine(RefreshWorkerData());

		#endregion
	}
	
	/// <summary>
	/// Buys the Mechine.
	/// </summary>
	/// <param name="buyType">Buy type.</param>
	/// <param name="machineNo">Machine no.</param>
	/// <param name="machineType">Machine type.</param>
	private void BuyMechine(int buyType, int machineNo, int machineType) {
		// Same payment flow as BuyWorker, applied to space machines, with machineNo and
		// machineType taken from the row name.
		SpaceMachineData machine = DataManager.Instance.FindSpaceMachineData(machineNo, machineType);
		
		if(buyType == 1) {
			
			UserCropMineralData userMaterial = DataManager.Instance.FindUserCropMineralData(machine.materialType, machine.materialNo, 2);
			int have = 0;
			if(userMaterial != null) have = userMaterial.count;
			
			if(have < machine.materialCount) {
				
				StartMain.Instance.PlayEffect("buy_fail");
				
				return;
			} else {
				// The deduction uses machine.materialType, the same type as the lookup above.
				DataManager.Instance.SetUserCropMineralData(machine.materialType, machine.materialNo, 2, -machine.materialCount);
				
				ViewRareCount();
			}
			
		} else if(buyType == 2) {
			
			if(ud.userCash < machine.cashPrice) {
				
				StartMain.Instance.PlayEffect("buy_fail");
				
				return;
			} else {
				DataManager.Instance.SetUserCash(-machine.cashPrice);

				if(InGame_Event.isInGameEvent) {
					MenuBar.Instance.ViewGoldCashUI();
				}
			}
		}
		
		// Both branches pass the machine's workeType (1 or 2) as the first argument, and other
		// workeType values grant nothing.
		if(machine.workeType == 1) {
			DataManager.Instance.SetUserSpaceMachineData(1, machineNo);
		} else if(machine.workeType == 2) {
			DataManager.Instance.SetUserSpaceMachineData(2, machineNo);
		}
		
		string key = string.Format("machine_{0}_{1}", machine.workeType, machineNo);
		
		// The row must exist in the cache, since the indexer throws on a missing key; it does
		// whenever the click came from a row built by BindMachineData.
		GameObject gui = mMachineDic[key];
		
		Destroy(gui);
		
		mMachineDic.Remove(key);
		
		#region 상점 우주선 데이터
		
		// Rebuilds the whole machine grid after the single row is removed.
		StartCoroutine(RefreshMachineData());
		
		#endregion
	}

	/// <summary>
	/// 리스트 아이템의 기초 항목을 생성한다
	/// </summary>
	/// <returns>The item object.</returns>
	/// <param name="parentObject">Parent object.</param>
	/// <param name="cellHeight">Cell height.</param>
	/// <param name="keyStr">Key ST.</param>
	private GameObject CreateItemObject(GameObject parentObject, float cellHeight, string keyStr) {

		GameObject gui = null;

		// Builds the container only once per key. It is named "item" because the refresh
		// coroutines find it by that name, and it is parented at the origin with unit scale so
		// NGUI lays out the rows at the intended size.
		if(!mItemDic.ContainsKey(keyStr)) {
			gui = new GameObject("item");
			gui.name = "item";
			gui.transform.parent = parentObject.transform;
			gui.transform.localPosition = new Vector3(0f, 0f, 0f);
			gui.transform.localScale = new Vector3(1f, 1f, 1f);
			
			UIGrid grid = gui.AddComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellWidth = 690;
			grid.cellHeight = cellHeight;
			grid.pivot = UIWidget.Pivot.Top;
			
			// Only the worker and machine grids sort with compare2; the cash grid keeps the grid's
			// default ordering.
			if("Worker".Equals(keyStr) || "Machine".Equals(keyStr)) {
				grid.sorting = UIGrid.Sorting.Custom;
				grid.onCustomSort = this.compare2;
			}
			
			mItemDic.Add(keyStr, gui);
		} else {
			gui = mItemDic[keyStr];
		}

		return gui;
	}

	/// <summary>
	/// Views the Worker data.
	/// </summary>
	private void ViewWorkerData() {
		List<AlienWorkerData> workerList = DataInfo.Instance.getAlienWorkerDataList();

		List<AlienWorkerData> usedWorkerList = new List<AlienWorkerData>();
		
		for(int i = 0; i < workerList.Count; i++) {
			
			#region 이미 고용된 외계인 체크
			
			// A catalog worker counts as owned when a user entry has the same no, type 2 and the
			// matching list (farmers for workeType 1, explorers for workeType 2).
			for(int j = 0; j < ud.farmerList.Count; j++) {
				if(workerList[i].no == ud.farmerList[j].no && 
				   workerList[i].workeType == 1 && 
				   ud.farmerList[j].type == 2) {
					
					usedWorkerList.Add(workerList[i]);
				}
			}
			
			for(int j = 0; j < ud.explorerList.Count; j++) {
				if(workerList[i].no == ud.explorerList[j].no && 
				   workerList[i].workeType == 2 && 
				   ud.explorerList[j].type == 2) {
					
					usedWorkerList.Add(workerList[i]);
				}
			}

			#endregion
		}

		// The owned items are the same object references taken from workerList, so Except removes
		// them by default equality; it also drops any duplicates, so adding an item twice above
		// does no harm.
		List<AlienWorkerData> unusedWorkerList = workerList.Except(usedWorkerList).ToList();
		
		GameObject itemObj = CreateItemObject(mWorkerListPanel, 285, "Worker");
		
		BindWorkerData(unusedWorkerList, itemObj);
	}
	
	/// <summary>
	/// Views the Machine data.
	/// </summary>
	private void ViewMachineData() {
		List<SpaceMachineData> machineList = DataInfo.Instance.getSpaceMachineDataList();
		
		List<SpaceMachineData> usedMachineList = new List<SpaceMachineData>();
		
		for(int i = 0; i < machineList.Count; i++) {
			
			#region 이미 고용된 우주선 체크
			
			// Unlike workers, a machine counts as owned on a matching no alone, with no check of
			// the user entry's type.
			for(int j = 0; j < ud.farmSpaceMachineList.Count; j++) {
				if(machineList[i].no == ud.farmSpaceMachineList[j].no &&
				   machineList[i].workeType == 1) {
					
					usedMachineList.Add(machineList[i]);
				}
			}
			
			for(int j = 0; j < ud.exploreSpaceMachineList.Count; j++) {
				if(machineList[i].no == ud.exploreSpaceMachineList[j].no &&
				   machineList[i].workeType == 2) {
					
					usedMachineList.Add(machineList[i]);
				}
			}
			#endregion
		}
		
		List<SpaceMachineData> unusedMachineList = machineList.Except(usedMachineList).ToList();
		
		GameObject itemObj = CreateItemObject(mMachineListPanel, 285, "Machine");
		
		BindMachineData(unusedMachineList, itemObj);
	}
	
	/// <summary>
	/// 상점 구인 외계인
	/// </summary>
	/// <param name="itemList">Item list.</param>
	/// <param name="parentObj">Parent object.</param>
	private void BindWorkerData(List<AlienWorkerData> itemList, GameObject parentObj) {
		for(int i = 0; i < itemList.Count; i++) {
			// The key doubles as the row's object name, which OnClick splits on '_' to recover
			// workeType and no.
			string key = string.Format("worker_{0}_{1}", itemList[i].workeType, itemList[i].no);
			
			GameObject worker = null;

			// Existing rows are reused and refilled in place; new rows come from the shared
			// worker/machine prefab.
			if(!mWorkerDic.ContainsKey(key)) {
				worker = Instantiate(mWorkerMachine) as GameObject;
				worker.name = key;
				worker.transform.parent = parentObj.transform;
				worker.transform.localPosition = new Vector3(0f, 0f, 0f);
				worker.transform.localScale = new Vector3(1f, 1f, 1f);

				mWorkerDic.Add(key, worker);
			} else {
				worker = mWorkerDic[key];
			}
			
			#region 상점 구인/우주선 캐릭터

			worker.transform.FindChild("star").GetComponent<UISprite>().spriteName = "p10_icon_star_7";
			worker.transform.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();

			string charImgName = string.Empty;
			string charType = string.Empty;

			if(itemList[i].workeType == 1) {
				// Image arrays are indexed by no minus one, so worker numbers start at 1, and the
				// workeType selects the farm or explore image set.
				charImgName = ImgDatas.FARM_ALIEN_WORKER_IMG[itemList[i].no-1];
				charType = "24_4_bg_package_img_icon1";
			} else if(itemList[i].workeType == 2) {
				charImgName = ImgDatas.EXPLORE_ALIEN_WORKER_IMG[itemList[i].no-1];
				charType = "24_4_bg_package_img_icon2";
			}
			
			worker.transform.FindChild("character").FindChild("symbol").GetComponent<UISprite>().spriteName = charType;

			worker.transform.FindChild("character").FindChild("icon").GetComponent<UISprite>().spriteName = charImgName;
			worker.transform.FindChild("character").FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();

			#endregion
			
			#region 상점 구인/우주선 캐릭터명
			
			worker.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(itemList[i].name);
			
			#endregion
			
			#region 혜택(농부/탐험가) 정보
			
			if(itemList[i].workeType == 1) {
				
				FarmerData alien = DataManager.Instance.FindFarmerAlienData(itemList[i].no);
				
				worker.transform.FindChild("farmer_info").FindChild("value1_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}", alien.minProduce, alien.maxProduce);
				
				worker.transform.FindChild("farmer_info").FindChild("value2_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}{2}", alien.minAutoAcquire, alien.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
				
				// critical is shown as a percentage, for example 0.05 becomes "5%".
				worker.transform.FindChild("farmer_info").FindChild("value3_Label").GetComponent<UILabel>().text = 
					string.Format("{0}%", (alien.critical * 100));
				
				worker.transform.FindChild("farmer_info").FindChild("value4_Label").GetComponent<UILabel>().text = 
					string.Format(Localization.Get("INGAME_SCRIPT_104"), alien.rareRate);
				
				worker.transform.FindChild("farmer_info").gameObject.SetActive(true);
				worker.transform.FindChild("explorer_info").gameObject.SetActive(false);
				
			} else if(itemList[i].workeType == 2) {
				
				ExplorerData alien = DataManager.Instance.FindExplorerAlienData(itemList[i].no);
				
				worker.transform.FindChild("explorer_info").FindChild("value1_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}", alien.minCollect, alien.maxCollect);
				
				worker.transform.FindChild("explorer_info").FindChild("value2_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}{2}", alien.minCollectSpeed, alien.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
				
				worker.transform.FindChild("explorer_info").FindChild("value3_Label").GetComponent<UILabel>().text = 
					alien.collectCount.ToString("N0");
				
				worker.transform.FindChild("explorer_info").FindChild("value4_Label").GetComponent<UILabel>().text = 
					string.Format(Localization.Get("INGAME_SCRIPT_105"), alien.rareRate);
				
				worker.transform.FindChild("farmer_info").gameObject.SetActive(false);
				worker.transform.FindChild("explorer_info").gameObject.SetActive(true);
			}
			
			#endregion
			
			#region 구입가 정보
			
			string priceColor = string.Empty;
			string priceIcon = string.Empty;
			
			// Material type 1 gets the leaf button with green markup and type 2 the "btn_v" button
			// with purple markup, using NGUI [RRGGBB]…[-] color tags; any other type leaves the
			// format empty, so the label text is empty.
			if(itemList[i].materialType == 1) {
				priceIcon = "btn_leaf";
				priceColor = "[9BFF47]{0}[-]";
			} else if(itemList[i].materialType == 2) {
				priceIcon = "btn_v";
				priceColor = "[BF47FF]{0}[-]";
			}
			
			worker.transform.FindChild("buy_material").GetComponent<UISprite>().spriteName = priceIcon;
			worker.transform.FindChild("buy_material").FindChild("icon").GetComponent<UISprite>().spriteName = 
				string.Format("special_item_{0}_{1}", itemList[i].materialType, itemList[i].materialNo);
			worker.transform.FindChild("buy_material").FindChild("Label").GetComponent<UILabel>().text = 
				string.Format(priceColor, itemList[i].materialCount.ToString("N0"));
			
			// Routes the button's click to this object so it arrives in OnClick as "buy_material".
			worker.transform.FindChild("buy_material").GetComponent<ClickEventReceiver>().Reciver = this.gameObject;

			#endregion
			
			#region 정렬시 구인 타입, 구입가 순서 설정
			
			ShopWorker_Sorting_Data sorting = worker.GetComponent<ShopWorker_Sorting_Data>();
			// Stores the workeType and material count that compare2 sorts by.
			sorting.SetData(itemList[i].workeType, itemList[i].materialCount);
			
			#endregion
		}

		if(parentObj != null) {
			// Asks the NGUI grid to lay out its children again, applying the custom sort, once all
			// rows are bound.
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// 상점 우주선
	/// </summary>
	/// <param name="itemList">Item list.</param>
	/// <param name="parentObj">Parent object.</param>
	private void BindMachineData(List<SpaceMachineData> itemList, GameObject parentObj) {
		for(int i = 0; i < itemList.Count; i++) {
			string key = string.Format("machine_{0}_{1}", itemList[i].workeType, itemList[i].no);
			
			GameObject worker = null;
			
			if(!mMachineDic.ContainsKey(key)) {
				worker = Instantiate(mWorkerMachine) as GameObject;
				worker.name = key;
				worker.transform.parent = parentObj.transform;
				worker.transform.localPosition = new Vector3(0f, 0f, 0f);
				worker.transform.localScale = new Vector3(1f, 1f, 1f);
				
				mMachineDic.Add(key, worker);
			} else {
				worker = mMachineDic[key];
			}
			
			#region 상점 캐릭터
			
			// Machines use a different star sprite from workers; otherwise the row layout is
			// shared.
			worker.transform.FindChild("star").GetComponent<UISprite>().spriteName = "p23_1_icon_star_8";
			worker.transform.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();

			string charImgName = string.Empty;
			string charType = string.Empty;
			
			if(itemList[i].workeType == 1) {
				charImgName = ImgDatas.FARM_SPACE_MACHINE_IMG[itemList[i].no-1];
				charType = "24_4_bg_package_img_icon1";
			} else if(itemList[i].workeType == 2) {
				charImgName = ImgDatas.EXPLORE_SPACE_MACHINE_IMG[itemList[i].no-1];
				charType = "24_4_bg_package_img_icon2";
			}
			
			worker.transform.FindChild("character").FindChild("symbol").GetComponent<UISprite>().spriteName = charType;
			worker.transform.FindChild("character").FindChild("icon").GetComponent<UISprite>().spriteName = charImgName;
			worker.transform.FindChild("character").FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
			// The icon's scale is set after MakePixelPerfect, so the 0.6 reduction is the last
			// size change applied.
			worker.transform.FindChild("character").FindChild("icon").transform.localScale = new Vector3(0.6f, 0.6f, 1f);
			
			#endregion
			
			#region 상점 캐릭터명
			
			worker.transform.FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(itemList[i].name);
			
			#endregion
			
			#region 혜택(농부/탐험가) 정보
			
			if(itemList[i].workeType == 1) {
				
				// Machine stats are read from the same farmer and explorer tables as workers,
				// looked up by the machine's no.
				FarmerData alien = DataManager.Instance.FindFarmerAlienData(itemList[i].no);
				
				worker.transform.FindChild("farmer_info").FindChild("value1_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}", alien.minProduce, alien.maxProduce);
				
				worker.transform.FindChild("farmer_info").FindChild("value2_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}{2}", alien.minAutoAcquire, alien.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
				
				worker.transform.FindChild("farmer_info").FindChild("value3_Label").GetComponent<UILabel>().text = 
					string.Format("{0}%", (alien.critical * 100));
				
				worker.transform.FindChild("farmer_info").FindChild("value4_Label").GetComponent<UILabel>().text = 
					string.Format(Localization.Get("INGAME_SCRIPT_104"), alien.rareRate);
				
				worker.transform.FindChild("farmer_info").gameObject.SetActive(true);
				worker.transform.FindChild("explorer_info").gameObject.SetActive(false);
				
			} else if(itemList[i].workeType == 2) {
				
				ExplorerData alien = DataManager.Instance.FindExplorerAlienData(itemList[i].no);
				
				worker.transform.FindChild("explorer_info").FindChild("value1_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}", alien.minCollect, alien.maxCollect);
				
				worker.transform.FindChild("explorer_info").FindChild("value2_Label").GetComponent<UILabel>().text = 
					string.Format("{0}~{1}{2}", alien.minCollectSpeed, alien.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
				
				worker.transform.FindChild("explorer_info").FindChild("value3_Label").GetComponent<UILabel>().text = 
					alien.collectCount.ToString("N0");
				
				worker.transform.FindChild("explorer_info").FindChild("value4_Label").GetComponent<UILabel>().text = 
					string.Format(Localization.Get("INGAME_SCRIPT_105"), alien.rareRate);
				
				worker.transform.FindChild("farmer_info").gameObject.SetActive(false);
				worker.transform.FindChild("explorer_info").gameObject.SetActive(true);
			}
			
			#endregion
			
			#region 구입가 정보
			
			string priceColor = string.Empty;
			string priceIcon = string.Empty;
			
			if(itemList[i].materialType == 1) {
				priceIcon = "btn_leaf";
				priceColor = "[9BFF47]{0}[-]";
			} else if(itemList[i].materialType == 2) {
				priceIcon = "btn_v";
				priceColor = "[BF47FF]{0}[-]";
			}
			
			worker.transform.FindChild("buy_material").GetComponent<UISprite>().spriteName = priceIcon;
			worker.transform.FindChild("buy_material").FindChild("icon").GetComponent<UISprite>().spriteName = 
				string.Format("special_item_{0}_{1}", itemList[i].materialType, itemList[i].materialNo);
			worker.transform.FindChild("buy_material").FindChild("Label").GetComponent<UILabel>().text = 
				string.Format(priceColor, itemList[i].materialCount.ToString("N0"));
			
			worker.transform.FindChild("buy_material").GetComponent<ClickEventReceiver>().Reciver = this.gameObject;
			
			#endregion
			
			#region 정렬시 구인 타입, 구입가 순서 설정
			
			ShopWorker_Sorting_Data sorting = worker.GetComponent<ShopWorker_Sorting_Data>();
			sorting.SetData(itemList[i].workeType, itemList[i].materialCount);
			
			#endregion
		}
		
		if(parentObj != null) {
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	
	/// <summary>
	/// 상점 케쉬
	/// </summary>
	private void ViewCashItemData() {

		// Cash rows are cached by product code (column 0), so a second enable only refreshes their
		// labels.
		GameObject itemObj = CreateItemObject(mCashListPanel, 150, "Cash");
		
		for(int i = 0; i < Strings.BILLING_GROUP_JEWEL.Length; i++) {
			string key = Strings.BILLING_GROUP_JEWEL[i][0];
			
			GameObject item = null;

			if(!mCashDic.ContainsKey(key)) {

				#region cash or cashOnePlusOne 인지 판단
				
				// Column 4 equal to "1" selects the one-plus-one prefab, which has two icon images
				// and a bonus label; any other value uses the plain cash prefab.
				if("1".Equals(Strings.BILLING_GROUP_JEWEL[i][4])) {	// cashOnePlusOne
					
					item = Instantiate(mCashOnePlusOne) as GameObject;

				} else {	// cash
					
					item = Instantiate(mCash) as GameObject;

				}
				
				#endregion
				
				item.name = key;
				item.transform.parent = itemObj.transform;
				item.transform.localPosition = new Vector3(0f, 0f, 0f);
				item.transform.localScale = new Vector3(1f, 1f, 1f);
				
				mCashDic.Add(key, item);
			} else {
				item = mCashDic[key];
			}
			

			#region 기초 아이템
			
			if("1".Equals(Strings.BILLING_GROUP_JEWEL[i][4])) {	// cashOnePlusOne
				
				// The one-plus-one and plain variants offset the row index differently to pick the
				// gem sprite: i+3 and i-2 respectively.
				string imgName = string.Format("p22_gem{0}", i+3);
				item.transform.FindChild("icon").FindChild("img1").GetComponent<UISprite>().spriteName = imgName;
				item.transform.FindChild("icon").FindChild("img2").GetComponent<UISprite>().spriteName = imgName;
				
				// The shown total is the base amount plus the bonus, for example columns 2 and 3
				// of 100 and 20 display 120.
				int cash = (int.Parse(Strings.BILLING_GROUP_JEWEL[i][2]) + int.Parse(Strings.BILLING_GROUP_JEWEL[i][3]));
				item.transform.FindChild("icon").FindChild("Label").GetComponent<UILabel>().text = 
					string.Format(Localization.Get("INGAME_SCRIPT_75"), cash.ToString("N0"));
				
				item.transform.FindChild("bonus_Label").GetComponent<UILabel>().text = 
					string.Format(Localization.Get("INGAME_SCRIPT_76"), int.Parse(Strings.BILLING_GROUP_JEWEL[i][3]).ToString("N0"));
				
			} else {	// cash
				
				string imgName = string.Format("p22_gem{0}", i-2);
				item.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = imgName;
				
				item.transform.FindChild("bonus").FindChild("Label").GetComponent<UILabel>().text = 
					string.Format("BONUS+{0}{1}", int.Parse(Strings.BILLING_GROUP_JEWEL[i][3]).ToString("N0"), Localization.Get("INGAME_SCRIPT_68"));
				
			}
			
			#endregion
			
			#region 아이템명
			
			item.transform.FindChild("name_Label").GetComponent<UILabel>().text = 
				string.Format(Localization.Get("INGAME_SCRIPT_77"), int.Parse(Strings.BILLING_GROUP_JEWEL[i][2]).ToString("N0"));
			
			#endregion
			
			#region 구매 금액 설정
			
			// Column 1 is a localization key whose text must parse as a float price; that price is
			// formatted by Strings.PriceText and followed by a localized suffix.
			float price = float.Parse(Localization.Get(Strings.BILLING_GROUP_JEWEL[i][1]));

			item.transform.FindChild("billing_buy").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = 
				string.Format("{0}{1}", Strings.PriceText(price), Localization.Get("INGAME_SCENE_159"));
			
			item.transform.FindChild("billing_buy").GetComponent<ClickEventReceiver>().Reciver = this.gameObject;
			
			#endregion
		}
	}
	
	/// <summary>
	/// 상점 아이템 정렬
	/// </summary>
	/// <returns>The comparer.</returns>
	/// <param name="t1">T1.</param>
	/// <param name="t2">T2.</param>
	public int compare2(Transform t1, Transform t2){
		
		// Orders rows by material count ascending and breaks ties by workeType. Prices 300 and 150
		// put the 150 row first, and two rows at 150 with types 2 and 1 put type 1 first; a null
		// transform compares equal.
		if(t1 != null && t2 != null) {
			
			ShopWorker_Sorting_Data sorting1 = t1.GetComponent<ShopWorker_Sorting_Data>();
			ShopWorker_Sorting_Data sorting2 = t2.GetComponent<ShopWorker_Sorting_Data>();
			
			if(sorting1.mPrice > sorting2.mPrice) {
				return 1;
			} else if(sorting1.mPrice < sorting2.mPrice) {
				return -1;
			} else {
				if(sorting1.mType > sorting2.mType) {
					return 1;
				} else if(sorting1.mType < sorting2.mType) {
					return -1;
				} else {
					return 0;
				}
			}
		}
		
		return 0;
	}
}
