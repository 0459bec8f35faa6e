/*
 * Runs an in-game package shop popup whose tabs follow the TAB_TITLE order: starter,
 * period-limited, alien worker, space machine and rare packages. It also has a cumulative-spend
 * reward panel. On enable it loads the user data, redraws every section from data lookups, starts
 * a once-per-second poll of the spend reward state, and checks the tab named by the static
 * mTabTitle. OnClick routes clicks by GameObject name. Package buttons start in-app purchases;
 * their product ids come from object names, from constants, or from hidden labels filled during
 * redraw. Reward buttons claim a tier, and close may store a reopen time before closing. ud must
 * be assigned before the draw and poll methods run, because they read it.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackagePopup_Event : EventManager
{
	/// <summary>
	/// Tab toggles in TAB_TITLE order; ViewUIFlag checks the one whose index equals the ordinal of
	/// mTabTitle.
	/// </summary>
	public UIToggle[] mTabs;
	/// <summary>
	/// Starter package entries. Each GameObject's name is the product id sent on purchase and the
	/// key passed to IsPackageItem. Indexes 0 to 3 get their price from fixed localization keys.
	/// </summary>
	public GameObject[] mStartPackageItems;
	public GameObject mPeriodLimitTitle;
	public GameObject mPeriodLimitItem1;
	public GameObject mPeriodLimitItem2;
	public GameObject mPeriodLimitBottomBox1;
	public GameObject mPeriodLimitBottomBox2;
	/// <summary>
	/// Holds the alien bundle product id from ViewAlienData until a purchase click reads and
	/// empties it; it is written only when two or more aliens are missing.
	/// </summary>
	public UILabel mAlienHidden;
	public UILabel mAlienTopTitle;
	public UILabel mAlienTitle;
	public GameObject mAlienObj;
	public GameObject mAlienObjParent;
	public UILabel mAlienComment;
	public GameObject mAlienItemBox2;
	public GameObject mAlienBuyBtn;
	public GameObject mAlienLockBtn;
	/// <summary>
	/// Holds the machine bundle product id from ViewMachineData until a purchase click reads and
	/// empties it; it is written only when two or more machines are missing.
	/// </summary>
	public UILabel mMachineHidden;
	public UILabel mMachineTopTitle;
	public UILabel mMachineTitle;
	/// <summary>
	/// Six machine objects: type 1 machines 1 to 3 sit at indexes 0 to 2, and type 2 machines 1 to
	/// 3 at indexes 3 to 5.
	/// </summary>
	public GameObject[] mMachineObjects;
	public GameObject mMachineGemObject;
	public UILabel mMachineComment;
	public GameObject mMachineBuyBtn;
	public GameObject mMachineLockBtn;
	public GameObject[] mRarePackageItems;
	/// <summary>
	/// Spend reward panels for tiers 0 to 3; tier 4 reuses index 3. ViewBuyRewardData fills
	/// character previews only from index 1 up.
	/// </summary>
	public GameObject[] mBuyRewards;
	/// <summary>
	/// Optional toggle read on close; when active and on, closing also stores the next reopen time.
	/// </summary>
	public GameObject mCheck;
	/// <summary>
	/// Guards against repeat reward claims: set on a claim click and cleared by FirstBuyCheckInvoke
	/// on each tick where the current tier is claimable.
	/// </summary>
	private bool mRewardFlag;

	/// <summary>
	/// Static, so it can be set before the popup is enabled; OnDisable resets it to STARTER so the
	/// next open defaults to the first tab.
	/// </summary>
	public static TAB_TITLE mTabTitle = TAB_TITLE.STARTER;

	/// <summary>
	/// Fetched in OnEnable; the alien, machine and spend reward code read billing totals and stored
	/// package lists from it.
	/// </summary>
	private UserData ud;
	/// <summary>
	/// Row k holds x offsets for k + 2 alien icons, spaced 76 units apart and centred on zero. The
	/// row index is the tier type from ViewAlienData, e.g. type 2 gives four icons at -114, -38, 38
	/// and 114.
	/// </summary>
	private int[][] mAlienPosX = new int[][]{
		new int[]{-38, 38},
		new int[]{-76, 0, 76},
		new int[]{-114, -38, 38, 114},
		new int[]{-152, -76, 0, 76, 152},
		new int[]{-190, -114, -38, 38, 114, 190},
	};

	/// <summary>
	/// Value order matches mTabs indexes, since ViewUIFlag checks the toggle at the ordinal.
	/// </summary>
	public enum TAB_TITLE
	{
		STARTER,
		PERIOD_LIMIT,
		ALIEN_WORKER,
		SPACE_MACHINE,
		RARE
	}

	private void OnEnable()
	{
		// Must run first: ViewAllData and the polling started by CheckFirstBilling both read ud.
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		ViewAllData();
		CheckFirstBilling();

		// Tab selection comes after all content is drawn.
		ViewUIFlag();
	}

	private void OnDisable()
	{
		// The next open starts on the starter tab unless mTabTitle is set again first.
		mTabTitle = TAB_TITLE.STARTER;
	}

	/// <summary>
	/// Checks only the toggle whose index equals the ordinal of mTabTitle and unchecks every other
	/// one; e.g. SPACE_MACHINE (3) checks mTabs[3]. If mTabs is shorter than that ordinal, all
	/// toggles end up unchecked.
	/// </summary>
	private void ViewUIFlag()
	{
		switch (mTabTitle) {
		case TAB_TITLE.STARTER:
			for( int i = 0 ; i < mTabs.Length ; i++ ) {
				if( i == 0 ) {
					mTabs[i].Set( true ,true);
				}else {
					mTabs[i].Set( false ,true);
				}
			}
			break;
		case TAB_TITLE.PERIOD_LIMIT:
			for( int i = 0 ; i < mTabs.Length ; i++ ) {
				if( i == 1 ) {
					mTabs[i].Set( true ,true);
				}else {
					mTabs[i].Set( false ,true);
				}
			}
			break;
		case TAB_TITLE.ALIEN_WORKER:
			for( int i = 0 ; i < mTabs.Length ; i++ ) {
				if( i == 2 ) {
					mTabs[i].Set( true ,true);
				}else {
					mTabs[i].Set( false ,true);
				}
			}
			break;
		case TAB_TITLE.SPACE_MACHINE:
			for( int i = 0 ; i < mTabs.Length ; i++ ) {
				if( i == 3 ) {
					mTabs[i].Set( true ,true);
				}else {
					mTabs[i].Set( false ,true);
				}
			}
			break;
		case TAB_TITLE.RARE:
			for( int i = 0 ; i < mTabs.Length ; i++ ) {
				if( i == 4 ) {
					mTabs[i].Set( true ,true);
				}else {
					mTabs[i].Set( false ,true);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Each section reads its own data, so the calls do not depend on each other's order.
	/// ViewAlienData removes its previous icon container first, so repeated calls do not keep
	/// adding containers.
	/// </summary>
	public void ViewAllData()
	{
		ViewStartPackageData();

		ViewPeriodLimitData();

		ViewAlienData();

		ViewMachineData();

		ViewRareData();

		ViewBuyRewardData();
	}

	public override void OnClick (GameObject gui)
	{
		DebugMode.log (gui.name);

		// Generic package button: the parent object's name is used as the product id, so starter
		// and rare entries must be named after their products.
		if ("buy_btn".Equals (gui.name)) {
			if (gui.transform.parent.name.IndexOf ("sft_start_pck") >= 0
				|| gui.transform.parent.name.IndexOf ("sft_rare_pck") >= 0) {
				// The billing type is set before the purchase call: 2 for these packages and the
				// alien/machine bundles, 3 for the limited-sale buttons.
				StartMain.mBillingType = 2;
				Singleton<BecomeInappManager>.Instance.InappPurchase (gui.transform.parent.name);
			}
		} else if (gui.name.IndexOf ("sft_lmtsale") >= 0) {
			// Each limited-sale button name maps to a BILLING_PERIOD constant. CheckCharacter then
			// skips the purchase if the period farmer is already owned.
			if ("sft_lmtsale3_33000".Equals (gui.name)) {
				StartMain.mBillingType = 3;
				string product_id = Strings.BILLING_PERIOD_55000;
				CheckCharacter (product_id);
			} else if ("sft_lmtsale4_55000".Equals (gui.name)) {
				StartMain.mBillingType = 3;
				string product_id = Strings.BILLING_PERIOD_77000;
				CheckCharacter (product_id);
			}
		} else if ("sft_alien_pck".Equals (gui.name) || "sft_machine_pck".Equals (gui.name)) {
			StartMain.mBillingType = 2;
			// Stays empty if neither branch matches, though the outer test guarantees one does.
			string product_id = string.Empty;
			if ("sft_alien_pck".Equals (gui.name)) {
				// Reading consumes the id: the label is emptied here and refilled only by
				// ViewAlienData or ViewMachineData.
				product_id = mAlienHidden.text;
				mAlienHidden.text = string.Empty;
			} else if ("sft_machine_pck".Equals (gui.name)) {
				product_id = mMachineHidden.text;
				mMachineHidden.text = string.Empty;
			}
			Singleton<BecomeInappManager>.Instance.InappPurchase (product_id);
		} else if ("get_first_buy".Equals (gui.name)) {
			// The four reward buttons pass tiers 1 to 4 to BuyReward. The flag blocks further
			// claims until FirstBuyCheckInvoke sees a claimable tier again and clears it.
			if( mRewardFlag ) {
				return ;
			}
			mRewardFlag = true;
			MonoSingleton<InappRewardManager>.Instance.BuyReward (1);
		} else if ("get_second_buy".Equals (gui.name)) {
			if( mRewardFlag ) {
				return ;
			}
			mRewardFlag = true;
			MonoSingleton<InappRewardManager>.Instance.BuyReward (2);
		} else if ("get_third_buy".Equals (gui.name)) {
			if( mRewardFlag ) {
				return ;
			}
			mRewardFlag = true;
			MonoSingleton<InappRewardManager>.Instance.BuyReward (3);
		} else if ("get_fourth_buy".Equals (gui.name)) {
			if( mRewardFlag ) {
				return ;
			}
			mRewardFlag = true;
			MonoSingleton<InappRewardManager>.Instance.BuyReward (4);
		} else if ("close".Equals (gui.name)) {
			// The reopen toggle counts only while mCheck is active; when it is on, SeveCloseTime
			// stores the reopen time and then closes.
			if( mCheck.activeSelf ) {
				if( mCheck.GetComponent<UIToggle>().value ) {
					SeveCloseTime ();
				}else {
					MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
				}
			}else {
				MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
			}
		}
	}

	/// <summary>
	/// Fills the farmer and explorer previews for reward panels 1 and up. Entry i-1 of
	/// Strings.BILLING_REWARD is parsed as [farmer number, explorer number]. Panel 0 is skipped, so
	/// BILLING_REWARD needs at least mBuyRewards.Length - 1 entries.
	/// </summary>
	private void ViewBuyRewardData()
	{
		for( int i = 1; i < mBuyRewards.Length ; i++ ) {
			string[] sArr = Strings.BILLING_REWARD[i-1];

			int farmer_no = int.Parse(sArr[0]);
			FarmerData farmerData = MonoSingleton<DataManager>.Instance.FindFarmerData (farmer_no);

			// The rating text comes from the INGAME_SCRIPT_80 template filled with the record's
			// rating.
			mBuyRewards[i].transform.FindChild("character1").FindChild("rating").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_80"), farmerData.rating);
			// Sprite names follow fc_<no> for farmers and ec_<no> for explorers; MakePixelPerfect
			// then resizes the widget to the new sprite.
			mBuyRewards[i].transform.FindChild("character1").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", farmerData.no );
			mBuyRewards[i].transform.FindChild("character1").GetComponent<UISprite>().MakePixelPerfect();
			// NGUI colour markup: [9cfaf7] tints the localized name and [-] ends the tint.
			mBuyRewards[i].transform.FindChild("character1").FindChild("Label").GetComponent<UILabel>().text = string.Format("{0} [9cfaf7]{1}[-]", Localization.Get("INGAME_SCRIPT_70"), Localization.Get(farmerData.name));

			int explorer_no = int.Parse(sArr[1]);
			ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData (explorer_no);
			
			mBuyRewards[i].transform.FindChild("character2").FindChild("rating").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_80"), explorerData.rating);
			mBuyRewards[i].transform.FindChild("character2").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", explorerData.no );
			mBuyRewards[i].transform.FindChild("character2").GetComponent<UISprite>().MakePixelPerfect();
			mBuyRewards[i].transform.FindChild("character2").FindChild("Label").GetComponent<UILabel>().text = string.Format("{0} [9cfaf7]{1}[-]", Localization.Get("INGAME_SCRIPT_59"), Localization.Get(explorerData.name));
		}
	}

	/// <summary>
	/// Stores the next calendar midnight after the server time. AddDays(1), then formatting to date
	/// only and parsing back, drops the time of day. A server time of 23:10 yields 00:00:00 of the
	/// next day, 50 minutes later, while 00:05 yields almost 24 hours. The popup closes afterwards
	/// either way.
	/// </summary>
	private void SeveCloseTime()
	{
		DateTime date = DateTime.Parse (StartMain.serverTime);
		DateTime addDate = date.AddDays (1);
		DateTime checkDate = DateTime.Parse (addDate.ToString ("yyyy-MM-dd"));
		PlayerPrefsManager.setPrefsString ("package_popup_open_time", checkDate.ToString("yyyy-MM-dd HH:mm:ss"));
		MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
	}

	/// <summary>
	/// Prices come from localization keys chosen by index 0 to 3; an item past index 3 keeps price
	/// 0. Each price is parsed from text as a float and formatted through PriceText into the
	/// INGAME_SCENE_52 template.
	/// </summary>
	private void ViewStartPackageData()
	{
		for( int i = 0; i < mStartPackageItems.Length ; i++ ) {
			GameObject go = mStartPackageItems[i];
			float price = 0.0f;
			switch (i) {
			case 0:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_5500") );
				break;
			case 1:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_11000") );
				break;
			case 2:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_55000") );
				break;
			case 3:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_110000") );
				break;
			}
			
			go.transform.FindChild("buy_btn").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(price));
			
			// Items already bought (IsPackageItem on the object name) show buy_lock instead of
			// buy_btn; the two are always set to opposite states.
			if( MonoSingleton<DataManager>.Instance.IsPackageItem(go.name) ){
				go.transform.FindChild("buy_btn").gameObject.SetActive(false);
				go.transform.FindChild("buy_lock").gameObject.SetActive(true);
			}else {
				go.transform.FindChild("buy_btn").gameObject.SetActive(true);
				go.transform.FindChild("buy_lock").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Draws the period sale: the date range, farmer and explorer cards, a summary repeated in both
	/// bottom boxes, and two sale buttons that are hidden once the farmer is owned.
	/// </summary>
	private void ViewPeriodLimitData()
	{
		PeriodLimitData data = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();

		FarmerData farmerData = MonoSingleton<DataManager>.Instance.FindFarmerData(data.farmerNo);
		ExplorerData explorerData = MonoSingleton<DataManager>.Instance.FindExplorerData(data.explorerNo);

		string txt = string.Empty;
		// English builds the range by hand: start day 3 of month 4 to day 17 of month 4 becomes
		// "3. Apr ~ 17. Apr". Other languages pass start month, start day, end month and end day
		// to INGAME_SCRIPT_89.
		if( "EN".Equals( Localization.language ) ) {
			txt = string.Format("{0}. {1} ~ {2}. {3}", data.startDate.Day, EnMonthStr(data.startDate.Month), data.endDate.Day, EnMonthStr( data.endDate.Month ) );
		}else {
			txt = string.Format( Localization.Get("INGAME_SCRIPT_89"), data.startDate.Month, data.startDate.Day, data.endDate.Month, data.endDate.Day );
		}
		mPeriodLimitTitle.transform.FindChild("period_Label").GetComponent<UILabel>().text = txt;
		
		// A null farmer leaves an empty name in the comment text.
		mPeriodLimitTitle.transform.FindChild("comment_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_90"), farmerData != null ? Localization.Get(farmerData.name) : string.Empty);

		string farmerInfo = string.Empty;
		string explorerInfo = string.Empty;

		// A missing farmer hides its card and leaves farmerInfo empty, so both bottom boxes show
		// blank text for it; the explorer card below works the same way.
		if (farmerData != null) {
			mPeriodLimitItem1.SetActive(true);

			farmerInfo = string.Format( "{0}({1})", Localization.Get(farmerData.name), Localization.Get("INGAME_SCRIPT_70"));
			mPeriodLimitItem1.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", farmerData.no );
			mPeriodLimitItem1.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
			mPeriodLimitItem1.transform.FindChild("info").FindChild("name_Label").GetComponent<UILabel>().text = string.Format( "{0}({1})", Localization.Get(farmerData.name), Localization.Get("INGAME_SCRIPT_70"));
			mPeriodLimitItem1.transform.FindChild("info").FindChild("info2_Label").FindChild("value_Label").GetComponent<UILabel>().text = farmerData.maxLevel.ToString();
			mPeriodLimitItem1.transform.FindChild("info").FindChild("info3_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", farmerData.minProduce, farmerData.maxProduce);
			mPeriodLimitItem1.transform.FindChild("info").FindChild("info4_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", farmerData.minAutoAcquire, farmerData.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
			// critical is a fraction scaled to a percentage: 0.25 displays as "25%".
			mPeriodLimitItem1.transform.FindChild("info").FindChild("info5_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}%", (farmerData.critical * 100.0f));
		}else {
			mPeriodLimitItem1.SetActive(false);
		}

		if (explorerData != null) {
			mPeriodLimitItem2.SetActive(true);

			explorerInfo = string.Format( "{0}({1})", Localization.Get(explorerData.name), Localization.Get("INGAME_SCRIPT_59"));
			mPeriodLimitItem2.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", explorerData.no );
			mPeriodLimitItem2.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
			mPeriodLimitItem2.transform.FindChild("info").FindChild("name_Label").GetComponent<UILabel>().text = string.Format("{0}({1})", Localization.Get(explorerData.name), Localization.Get("INGAME_SCRIPT_59"));
			mPeriodLimitItem2.transform.FindChild("info").FindChild("info2_Label").FindChild("value_Label").GetComponent<UILabel>().text = explorerData.maxLevel.ToString();
			mPeriodLimitItem2.transform.FindChild("info").FindChild("info3_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", explorerData.minCollect, explorerData.maxCollect);
			mPeriodLimitItem2.transform.FindChild("info").FindChild("info4_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", explorerData.minCollectSpeed, explorerData.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
			// "N0" adds group separators and no decimals, following the current culture.
			mPeriodLimitItem2.transform.FindChild("info").FindChild("info5_Label").FindChild("value_Label").GetComponent<UILabel>().text = explorerData.collectCount.ToString("N0");
		}else {
			mPeriodLimitItem2.SetActive(false);
		}

		// Both bottom boxes show the same farmer and explorer summary strings.
		mPeriodLimitBottomBox1.transform.FindChild("value1_Label").GetComponent<UILabel>().text = farmerInfo;
		mPeriodLimitBottomBox1.transform.FindChild("value2_Label").GetComponent<UILabel>().text = explorerInfo;

		mPeriodLimitBottomBox2.transform.FindChild("value1_Label").GetComponent<UILabel>().text = farmerInfo;
		mPeriodLimitBottomBox2.transform.FindChild("value2_Label").GetComponent<UILabel>().text = explorerInfo;

		// Box 1's button shows the INAPP_SFT_GEM_33000 price and box 2's the INAPP_SFT_GEM_55000
		// price. Both are parsed from localization text as floats.
		mPeriodLimitBottomBox1.transform.FindChild("sft_lmtsale3_33000").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(float.Parse(Localization.Get("INAPP_SFT_GEM_33000"))));
		mPeriodLimitBottomBox2.transform.FindChild("sft_lmtsale4_55000").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText(float.Parse(Localization.Get("INAPP_SFT_GEM_55000"))));

		// Owning the period farmer hides both sale buttons and shows get_fail in each box. This is
		// the same lookup CheckCharacter uses; explorer ownership is not checked.
		UserFarmerData userFarmerData = MonoSingleton<DataManager>.Instance.FindUserFarmerData (data.farmerNo, 1);
		if (userFarmerData != null) {
			mPeriodLimitBottomBox1.transform.FindChild("sft_lmtsale3_33000").gameObject.SetActive(false);
			mPeriodLimitBottomBox1.transform.FindChild("get_fail").gameObject.SetActive(true);
			mPeriodLimitBottomBox2.transform.FindChild("sft_lmtsale4_55000").gameObject.SetActive(false);
			mPeriodLimitBottomBox2.transform.FindChild("get_fail").gameObject.SetActive(true);
		} else {
			mPeriodLimitBottomBox1.transform.FindChild("sft_lmtsale3_33000").gameObject.SetActive(true);
			mPeriodLimitBottomBox1.transform.FindChild("get_fail").gameObject.SetActive(false);
			mPeriodLimitBottomBox2.transform.FindChild("sft_lmtsale4_55000").gameObject.SetActive(true);
			mPeriodLimitBottomBox2.transform.FindChild("get_fail").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Repeats the farmer ownership test from ViewPeriodLimitData at click time. When the farmer is
	/// owned it returns without purchasing or any message.
	/// </summary>
	private void CheckCharacter( string product_id )
	{
		PeriodLimitData data = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();
		UserFarmerData userFarmerData = MonoSingleton<DataManager>.Instance.FindUserFarmerData (data.farmerNo, 1);
		if (userFarmerData != null) {
			return ;
		}
		Singleton<BecomeInappManager>.Instance.InappPurchase(product_id);
	}

	/// <summary>
	/// Maps 1 to 12 to three-letter English month names; any other value gives an empty string.
	/// </summary>
	private string EnMonthStr( int monthNo )
	{
		string str = string.Empty;
		switch (monthNo) {
		case 1:
			str = "Jan";
			break;
		case 2:
			str = "Feb";
			break;
		case 3:
			str = "Mar";
			break;
		case 4:
			str = "Apr";
			break;
		case 5:
			str = "May";
			break;
		case 6:
			str = "Jun";
			break;
		case 7:
			str = "Jul";
			break;
		case 8:
			str = "Aug";
			break;
		case 9:
			str = "Sep";
			break;
		case 10:
			str = "Oct";
			break;
		case 11:
			str = "Nov";
			break;
		case 12:
			str = "Dec";
			break;
		}
		return str;
	}

	/// <summary>
	/// Offers a bundle of the alien workers the user lacks. With two or more missing, the offer is
	/// built from live lookups and may be buyable. Otherwise it is rebuilt from the stored
	/// ud.alienPackageID list, or all six when none is stored, and always shown locked.
	/// </summary>
	private void ViewAlienData()
	{
		// Removes the icon container from the previous draw; CreateItemObject below adds a new one
		// under the same name.
		if (mAlienObjParent.transform.FindChild ("item") != null) {
			Destroy (mAlienObjParent.transform.FindChild ("item").gameObject);
		}

		// Each entry is {type, no}: type 1 from the farmer loop, type 2 from the explorer loop,
		// numbers 1 to 3. Farmers come first, with at most six entries.
		List<Hashtable> hashList = new List<Hashtable>();

		int farmerNo;
		UserFarmerData farmerData;
		Hashtable farmerHash;
		for (farmerNo = 1; farmerNo<= 3; farmerNo++) {
			// A null result counts this worker as missing, adding it to the bundle.
			farmerData = MonoSingleton<DataManager>.Instance.FindUserFarmerData(farmerNo, 2);
			if( farmerData == null ) {
				farmerHash = new Hashtable();
				farmerHash.Add("type", 1);
				farmerHash.Add("no", farmerNo);
				hashList.Add( farmerHash );
			}
		}

		int explorerNo;
		UserExplorerData explorerData;
		Hashtable explorerHash;
		for (explorerNo = 1; explorerNo<= 3; explorerNo++) {
			explorerData = MonoSingleton<DataManager>.Instance.FindUserExplorerData(explorerNo, 2);
			if( explorerData == null ) {
				explorerHash = new Hashtable();
				explorerHash.Add("type", 2);
				explorerHash.Add("no", explorerNo);
				hashList.Add( explorerHash );
			}
		}

		int type = 0;
		string title = string.Empty;
		int price = 0;
		int alien_gem = 0;
		string product_id = string.Empty;
		// The missing count picks the tier: 6 gives type 4, 5 gives 3, 4 gives 2, 3 gives 1, and 0
		// to 2 give 0. The gem bonus is 850 × (6 − count), so 4 missing gives 1700. Six missing
		// gives no gems, and a price figure of 6 instead of 5.
		switch (hashList.Count) {
		case 0:
		case 1:
		case 2:
			type = 0;
			title = Localization.Get("INAPP_PACKAGE_17");
			price = 5;
			alien_gem = 3400;
			product_id = "sft_alien_pck5_55000";
			break;
		case 3:
			type = 1;
			title = Localization.Get("INAPP_PACKAGE_16");
			price = 5;
			alien_gem = 2550;
			product_id = "sft_alien_pck4_55000";
			break;
		case 4:
			type = 2;
			title = Localization.Get("INAPP_PACKAGE_15");
			price = 5;
			alien_gem = 1700;
			product_id = "sft_alien_pck3_55000";
			break;
		case 5:
			type = 3;
			title = Localization.Get("INAPP_PACKAGE_14");
			price = 5;
			alien_gem = 850;
			product_id = "sft_alien_pck2_55000";
			break;
		case 6:
			type = 4;
			title = Localization.Get("INAPP_PACKAGE_13");
			price = 6;
			alien_gem = 0;
			product_id = "sft_alien_pck1_55000";
			break;
		}

		// For counts 2 to 6 the posArray length is type + 2, which equals the count, so indexing
		// hashList by icon position stays in range.
		if( hashList.Count > 1 ) {
			mAlienHidden.text = product_id;

			mAlienTopTitle.text = string.Format(Localization.Get("INAPP_PACKAGE_12"), hashList.Count);
			mAlienTitle.text = title;

			GameObject item = CreateItemObject(mAlienObjParent);
			int[] posArray = mAlienPosX[type];
			for( int i = 0; i < posArray.Length; i++ ) {
				// Hashtable values are boxed ints, so the casts unbox the values stored above.
				Hashtable hash = hashList[i];
				int alienType = (int)hash ["type"];
				int alienNo = (int)hash ["no"];
				string alienSprite = AlienSpriteName (alienType, alienNo);                      
				
				// Each icon is a clone of mAlienObj named after its sprite; unit scale is applied
				// after reparenting under the container.
				GameObject alienIcon = Instantiate (mAlienObj) as GameObject;
				alienIcon.name = alienSprite;
				alienIcon.transform.parent = item.transform;
				alienIcon.transform.localPosition = new Vector3 (posArray [i], 0.0f, 0.0f);
				alienIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				alienIcon.GetComponent<UISprite> ().spriteName = alienSprite;
				alienIcon.GetComponent<UISprite>().MakePixelPerfect();
			}

			StringBuilder sb = new StringBuilder();
			for( int j = 0; j < hashList.Count ; j++ ) {
				Hashtable hash = hashList[j];
				int alienType = (int)hash ["type"];
				int alienNo = (int)hash ["no"];
				AlienWorkerData data = MonoSingleton<DataManager>.Instance.FindAlienWorkerData (alienNo, alienType);
				// Names are joined with "/" and no trailing slash, so three entries give "A/B/C".
				if (j == hashList.Count - 1) {
					sb.AppendFormat ("{0}", Localization.Get (data.name));
				}else {
					sb.AppendFormat ("{0}/", Localization.Get (data.name));
				}
			}

			// The localized template receives the joined names and the price figure chosen with
			// the tier.
			mAlienComment.text = string.Format(Localization.Get("INAPP_PACKAGE_19"), sb.ToString(), price);
			// With all six missing, the slot element replaces the gem bonus text.
			if( hashList.Count >= 6 ) {
				mAlienItemBox2.transform.FindChild("gem").gameObject.SetActive(false);
				mAlienItemBox2.transform.FindChild("slot").gameObject.SetActive(true);
			}else {
				mAlienItemBox2.transform.FindChild("gem").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INAPP_PACKAGE_20"), alien_gem.ToString("N0"));
				mAlienItemBox2.transform.FindChild("gem").gameObject.SetActive(true);
				mAlienItemBox2.transform.FindChild("slot").gameObject.SetActive(false);
			}

			// Buying needs at least three missing; exactly two shows the lock button instead.
			if (hashList.Count > 2) {						
				mAlienBuyBtn.transform.FindChild ("price_Label").GetComponent<UILabel> ().text 
					= string.Format (Localization.Get ("INGAME_SCENE_52"), Strings.PriceText (float.Parse (Localization.Get ("INAPP_SFT_GEM_55000"))));
				mAlienBuyBtn.SetActive(true);
				mAlienLockBtn.SetActive(false);
			} else {
				mAlienBuyBtn.SetActive (false);
				mAlienLockBtn.SetActive (true);
			}

			// If any package id in BILLING_PACKAGE_ALIEN is already purchased, buying is locked
			// regardless of the count.
			bool isBuyAlien = false;
			for( int i = 0; i <  Strings.BILLING_PACKAGE_ALIEN.Length ; i++ ) {
				if( MonoSingleton<DataManager>.Instance.IsPackageItem( Strings.BILLING_PACKAGE_ALIEN[i] ) ) {
					isBuyAlien = true;
					break;
				}
			}
			
			if( isBuyAlien ) {
				mAlienBuyBtn.SetActive(false);
				mAlienLockBtn.SetActive(true);
			}
		}else {
			// Zero or one missing. Tokens have the form "type_no", so "2_3" is type 2 number 3,
			// drawn with sprite n8.
			string bill = string.Empty;
			if( !string.Empty.Equals( ud.alienPackageID ) ) {
				bill = ud.alienPackageID;
			}else {
				bill = "1_1/1_2/1_3/2_1/2_2/2_3";
			}

			string[] tempArr = bill.Split('/');

			// Same tier table as the live branch, keyed by token count. No product id is chosen
			// because buying is locked in this branch.
			switch (tempArr.Length) {
			case 0:
			case 1:
			case 2:
				type = 0;
				title = Localization.Get("INAPP_PACKAGE_17");
				price = 5;
				alien_gem = 3400;
				break;
			case 3:
				type = 1;
				title = Localization.Get("INAPP_PACKAGE_16");
				price = 5;
				alien_gem = 2550;
				break;
			case 4:
				type = 2;
				title = Localization.Get("INAPP_PACKAGE_15");
				price = 5;
				alien_gem = 1700;
				break;
			case 5:
				type = 3;
				title = Localization.Get("INAPP_PACKAGE_14");
				price = 5;
				alien_gem = 850;
				break;
			case 6:
				type = 4;
				title = Localization.Get("INAPP_PACKAGE_13");
				price = 6;
				alien_gem = 0;
				break;
			}

			mAlienTopTitle.text = string.Format(Localization.Get("INAPP_PACKAGE_12"), tempArr.Length);
			mAlienTitle.text = title;

			GameObject item = CreateItemObject(mAlienObjParent);
			int[] posArray = mAlienPosX[type];
			// The icon count comes from the tier, so the stored list must have at least as many
			// tokens as posArray has entries.
			for( int j = 0; j < posArray.Length; j++ ) {
				int alienType = int.Parse( tempArr[j].Split('_')[0] );
				int alienNo = int.Parse( tempArr[j].Split('_')[1] );
				string alienSprite = AlienSpriteName (alienType, alienNo);                      
				
				GameObject alienIcon = Instantiate (mAlienObj) as GameObject;
				alienIcon.name = alienSprite;
				alienIcon.transform.parent = item.transform;
				alienIcon.transform.localPosition = new Vector3 (posArray [j], 0.0f, 0.0f);
				alienIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				alienIcon.GetComponent<UISprite> ().spriteName = alienSprite;
				alienIcon.GetComponent<UISprite>().MakePixelPerfect();
			}

			StringBuilder sb = new StringBuilder();
			for( int j = 0; j < tempArr.Length ; j++ ) {
				int alienType = int.Parse( tempArr[j].Split('_')[0] );
				int alienNo = int.Parse( tempArr[j].Split('_')[1] );
				AlienWorkerData data = MonoSingleton<DataManager>.Instance.FindAlienWorkerData (alienNo, alienType);
				if (j == tempArr.Length - 1) {
					sb.AppendFormat ("{0}", Localization.Get (data.name));
				}else {
					sb.AppendFormat ("{0}/", Localization.Get (data.name));
				}
			}

			mAlienComment.text = string.Format(Localization.Get("INAPP_PACKAGE_19"), sb.ToString(), price);
			if( tempArr.Length >= 6 ) {
				mAlienItemBox2.transform.FindChild("gem").gameObject.SetActive(false);
				mAlienItemBox2.transform.FindChild("slot").gameObject.SetActive(true);
			}else {
				mAlienItemBox2.transform.FindChild("gem").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INAPP_PACKAGE_20"), alien_gem.ToString("N0"));
				mAlienItemBox2.transform.FindChild("gem").gameObject.SetActive(true);
				mAlienItemBox2.transform.FindChild("slot").gameObject.SetActive(false);
			}

			// Always locked here, whatever the stored list holds.
			mAlienBuyBtn.SetActive (false);
			mAlienLockBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Creates an empty container named "item" at the parent's origin with unit scale;
	/// ViewAlienData finds and destroys it by that name on the next draw.
	/// </summary>
	private GameObject CreateItemObject( GameObject parentObject ) {
		GameObject newItem = new GameObject ("item");
		newItem.name = "item";
		newItem.transform.parent = parentObject.transform;
		newItem.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		newItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		return newItem;
	}

	/// <summary>
	/// Type 1 numbers 1 to 3 map to n3 to n5, and type 2 numbers to n6 to n8; any other pair falls
	/// back to n3.
	/// </summary>
	private string AlienSpriteName( int type, int no) {
		string name = "n3";
		if (type == 1) {
			switch (no) {
			case 1:
				name = "n3";
				break;
			case 2:
				name = "n4";
				break;
			case 3:
				name = "n5";
				break;
			}
		} else if (type == 2) {
			switch (no) {
			case 1:
				name = "n6";
				break;
			case 2:
				name = "n7";
				break;
			case 3:
				name = "n8";
				break;
			}
		}
		return name;
	}

	/// <summary>
	/// Same flow as ViewAlienData for space machines. Instead of spawning icons, it toggles the
	/// shadow on six fixed objects, and the comment text also carries the count and gem amount.
	/// </summary>
	private void ViewMachineData()
	{
		List<Hashtable> hashList = new List<Hashtable>();
		
		int farmMachineNo;
		UserFarmSpaceMachineData farmSpaceData;
		Hashtable farmerHash;
		for (farmMachineNo = 1; farmMachineNo<= 3; farmMachineNo++) {
			// A null result means the machine is missing and joins the bundle.
			farmSpaceData = MonoSingleton<DataManager>.Instance.FindUserFarmSpaceMachineData(farmMachineNo);
			if( farmSpaceData == null ) {
				farmerHash = new Hashtable();
				farmerHash.Add("type", 1);
				farmerHash.Add("no", farmMachineNo);
				hashList.Add( farmerHash );
			}
		}
		
		int exploreMachineNo;
		UserExploreSpaceMachineData exploreSpaceData;
		Hashtable explorerHash;
		for (exploreMachineNo = 1; exploreMachineNo<= 3; exploreMachineNo++) {
			exploreSpaceData = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData(exploreMachineNo);
			if( exploreSpaceData == null ) {
				explorerHash = new Hashtable();
				explorerHash.Add("type", 2);
				explorerHash.Add("no", exploreMachineNo);
				hashList.Add( explorerHash );
			}
		}
		
		string title = string.Empty;
		int gem = 0;
		string product_id = string.Empty;
		// The gem bonus is 1200 × (6 − count): 4800, 3600, 2400, 1200, then 0. Product ids step
		// down from pck5 to pck1 as the missing count rises.
		switch (hashList.Count) {
		case 0:
		case 1:
		case 2:
			title = Localization.Get("INAPP_PACKAGE_29");
			gem = 4800;
			product_id = "sft_machine_pck5_77000";
			break;
		case 3:
			title = Localization.Get("INAPP_PACKAGE_28");
			gem = 3600;
			product_id = "sft_machine_pck4_77000";
			break;
		case 4:
			title = Localization.Get("INAPP_PACKAGE_27");
			gem = 2400;
			product_id = "sft_machine_pck3_77000";
			break;
		case 5:
			title = Localization.Get("INAPP_PACKAGE_26");
			gem = 1200;
			product_id = "sft_machine_pck2_77000";
			break;
		case 6:
			title = Localization.Get("INAPP_PACKAGE_25");
			gem = 0;
			product_id = "sft_machine_pck1_77000";
			break;
		}
		
		if( hashList.Count > 1 ) {
			mMachineHidden.text = product_id;

			mMachineTopTitle.text = string.Format(Localization.Get("INAPP_PACKAGE_23"), hashList.Count );
			mMachineTitle.text = title;
			
			// Shades every machine, then unshades the missing ones. Type 1 number n uses index n -
			// 1 and type 2 uses n + 2, so type 2 number 1 lands on index 3.
			for( int i = 0; i < mMachineObjects.Length; i++ ) {
				mMachineObjects[i].transform.FindChild("shdow").gameObject.SetActive(true);
			}
			for( int i = 0; i < hashList.Count; i++ ) {
				Hashtable hash = hashList[i];
				int machineType = (int)hash ["type"];
				int machineNo = (int)hash ["no"];
				if( machineType == 1 ){
					mMachineObjects[machineNo-1].transform.FindChild("shdow").gameObject.SetActive(false);
				}else if( machineType == 2 ) {
					mMachineObjects[machineNo+2].transform.FindChild("shdow").gameObject.SetActive(false);
				}
			}

			// The gem object is hidden only when all six are missing.
			if( hashList.Count >= 6 ) {
				mMachineGemObject.SetActive(false);
			}else {
				mMachineGemObject.SetActive(true);
			}

			StringBuilder sb = new StringBuilder();
			for( int j = 0; j < hashList.Count ; j++ ) {
				Hashtable hash = hashList[j];
				int machineType = (int)hash ["type"];
				int machineNo = (int)hash ["no"];
				SpaceMachineData machineData = MonoSingleton<DataManager>.Instance.FindSpaceMachineData (machineNo, machineType);
				if (j == hashList.Count - 1) {
					sb.AppendFormat ("{0}", Localization.Get (machineData.name));
				}else {
					sb.AppendFormat ("{0}/", Localization.Get (machineData.name));
				}
			}

			string txt = string.Empty;
			// A full set uses INAPP_PACKAGE_22 with only the names; otherwise INAPP_PACKAGE_24
			// also receives the count and the "N0"-formatted gem amount.
			if( hashList.Count >= 6 ) {
				txt = string.Format( Localization.Get("INAPP_PACKAGE_22"), sb.ToString() );
			}else {
				txt = string.Format(Localization.Get("INAPP_PACKAGE_24"), sb.ToString(), hashList.Count, gem.ToString("N0"));
			}
			mMachineComment.text = txt;

			// Buying needs at least three missing machines; exactly two shows the lock.
			if (hashList.Count > 2) {						
				mMachineBuyBtn.transform.FindChild ("price_Label").GetComponent<UILabel> ().text 
					= string.Format (Localization.Get ("INGAME_SCENE_52"), Strings.PriceText (float.Parse (Localization.Get ("INAPP_SFT_GEM_77000"))));
				mMachineBuyBtn.SetActive(true);
				mMachineLockBtn.SetActive(false);
			} else {
				mMachineBuyBtn.SetActive (false);
				mMachineLockBtn.SetActive (true);
			}

			// If any package id in BILLING_PACKAGE_MACHINE is already purchased, buying is locked.
			bool isBuyMachine = false;
			for( int i = 0; i <  Strings.BILLING_PACKAGE_MACHINE.Length ; i++ ) {
				if( MonoSingleton<DataManager>.Instance.IsPackageItem( Strings.BILLING_PACKAGE_MACHINE[i] ) ) {
					isBuyMachine = true;
					break;
				}
			}
			
			if( isBuyMachine ) {
				mMachineBuyBtn.SetActive(false);
				mMachineLockBtn.SetActive(true);
			}
		}else {
			// Zero or one missing: uses the stored ud.machinePackageID tokens, or all six when
			// none is stored, with the same "type_no" format as the alien list.
			string bill = string.Empty;
			if( !string.Empty.Equals( ud.machinePackageID ) ) {
				bill = ud.machinePackageID;
			}else {
				bill = "1_1/1_2/1_3/2_1/2_2/2_3";
			}
			
			string[] tempArr = bill.Split('/');
			
			switch (tempArr.Length) {
			case 0:
			case 1:
			case 2:
				title = Localization.Get("INAPP_PACKAGE_29");
				gem = 4800;
				break;
			case 3:
				title = Localization.Get("INAPP_PACKAGE_28");
				gem = 3600;
				break;
			case 4:
				title = Localization.Get("INAPP_PACKAGE_27");
				gem = 2400;
				break;
			case 5:
				title = Localization.Get("INAPP_PACKAGE_26");
				gem = 1200;
				break;
			case 6:
				title = Localization.Get("INAPP_PACKAGE_25");
				gem = 0;
				break;
			}
			
			mMachineTopTitle.text = string.Format(Localization.Get("INAPP_PACKAGE_23"), tempArr.Length );
			mMachineTitle.text = title;
			
			for( int i = 0; i < mMachineObjects.Length; i++ ) {
				mMachineObjects[i].transform.FindChild("shdow").gameObject.SetActive(true);
			}
			// Stored tokens unshade machines with the same index rule as the live branch.
			for( int j = 0; j < tempArr.Length; j++ ) {
				int machineType = int.Parse( tempArr[j].Split('_')[0] );
				int machineNo = int.Parse( tempArr[j].Split('_')[1] );
				if( machineType == 1 ){
					mMachineObjects[machineNo-1].transform.FindChild("shdow").gameObject.SetActive(false);
				}else if( machineType == 2 ) {
					mMachineObjects[machineNo+2].transform.FindChild("shdow").gameObject.SetActive(false);
				}
			}
			
			if( tempArr.Length >= 6 ) {
				mMachineGemObject.SetActive(false);
			}else {
				mMachineGemObject.SetActive(true);
			}
			
			StringBuilder sb = new StringBuilder();
			for( int j = 0; j < tempArr.Length ; j++ ) {
				int machineType = int.Parse( tempArr[j].Split('_')[0] );
				int machineNo = int.Parse( tempArr[j].Split('_')[1] );
				SpaceMachineData machineData = MonoSingleton<DataManager>.Instance.FindSpaceMachineData (machineNo, machineType);
				if (j == tempArr.Length - 1) {
					sb.AppendFormat ("{0}", Localization.Get (machineData.name));
				}else {
					sb.AppendFormat ("{0}/", Localization.Get (machineData.name));
				}
			}
			
			string txt = string.Empty;
			if( tempArr.Length >= 6 ) {
				txt = string.Format( Localization.Get("INAPP_PACKAGE_22"), sb.ToString() );
			}else {
				txt = string.Format(Localization.Get("INAPP_PACKAGE_24"), sb.ToString(), tempArr.Length, gem.ToString("N0"));
			}
			mMachineComment.text = txt;
			
			// Always locked in this branch.
			mMachineBuyBtn.SetActive (false);
			mMachineLockBtn.SetActive (true);
		}
	}

	/// <summary>
	/// Same as ViewStartPackageData for rare items: indexes 0 and 1 use the 55000 price key, 2 and
	/// 3 the 110000 key, and any other index shows 0.
	/// </summary>
	private void ViewRareData()
	{
		for( int i = 0; i < mRarePackageItems.Length; i++ ) {
			GameObject go = mRarePackageItems[i];
			float price = 0.0f;
			switch (i) {
			case 0:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_55000") );
				break;
			case 1:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_55000") );
				break;
			case 2:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_110000") );
				break;
			case 3:
				price = float.Parse( Localization.Get("INAPP_SFT_GEM_110000") );
				break;
			}
			
			go.transform.FindChild("buy_btn").FindChild("price_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCENE_52"), Strings.PriceText( price ));
			
			if( MonoSingleton<DataManager>.Instance.IsPackageItem(go.name) ){
				go.transform.FindChild("buy_btn").gameObject.SetActive(false);
				go.transform.FindChild("buy_lock").gameObject.SetActive(true);
			}else {
				go.transform.FindChild("buy_btn").gameObject.SetActive(true);
				go.transform.FindChild("buy_lock").gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Cancelling first prevents repeated OnEnable calls from stacking several repeating invokes.
	/// The panels stay hidden until the first tick, which runs with no initial delay and then every
	/// second.
	/// </summary>
	public void CheckFirstBilling()
	{
		CancelInvoke ("FirstBuyCheckInvoke");
		for (int i = 0; i < mBuyRewards.Length; i++) {
			mBuyRewards [i].SetActive (false);
		}
		InvokeRepeating ("FirstBuyCheckInvoke", 0.0f, 1.0f);
	}
	
	/// <summary>
	/// Shows one reward panel, chosen by the current tier ud.billingReward, and whether it can be
	/// claimed. A value outside 0 to 4 leaves every panel hidden.
	/// </summary>
	private void FirstBuyCheckInvoke()
	{
		CloseBuyRewards ();
		
		GameObject go = null;
		switch (ud.billingReward) {
		case 0:
			go = mBuyRewards [0];
			go.SetActive (true);
			// Tier 0 is claimable once any amount has been spent.
			if (ud.billing <= 0.0f) {
				go.transform.FindChild ("get_first_buy").gameObject.SetActive (false);
				go.transform.FindChild ("get_fail").gameObject.SetActive (true);
			} else {
				mRewardFlag = false;
				go.transform.FindChild ("get_first_buy").gameObject.SetActive (true);
				go.transform.FindChild ("get_fail").gameObject.SetActive (false);
			}
			break;
		case 1:
			go = mBuyRewards [1];
			go.SetActive (true);
			// Threshold parsed from localization text. Below it, the bar shows billing /
			// threshold, so 50 spent against 200 fills 0.25, and the label shows both amounts with
			// the spent figure tinted.
			float price = float.Parse( Localization.Get("CHECK_30000") );
			if( ud.billing < price ) {
				go.transform.FindChild ("get_second_buy").gameObject.SetActive (false);
				go.transform.FindChild ("get_fail").gameObject.SetActive (true);
				double value2 = ((double)ud.billing / (double)price);
				go.transform.FindChild ("get_fail").FindChild ("bar").GetComponent<UISlider> ().value = (float)value2;
				go.transform.FindChild ("get_fail").FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[FFFA7D]{0}[-] / {1}", Strings.PriceText (ud.billing), Strings.PriceText (price));
			} else {
				// Claimable: re-arms the click guard so the claim button works.
				mRewardFlag = false;
				go.transform.FindChild ("get_second_buy").gameObject.SetActive (true);
				go.transform.FindChild ("get_fail").gameObject.SetActive (false);
			}
			break;
		case 2:
			go = mBuyRewards [2];
			go.SetActive (true);
			// Tier 2 uses the same progress logic against its own threshold key.
			float price2 = float.Parse (Localization.Get ("CHECK_50000"));
			if (ud.billing < price2) {
				go.transform.FindChild ("get_third_buy").gameObject.SetActive (false);
				go.transform.FindChild ("get_fail").gameObject.SetActive (true);
				double value3 = ((double)ud.billing / (double)price2);
				go.transform.FindChild ("get_fail").FindChild ("bar").GetComponent<UISlider> ().value = (float)value3;
				go.transform.FindChild ("get_fail").FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[FFFA7D]{0}[-] / {1}", Strings.PriceText (ud.billing), Strings.PriceText (price2));
			} else {
				mRewardFlag = false;
				go.transform.FindChild ("get_third_buy").gameObject.SetActive (true);
				go.transform.FindChild ("get_fail").gameObject.SetActive (false);
			}
			break;
		case 3:
			go = mBuyRewards [3];
			go.SetActive (true);
			// Tier 3 uses the same progress logic against its own threshold key.
			float price3 = float.Parse (Localization.Get ("CHECK_100000"));
			if (ud.billing < price3) {
				go.transform.FindChild ("get_fourth_buy").gameObject.SetActive (false);
				go.transform.FindChild ("get_fail").gameObject.SetActive (true);
				double value4 = ((double)ud.billing / (double)price3);
				go.transform.FindChild ("get_fail").FindChild ("bar").GetComponent<UISlider> ().value = (float)value4;
				go.transform.FindChild ("get_fail").FindChild ("Label").GetComponent<UILabel> ().text = string.Format ("[FFFA7D]{0}[-] / {1}", Strings.PriceText (ud.billing), Strings.PriceText (price3));
			} else {
				mRewardFlag = false;
				go.transform.FindChild ("get_fourth_buy").gameObject.SetActive (true);
				go.transform.FindChild ("get_fail").gameObject.SetActive (false);
			}
			break;
		// All tiers are claimed: the last panel is reused with its lock shown and polling stops. A
		// later CheckFirstBilling starts polling again.
		case 4:
			go = mBuyRewards [3];
			go.SetActive (true);
			go.transform.FindChild ("get_fourth_buy").gameObject.SetActive (false);
			go.transform.FindChild ("get_fourth_lock").gameObject.SetActive (true);
			go.transform.FindChild ("get_fail").gameObject.SetActive (false);
			CancelInvoke ("FirstBuyCheckInvoke");
			break;
		}
	}

	/// <summary>
	/// Hides every reward panel so that FirstBuyCheckInvoke can then turn on only one.
	/// </summary>
	private void CloseBuyRewards()
	{
		for (int i = 0; i < mBuyRewards.Length; i++) {
			mBuyRewards [i].SetActive (false);
		}
	}
}
