/*
 * Runs a sell dialog for one crop or mineral item. SetData stores the item's data type, number and
 * item type. Each enable reads the owned count, looks up name and base price, and shows image,
 * name, count and price. A slider drives SetCountValue to pick how many to sell. A "yes" click
 * deducts that count, credits the price and closes the in-game popup.
 */
using UnityEngine;
using System.Collections;

public class SellItem_Event : EventManager {

	string mItemName = string.Empty;
	public UISlider mBar;

	public UISprite mItemImg;
	public UILabel mNameCount;
	public GameObject mGoldPrice;
	public GameObject mCashPrice;

	int mDataType;
	int mItemNo;
	int mItemType;
	long mStandardSellPrice;

	int mItemCount;
	long mLastPrice;
	int mSellCount;

	CropData mCd = null;
	RareCropMineralData mRcd = null;

	MineralData mMd = null;
	RareCropMineralData mRmd = null;

	/// <summary>
	/// SetData must run before the object is enabled, since this lookup uses the three ids it
	/// stores; the full owned count is shown first.
	/// </summary>
	void OnEnable () {
		UserCropMineralData ucmd = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(mDataType, mItemNo, mItemType);
		mItemCount = ucmd.count;
		ViewItemData();
	}

	void OnDisable () {
		// Puts the slider back at full so it matches the full count shown on the next enable.
		mBar.value = 1.0f;
	}

	public override void OnClick(GameObject gui) {
		if ("yes".Equals(gui.name))
		{
			StartCoroutine( DelaySellItem() );
		}
	}

	void ViewItemData () {

		string itemType = string.Empty;

		// Only item types 1 and 2 set a sprite prefix and take a lookup branch below; any other
		// value leaves the prefix empty.
		if ( mItemType == 1 ) {
			itemType = "item";
		} else if ( mItemType == 2 ) {
			itemType = "special_item";
		}

		if ( mDataType == 1 ) { // crop
			if ( mItemType == 1 ) {
				mCd = MonoSingleton<DataManager>.Instance.FindCropData(mItemNo);
				mItemName = Localization.Get(mCd.name);
				mStandardSellPrice = mCd.price;
			} else if ( mItemType == 2 ) {
				mRcd = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(mDataType, mItemNo);
				mItemName = Localization.Get(mRcd.name);
				mStandardSellPrice = mRcd.price;
			}
		} else if ( mDataType == 2 ) { // mineral
			if ( mItemType == 1 ) {
				mMd = MonoSingleton<DataManager>.Instance.FindMineralData(mItemNo);
				mItemName = Localization.Get(mMd.name);
				mStandardSellPrice = mMd.sellGold;
			} else if ( mItemType == 2 ) {
				mRmd = MonoSingleton<DataManager>.Instance.FindRareCropMineralData(mItemType, mItemNo);
				mItemName = Localization.Get(mRmd.name);
				mStandardSellPrice = mRmd.price;
			}
		}

		// For example item type 2, data type 1 and number 4 give the sprite "special_item_1_4".
		mItemImg.spriteName = string.Format("{0}_{1}_{2}", itemType, mDataType, mItemNo);
		SetNameCountPrice(mItemCount);
	}

	void SetNameCountPrice ( int itemCount ) {

		// mSellCount and mLastPrice keep the last displayed count and total, so SellItem later
		// applies exactly what the dialog showed.
		mSellCount = itemCount;

		mNameCount.text = string.Format("{0} {1} {2}", mItemName, NumberSymbolic.parseNumberSymbol(itemCount.ToString()), Localization.Get("INGAME_SCRIPT_68"));
		// Unit price from CropSellPriceSum (MineralSellPriceSum for a mineral) times the count,
		// kept as long; item type 1 shows it as gold, type 2 as cash.
		long lastPrice = (mDataType == 2 ? MonoSingleton<SpaceBase_Event>.Instance.MineralSellPriceSum(mStandardSellPrice) : MonoSingleton<SpaceBase_Event>.Instance.CropSellPriceSum(mStandardSellPrice)) * itemCount;
		mLastPrice = lastPrice;

		// Gold totals are shortened with NumberSymbolic, while cash totals are shown as plain
		// digits.
		if ( mItemType == 1 ) {
			mGoldPrice.SetActive(true);
			mCashPrice.SetActive(false);
			mGoldPrice.transform.FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(lastPrice.ToString());
		} else if ( mItemType == 2 ) {
			mGoldPrice.SetActive(false);
			mCashPrice.SetActive(true);
			mCashPrice.transform.FindChild("Label").GetComponent<UILabel>().text = lastPrice.ToString();
		}
	}

	public void SetCountValue ( float value ) {

		// The slider fraction scales the owned count and the cast truncates: 7 items at 0.5 give
		// 3.5, so 3 are offered, while 1.0 gives all 7.
		double tv = mItemCount * value;
		SetNameCountPrice((int)tv);
	}


	void SellItem() {

		// The user entry is looked up again at sell time; if it is gone, nothing is deducted or
		// paid.
		UserCropMineralData ucmd = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(mDataType, mItemNo, mItemType);
		if (ucmd != null) {
			// A negative delta removes the chosen count from the user's stock.
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData( mDataType, mItemNo, mItemType, -mSellCount, false, false, false );

			if ( mItemType == 1 ) { // 골드
				MonoSingleton<DataManager>.Instance.SetUserGold(mLastPrice, false, false);
			} else if ( mItemType == 2 ) { // 캐쉬
				MonoSingleton<DataManager>.Instance.SetUserCash(mLastPrice);
			}

			// The menu bar's gold and cash display is refreshed only during an in-game event.
			if ( InGame_Event.isInGameEvent == true ) {
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}
		}
	}

	IEnumerator DelaySellItem () {

		SellItem();
		// The popup closes at the end of the frame in which the sale was applied.
		yield return new WaitForEndOfFrame();

		// 뒤로 가자
		MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
	}

	public void SetData ( int dataType, int itemNo, int itemType ) {
		mDataType = dataType;
		mItemNo = itemNo;
		mItemType = itemType;
	}
}
