/*
 * Shows and buys science lab skill levels under two enchant types: 1 pays gold and 2 pays cash.
 * The "gold" and "cash" buttons switch mEnchantType, a "skill_N" button sets mSelectSkillNo, and
 * "intensify" buys the next level of the selected skill. The user's current level is kept
 * separately for each type, while level data is looked up by skill and level alone. After any
 * change, ViewDefaultData redraws the level/max label on every skill button and ViewSkillInfo
 * redraws the current and next effect and the price.
 */
using UnityEngine;
using ScottGarland;

public class ScienceLab_Event : EventManager
{
	public GameObject mInfo;
	public GameObject mIntensify;
	public GameObject mGoldPrice;
	public GameObject mCashprice;

	public GameObject[] mSkillBtn;

	/// <summary>
	/// Starts on gold (type 1) and is changed only through ChangeEnchantFlag.
	/// </summary>
	private int mEnchantType = 1;
	private int mSelectSkillNo;

	private UserData ud;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		ViewDefaultData();
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public override void OnClick(GameObject gui)
	{
		DebugMode.log(gui.name);

		if ("close".Equals(gui.name))
		{
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if ("gold".Equals(gui.name))
		{
			ChangeEnchantFlag(1);
		}
		else if ("cash".Equals(gui.name))
		{
			ChangeEnchantFlag(2);
		}
		else if (gui.name.IndexOf("skill_") >= 0)
		{
			// The number after the first underscore picks the skill, so "skill_4" selects skill 4.
			mSelectSkillNo = int.Parse(gui.name.Split('_')[1]);

			mInfo.SetActive(true);
			mIntensify.SetActive(true);

			ViewSkillInfo();
		}
		else if ("intensify".Equals(gui.name))
		{
			GoEnchant();
		}
	}

	/// <summary>
	/// Goes the enchant.
	/// </summary>
	private void GoEnchant()
	{
		//현재 강화 레벨
		UserScienceLabData userScienceLabData = MonoSingleton<DataManager>.Instance.FindUserScienceLabData(mEnchantType, mSelectSkillNo);

		int skillLevel = 0;

		if (userScienceLabData != null)
		{
			skillLevel = userScienceLabData.skillLv;
		}

		ScienceLabData scienceData = MonoSingleton<DataManager>.Instance.FindScienceLabData(mSelectSkillNo, skillLevel + 1);
		
		if (scienceData != null)
		{
			if (mEnchantType == 1)
			{
				if (BigInteger.Parse(ud.userGold) < BigInteger.Parse(scienceData.goldPrice))
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					return;
				}
			}
			else if (mEnchantType == 2)
			{
				if (ud.userCash < scienceData.cashPrice)
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					return;
				}
			}
			
			if (mEnchantType == 1)
			{
				MonoSingleton<DataManager>.Instance.SetUserGold(-BigInteger.Parse(scienceData.goldPrice), false, false);
			}
			else if (mEnchantType == 2)
			{
				MonoSingleton<DataManager>.Instance.SetUserCash(-scienceData.cashPrice);
			}

			MonoSingleton<DataManager>.Instance.SetScienceLabData(mEnchantType, mSelectSkillNo);

			ViewDefaultData();
			ViewSkillInfo();

			if (InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}
		}
	}

	/// <summary>
	/// Views the default data.
	/// </summary>
	private void ViewDefaultData()
	{
		// Button i shows skill i+1 as "level/max", for example "3/10", using the level held for
		// the current enchant type.
		for(int i = 0; i < mSkillBtn.Length; i++)
		{
			// 스킬번호
			int skillNo = i + 1;

			// 현재 하고있는 강화
			UserScienceLabData userScienceLabData = MonoSingleton<DataManager>.Instance.FindUserScienceLabData(mEnchantType, skillNo);

			int skillLevel = 0;

			if (userScienceLabData != null)
			{
				skillLevel = userScienceLabData.skillLv;
			}

			int skillMaxLevel = FindScienceLabSkillMaxLevel(skillNo);

			mSkillBtn[i].transform.FindChild("level_Label").GetComponent<UILabel>().text = string.Format("{0}/{1}", skillLevel, skillMaxLevel);
		}
	}

	/// <summary>
	/// Changes the enchant flag.
	/// </summary>
	/// <param name="enchantType">Enchant type.</param>
	private void ChangeEnchantFlag(int enchantType)
	{
		this.mEnchantType = enchantType;

		ViewDefaultData();
		ViewSkillInfo();
	}

	/// <summary>
	/// Views the skill info.
	/// </summary>
	private void ViewSkillInfo()
	{
		// 다음에 강화할 스킬 DB
		UserScienceLabData userScienceLabData = MonoSingleton<DataManager>.Instance.FindUserScienceLabData(mEnchantType, mSelectSkillNo);

		int skillLevel = 0;

		if (userScienceLabData != null)
		{
			skillLevel = userScienceLabData.skillLv;
		}

		ScienceLabData scienceData = MonoSingleton<DataManager>.Instance.FindScienceLabData(mSelectSkillNo, skillLevel);
		ScienceLabData nextScienceData = MonoSingleton<DataManager>.Instance.FindScienceLabData(mSelectSkillNo, skillLevel + 1);

		string nowInfoLabel = string.Empty;

		if (scienceData == null)
		{
			nowInfoLabel = Localization.Get("INGAME_SCRIPT_37");
		}
		else
		{
			float calcValue = 0f;
			
			// Skill 10 shows its ability as stored; every other skill shows it times 100, so 0.05
			// shows as 5.
			if (scienceData.skillNo == 10)
			{
				calcValue = scienceData.skillAbility;
			}
			else
			{
				calcValue = scienceData.skillAbility * 100;
			}

			nowInfoLabel = string.Format(Localization.Get(Strings.SCIENCE_LAB_SKILL_TITLE[mSelectSkillNo - 1]), calcValue);
		}

		string nextInfoLabel = string.Empty;


		if (nextScienceData == null)
		{
			nextInfoLabel = Localization.Get("INGAME_SCRIPT_37");
			mIntensify.SetActive(false);
		}
		else
		{
			mIntensify.SetActive(true);
			float calcValue = 0f;

			if (nextScienceData.skillNo == 10)
			{
				calcValue = nextScienceData.skillAbility;
			}
			else
			{
				calcValue = nextScienceData.skillAbility * 100;
			}

			nextInfoLabel = string.Format(Localization.Get(Strings.SCIENCE_LAB_SKILL_TITLE[mSelectSkillNo - 1]), calcValue);

			// Only the price for the current type is shown: gold is abbreviated through
			// NumberSymbolic and cash is shown as a plain number.
			if (mEnchantType == 1)
			{
				mGoldPrice.SetActive(true);
				mCashprice.SetActive(false);

				mGoldPrice.transform.FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(nextScienceData.goldPrice.ToString());
			}
			else if (mEnchantType == 2)
			{
				mGoldPrice.SetActive(false);
				mCashprice.SetActive(true);

				mCashprice.transform.FindChild("Label").GetComponent<UILabel>().text = nextScienceData.cashPrice.ToString();
			}
		}

		mInfo.transform.FindChild("now_info").FindChild("value_Label").GetComponent<UILabel>().text = nowInfoLabel;
		mInfo.transform.FindChild("next_info").FindChild("value_Label").GetComponent<UILabel>().text = nextInfoLabel;
	}

	/// <summary>
	/// Finds the science lab skill max level.
	/// </summary>
	/// <returns>The science lab skill max level.</returns>
	/// <param name="skillNo">Skill no.</param>
	private int FindScienceLabSkillMaxLevel(int skillNo)
	{
		System.Collections.Generic.List<ScienceLabData> scienceList = MonoSingleton<DataInfo>.Instance.getScienceLabDataList();

		int maxSkillCount = 0;

		for (int i = 0; i < scienceList.Count; i++)
		{
			if (scienceList[i].skillNo == skillNo)
			{
				maxSkillCount = scienceList[i].skillLv;
			}
		}

		return maxSkillCount;
	}
}
