/*
 * Fills a reward popup whenever the object is enabled, choosing what to show from the user's
 * billing total. ViewData hides both item groups, then compares ud.billing with two thresholds
 * read from localized strings. It picks one of three Strings.BILLING_REWARD rows, or the
 * no-purchase view when billing is not above zero. For a tier, the row's first and second entries
 * are parsed as farmer and explorer numbers and looked up. Their names go into the info text, and
 * BindViewData draws their rating and sprite.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BuyCashReward_Event : EventManager 
{
	public GameObject mFirstItemObj;
	public GameObject mItemGroupObj;

	public UILabel mTitleLabel;
	public GameObject mFarmerItem;
	public GameObject mExplorerItem;
	public UILabel mInfoLabel;

	private UserData ud;

	void OnEnable()
	{
		this.ud = MonoSingleton<DataInfo>.Instance.getUserData();
		this.ViewData();
	}

	private void ViewData()
	{		
		string title = string.Empty;
		string info = string.Empty;

		// Both groups start hidden so that only the branch below turns one on, and a view from an
		// earlier enable does not stay visible.
		this.mFirstItemObj.SetActive(false);
		this.mItemGroupObj.SetActive(false);
		
		int farmerNo = 0;
		int explorerNo = 0;
		FarmerData farmer = null;
		ExplorerData explorer = null;

		float lev_0 = 0f;
		float lev_1 = 0f;

		string[] lev_0_Plus = Localization.Get("CHECK_30000").Split(',');
		string[] lev_1_Plus = Localization.Get("CHECK_50000").Split(',');

		// Only the text before the first comma counts as the threshold, and float.Parse throws if
		// that text is not a number.
		lev_0 = float.Parse(lev_0_Plus[0]);
		lev_1 = float.Parse(lev_1_Plus[0]);

		// Tiers are tested from highest down with a strict greater-than, so a total equal to a
		// threshold drops to the lower tier. For example, with thresholds 10 and 20, billing 20
		// uses row 1 and billing 21 uses row 2.
		if(this.ud.billing > lev_1)
		{
			this.mItemGroupObj.SetActive(true);

			title = Localization.Get("INGAME_SCRIPT_83");

			string[] tempRewardNo = Strings.BILLING_REWARD[2];

			farmerNo = int.Parse(tempRewardNo[0]);
			explorerNo = int.Parse(tempRewardNo[1]);

			farmer = MonoSingleton<DataManager>.Instance.FindFarmerData(farmerNo);
			explorer = MonoSingleton<DataManager>.Instance.FindExplorerData(explorerNo);

			info = string.Format(Localization.Get("INGAME_SCRIPT_86"), Localization.Get(farmer.name), Localization.Get(explorer.name));
			BindViewData(farmer, explorer);
		}
		else if(this.ud.billing > lev_0)
		{
			this.mItemGroupObj.SetActive(true);

			title = Localization.Get("INGAME_SCRIPT_84");

			string[] tempRewardNo = Strings.BILLING_REWARD[1];
				
			farmerNo = int.Parse(tempRewardNo[0]);
			explorerNo = int.Parse(tempRewardNo[1]);
				
			farmer = MonoSingleton<DataManager>.Instance.FindFarmerData(farmerNo);
			explorer = MonoSingleton<DataManager>.Instance.FindExplorerData(explorerNo);
				
			info = string.Format(Localization.Get("INGAME_SCRIPT_86"), Localization.Get(farmer.name), Localization.Get(explorer.name));
			BindViewData(farmer, explorer);
		}
		else if(this.ud.billing > 0)
		{
			this.mItemGroupObj.SetActive(true);

			title = Localization.Get("INGAME_SCRIPT_85");

			string[] tempRewardNo = Strings.BILLING_REWARD[0];
				
			farmerNo = int.Parse(tempRewardNo[0]);
			explorerNo = int.Parse(tempRewardNo[1]);
				
			farmer = MonoSingleton<DataManager>.Instance.FindFarmerData(farmerNo);
			explorer = MonoSingleton<DataManager>.Instance.FindExplorerData(explorerNo);
				
			info = string.Format(Localization.Get("INGAME_SCRIPT_86"), Localization.Get(farmer.name), Localization.Get(explorer.name));
			BindViewData(farmer, explorer);
		}
		else
		{
			// Zero or negative billing shows the first-purchase object with fixed title and info
			// text and looks up no characters.
			this.mFirstItemObj.SetActive(true);

			title = Localization.Get("INGAME_SCRIPT_87");
			info = Localization.Get("INGAME_SCRIPT_88");
		}

		this.mTitleLabel.text = title;
		this.mInfoLabel.text = info;
	}

	/// <summary>
	/// 데이터 초기화
	/// </summary>
	/// <param name="fd"> FarmerData.</param>
	/// <param name="ed"> ExplorerData.</param>
	private void BindViewData(FarmerData fd, ExplorerData ed)
	{
		// Sprite names are built from the data's own no with the fc_ and ec_ prefixes, and
		// MakePixelPerfect resizes each sprite after it is swapped.
		mFarmerItem.transform.FindChild("rating").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_80"), fd.rating);
		mFarmerItem.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("fc_{0}", fd.no);
		mFarmerItem.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();

		mExplorerItem.transform.FindChild("rating").FindChild("Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_80"), ed.rating);
		mExplorerItem.transform.FindChild("character").GetComponent<UISprite>().spriteName = string.Format("ec_{0}", ed.no);
		mExplorerItem.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
	}

}
