using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AlienInfo_Event : EventManager
{
	public UILabel mMachineLevelLabel;
	public GameObject mMaxLevel;
	public UILabel mLevelComment;
	public GameObject mLevelUpBtn;
	public GameObject mSkillInfo;
	public UILabel mRareCropCount;
	
	/// <summary>
	/// 데이터 타입 1：농부(Farmer) 2：탐험대(Explorer)
	/// </summary>
	/// <value>The type of the m data.</value>
	private int mDataType;
	private int mAlienNo;
	/// <summary>
	/// 타입 1: 전체 2： 지정됨
	/// </summary>
	/// <value>The type of the m alien.</value>
	private int mAlienType;

	private UserData mUserData;
	private UserFarmerData ufd;
	private UserExplorerData ued;

	private GameObject mParentGameObject;

	private int mAlienLevel;

	void OnEnable()
	{
		mUserData = MonoSingleton<DataInfo>.Instance.getUserData();

		if(mDataType == 1)
		{
			ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(this.mAlienNo, this.mAlienType);
			mAlienLevel = ufd.level;
		}
		else if(mDataType == 2)
		{
			ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(this.mAlienNo, this.mAlienType);
			mAlienLevel = ued.level;
		}

		ViewAlienLevelData();
		ViewAlienInfoData();

		this.ViewRareCount();
	}

	/// <summary>
	/// [오버라이드] 클릭 이벤트 통합 메서드
	/// </summary>
	/// <param name="gui">Gui.</param>
	public override void OnClick (GameObject gui)
	{
		if("levelUp".Equals(gui.name))
		{
			this.LevelUp();
		}
		else if("move".Equals(gui.name))	//임명버튼 클릭
		{
			CharacterInfo_Event.mCharacterMoveFlag = true;
			MonoSingleton<InGame_Event>.Instance.ShowMoveToast(this.mDataType, this.mAlienNo, this.mAlienType);
			MonoSingleton<InGamePopup>.Instance.ClosePopUP(false);
		}
	}

	public void ViewRareCount()
	{
		UserCropMineralData rareCropData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData((int)ITEM_TYPE.CORP, 1, (int)CROP_GRADE.RARE);

		int rareCount = 0;
		
		if(rareCropData != null)
		{
			rareCount = rareCropData.count;
		}
		
		mRareCropCount.text = rareCount.ToString("N0");
	}

	/// <summary>
	/// 레벨업
	/// </summary>
	private void LevelUp()
	{
		int levelUpPrice = (int)MonoSingleton<DataManager>.Instance.FindAlienLevelUpPirce(this.mAlienLevel + 1);


		UserCropMineralData rareCropData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData((int)ITEM_TYPE.CORP, 1, (int)CROP_GRADE.RARE);

		if(rareCropData == null || rareCropData.count < levelUpPrice)
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			
			return;
		}

		MonoSingleton<DataManager>.Instance.SetUserCropMineralData((int)ITEM_TYPE.CORP, 1, (int)CROP_GRADE.RARE, -levelUpPrice);

		MonoSingleton<StartMain>.Instance.PlayEffect("character_skill_up");

		if(mDataType == 1)
		{
			MonoSingleton<DataManager>.Instance.SetUserFarmerLevelUp(this.mAlienNo, this.mAlienType);

		}
		else if(mDataType == 2)
		{
			MonoSingleton<DataManager>.Instance.SetUserExplorerLevelUp(this.mAlienNo, this.mAlienType);
		}
#if !IS_TEST
		if(InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}
#endif
		ViewAlienLevelData();

		this.ViewRareCount();

		if(mDataType == 1)
		{
			this.mParentGameObject.GetComponent<Farmer>().SetNameTag();
		}
		else if(mDataType == 2)
		{
			this.mParentGameObject.GetComponent<Explorer>().SetNameTag();
		}

		MonoSingleton<DataManager>.Instance.CheckLevelUpNewIcon();
	}

	/// <summary>
	/// 캐릭터 레벨 데이터
	/// </summary>
	private void ViewAlienLevelData()
	{
		int maxLevel = 0;
		string upUpContent = string.Empty;
		string skillContent = string.Empty;
		double addAbility = 0.0;
		
		if(mDataType == 1)
		{
			FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerAlienData(this.mAlienNo);
			maxLevel = fd.maxLevel;

			ufd = MonoSingleton<DataManager>.Instance.FindUserFarmerData(this.mAlienNo, this.mAlienType);
			mAlienLevel = ufd.level;
			
			skillContent = string.Format(Localization.Get("INGAME_SCRIPT_104"), fd.rareRate);

			H2OGeneratorData hgd = MonoSingleton<DataManager>.Instance.FindH2OGeneratorData(mUserData.h2OGeneratorLv);

			EnchantData ecd = MonoSingleton<DataManager>.Instance.FindEnchantData(ufd.enchant);
			int enchantPlus = 0;
			
			if(ecd != null)
			{
				double enchantValue = (double)fd.maxProduce * (double)ecd.ability;
				enchantPlus = (int)System.Math.Round(enchantValue);
			}
			
			int levelSum = 0;
			for(int i = 1; i <= mAlienLevel; i++)
			{
				switch(i)
				{
				case 10:
				case 20:
				case 30:
				case 40:
				case 50:
					levelSum += 10;
					break;
				default:
					levelSum++;
					break;
				}
			}
			upUpContent = string.Format(Localization.Get("INGAME_SCRIPT_44"), levelSum);

			double addAbilitySum = (double)hgd.collectCount + (double)levelSum + enchantPlus;
			addAbility = System.Math.Round(addAbilitySum);
		}
		else if(mDataType == 2)
		{
			ExplorerData ed = MonoSingleton<DataManager>.Instance.FindExplorerAlienData(this.mAlienNo);
			maxLevel = ed.maxLevel;
			
			ued = MonoSingleton<DataManager>.Instance.FindUserExplorerData(this.mAlienNo, this.mAlienType);
			mAlienLevel = ued.level;
			
			skillContent = string.Format(Localization.Get("INGAME_SCRIPT_105"), ed.rareRate);

			EnchantData ecd = MonoSingleton<DataManager>.Instance.FindEnchantData(ued.enchant);
			int enchantPlus = 0;
			
			if(ecd != null)
			{
				double enchantValue = (double)ed.collectCount * (double)ecd.ability;
				enchantPlus = (int)System.Math.Round(enchantValue);
			}
			
			int levelSum = 0;
			for(int i = 1; i <= mAlienLevel; i++)
			{
				switch(i)
				{
				case 10:
				case 20:
				case 30:
				case 40:
				case 50:
					levelSum += 100;
					break;
				default:
					levelSum += 10;
					break;
				}
			}
                upUpContent = string.Format(Localization.Get("INGAME_SCRIPT_46"), levelSum);
			
			double addAbilitySum = (double)levelSum + (double)(mUserData.mineralDepositoryLv * 10) + enchantPlus;
			addAbility = System.Math.Round(addAbilitySum);
		}

		mMachineLevelLabel.text = string.Format("Lv.{0}", mAlienLevel);
		mLevelComment.text = upUpContent;
		mSkillInfo.transform.FindChild("Label").GetComponent<UILabel>().text = skillContent;

		if(mAlienLevel >= maxLevel)
		{
			mMaxLevel.SetActive(true);
			mLevelUpBtn.SetActive(false);
		}
		else
		{
			mMaxLevel.SetActive(false);
			mLevelUpBtn.SetActive(true);

			long levelUpPrice = MonoSingleton<DataManager>.Instance.FindAlienLevelUpPirce(this.mAlienLevel + 1);
			mLevelUpBtn.transform.FindChild("price").FindChild("Label").GetComponent<UILabel>().text = levelUpPrice.ToString();
		}

		GameObject info = this.gameObject.transform.FindChild("boxGroup").transform.FindChild("info").gameObject;

		if(mDataType == 1)	//농부
		{
			info.transform.FindChild("info_1_Label").FindChild("addAbility_Labe").GetComponent<UILabel>().text = string.Format("+{0}", addAbility);
			info.transform.FindChild("info_1_Label").FindChild("addAbility_Labe").gameObject.SetActive(true);
			info.transform.FindChild("info_3_Label").FindChild("addAbility_Labe").gameObject.SetActive(false);
		}
		else if(mDataType == 2)	//탐험대
		{
			info.transform.FindChild("info_3_Label").FindChild("addAbility_Labe").GetComponent<UILabel>().text = string.Format("+{0}", addAbility);
			info.transform.FindChild("info_1_Label").FindChild("addAbility_Labe").gameObject.SetActive(false);
			info.transform.FindChild("info_3_Label").FindChild("addAbility_Labe").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 정보
	/// </summary>
	private void ViewAlienInfoData()
	{
		string aname = string.Empty;
		int crainRating = 0;
		string info_1_Text = string.Empty;
		string info_2_Text = string.Empty;
		string info_3_Text = string.Empty;
		string info_1_Value = string.Empty;
		string info_2_Value = string.Empty;
		string info_3_Value = string.Empty;
		string alienImg = string.Empty;

		if(mDataType == 1)	//농부
		{
			FarmerData fd = MonoSingleton<DataManager>.Instance.FindFarmerAlienData(this.mAlienNo);
			aname = Localization.Get(fd.name);
			crainRating = fd.rating;
			info_1_Text = Localization.Get("INGAME_SCRIPT_48");
            info_2_Text = Localization.Get("INGAME_SCRIPT_49");
            info_3_Text = Localization.Get("INGAME_SCRIPT_50");
			info_1_Value = string.Format("{0}~{1}", fd.minProduce, fd.maxProduce);
            info_2_Value = string.Format("{0}~{1}{2}", fd.minAutoAcquire, fd.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
			info_3_Value = string.Format("{0}%", fd.critical * 100);
			alienImg = ImgDatas.FARM_ALIEN_WORKER_IMG[this.mAlienNo - 1];
		}
		else if(mDataType == 2)	//탐험대
		{
			ExplorerData ed = MonoSingleton<DataManager>.Instance.FindExplorerAlienData(this.mAlienNo);
			aname = Localization.Get(ed.name);
			crainRating = ed.rating;
			info_1_Text = Localization.Get("INGAME_SCRIPT_51");
            info_2_Text = Localization.Get("INGAME_SCRIPT_52");
            info_3_Text = Localization.Get("INGAME_SCRIPT_53");
			info_1_Value = string.Format("{0}~{1}", ed.minCollect, ed.maxCollect);
            info_2_Value = string.Format("{0}~{1}{2}", ed.minCollectSpeed, ed.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
			info_3_Value = string.Format("{0}", ed.collectCount.ToString("N0"));
			alienImg = ImgDatas.EXPLORE_ALIEN_WORKER_IMG[this.mAlienNo - 1];
		}

		GameObject info = this.gameObject.transform.FindChild("boxGroup").transform.FindChild("info").gameObject;
		info.transform.FindChild("character").GetComponent<UISprite>().spriteName = alienImg;
		info.transform.FindChild("character").GetComponent<UISprite>().MakePixelPerfect();
		info.transform.FindChild("name_Label").GetComponent<UILabel>().text = aname;
		info.transform.FindChild("info_1_Label").GetComponent<UILabel>().text = info_1_Text;
		info.transform.FindChild("info_1_Label").FindChild("value_Label").GetComponent<UILabel>().text = info_1_Value;
		info.transform.FindChild("info_2_Label").GetComponent<UILabel>().text = info_2_Text;
		info.transform.FindChild("info_2_Label").FindChild("value_Label").GetComponent<UILabel>().text = info_2_Value;
		info.transform.FindChild("info_3_Label").GetComponent<UILabel>().text = info_3_Text;
		info.transform.FindChild("info_3_Label").FindChild("value_Label").GetComponent<UILabel>().text = info_3_Value;
	}

	/// <summary>
	/// 데이터 초기화
	/// </summary>
	/// <param name="dataType"> 데이터 타입 : 1:농부(Farmer), 2:탐험대(Explorer).</param>
	/// <param name="charNo"> Alien No.</param>
	/// <param name="charType"> Character Type : 1:전체, 2:지정됨.</param>
	/// <param name="gameObj"> Character GameObject</param>
	public void SetData(int dataType, int charNo, int charType, GameObject gameObj)
	{
		mDataType = dataType;
		mAlienNo = charNo;
		mAlienType = charType;
		mParentGameObject = gameObj;
	}

}
