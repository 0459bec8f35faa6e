/*
 * Drives a time-limited offer popup. When enabled, it reads two prices from localized strings and
 * fills the buy labels. ViewData then uses the current period-limit record to show the date range
 * and the offered farmer's and explorer's stats. It also shows either the buy buttons or the owned
 * markers. OnClick routes clicks by GameObject name, and both buy buttons go through
 * CheckCharacter, which starts an in-app purchase only if the offer's farmer is not already owned.
 */
using UnityEngine;
using Soomla.Store;
using System;

public class PeriodLimit_Event : EventManager
{
	public GameObject mTitle = null;
	public GameObject mItem1 = null;
	public GameObject mItem2 = null;
	public GameObject mBottomBox1 = null;
	public GameObject mBottomBox2 = null;
	public UILabel mBuy1 = null;
	public UILabel mBuy2 = null;

	/// <summary>
	/// When checked at close time, the close click goes through SeveCloseTime instead of closing
	/// directly.
	/// </summary>
	public UIToggle mCheck = null;

	void OnEnable()
	{
		// Each localized value is a comma-separated list, and only the first field is taken as the
		// price, so "4.5,x" gives 4.5. float.Parse throws if that field is not a number in the
		// current culture.
		string[] product1Price 		= Localization.Get("INAPP_SFT_LMTSALE1_55000").Split(',');
		string[] product2Price 		= Localization.Get("INAPP_SFT_LMTSALE2_77000").Split(',');

		float Price1 = 0;
		float Price2 = 0;

		Price1 = float.Parse(product1Price[0]);
		Price2 = float.Parse(product2Price[0]);

		// Both buttons get the same localized suffix after the price.
		mBuy1.text = string.Format("{0}{1}", Strings.PriceText(Price1), Localization.Get("INGAME_SCENE_159"));
		mBuy2.text = string.Format("{0}{1}", Strings.PriceText(Price2), Localization.Get("INGAME_SCENE_159"));

		// Runs on every enable, so the dates, stats and buttons are rebuilt each time the popup
		// opens.
		ViewData();

	}

	/// <summary>
	/// Searches Strings.INAPP_KEY for the row whose first entry equals product_id and sends that
	/// row index with stat code 20. If no row matches, index 0 is sent, which looks the same as a
	/// match on the first row.
	/// </summary>
	void SendStats(string product_id)
	{
		int productIndex = 0;
		for(int i = 0; i < Strings.INAPP_KEY.Length; i++)
		{
			string[] keys = Strings.INAPP_KEY[i];

			if(product_id.Equals(keys[0]))
			{
				productIndex = i;
				break;
			}
		}

		MonoSingleton<StartMain>.Instance.SendStats(20, productIndex);	//기간한정 구매 성공
	}

	public override void OnClick(GameObject gui)
	{
		if("close".Equals(gui.name))
		{
			if(mCheck.value == true)
			{
				SeveCloseTime();
			}
			else
			{
				MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
			}
		}
		else if("buy_1".Equals(gui.name))
		{
			// The billing type is set before CheckCharacter, so it changes even when the purchase
			// is skipped because the farmer is owned.
			StartMain.mBillingType = 3;
			string product_id = Strings.BILLING_PERIOD_55000;
			CheckCharacter(product_id);
		}
		else if("buy_2".Equals(gui.name))
		{
			StartMain.mBillingType = 3;
			string product_id = Strings.BILLING_PERIOD_77000;
			CheckCharacter(product_id);
		}
	}

	void SeveCloseTime()
	{
		// serverTime must be a string DateTime.Parse accepts, or this throws before the popup
		// closes. The next two lines give midnight at the start of the following day, so 17:20 on
		// one day becomes 00:00 on the next.
		DateTime current = DateTime.Parse(StartMain.serverTime);
		DateTime endDay = current.AddDays(1.0d);
		DateTime EndDayTime = DateTime.Parse(endDay.ToString("yyyy-MM-dd"));
		MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
	}

	void CheckCharacter(string product_id)
	{
		//일반농부 획득 체크
		PeriodLimitData info = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();
		// This uses the same owned-farmer lookup, with second argument 1, that ViewData uses to
		// hide the buy buttons. A found record ends the method with no purchase.
		UserFarmerData user_farmer_data = MonoSingleton<DataManager>.Instance.FindUserFarmerData(info.farmerNo, 1);
		if(user_farmer_data != null)
		{
			//이미 있음

			return;
		}

		Singleton<BecomeInappManager>.Instance.InappPurchase(product_id);
	}

	//이벤트 정보로 뷰 갱신
	void ViewData()
	{
		PeriodLimitData info = MonoSingleton<DataInfo>.Instance.getPeriodLimitData();

		FarmerData farmer_data			= MonoSingleton<DataManager>.Instance.FindFarmerData(info.farmerNo);
		ExplorerData explorer_data	= MonoSingleton<DataManager>.Instance.FindExplorerData(info.explorerNo);

		string period_str = string.Empty;
		// English builds the range by hand as day, dot and month abbreviation, so 5 March to 12
		// March gives "5. Mar ~ 12. Mar". Other languages pass month, day, month, day to a
		// localized format.
		if("EN".Equals(Localization.language))
		{
			period_str = string.Format("{0}. {1} ~ {2}. {3}", info.startDate.Day, EnMonthStr(info.startDate.Month), info.endDate.Day, EnMonthStr(info.endDate.Month));
		}
		else
		{
			period_str = string.Format(Localization.Get("INGAME_SCRIPT_89"), info.startDate.Month, info.startDate.Day, info.endDate.Month, info.endDate.Day);
		}

		mTitle.transform.FindChild("period_Label").GetComponent<UILabel>().text = period_str;

		// With no farmer record, the comment is formatted with an empty name.
		mTitle.transform.FindChild("comment_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_90"), farmer_data != null ? Localization.Get(farmer_data.name) : string.Empty);

		// These stay empty when the matching record is missing, so the bottom boxes show blank
		// text for that item.
		string item1_value = string.Empty;
		string item2_value = string.Empty;
		
		if(farmer_data != null)
		{
			mItem1.SetActive(true);
			
			item1_value = string.Format("{0}({1})", Localization.Get(farmer_data.name), Localization.Get("INGAME_SCRIPT_70"));
			// The sprite name comes from the record number, so farmer 12 gives "fc_12".
			// MakePixelPerfect then resizes the sprite to the new image.
			mItem1.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", farmer_data.no);
			mItem1.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();

			mItem1.transform.FindChild("info").FindChild("name_Label").GetComponent<UILabel>().text = string.Format("{0}({1})", Localization.Get(farmer_data.name), Localization.Get("INGAME_SCRIPT_70"));
			mItem1.transform.FindChild("info").FindChild("info2_Label").FindChild("value_Label").GetComponent<UILabel>().text = farmer_data.maxLevel.ToString();
			mItem1.transform.FindChild("info").FindChild("info3_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", farmer_data.minProduce, farmer_data.maxProduce);
			mItem1.transform.FindChild("info").FindChild("info4_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", farmer_data.minAutoAcquire, farmer_data.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
			// critical is multiplied by 100, so 0.15 shows as 15%.
			mItem1.transform.FindChild("info").FindChild("info5_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}%", (farmer_data.critical * 100));
		}
		else
		{
			mItem1.SetActive(false);
		}

		if(explorer_data != null)
		{
			mItem2.SetActive(true);

			item2_value = string.Format("{0}({1})", Localization.Get(explorer_data.name), Localization.Get("INGAME_SCRIPT_59"));
			mItem2.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", explorer_data.no);
			mItem2.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();

			mItem2.transform.FindChild("info").FindChild("name_Label").GetComponent<UILabel>().text = string.Format("{0}({1})", Localization.Get(explorer_data.name), Localization.Get("INGAME_SCRIPT_59"));
			mItem2.transform.FindChild("info").FindChild("info2_Label").FindChild("value_Label").GetComponent<UILabel>().text = explorer_data.maxLevel.ToString();
			mItem2.transform.FindChild("info").FindChild("info3_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}", explorer_data.minCollect, explorer_data.maxCollect);
			mItem2.transform.FindChild("info").FindChild("info4_Label").FindChild("value_Label").GetComponent<UILabel>().text = string.Format("{0}~{1}{2}", explorer_data.minCollectSpeed, explorer_data.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
			// N0 adds group separators and no decimals, so 12000 shows as 12,000 in an English
			// culture.
			mItem2.transform.FindChild("info").FindChild("info5_Label").FindChild("value_Label").GetComponent<UILabel>().text = explorer_data.collectCount.ToString("N0");
		}
		else
		{
			mItem2.SetActive(false);
		}



		mBottomBox1.transform.FindChild("value1_Label").GetComponent<UILabel>().text = item1_value;
		mBottomBox1.transform.FindChild("value2_Label").GetComponent<UILabel>().text = item2_value;

		mBottomBox2.transform.FindChild("value1_Label").GetComponent<UILabel>().text = item1_value;
		mBottomBox2.transform.FindChild("value2_Label").GetComponent<UILabel>().text = item2_value;

		//일반농부 획득 체크
		UserFarmerData user_farmer_data = MonoSingleton<DataManager>.Instance.FindUserFarmerData(info.farmerNo, 1);
		// Ownership switches each box between its buy button and get_fail. Both branches set both
		// objects, so the state stays correct when the popup is re-enabled.
		if(user_farmer_data != null)
		{
			//이미 있음
			
			mBottomBox1.transform.FindChild("buy_1").gameObject.SetActive(false);
			mBottomBox1.transform.FindChild("get_fail").gameObject.SetActive(true);

			mBottomBox2.transform.FindChild("buy_2").gameObject.SetActive(false);
			mBottomBox2.transform.FindChild("get_fail").gameObject.SetActive(true);
		}
		else
		{
			mBottomBox1.transform.FindChild("buy_1").gameObject.SetActive(true);
			mBottomBox1.transform.FindChild("get_fail").gameObject.SetActive(false);

			mBottomBox2.transform.FindChild("buy_2").gameObject.SetActive(true);
			mBottomBox2.transform.FindChild("get_fail").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Maps 1 to 12 onto three-letter English month names; any other number returns an empty
	/// string.
	/// </summary>
	private string EnMonthStr(int monthNo)
	{
    string value = string.Empty;

    switch(monthNo)
    {
      case 1:  value = "Jan";break;
      case 2:  value = "Feb";break;
      case 3:  value = "Mar";break;
      case 4:  value = "Apr";break;
      case 5:  value = "May";break;
      case 6:  value = "Jun";break;
      case 7:  value = "Jul";break;
      case 8:  value = "Aug";break;
      case 9:  value = "Sep";break;
      case 10: value = "Oct";break;
      case 11: value = "Nov";break;
      case 12: value = "Dec";break;
    }

    return value;
	}

}
