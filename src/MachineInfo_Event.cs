/*
 * An info panel for one space machine, chosen by its own hidden_Label text "type_no": type 1 uses
 * farm machine data and type 2 explore machine data. OnEnable parses that key and fills the level,
 * bonus and stat views. "levelUp" spends rare mineral (crop/mineral record 2,1,2) at the next
 * level's price, raises the level through DataManager and redraws. mMachineNo indexes the image
 * and scale tables as mMachineNo - 1, so it must be 1 to 3.
 */
using UnityEngine;

public class MachineInfo_Event : EventManager {

	public UILabel mMachineLevelLabel;
	public GameObject mMaxLevel;
	public UILabel mLevelComment;
	public GameObject mLevelUpBtn;
	public GameObject mSkillInfo;

	public UILabel mRareMineralCount;

	/// <summary>
	/// 1 for farm and 2 for explore; other values leave the machine data unread and the views
	/// mostly empty.
	/// </summary>
	int mDataType;
	int mMachineNo;
	UserData mUserData;
	UserFarmSpaceMachineData ufsmd;
	UserExploreSpaceMachineData uesmd;
	GameObject mParentGameObject;

	int mMachineLevel;

	Vector3[] farmSpaceMachinePosVec = new Vector3[]{
									new Vector3(0, -112f, 0),
									new Vector3(-15f, -70f, 0),
									new Vector3(0, -45f, 0)
									};
	/// <summary>
	/// Sprite scale for each farm machine, indexed by mMachineNo - 1, like
	/// exploreSpaceMachineScaleVec for explore machines.
	/// </summary>
	Vector3[] farmSpaceMachineScaleVec = new Vector3[]{
									new Vector3(0.8f, 0.8f, 0),
									new Vector3(0.7f, 0.7f, 0),
									new Vector3(0.8f, 0.8f, 0)
									};
	Vector3[] exploreSpaceMachinePosVec = new Vector3[]{
									new Vector3(0, -55f, 0),
									new Vector3(0, -50f, 0),
									new Vector3(0, -52f, 0)
									};
	Vector3[] exploreSpaceMachineScaleVec = new Vector3[]{
									new Vector3(0.7f, 0.7f, 0),
									new Vector3(0.7f, 0.7f, 0),
									new Vector3(0.8f, 0.8f, 0)
									};

	void OnEnable(){
		mUserData = MonoSingleton<DataInfo>.Instance.getUserData ();
		// For example, "2_3" selects explore machine 3.
		string hiddenKey = this.gameObject.transform.FindChild ("hidden_Label").GetComponent<UILabel> ().text;
		string[] keySplitStr = hiddenKey.Split ('_');
		mDataType = int.Parse (keySplitStr [0]);
		mMachineNo = int.Parse (keySplitStr [1]);
		if (mDataType == 1) {
			ufsmd = MonoSingleton<DataManager>.Instance.FindUserFarmSpaceMachineData (mMachineNo);
			mMachineLevel = ufsmd.level;
		} else if (mDataType == 2) {
			uesmd = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData (mMachineNo);
			mMachineLevel = uesmd.level;
		}
		ViewMachineLevelData ();
		ViewMachineInfoData ();
		ViewRareCount ();
	}

	public override void OnClick(GameObject gui){
		if ("levelUp".Equals (gui.name)) {
			LevelUp ();
		}
	}

	public void ViewRareCount(){
		// A missing record shows as 0. "N0" adds group separators, e.g. 12345 shows as "12,345" in
		// an English culture.
		UserCropMineralData mUserRareMineral = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, 1, 2);
		int tempRareMineralCount = 0;
		if (mUserRareMineral != null) {
			tempRareMineralCount = mUserRareMineral.count;
		}
		mRareMineralCount.text = tempRareMineralCount.ToString("N0");
	}

	void LevelUp(){
		// The next level's price is cast to int and compared with the held rare mineral; a missing
		// record or too little plays "buy_fail" and changes nothing.
		int price = (int)MonoSingleton<DataManager>.Instance.FindMachineLevelUpPirce (mMachineLevel + 1);
		UserCropMineralData mUserRareMineral = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, 1, 2);
		if (mUserRareMineral == null || mUserRareMineral.count < price) {
			MonoSingleton<StartMain>.Instance.PlayEffect ("buy_fail");
			return;
		}
		// The cost is paid by passing a negative count, before the level is raised.
		MonoSingleton<DataManager>.Instance.SetUserCropMineralData (2, 1, 2, -price, false, false, false);
		MonoSingleton<StartMain>.Instance.PlayEffect ("character_skill_up");
		MonoSingleton<DataManager>.Instance.SetUserSpaceMachineLevelUp (mDataType, mMachineNo);

		// The menu bar's gold/cash view is refreshed only while in-game.
		if (InGame_Event.isInGameEvent) {
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI ();
		}
		// ViewMachineLevelData reads the level back from DataManager, so mMachineLevel picks up
		// the new level.
		ViewMachineLevelData ();
		ViewRareCount ();
	}

	private void ViewMachineLevelData ()
	{
		int maxLevel = 0;
		string strComment = string.Empty;
		string strCollect = string.Empty;
		double mCollectCount = 0;

		if (mDataType == 1) {
			FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmSpaceMachineData (mMachineNo);
			maxLevel = fd.maxLevel;
			ufsmd = MonoSingleton<DataManager>.Instance.FindUserFarmSpaceMachineData (mMachineNo);
			mMachineLevel = ufsmd.level;
			strCollect = string.Format (Localization.Get ("INGAME_SCRIPT_104"), fd.rareRate);

			H2OGeneratorData hd = MonoSingleton<DataManager>.Instance.FindH2OGeneratorData (mUserData.h2OGeneratorLv);
			int upPriceCount = 0;
			// Farm bonus: each level from 1 to the current one adds 1, except levels 10, 20, 30,
			// 40 and 50, which add 10. Level 12 gives 9 + 10 + 2 = 21.
			for (int i = 1; i <= mMachineLevel; i++) {
				switch (i) {
				case 10:
					upPriceCount += 10;
					break;
				case 20:
					upPriceCount += 10;
					break;
				case 30:
					upPriceCount += 10;
					break;
				case 40:
					upPriceCount += 10;
					break;
				case 50:
					upPriceCount += 10;
					break;
				default:
					upPriceCount += 1;
					break;
				}
			}
			strComment = string.Format (Localization.Get ("INGAME_SCRIPT_44"), upPriceCount);
			// The farm total adds that bonus to the collect count for the player's H2O generator
			// level.
			double tempH2OCollectCount = hd.collectCount + upPriceCount;
			mCollectCount = System.Math.Round (tempH2OCollectCount);
		} else if (mDataType == 2) {
			ExplorerData ed = MonoSingleton<DataManager>.Instance.FindExploreSpaceMachineData (mMachineNo);
			maxLevel = ed.maxLevel;
			uesmd = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData (mMachineNo);
			mMachineLevel = uesmd.level;
			strCollect = string.Format (Localization.Get ("INGAME_SCRIPT_105"), ed.rareRate);

			int upPriceCount = 0;
			// The explore bonus is ten times the farm rule: 10 per level and 100 at each of levels
			// 10 to 50 in steps of 10, so level 12 gives 210.
			for (int i = 1; i <= mMachineLevel; i++) {
				switch (i) {
				case 10:
					upPriceCount += 100;
					break;
				case 20:
					upPriceCount += 100;
					break;
				case 30:
					upPriceCount += 100;
					break;
				case 40:
					upPriceCount += 100;
					break;
				case 50:
					upPriceCount += 100;
					break;
				default:
					upPriceCount += 10;
					break;
				}
			}
			strComment = string.Format (Localization.Get ("INGAME_SCRIPT_46"), upPriceCount);
			// Adds 10 per mineral depository level; a machine at level 12 with depository level 3
			// gives 210 + 30 = 240.
			double tempCollectCount = upPriceCount + (mUserData.mineralDepositoryLv * 10);
			mCollectCount = System.Math.Round (tempCollectCount);
		}

		// The stored level is read again before it is shown and compared with maxLevel.
		if (mDataType == 1) {
			ufsmd = MonoSingleton<DataManager>.Instance.FindUserFarmSpaceMachineData (mMachineNo);
			mMachineLevel = ufsmd.level;
		} else if (mDataType == 2) {
			uesmd = MonoSingleton<DataManager>.Instance.FindUserExploreSpaceMachineData (mMachineNo);
			mMachineLevel = uesmd.level;
		}
		mMachineLevelLabel.text = string.Format ("Lv.{0}", mMachineLevel);
		mLevelComment.text = strComment;
		mSkillInfo.transform.FindChild ("Label").GetComponent<UILabel> ().text = strCollect;
		// At or above maxLevel the max marker replaces the button; otherwise the button shows the
		// next level's price.
		if (mMachineLevel >= maxLevel) {
			mMaxLevel.SetActive (true);
			mLevelUpBtn.SetActive (false);
		} else {
			mMaxLevel.SetActive (false);
			mLevelUpBtn.SetActive (true);
			long levelUpPrice = MonoSingleton<DataManager>.Instance.FindMachineLevelUpPirce (mMachineLevel + 1);
			mLevelUpBtn.transform.FindChild ("price").FindChild ("Label").GetComponent<UILabel> ().text = levelUpPrice.ToString ();
		}
		GameObject infoBody = this.gameObject.transform.FindChild ("boxGroup").transform.FindChild ("info").gameObject;

		// The bonus appears under info_1 for farm machines and under info_3 for explore machines,
		// and the other bonus label is hidden.
		if (mDataType == 1) {
			infoBody.transform.FindChild ("info_1_Label").FindChild ("addAbility_Labe").GetComponent<UILabel> ().text = string.Format ("+{0}", mCollectCount);
			infoBody.transform.FindChild ("info_1_Label").FindChild ("addAbility_Labe").gameObject.SetActive (true);
			infoBody.transform.FindChild ("info_3_Label").FindChild ("addAbility_Labe").gameObject.SetActive (false);
		} else if (mDataType == 2) {
			infoBody.transform.FindChild ("info_3_Label").FindChild ("addAbility_Labe").GetComponent<UILabel> ().text = string.Format ("+{0}", mCollectCount);
			infoBody.transform.FindChild ("info_1_Label").FindChild ("addAbility_Labe").gameObject.SetActive (false);
			infoBody.transform.FindChild ("info_3_Label").FindChild ("addAbility_Labe").gameObject.SetActive (true);
		}

	}

	private void ViewMachineInfoData(){
		string machineName = string.Empty;
		int machineRating = 0;
		string infoName1 = string.Empty;
		string infoName2 = string.Empty;
		string infoName3 = string.Empty;
		string infoValue1 = string.Empty;
		string infoValue2 = string.Empty;
		string infoValue3 = string.Empty; 
		string resultSpritStr = string.Empty;

		if (mDataType == 1) {
			FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmSpaceMachineData (mMachineNo);
			machineName = Localization.Get (fd.name);
			machineRating = fd.rating;

			infoName1 = Localization.Get("INGAME_SCRIPT_48");
			infoName2 = Localization.Get("INGAME_SCRIPT_49");
			infoName3 = Localization.Get("INGAME_SCRIPT_50");
			infoValue1 = string.Format("{0}~{1}", fd.minProduce, fd.maxProduce);
			infoValue2 = string.Format("{0}~{1}{2}", fd.minAutoAcquire, fd.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
			// critical is a fraction shown as a percentage, e.g. 0.25 shows as "25%".
			infoValue3 = string.Format("{0}%", (fd.critical * 100));
			resultSpritStr = ImgDatas.FARM_SPACE_MACHINE_IMG [mMachineNo - 1];

		} else if (mDataType == 2) {
			ExplorerData ed = MonoSingleton<DataManager>.Instance.FindExploreSpaceMachineData (mMachineNo);
			machineName = Localization.Get (ed.name);
			machineRating = ed.rating;

			infoName1 = Localization.Get("INGAME_SCRIPT_51");
			infoName2 = Localization.Get("INGAME_SCRIPT_52");
			infoName3 = Localization.Get("INGAME_SCRIPT_53");
			infoValue1 = string.Format("{0}~{1}", ed.minCollect, ed.maxCollect);
			infoValue2 = string.Format("{0}~{1}{2}", ed.minCollectSpeed, ed.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
			infoValue3 = ed.collectCount.ToString("N0");
			resultSpritStr = ImgDatas.EXPLORE_SPACE_MACHINE_IMG [mMachineNo - 1];
		}

		GameObject infoBody = this.gameObject.transform.FindChild ("boxGroup").transform.FindChild ("info").gameObject;
		UISprite machineImg = infoBody.transform.FindChild ("machine").GetComponent<UISprite> ();
		machineImg.spriteName = resultSpritStr;
		machineImg.MakePixelPerfect ();
		// The position stays at zero for every machine; the scale comes from the type's table and
		// stays zero if the type is neither 1 nor 2.
		Vector3 resultMachineSpritePos = Vector3.zero;
		Vector3 resultMachineSpriteScale = Vector3.zero;
		if (mDataType == 1) {
			resultMachineSpriteScale = farmSpaceMachineScaleVec [mMachineNo - 1];
		} else if (mDataType == 2) {
			resultMachineSpriteScale = exploreSpaceMachineScaleVec [mMachineNo - 1];
		}
		machineImg.transform.localPosition = resultMachineSpritePos;
		machineImg.transform.localScale = resultMachineSpriteScale;

		infoBody.transform.FindChild ("name_Label").GetComponent<UILabel> ().text = machineName;
		infoBody.transform.FindChild ("info_1_Label").GetComponent<UILabel> ().text = infoName1;
		infoBody.transform.FindChild ("info_1_Label").FindChild ("value_Label").GetComponent<UILabel> ().text = infoValue1;
		infoBody.transform.FindChild ("info_2_Label").GetComponent<UILabel> ().text = infoName2;
		infoBody.transform.FindChild ("info_2_Label").FindChild ("value_Label").GetComponent<UILabel> ().text = infoValue2;
		infoBody.transform.FindChild ("info_3_Label").GetComponent<UILabel> ().text = infoName3;
		infoBody.transform.FindChild ("info_3_Label").FindChild ("value_Label").GetComponent<UILabel> ().text = infoValue3;
	}
}
