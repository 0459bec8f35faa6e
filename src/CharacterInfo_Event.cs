/*
 * Drives a detail popup for one owned character, which is either a farmer (mDataType 1) or an
 * explorer (mDataType 2). SetData must be called before the component is enabled. OnEnable reads
 * the stored character number, type and kind, then fills the level panel, the stat card, the skill
 * buttons and their lock overlays. OnClick routes button presses by GameObject name to level-up,
 * skill purchase, move and release actions. Purchases take gold or cash through DataManager, then
 * redraw the affected panels and call the owning Farmer or Explorer component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// The public fields are scene references assigned outside this code. The private fields hold the
/// character chosen by SetData and the values read for it.
/// </summary>
public class CharacterInfo_Event : EventManager {

	public UILabel mCharacterLevelLabel;
	public GameObject mMaxLevel;
	public UILabel mLevelComment;
	public GameObject mLevelUpBtn;

	public GameObject mSkillUIGroup;
	/// <summary>
	/// Each button name must carry its skill number after the first underscore, for example
	/// skill_2, because CheckSkillOpen and OnClick parse that part. Index i also pairs with
	/// mSkillDataList[i] and with skill number i + 1 in OnOffBtnSelect.
	/// </summary>
	public GameObject[] mSkillBtn;
	public GameObject mSkillInfo;
	public GameObject mBuySkillBtn;

	public GameObject mSkillGroup1;
	public GameObject mSkillGroup2;
	public GameObject mGroup2SkillInfo;

	public GameObject mOutBtn;

	/// <summary>
	/// Static, so it is shared by every instance. It is set to true when the move button is
	/// pressed, and this class never clears it.
	/// </summary>
	public static bool mCharacterMoveFlag;
		
	/// <summary>
	/// A value of 1 selects farmer tables and 2 selects explorer tables. Any other value takes none
	/// of the kind branches, so labels stay empty and ratings stay 0.
	/// </summary>
	private int mDataType;
	private int mCharNo;
	private int mCharType;
	/// <summary>
	/// Skill number of the last clicked skill button. BuySkill buys this number, and the buy button
	/// is only shown after ViewSkillInfo has run for it.
	/// </summary>
	private int mSkillNo;

	private UserData mUserData;
	private UserFarmerData ufd;
	private UserExplorerData ued;
	private List<SkillData> mSkillDataList;

	private GameObject mParentGameObject;

	/// <summary>
	/// Mirrors the user record's level. LevelUp prices level mCharacterLevel + 1, so
	/// ViewCharacterLevelData rereads this value after every level-up.
	/// </summary>
	private int mCharacterLevel;
	/// <summary>
	/// Read only in OnEnable, so the enchant badge keeps this value until the panel is enabled
	/// again.
	/// </summary>
	private int mCharacterEnchant;

	void OnEnable () {
		mUserData = DataInfo.Instance.getUserData ();

		// Clearing the selection means no skill is highlighted or purchasable until a skill button
		// is clicked.
		mSkillNo = 0;

		int rating = 0;
		if (mDataType == 1) {
			// The user record supplies level and enchant, and the static table row supplies the
			// rating that picks the skill group below.
			ufd = DataManager.Instance.FindUserFarmerData (mCharNo, mCharType);
			mCharacterLevel = ufd.level;
			mCharacterEnchant = ufd.enchant;

			FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
			rating = fd.rating;
		} else if (mDataType == 2) {
			ued = DataManager.Instance.FindUserExplorerData (mCharNo, mCharType);
			mCharacterLevel = ued.level;
			mCharacterEnchant = ued.enchant;

			ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
			rating = ed.rating;
		}



		// For these character numbers the release button is hidden, so CharacterOut cannot be
		// reached from this panel.
		if (mCharNo == 4 || mCharNo == 13 || mCharNo == 31 || mCharNo == 32 || mCharNo == 33) {
			mOutBtn.SetActive (false);
		} else {
			mOutBtn.SetActive (true);
		}

		// Rating 9 shows the second skill group instead of the first. Any other rating, including
		// 0 for an unknown kind, shows group 1.
		if (rating == 9) {
			mSkillGroup1.SetActive (false);
			mSkillGroup2.SetActive (true);
		} else {
			mSkillGroup1.SetActive (true);
			mSkillGroup2.SetActive (false);
		}

		// The order matters: ViewCharacterLevelData refreshes mCharacterLevel and ufd/ued before
		// CheckKeepSkill and CheckSkillOpen use them.
		ViewCharacterLevelData ();
		ViewCharacterSkillInfoData ();
		CheckSkillOpen ();

		// Skill number 0 matches no button index, so every highlight is cleared. The detail panel
		// and buy button start hidden.
		OnOffBtnSelect (0);
		mBuySkillBtn.SetActive (false);
		mSkillInfo.SetActive (false);
	}

	/// <summary>
	/// Dispatches on the clicked object's name. For a skill button, the text between the first and
	/// second underscore must be an integer or int.Parse throws. For example, skill_3 selects skill
	/// 3.
	/// </summary>
	public override void OnClick (GameObject gui) {
		if (gui.name.IndexOf ("skill_") >= 0) {
			mSkillNo = int.Parse (gui.name.Split ('_') [1]);
			mSkillInfo.SetActive (true);
			ViewSkillInfo (mSkillNo);
			OnOffBtnSelect (mSkillNo);
		} else if ("levelUp".Equals (gui.name)) {
			// Looks up the price row for the next level. Type 1 (gold) levels up at once; type 2
			// (cash) first asks for confirmation with the price. A null row ignores the click.
			LevelUpPriceData lupd = DataManager.Instance.FindCharacterLevelUpData (mCharacterLevel + 1);
			if (lupd != null) {
				if (lupd.type == 1) {
					LevelUp ();
				} else if (lupd.type == 2) {

					string message = string.Format(Localization.Get("INGAME_SCRIPT_102"), lupd.price);
					MonoSingleton<InGamePopup>.Instance.OpenPopUP ("LevelUp", message, LevelUpPopupCallBack, lupd.price);

				}
			}
		} else if ("buySkill".Equals (gui.name)) {
			BuySkill ();
		} else if ("move".Equals(gui.name)) {
			// Flags the move, asks InGame_Event to show the move toast for this character, then
			// closes this popup.
			mCharacterMoveFlag = true;
			MonoSingleton<InGame_Event>.Instance.ShowMoveToast (mDataType, mCharNo, mCharType);
			MonoSingleton<InGamePopup>.Instance.ClosePopUP (false);
		} else if ("out".Equals (gui.name)) {
			CharacterOut ();
		}
	}

	/// <summary>
	/// Builds the confirmation text from the localized character name. The release itself happens
	/// only in CharacterOutCallBack.
	/// </summary>
	private void CharacterOut () {
		string characterbabel = string.Empty;

		if (mDataType == 1) {
			FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
			characterbabel = fd.name;
		} else if (mDataType == 2) {
			ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
			characterbabel = ed.name;
		}


		string message = string.Format(Localization.Get("INGAME_SCRIPT_113"), Localization.Get(characterbabel));
		MonoSingleton<InGamePopup>.Instance.OpenPopUP ("CharacterOut", message, CharacterOutCallBack);
	}

	private void CharacterOutCallBack(bool bOK, object caller) {
		if (bOK) {
			// While InGame_Event.mEventStartFlag is set, a confirmed release does nothing.
			if (InGame_Event.mEventStartFlag) {
				return;
			}

            // The loading object is switched on here and is not switched off anywhere in this
            // class.
            InGame_Event.mGlobalFeverStartFlag = true;
            MonoSingleton<StartMain>.Instance.mDataLoad.SetActive(true);
            MonoSingleton<InGame_Event>.Instance.CharacterOutAction (mDataType, mCharNo);
		}
	}

	/// <summary>
	/// Receives the result of the cash level-up popup. Cancelling leaves currency and level
	/// unchanged.
	/// </summary>
	private void LevelUpPopupCallBack (bool bOK, object caller) {
		if (bOK) {
			LevelUp ();
		}
	}

	/// <summary>
	/// Fetches the price row again, checks the matching currency, deducts it, then raises the level
	/// and redraws. For example, at level 4 it reads the row for level 5; with 300 gold against a
	/// price of 500, it plays buy_fail and changes nothing.
	/// </summary>
	private void LevelUp () {
		LevelUpPriceData lupd = DataManager.Instance.FindCharacterLevelUpData (mCharacterLevel + 1);
		if (lupd != null) {
			if (lupd.type == 1) {
				// Gold is parsed from userGold and compared as a big integer. Cash is compared
				// directly with the price.
				if (ScottGarland.BigInteger.Parse (mUserData.userGold) < (ScottGarland.BigInteger) lupd.price) {
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					return;
				}

				// Passing a negative amount deducts it. The level rises only after this payment
				// step.
				DataManager.Instance.SetUserGold (-lupd.price);
			} else if (lupd.type == 2) {
				if (mUserData.userCash < lupd.price) {
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					return;
				}
				DataManager.Instance.SetUserCash (-lupd.price);
			}

			MonoSingleton<StartMain>.Instance.PlayEffect("character_skill_up");

			if (mDataType == 1) {
				DataManager.Instance.SetUserFarmerLevelUp (mCharNo, mCharType);
			} else if (mDataType == 2) {
				DataManager.Instance.SetUserExplorerLevelUp (mCharNo, mCharType);
			}

			// The menu bar's gold and cash readout is redrawn only while isInGameEvent is true.
			if (InGame_Event.isInGameEvent) {
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI ();
			}

			// The level is reread before CheckSkillOpen so that skills whose open level was just
			// reached lose their locks.
			ViewCharacterLevelData ();
			CheckSkillOpen ();

			if (mDataType == 1) {
				// mParentGameObject from SetData must carry the component matching mDataType so
				// its name tag shows the new level.
				mParentGameObject.GetComponent<Farmer> ().SetNameTag ();
			} else if (mDataType == 2) {
				mParentGameObject.GetComponent<Explorer> ().SetNameTag ();
			}

			DataManager.Instance.CheckLevelUpNewIcon ();
		}
	}

	/// <summary>
	/// Buys mSkillNo with cash, at a price looked up by rating and skill number. For example, a
	/// price of 50 against 30 cash plays buy_fail and returns. Otherwise cash drops by 50, the
	/// skill is stored and the buttons are redrawn.
	/// </summary>
	private void BuySkill () {
		int rating = 0;
		if (mDataType == 1) {
			FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
			rating = fd.rating;
		} else if (mDataType == 2) {
			ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
			rating = ed.rating;
		}

		int price = DataManager.Instance.FindSkillPriceData (rating, mSkillNo);

		if (mUserData.userCash < price) {
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			return;
		}

		DataManager.Instance.SetUserCash (-price);

		MonoSingleton<StartMain>.Instance.PlayEffect("character_skill_up");

		// The purchase is stored before the redraw and before the parent's CheckSkill call, so
		// both run after ownership has changed.
		DataManager.Instance.SetFarmerExplorerSkillData (mDataType, mCharNo, mCharType, mSkillNo);
		if (InGame_Event.isInGameEvent) {
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI ();
		}
		ViewCharacterSkillInfoData ();
		mBuySkillBtn.SetActive (false);

		if (mDataType == 1) {
			mParentGameObject.GetComponent<Farmer> ().CheckSkill ();
		} else if (mDataType == 2) {
			mParentGameObject.GetComponent<Explorer> ().CheckSkill ();
		}
	}

	/// <summary>
	/// Rereads the level and user record, computes the level bonus and the added value, and fills
	/// the enchant badge and level labels. It then shows either the max-level marker or the
	/// level-up button with its price.
	/// </summary>
	private void ViewCharacterLevelData () {
		int maxLevel = 0;
		string levelComment = string.Empty;
		double addValue = 0;
		
		if (mDataType == 1) {
			FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
			maxLevel = fd.maxLevel;

			ufd = DataManager.Instance.FindUserFarmerData (mCharNo, mCharType);
			mCharacterLevel = ufd.level;

			// For farmers, added value = the generator's collect count at the user's generator
			// level + the level bonus + the enchant bonus.
			H2OGeneratorData h2ogd = DataManager.Instance.FindH2OGeneratorData (mUserData.h2OGeneratorLv);
			EnchantData ed2 = DataManager.Instance.FindEnchantData (ufd.enchant);
			int enchantAbilityValue = 0;
			if (ed2 != null) {
				// The enchant bonus is max produce times the enchant ability, rounded; without an
				// enchant row it stays 0. For example, maxProduce 40 with ability 0.25 gives 10.
				double enchantAbilityID = (double) fd.maxProduce * (double)ed2.ability;
				enchantAbilityValue = (int) System.Math.Round (enchantAbilityID);
			}

			int levelValue = 0;
			// Each level adds 1, except levels 10, 20, 30, 40 and 50, which add 10. For example,
			// level 12 gives 9 + 10 + 2 = 21.
			for (int i = 1; i <= mCharacterLevel; i++) {
				switch (i) {
				case 10:
				case 20:
				case 30:
				case 40:
				case 50:
					levelValue += 10;
					break;
				default:
					levelValue++;
					break;
				}
			}

			levelComment = string.Format (Localization.Get("INGAME_SCRIPT_44"), levelValue);

			// For example, collect count 5 + level bonus 21 + enchant bonus 10 shows +36.
			double tempValue = (double) h2ogd.collectCount + (double) levelValue + enchantAbilityValue;
			addValue = System.Math.Round(tempValue);
		} else if (mDataType == 2) {
			ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
			maxLevel = ed.maxLevel;

			ued = DataManager.Instance.FindUserExplorerData (mCharNo, mCharType);
			mCharacterLevel = ued.level;

			EnchantData ed2 = DataManager.Instance.FindEnchantData (ued.enchant);
			int enchantAbilityValue = 0;
			if (ed2 != null) {
				// The explorer enchant bonus scales collectCount instead of maxProduce.
				double enchantAbilityID = (double) ed.collectCount * (double)ed2.ability;
				enchantAbilityValue = (int) System.Math.Round (enchantAbilityID);
			}

			int levelValue = 0;
			// The same milestones scaled by ten: 10 per level and 100 at levels 10, 20, 30, 40 and
			// 50. For example, level 12 gives 210.
			for (int i = 1; i <= mCharacterLevel; i++) {
				switch (i) {
				case 10:
				case 20:
				case 30:
				case 40:
				case 50:
					levelValue += 100;
					break;
				default:
					levelValue += 10;
					break;
				}
			}
			levelComment = string.Format (Localization.Get("INGAME_SCRIPT_46"), levelValue);

			// For explorers, added value = level bonus + depository level × 10 + enchant bonus.
			// For example, 210 + 3 × 10 + 0 = 240.
			double tempValue = (double) levelValue + (double) (mUserData.mineralDepositoryLv * 10) + enchantAbilityValue;
			addValue = System.Math.Round(tempValue);
		}

		// Labels are found by fixed child paths under boxGroup/info, so renaming these objects in
		// the hierarchy breaks the lookups.
		GameObject characterInfo = ((Transform)gameObject.transform.FindChild ("boxGroup").FindChild ("info")).gameObject;
		// The enchant badge appears, showing +N, only when enchant is above 0.
		if (mCharacterEnchant > 0) {
			((Transform)characterInfo.transform.FindChild ("lightBox").FindChild ("enchant")).gameObject.SetActive (true);
			((Transform)characterInfo.transform.FindChild ("lightBox").FindChild ("enchant").FindChild ("Label")).GetComponent<UILabel> ().text = string.Format ("+{0}", mCharacterEnchant);
		} else {
			((Transform)characterInfo.transform.FindChild ("lightBox").FindChild ("enchant")).gameObject.SetActive (false);
		}
		((Transform)characterInfo.transform.FindChild ("lightBox").FindChild ("level")).GetComponent<UILabel> ().text = string.Format ("Lv.{0}", mCharacterLevel);
		
		mCharacterLevelLabel.text = string.Format ("Lv.{0}", mCharacterLevel);
		mLevelComment.text = levelComment;

		// At or above the table's max level, the level-up button is hidden. Below it, the next
		// level's price row sets the currency icon and the price text.
		if (mCharacterLevel >= maxLevel) {
			mMaxLevel.SetActive (true);
			mLevelUpBtn.SetActive (false);
		} else {
			mMaxLevel.SetActive (false);
			mLevelUpBtn.SetActive (true);

			LevelUpPriceData lupd = DataManager.Instance.FindCharacterLevelUpData (mCharacterLevel + 1);
			string iconSprite = string.Empty;
			string price = string.Empty;
			// Gold prices pass through NumberSymbolic for a shortened form; cash prices print
			// unchanged. The bracket codes are NGUI color tags closed by [-].
			if (lupd.type == 1) {
				iconSprite = "p03_icon_gold";
				price = string.Format ("[FFFE8A]{0}[-]", NumberSymbolic.parseNumberSymbol(lupd.price.ToString()));
			} else if (lupd.type == 2) {
				iconSprite = "p03_icon_gam";
				price = string.Format ("[5EB6E4]{0}[-]", lupd.price);
			}
			((Transform)mLevelUpBtn.transform.FindChild ("price").FindChild ("icon")).GetComponent<UISprite> ().spriteName = iconSprite;
			((Transform)mLevelUpBtn.transform.FindChild ("price").FindChild ("Label")).GetComponent<UILabel> ().text = price;
		}

		// Only the label matching the kind shows the added value: info 1 for farmers, info 3 for
		// explorers.
		if (mDataType == 1) {
			((Transform)characterInfo.transform.FindChild ("info_1_Label").FindChild ("addAbility_Labe")).GetComponent<UILabel> ().text = string.Format ("+{0}", addValue);
			((Transform)characterInfo.transform.FindChild ("info_1_Label").FindChild ("addAbility_Labe")).gameObject.SetActive (true);
			((Transform)characterInfo.transform.FindChild ("info_3_Label").FindChild ("addAbility_Labe")).gameObject.SetActive (false);
		} else if (mDataType == 2) {
			((Transform)characterInfo.transform.FindChild ("info_3_Label").FindChild ("addAbility_Labe")).GetComponent<UILabel> ().text = string.Format ("+{0}", addValue);
			((Transform)characterInfo.transform.FindChild ("info_1_Label").FindChild ("addAbility_Labe")).gameObject.SetActive (false);
			((Transform)characterInfo.transform.FindChild ("info_3_Label").FindChild ("addAbility_Labe")).gameObject.SetActive (true);
		}
	}
	
	/// <summary>
	/// Fills the skill detail panel: the name comes from the skill info row and the description
	/// from the kind's text builder. A priced buy button appears only if the character does not own
	/// the skill.
	/// </summary>
	private void ViewSkillInfo (int skillNo) {
		SkillData sd = DataManager.Instance.FindSkillData (mDataType, mCharNo, skillNo);
		SkillInfoData sid = DataManager.Instance.FindSkillInfoData (mDataType, sd.skillType);

		((Transform)mSkillInfo.transform.FindChild ("name_Label").FindChild ("Label")).GetComponent<UILabel> ().text = Localization.Get(sid.name);

		string skillInfoText = string.Empty;
		if (mDataType == 1) {
			skillInfoText = CreateFarmerSkillInfoText (sid, sd);
		} else if (mDataType == 2) {
			skillInfoText = CreateExplorerSkillInfoText (sid, sd);
		}

		((Transform)mSkillInfo.transform.FindChild ("info_Label").FindChild ("Label")).GetComponent<UILabel> ().text = skillInfoText;

		// The price shown here comes from the same rating and skill number lookup that BuySkill
		// repeats on purchase.
		if (CheckKeepSkill (skillNo) == false) {
			int rating = 0;
			if (mDataType == 1) {
				FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
				rating = fd.rating;
			} else if (mDataType == 2) {
				ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
				rating = ed.rating;
			}
			int price = DataManager.Instance.FindSkillPriceData (rating, skillNo);
			((Transform)mBuySkillBtn.transform.FindChild ("price").FindChild ("Label")).GetComponent<UILabel> ().text = NumberSymbolic.parseNumberSymbol(price.ToString());
			mBuySkillBtn.SetActive (true);
		} else {
			mBuySkillBtn.SetActive (false);
		}
	}

	/// <summary>
	/// Draws the character card: portrait, name, rating stars and three stat lines. When mCharType
	/// is 1, it also draws the skill buttons in their owned or unowned state.
	/// </summary>
	private void ViewCharacterSkillInfoData () {
		string characterBabel = string.Empty;
		int rating = 0;
		string info1 = string.Empty;
		string info2 = string.Empty;
		string info3 = string.Empty;
		string value1 = string.Empty;
		string value2 = string.Empty;
		string value3 = string.Empty;
		string skillGroup2 = string.Empty;
		string textureName = string.Empty;

		if (mDataType == 1) {
			FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
			characterBabel = Localization.Get(fd.name);
			rating = fd.rating;
			info1 = Localization.Get("INGAME_SCRIPT_48");
			info2 = Localization.Get("INGAME_SCRIPT_49");
			info3 = Localization.Get("INGAME_SCRIPT_50");
			value1 = string.Format ("{0}~{1}", fd.minProduce, fd.maxProduce);
			value2 = string.Format ("{0}~{1}{2}", fd.minAutoAcquire, fd.maxAutoAcquire, Localization.Get("INGAME_SCRIPT_10"));
			// critical is a fraction shown as a percent. For example, 0.25 prints as 25%.
			value3 = string.Format ("{0}%", fd.critical * 100);
			skillGroup2 = string.Format (Localization.Get("INGAME_SCRIPT_104"), fd.rareRate);
			// The portrait sprite name is a prefix plus the character number, for example fc_7.
			textureName = string.Format ("fc_{0}", mCharNo);
		} else if (mDataType == 2) {
			ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
			characterBabel = Localization.Get(ed.name);
			rating = ed.rating;
			info1 = Localization.Get("INGAME_SCRIPT_51");
			info2 = Localization.Get("INGAME_SCRIPT_52");
			info3 = Localization.Get("INGAME_SCRIPT_53");
			value1 = string.Format ("{0}~{1}", ed.minCollect, ed.maxCollect);
			value2 = string.Format ("{0}~{1}{2}", ed.minCollectSpeed, ed.maxCollectSpeed, Localization.Get("INGAME_SCRIPT_10"));
			int collectCountTemp = ed.collectCount;
			// N0 adds group separators and drops decimals. For example, 12000 prints as 12,000 in
			// an English culture.
			value3 = collectCountTemp.ToString ("N0");
			skillGroup2 = string.Format (Localization.Get("INGAME_SCRIPT_105"), ed.rareRate);
			textureName = string.Format ("ec_{0}", mCharNo);

		}

		GameObject characterInfo = ((Transform)gameObject.transform.FindChild ("boxGroup").FindChild ("info")).gameObject;
		((Transform)characterInfo.transform.FindChild ("character")).GetComponent<UISprite> ().spriteName = textureName;
		((Transform)characterInfo.transform.FindChild ("character")).GetComponent<UISprite> ().MakePixelPerfect ();
		((Transform)characterInfo.transform.FindChild ("name_Label")).GetComponent<UILabel> ().text = characterBabel;
		// Every group1 star is hidden first so that stars from an earlier fill do not remain lit.
		int count = characterInfo.transform.FindChild ("star").FindChild ("group1").childCount;
		for (int i = 1; i <= count; i++) {
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group1").FindChild (string.Format ("star{0}", i))).gameObject.SetActive (false);
		}
		// Ratings below 5 light that many group1 stars. Ratings 5 to 9 switch to group2 with one
		// sprite per rating; any other rating leaves the sprite name empty.
		if (rating < 5) {
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group1")).gameObject.SetActive (true);
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group2")).gameObject.SetActive (false);

			// Group1 must hold children named star1 up to at least starN for rating N.
			for (int i = 1; i <= rating; i++) {
				((Transform)characterInfo.transform.FindChild ("star").FindChild ("group1").FindChild (string.Format ("star{0}", i))).gameObject.SetActive (true);
			}
		} else {
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group1")).gameObject.SetActive (false);
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group2")).gameObject.SetActive (true);

			string ratingSpriteName = string.Empty;
			switch (rating) {
			case 5:
				{
					ratingSpriteName = "p10_icon_star_5";
					break;
				}
			case 6:
				{
					ratingSpriteName = "p10_icon_star_6";
					break;
				}
			case 7:
				{
					ratingSpriteName = "p10_icon_star_7";
					break;
				}
			case 8:
				{
					ratingSpriteName = "p23_1_icon_star_8";
					break;
				}
			case 9:
				{
					ratingSpriteName = "p23_1_icon_star_9";
					break;
				}
			}
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group2").FindChild ("star")).GetComponent<UISprite> ().spriteName = ratingSpriteName;
			((Transform)characterInfo.transform.FindChild ("star").FindChild ("group2").FindChild ("star")).GetComponent<UISprite> ().MakePixelPerfect ();
		}
		
		((Transform)characterInfo.transform.FindChild ("info_1_Label")).GetComponent<UILabel> ().text = info1;
		((Transform)characterInfo.transform.FindChild ("info_1_Label").FindChild ("value_Label")).GetComponent<UILabel> ().text = value1;
		((Transform)characterInfo.transform.FindChild ("info_2_Label")).GetComponent <UILabel>().text = info2;
		((Transform)characterInfo.transform.FindChild ("info_2_Label").FindChild ("value_Label")).GetComponent<UILabel> ().text = value2;
		((Transform)characterInfo.transform.FindChild ("info_3_Label")).GetComponent <UILabel>().text = info3;
		((Transform)characterInfo.transform.FindChild ("info_3_Label").FindChild ("value_Label")).GetComponent<UILabel> ().text = value3;

		// Only character type 1 shows skill buttons; other types hide the whole skill group.
		if (mCharType == 1) {
			mSkillUIGroup.SetActive (true);
			mSkillDataList = DataManager.Instance.FindSkillDataList (mDataType, mCharNo);
			// mSkillBtn needs at least as many entries as the skill list. skillType is 1-based
			// into the image arrays, so skillType 3 uses index 2.
			for (int i = 0; i < mSkillDataList.Count; i++) {
				string spriteName = string.Empty;
				if (mDataType == 1) {
					spriteName = ImgDatas.FARMER_SKILL_IMG [mSkillDataList [i].skillType - 1];
				} else if (mDataType == 2) {
					spriteName = ImgDatas.EXPLORER_SKILL_IMG [mSkillDataList [i].skillType - 1];
				}
				((Transform)mSkillBtn [i].transform.FindChild ("on").FindChild ("Sprite")).GetComponent<UISprite> ().spriteName = spriteName;
				((Transform)mSkillBtn [i].transform.FindChild ("off").FindChild ("Sprite")).GetComponent<UISprite> ().spriteName = spriteName;

				// Owned skills show the on state and the rest show off; both states use the same
				// icon.
				if (CheckKeepSkill (mSkillDataList [i].skillNo)) {
					((Transform)mSkillBtn [i].transform.FindChild ("on")).gameObject.SetActive (true);
					((Transform)mSkillBtn [i].transform.FindChild ("off")).gameObject.SetActive (false);
				} else {
					((Transform)mSkillBtn [i].transform.FindChild ("on")).gameObject.SetActive (false);
					((Transform)mSkillBtn [i].transform.FindChild ("off")).gameObject.SetActive (true);
				}
			}

			((Transform)mGroup2SkillInfo.transform.FindChild ("Label")).GetComponent<UILabel> ().text = skillGroup2;
		} else {
			mSkillUIGroup.SetActive (false);
		}
	}

	/// <summary>
	/// For each button, reads the skill number from its name, looks up the open level for the
	/// rating, and shows an "Lv.N OPEN" lock while the level is below it. For example, open level
	/// 20 stays locked at level 15 and unlocks at 20. A missing row leaves the lock as it was.
	/// </summary>
	private void CheckSkillOpen () {
		for (int i = 0; i < mSkillBtn.Length; i++) {
			int rating = 0;
			if (mDataType == 1) {
				FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
				rating = fd.rating;
			} else if (mDataType == 2) {
				ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
				rating = ed.rating;
			}

			int skillNum = int.Parse (mSkillBtn [i].name.Split ('_') [1]);
			SkillOpenData sod = DataManager.Instance.FindSkillOpenData (rating, skillNum);
			if (sod != null) {
				if (mCharacterLevel >= sod.openLevel) {
					((Transform)mSkillBtn [i].transform.FindChild ("lock")).gameObject.SetActive (false);
				} else {
					((Transform)mSkillBtn [i].transform.FindChild ("lock").FindChild ("Label")).GetComponent<UILabel> ().text = string.Format ("Lv.{0}\nOPEN", sod.openLevel);
					((Transform)mSkillBtn [i].transform.FindChild ("lock")).gameObject.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Searches the owned skill numbers in the cached ufd or ued record. A missing record or an
	/// unknown kind returns false.
	/// </summary>
	private bool CheckKeepSkill (int skillNo) {
		if (mDataType == 1) {
			if (ufd == null) {
				return false;
			}
			for (int i = 0; i < ufd.skillList.Count; i++) {
				if (skillNo == ufd.skillList [i]) {
					return true;
				}
			}
		} else if (mDataType == 2) {
			if (ued == null) {
				return false;
			}
			for (int i = 0; i < ued.skillList.Count; i++) {
				if (skillNo == ued.skillList [i]) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Highlights button index skillNo - 1 and clears the rest, so skill numbers are 1-based and 0
	/// clears every highlight.
	/// </summary>
	private void OnOffBtnSelect (int skillNo) {
		for (int i = 0; i < mSkillBtn.Length; i++) {
			if (i == skillNo - 1) {
				((Transform)mSkillBtn [i].transform.FindChild ("select")).gameObject.SetActive (true);
			} else {
				((Transform)mSkillBtn [i].transform.FindChild ("select")).gameObject.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Chooses format arguments by skill info number. Case 1 passes the raw ability, case 2 puts
	/// the localized name first, and the percent cases multiply ability by 100 (0.15 becomes 15).
	/// Cases 4, 6, 8 and 10 pass the name plus the percent, and unlisted numbers return an empty
	/// string.
	/// </summary>
	private string CreateFarmerSkillInfoText (SkillInfoData sid, SkillData sd) {
		string txt = string.Empty;

		FarmerData fd = DataManager.Instance.FindFarmerData (mCharNo);
		switch (sid.no) {
		case 1:
		{
			txt = string.Format (Localization.Get(sid.info), sd.skillAbility);
			break;
		}
		case 2:
		{
			txt = string.Format (Localization.Get(sid.info), Localization.Get(fd.name), sd.skillAbility);
			break;
		}
		case 3:
		case 5:
		case 7:
		case 9:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		{
			txt = string.Format (Localization.Get(sid.info), sd.skillAbility * 100);
			break;
		}
		case 4:
		case 6:
		case 8:
		case 10:
		{
			txt = string.Format (Localization.Get(sid.info), Localization.Get(fd.name), sd.skillAbility * 100);
			break;
		}
		}

		return txt;
	}

	/// <summary>
	/// Follows the farmer scheme with a different percent set. Cases 14 to 17 use the localized
	/// text with no arguments.
	/// </summary>
	private string CreateExplorerSkillInfoText (SkillInfoData sid, SkillData sd) {
		string txt = string.Empty;
		
		ExplorerData ed = DataManager.Instance.FindExplorerData (mCharNo);
		switch (sid.no) {
		case 1:
		{
			txt = string.Format (Localization.Get(sid.info), sd.skillAbility);
			break;
		}
		case 2:
		{
			txt = string.Format (Localization.Get(sid.info), Localization.Get(ed.name), sd.skillAbility);
			break;
		}
		case 3:
		case 5:
		case 7:
		case 9:
		case 11:
		case 12:
		case 13:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		case 23:
		case 24:
		case 25:
		{
			txt = string.Format (Localization.Get(sid.info), sd.skillAbility * 100);
			break;
		}
		case 4:
		case 6:
		case 8:
		case 10:
		{
			txt = string.Format (Localization.Get(sid.info), Localization.Get(ed.name), sd.skillAbility * 100);
			break;
		}
		case 14:
		case 15:
		case 16:
		case 17:
		{
			txt = Localization.Get(sid.info);
			break;
		}
		}
		
		return txt;
	}

	/// <summary>
	/// Stores which character the panel shows and its owning scene object. It must run before the
	/// panel is enabled, since OnEnable reads these fields and LevelUp and BuySkill update the
	/// owner's component.
	/// </summary>
	public void SetData (int dataType, int charNo, int charType, GameObject gameObj) {
		mDataType = dataType;
		mCharNo = charNo;
		mCharType = charType;
		mParentGameObject = gameObj;
	}
}
