/*
 * Drives the upgrade panel for one of two farm machines, chosen by the static mMachineNo. OnEnable
 * loads the user data and calls ViewMachineData. ViewMachineData fills the labels, swaps the
 * machine preview and builds two purchase plans from the current stock: mShortageMaterialTable
 * buys the missing material with cash, and addBatchMixTableList mixes lower mineral tiers into the
 * needed one with gold. OnClick sends button names to UpgradeMachine, the shortage popup or
 * UpgradeBatchMix; each changes save data through DataManager and then calls ViewMachineData so
 * both plans match the new stock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Farming_Machine_Event : EventManager
{
	/// <summary>
	/// Selects the machine shown; the value picks the branch in CheckMaxLevel, UpgradeMachine and
	/// ViewMachineData.
	/// </summary>
	public enum MACHINE_NUMBER
	{
		O2, H2O,
	}

	/// <summary>
	/// User save data, fetched on each enable. Every level, gold and cash check in this class reads
	/// it, so it must be set before ViewMachineData runs.
	/// </summary>
	private UserData ud;

	/// <summary>
	/// Header area holding the level, title, info and value labels, plus the icon slot for the
	/// machine preview.
	/// </summary>
	public GameObject mTopObj;
	/// <summary>
	/// Upgrade detail area: the current and next level text, and the item block with the material,
	/// gold, cash and mix buttons.
	/// </summary>
	public GameObject mInfoGroupObj;
	/// <summary>
	/// Both max markers are shown together once the selected machine reaches level 20 (see
	/// CheckMaxLevel).
	/// </summary>
	public GameObject mMax;
	public GameObject mMaxLabel;

	/// <summary>
	/// Preview instance under the header icon. Its name equals the prefab name it was built from,
	/// so ViewMachineData can keep it while the tier is unchanged and replace it when the tier
	/// changes.
	/// </summary>
	private GameObject mMiniObj;

	/// <summary>
	/// Static, so it is shared by every instance and has to be set before the panel is enabled.
	/// </summary>
	public static MACHINE_NUMBER mMachineNo;

	/// <summary>
	/// Rebuilt on every ViewMachineData call. materialNo is added only when a next level exists;
	/// materialType, materialCount and price are added only when material is short. The popup
	/// receives this table, and ShortageMaterialCallBack reads it back.
	/// </summary>
	private Hashtable mShortageMaterialTable;

	/// <summary>
	/// Mix steps computed by ViewMachineData. Each entry holds the minus and plus mineral number,
	/// type and count, plus sumGold, and UpgradeBatchMix applies the entries in list order. The
	/// list is cleared only in the mix branch of ViewMachineData, so it keeps the last plan built
	/// there.
	/// </summary>
	private List<Hashtable> addBatchMixTableList = new List<Hashtable>();

	/// <summary>
	/// Runs each time the panel is shown. User data is loaded first because ViewMachineData and
	/// CheckMaxLevel both read ud.
	/// </summary>
	void OnEnable()
	{
		ud = MonoSingleton<DataInfo>.Instance.getUserData();
		ViewMachineData();
		CheckMaxLevel();
	}

	/// <summary>
	/// Dispatches on the clicked object's name. During the tutorial every action, close included,
	/// returns before doing anything.
	/// </summary>
	public override void OnClick(GameObject gui)
	{
		DebugMode.log(gui.name);

		if("close".Equals(gui.name))
		{
			if(MonoSingleton<StartMain>.Instance.isTutorial)
				return;

			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if("gold_upgrade_true".Equals(gui.name))
		{
			if(MonoSingleton<StartMain>.Instance.isTutorial)
				return;

			// 1 means paying with gold plus material.
			UpgradeMachine(1);
		}
		else if("gold_upgrade_false".Equals(gui.name))
		{
			if(MonoSingleton<StartMain>.Instance.isTutorial)
				return;

			// Shown when material is short. The popup gets mShortageMaterialTable, whose keys
			// ShortageMaterialCallBack casts when the player confirms.
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("ShortageMaterial", null, ShortageMaterialCallBack, mShortageMaterialTable, false);
		}
		else if("cash_upgrade".Equals(gui.name))
		{
			if(MonoSingleton<StartMain>.Instance.isTutorial)
				return;

			// 2 means paying with cash only.
			UpgradeMachine(2);
		}
		else if("upgrade_price_mix".Equals(gui.name))
		{
			if(MonoSingleton<StartMain>.Instance.isTutorial)
				return;

			UpgradeBatchMix();
		}
	}

	/// <summary>
	/// Shows both max markers when the selected machine's level is 20 or more, and hides them
	/// otherwise.
	/// </summary>
	private void CheckMaxLevel()
	{
		if(mMachineNo == MACHINE_NUMBER.O2)
		{
			if(ud.o2DefecatorLv >= 20)
			{
				mMax.SetActive(true);
				mMaxLabel.SetActive(true);
			}
			else
			{
				mMax.SetActive(false);
				mMaxLabel.SetActive(false);
			}
		}
		else if(mMachineNo == MACHINE_NUMBER.H2O)
		{
			if(ud.h2OGeneratorLv >= 20)
			{
				mMax.SetActive(true);
				mMaxLabel.SetActive(true);
			}
			else
			{
				mMax.SetActive(false);
				mMaxLabel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies the mix plan built by ViewMachineData. For each entry it takes sumGold, removes
	/// minusMineralCount of the lower mineral and adds plusMineralCount of the higher one, all in
	/// category 2 with the trailing flags false. Nothing is rechecked here; affordability was
	/// judged when the plan was built.
	/// </summary>
	private void UpgradeBatchMix()
	{
		for(int i = 0; i < addBatchMixTableList.Count; i++)
		{
			Hashtable tempHashtable = addBatchMixTableList[i];

			int minusMineralNo = (int)tempHashtable["minusMineralNo"];
			int minusMineralType = (int)tempHashtable["minusMineralType"];
			long minusMineralCount = (long)tempHashtable["minusMineralCount"];
			int plugsMineralNo = (int)tempHashtable["plusMineralNo"];
			int plugsMineralType = (int)tempHashtable["plusMineralType"];
			long plugsMineralCount = (long)tempHashtable["plusMineralCount"];
			long sumGold = (long)tempHashtable["sumGold"];

			// savedata gold 차감
			MonoSingleton<DataManager>.Instance.SetUserGold(-sumGold, false, false);

			// savedata 차감
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, minusMineralNo, minusMineralType, -(int)minusMineralCount, false, false, false);

			// Type 1 minerals are added under their own number; any other type is added under
			// number 1 with that type.
			if(plugsMineralType == 1)
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, plugsMineralNo, plugsMineralType, (int)plugsMineralCount, false, false, false);
			}
			else
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, plugsMineralType, (int)plugsMineralCount, false, false, false);
			}
		}

		// The gold and cash bar is refreshed only while the in-game event screen is active.
		if(InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}

		// 로드애드 버튼
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();

		// Rebuilding the view also rebuilds addBatchMixTableList from the new stock.
		ViewMachineData();
	}

	/// <summary>
	/// Buys the missing material with cash. caller is the shortage table, and every cast key must
	/// be present; ViewMachineData adds all four only when material was short.
	/// </summary>
	private void ShortageMaterialCallBack(bool bOK, object caller)
	{
		if(bOK == true)
		{
			Hashtable tempHashtable = caller as Hashtable;

			int materialNo = (int)tempHashtable["materialNo"];
			int materialType = (int)tempHashtable["materialType"];
			int materialCount = (int)tempHashtable["materialCount"];
			int price = (int)tempHashtable["price"];

			// Not enough cash: the fail effect plays and nothing changes.
			if(ud.userCash < price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				return;
			}

			// savedata에서 유저 캐시 차감
			MonoSingleton<DataManager>.Instance.SetUserCash(-price);

			// Adds the missing count under category materialType (2 from ViewMachineData), number
			// materialNo and type 1. Unlike the other stock updates in this class, the first flag
			// is true.
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(materialType, materialNo, 1, materialCount, true, false, false);

			if(InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
			}

			ViewMachineData();
		}
	}

	/// <summary>
	/// Upgrades the selected machine by one level. buyType 1 needs both the skill-adjusted material
	/// count and the skill-adjusted gold price; buyType 2 needs only upgradeCash. Each failed check
	/// plays buy_fail and breaks out of the switch with isUpgrade still false, so no refresh
	/// happens. Without next-level data the machine stays as it is.
	/// </summary>
	private void UpgradeMachine(int buyType)
	{
		bool isUpgrade = false;
		int materialCount = 0;
		int needMaterialCount = 0;
		UserCropMineralData tempUserCropMineralData = null;

		switch(mMachineNo)
		{
			case MACHINE_NUMBER.O2:
				// The next-level row; its prices and material are what this upgrade costs.
				O2DefecatorData td = MonoSingleton<DataManager>.Instance.FindO2DefecatorData(ud.o2DefecatorLv + 1);

				if(td == null)
				{
					break;
				}

				if(buyType == 1)
				{
					tempUserCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, td.material, 1);

					if(tempUserCropMineralData != null)
					{
						materialCount = tempUserCropMineralData.count;
					}

					// SumMineralBySkill adjusts the table count by skills. The same call is used
					// for the check and for the deduction, so the two agree.
					needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(td.materialCount);

					if(materialCount < needMaterialCount)
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						break;
					}

					// Gold is stored as a string and compared as BigInteger, so large amounts do
					// not overflow.
					if(ScottGarland.BigInteger.Parse(ud.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(td.lvUpGold)))
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						break;
					}

					// savedata 누적 골드 차감
					MonoSingleton<DataManager>.Instance.SetUserGold(-(MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(td.lvUpGold))), false, false);

					// savedata 재료 차감
					MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, td.material, 1, -(int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(td.materialCount), false, false, false);
				}
				else if(buyType == 2)
				{
					if(ud.userCash < td.upgradeCash)
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						break;
					}

					// savedata에서 유저 캐시 차감
					MonoSingleton<DataManager>.Instance.SetUserCash(-td.upgradeCash);
				}

				// SendStats runs after the save call and reads the level from ud at that moment.
				MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
				// savedata 업그레이드
				MonoSingleton<DataManager>.Instance.SetUserFarmMachineData(1);

				SendStats(3);

				// Unlike the H2O branch, this one also regenerates crop data after refreshing the
				// O2 object.
				MonoSingleton<InGame_Event>.Instance.ViewO2Obejct();

				// 파밍 씨앗 생성
				MonoSingleton<DataManager>.Instance.CreateCropData();

				isUpgrade = true;

				break;
			case MACHINE_NUMBER.H2O:
				// Same flow as the O2 branch, using H2O data, SetUserFarmMachineData(2), stat type
				// 4 and ViewH2OObject, with no crop regeneration.
				H2OGeneratorData hd = MonoSingleton<DataManager>.Instance.FindH2OGeneratorData(ud.h2OGeneratorLv + 1);

				if(hd == null)
				{
					break;
				}

				if(buyType == 1)
				{
					tempUserCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, hd.material, 1);

					if(tempUserCropMineralData != null)
					{
						materialCount = tempUserCropMineralData.count;
					}

					needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(hd.materialCount);

					if(materialCount < needMaterialCount)
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						break;
					}

					if(ScottGarland.BigInteger.Parse(ud.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(hd.lvUpGold)))
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						break;
					}

					// savedata 누적 골드 차감
					MonoSingleton<DataManager>.Instance.SetUserGold(-(MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(hd.lvUpGold))), false, false);

					// savedata 재료 차감
					MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, hd.material, 1, -(int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(hd.materialCount), false, false, false);
				}
				else if(buyType == 2)
				{
					if(ud.userCash < hd.upgradeCash)
					{
						MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
						break;
					}

					// savedata에서 유저 캐시 차감
					MonoSingleton<DataManager>.Instance.SetUserCash(-hd.upgradeCash);
				}

				MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade");
				// savedata 업그레이드
				MonoSingleton<DataManager>.Instance.SetUserFarmMachineData(2);

				SendStats(4);

				MonoSingleton<InGame_Event>.Instance.ViewH2OObject();

				isUpgrade = true;

				break;
		}

		// Refreshes the panel, the menu bar's new-marker state and the max markers, then refreshes
		// the in-game views when that screen is active.
		if(isUpgrade)
		{
			isUpgrade = false;

			ViewMachineData();
			MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
			CheckMaxLevel();

			if(InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
				MonoSingleton<InGame_Event>.Instance.ViewFloor();
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagLevelData();
			}
		}
	}

	/// <summary>
	/// Reports an upgrade milestone. Type 3 reads the O2 level and type 4 the H2O level. Levels 5,
	/// 10, 15 and 20 map to grades 0 to 3, and any other level also sends grade 0; for example, O2
	/// level 7 sends (3, 0).
	/// </summary>
	private void SendStats(int type)
	{
		int lv = 0;

		if(type == 3)
		{
			lv = ud.o2DefecatorLv;
		}
		else if(type == 4)
		{
			lv = ud.h2OGeneratorLv;
		}

		int grade = 0;

		switch(lv)
		{
			case 5:
				grade = 0;
				break;
			case 10:
				grade = 1;
				break;
			case 15:
				grade = 2;
				break;
			case 20:
				grade = 3;
				break;
		}

		MonoSingleton<StartMain>.Instance.SendStats(type, grade);
	}

	/// <summary>
	/// Fills the panel for the selected machine and recomputes both purchase plans. With no next
	/// level the item block is hidden, and the defaults (gold "0", material 0 of 0) make both
	/// checks pass. After setting the labels it colours prices by affordability. When material is
	/// short it tries to build a gold-only mix plan from lower tiers.
	/// </summary>
	private void ViewMachineData()
	{
		string level = string.Empty;
		string nameLabel = string.Empty;
		string infoLabel = string.Empty;
		string valueLabel = string.Empty;
		string chargeLabel = string.Empty;
		string nowInfoLabel = string.Empty;
		string nextInfoLabel = string.Empty;
		int materialNo = 0;
		string materialSpriteName = string.Empty;
		string materialName = string.Empty;
		int materialCount = 0;
		int needMaterialCount = 0;
		string goldPrice = "0";
		int cashPrice = 0;
		UserCropMineralData tempUserCropMineralData = null;

		GameObject tempMachineObj = null;

		// A new table each call, so keys from a previous level never reach the popup.
		mShortageMaterialTable = new Hashtable();

		switch(mMachineNo)
		{
			case MACHINE_NUMBER.O2:
				O2DefecatorData nowOzData = MonoSingleton<DataManager>.Instance.FindO2DefecatorData(ud.o2DefecatorLv);
				O2DefecatorData nextOzData = MonoSingleton<DataManager>.Instance.FindO2DefecatorData(ud.o2DefecatorLv + 1);

				level = string.Format("Lv {0}", ud.o2DefecatorLv);
				nameLabel = Localization.Get("INGAME_SCRIPT_30");
				infoLabel = Localization.Get("INGAME_SCRIPT_31");
				valueLabel = CreateCropStr(nowOzData);

				chargeLabel = Localization.Get("INGAME_SCRIPT_31");
				nowInfoLabel = string.Format("Lv.{0}\n{1}", ud.o2DefecatorLv, valueLabel);

				if(nextOzData != null)
				{
					// The item block is visible only when a next level exists.
					mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(true);

					nextInfoLabel = string.Format("Lv.{0}\n{1}", nextOzData.lv, CreateCropStr(nextOzData));

					materialNo = nextOzData.material;
					materialSpriteName = string.Format("item_2_{0}", nextOzData.material);
					materialName = Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nextOzData.material).name);

					tempUserCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, nextOzData.material, 1);

					if(tempUserCropMineralData != null)
					{
						materialCount = tempUserCropMineralData.count;
					}

					needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(nextOzData.materialCount);

					goldPrice = MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(nextOzData.lvUpGold)).ToString();
					cashPrice = nextOzData.upgradeCash;

					mShortageMaterialTable.Add("materialNo", nextOzData.material);
				}
				else
				{
					mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(false);
				}

				// Splits the level into a visual tier and a stage from 1 to 5; a multiple of 5
				// counts as the last stage of the previous tier. Level 10 gives 10/5=2 and 10%5=0,
				// corrected to tier index 1, stage 5: sprite o2_2, path o2/2, body bg_o22_body5.
				// Level 3 gives tier index 0, stage 3: o2_1 and bg_o2_body3.
				int level5BoderLineOZ = ud.o2DefecatorLv / 5;
				int level5ModLineOZ = ud.o2DefecatorLv % 5;

				if(level5ModLineOZ == 0)
				{
					level5BoderLineOZ--;
					level5ModLineOZ = 5;
				}

				string spriteName = string.Format("o2_{0}", level5BoderLineOZ + 1);
				Vector3 vector = new Vector3(0.5f, 0.5f, 1);

				// Reuses the preview when its name already matches the tier prefab; otherwise it
				// destroys the preview and builds the new tier.
				if(mMiniObj == null)
				{
					tempMachineObj = InstantiateMachineObject(spriteName, mTopObj.transform.FindChild("icon").gameObject, vector);
					mMiniObj = tempMachineObj;
				}
				else
				{
					if(mMiniObj.name.Equals(spriteName))
					{
						tempMachineObj = mMiniObj;
					}
					else
					{
						Destroy(mMiniObj);
						tempMachineObj = InstantiateMachineObject(spriteName, mTopObj.transform.FindChild("icon").gameObject, vector);
						mMiniObj = tempMachineObj;
					}
				}

				// Tier 1 sprite names carry no number; higher tiers insert the tier number.
				string postfix = string.Empty;

				if(level5BoderLineOZ > 0)
				{
					postfix = (level5BoderLineOZ + 1).ToString();
				}

				string bodyPath = string.Format("o2/{0}", level5BoderLineOZ + 1);

				Sprite ozBodySprite = MonoSingleton<ResourceManager>.Instance.GetSpriteRes(bodyPath, string.Format("bg_o2{0}_body{1}", postfix, level5ModLineOZ));
				tempMachineObj.transform.FindChild("body").GetComponent<UI2DSprite>().sprite2D = ozBodySprite;

				break;
			case MACHINE_NUMBER.H2O:
				H2OGeneratorData nowH2OData = MonoSingleton<DataManager>.Instance.FindH2OGeneratorData(ud.h2OGeneratorLv);
				H2OGeneratorData nextH2OData = MonoSingleton<DataManager>.Instance.FindH2OGeneratorData(ud.h2OGeneratorLv + 1);

				level = string.Format("Lv {0}", ud.h2OGeneratorLv);
				nameLabel = Localization.Get("INGAME_SCRIPT_32");
				infoLabel = Localization.Get("INGAME_SCRIPT_22");
				valueLabel = CreateCollectStr(nowH2OData);

				chargeLabel = Localization.Get("INGAME_SCRIPT_22");
				nowInfoLabel = string.Format("Lv.{0}\n{1}", ud.h2OGeneratorLv, valueLabel);

				if(nextH2OData != null)
				{
					mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(true);

					nextInfoLabel = string.Format("Lv.{0}\n{1}", nextH2OData.lv, CreateCollectStr(nextH2OData));

					materialNo = nextH2OData.material;
					materialSpriteName = string.Format("item_2_{0}", nextH2OData.material);

					materialName = Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nextH2OData.material).name);

					tempUserCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, nextH2OData.material, 1);

					if(tempUserCropMineralData != null)
					{
						materialCount = tempUserCropMineralData.count;
					}

					needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(nextH2OData.materialCount);

					goldPrice = MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(nextH2OData.lvUpGold)).ToString();
					cashPrice = nextH2OData.upgradeCash;

					mShortageMaterialTable.Add("materialNo", nextH2OData.material);
				}
				else
				{
					mInfoGroupObj.transform.FindChild("item").gameObject.SetActive(false);
				}

				int level5BoderLineH2O = ud.h2OGeneratorLv / 5;
				int level5ModLineH2O = ud.h2OGeneratorLv % 5;

				if(level5ModLineH2O == 0)
				{
					level5BoderLineH2O--;
					level5ModLineH2O = 5;
				}

				string spriteNameH2O = string.Format("h2o_{0}", level5BoderLineH2O + 1);
				Vector3 vectorH2O = Vector3.zero;

				// Each H2O tier prefab has its own preview scale; tiers outside 1 to 4 keep
				// Vector3.zero.
				switch(level5BoderLineH2O + 1)
				{
					case 1:
						vectorH2O = new Vector3(0.5f, 0.5f, 1);
						break;
					case 2:
						vectorH2O = new Vector3(0.3f, 0.3f, 1);
						break;
					case 3:
					case 4:
						vectorH2O = new Vector3(0.25f, 0.25f, 1);
						break;
				}

				if(mMiniObj == null)
				{
					tempMachineObj = InstantiateMachineObject(spriteNameH2O, mTopObj.transform.FindChild("icon").gameObject, vectorH2O);
					mMiniObj = tempMachineObj;
				}
				else
				{
					if(mMiniObj.name.Equals(spriteNameH2O))
					{
						tempMachineObj = mMiniObj;
					}
					else
					{
						Destroy(mMiniObj);
						tempMachineObj = InstantiateMachineObject(spriteNameH2O, mTopObj.transform.FindChild("icon").gameObject, vectorH2O);
						mMiniObj = tempMachineObj;
					}
				}

				string postfixH2O = string.Empty;

				if(level5BoderLineH2O > 0)
				{
					postfixH2O = (level5BoderLineH2O + 1).ToString();
				}

				string h2oPath = string.Format("h2o/{0}", level5BoderLineH2O + 1);
				Sprite h2oBodySprite = MonoSingleton<ResourceManager>.Instance.GetSpriteRes(h2oPath, string.Format("bg_h2o{0}_body{1}", postfixH2O, level5ModLineH2O));
				tempMachineObj.transform.FindChild("body").GetComponent<UI2DSprite>().sprite2D = h2oBodySprite;

				// Level 10 (tier index 1, stage 5) also swaps the glass sprite.
				if(level5BoderLineH2O == 1 && level5ModLineH2O == 5)
				{
					Sprite h2oBodySprite2 = MonoSingleton<ResourceManager>.Instance.GetSpriteRes(h2oPath, "bg_h2o2_body_2");
					tempMachineObj.transform.FindChild("glass").GetComponent<UI2DSprite>().sprite2D = h2oBodySprite2;
				}

				break;
		}

		mTopObj.transform.FindChild("level_Label").GetComponent<UILabel>().text = level;
		mTopObj.transform.FindChild("title_Label").GetComponent<UILabel>().text = nameLabel;
		mTopObj.transform.FindChild("info_Label").GetComponent<UILabel>().text = infoLabel;
		mTopObj.transform.FindChild("value_Label").GetComponent<UILabel>().text = valueLabel;

		mInfoGroupObj.transform.FindChild("info").FindChild("header").FindChild("charge_Label").GetComponent<UILabel>().text = chargeLabel;
		mInfoGroupObj.transform.FindChild("info").FindChild("now_info_Label").GetComponent<UILabel>().text = nowInfoLabel;
		mInfoGroupObj.transform.FindChild("info").FindChild("next_info_Label").GetComponent<UILabel>().text = nextInfoLabel;

		// material
		mInfoGroupObj.transform.FindChild("item").FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = materialSpriteName;
		mInfoGroupObj.transform.FindChild("item").FindChild("name_Label").GetComponent<UILabel>().text = materialName;

		bool isMaterialEnough = false;
		bool isGoldEnough = false;

		// goldPrice is "0" when there is no next level, so the check then passes for any
		// non-negative gold.
		if(ScottGarland.BigInteger.Parse(ud.userGold) >= ScottGarland.BigInteger.Parse(goldPrice))
		{
			isGoldEnough = true;
		}

		// The cash button for missing material is shown only while the stock is short.
		if(materialCount >= needMaterialCount)
		{
			isMaterialEnough = true;

			mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false").gameObject.SetActive(false);
		}
		else
		{
			// The cash price for the missing amount comes from DataManager. These three keys
			// complete the table that ShortageMaterialCallBack needs.
			int totalPrice = MonoSingleton<DataManager>.Instance.SumShortageMaterialPrice(cashPrice, materialCount, needMaterialCount);
			mShortageMaterialTable.Add("materialType", 2);
			mShortageMaterialTable.Add("materialCount", needMaterialCount - materialCount);
			mShortageMaterialTable.Add("price", totalPrice);

			mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false").gameObject.SetActive(true);
			mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = totalPrice.ToString();
		}

		// Red when gold is short, yellow when there is enough; parseNumberSymbol formats the large
		// number for display.
		string strGoldLabel = string.Format("[DF4343]{0}[-]", NumberSymbolic.parseNumberSymbol(goldPrice));

		if(isGoldEnough == true)
		{
			strGoldLabel = string.Format("[FFFE8A]{0}[-]", NumberSymbolic.parseNumberSymbol(goldPrice));
		}

		mInfoGroupObj.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_true").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = strGoldLabel;

		// The stock, slash and need labels are red until the stock covers the need, then blue.
		string strNowCountLabel = string.Format("[DF4343]{0}[-]", materialCount.ToString("N0"));
		string strUseCountLabel = "[DF4343]/[-]";
		string strNeedCountLabel = string.Format("[DF4343]{0}[-]", needMaterialCount.ToString("N0"));

		if(isMaterialEnough == true)
		{
			strNowCountLabel = string.Format("[54AEE8]{0}[-]", materialCount.ToString("N0"));
			strNeedCountLabel = string.Format("[54AEE8]{0}[-]", needMaterialCount.ToString("N0"));
			strUseCountLabel = "[54AEE8]/[-]";
		}

		mInfoGroupObj.transform.FindChild("item").FindChild("now_count_Label").GetComponent<UILabel>().text = strNowCountLabel;
		mInfoGroupObj.transform.FindChild("item").FindChild("Label").GetComponent<UILabel>().text = strUseCountLabel;
		mInfoGroupObj.transform.FindChild("item").FindChild("need_count_Label").GetComponent<UILabel>().text = strNeedCountLabel;
		mInfoGroupObj.transform.FindChild("item").FindChild("cash_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = cashPrice.ToString();

		if(isMaterialEnough == false)
		{
			// Mixing is tried only for materials above number 1, since each step converts number
			// i-1 into i.
			if(materialNo > 1)	// material 1:일반 2:합성
			{
				addBatchMixTableList.Clear();

				long checkTotalMineral = 0;

				// Rough gold check: for every tier from materialNo down to 2, it sums the gold for
				// one mix step (the skill-reduced ratio times SumMixGold of that tier's
				// changeGold). If the user cannot afford even this, no plan is built.
				for(int i = materialNo; i > 1; i--)
				{
					MixMineralData tempData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i);

					int checkChangeRatio = tempData.changeRatio;

					// Mix numbers 12 to 15 have their ratio lowered by skills 14 to 17 in skill
					// group 2. The two later loops repeat the same adjustment.
					switch(tempData.no)
					{
						case 12:
							checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
							break;
						case 13:
							checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
							break;
						case 14:
							checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
							break;
						case 15:
							checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
							break;
					}

					long sumChangeMaterialCount = checkChangeRatio * 1;

					long tempTotalGold = sumChangeMaterialCount * MonoSingleton<DataManager>.Instance.SumMixGold(tempData.changeGold);

					checkTotalMineral += tempTotalGold;
				}

				long totalMixMineral = 0;
				ScottGarland.BigInteger totalMixGold = new ScottGarland.BigInteger();
				bool isCheck = true;

				// 골드 체크
				if(ScottGarland.BigInteger.Parse(ud.userGold) < (ScottGarland.BigInteger)checkTotalMineral)
				{
					isCheck = false;
				}
				else
				{
					List<Hashtable> mixTableList = new List<Hashtable>();

					// Walks down the tiers, turning the shortage into lower-tier units. Example
					// with ratio 10 everywhere: short 3 of tier 3, owning 5 of tier 2 and 100 of
					// tier 1. At i=3 it needs 30 of tier 2, owns 5, records (2, 30) and carries
					// 25. At i=2 it needs 250 of tier 1, owns 100, records (1, 250) and carries
					// 150. The loop stops early once a tier's stock covers what is carried.
					long checkPiece = needMaterialCount - materialCount;

					for(int i = materialNo; i > 1; i--)
					{
						MixMineralData bMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i - 1);
						MixMineralData tMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i);

						int checkChangeRatio = tMineralData.changeRatio;

						switch(tMineralData.no)
						{
							case 12:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
								break;
							case 13:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
								break;
							case 14:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
								break;
							case 15:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
								break;
						}

						long checkTotal = checkPiece * checkChangeRatio;

						tempUserCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, bMineralData.no, bMineralData.type);

						materialCount = 0;

						if(tempUserCropMineralData != null)
						{
							materialCount = tempUserCropMineralData.count;
						}

						// The recorded count is the full need at this tier, before the stock is
						// subtracted.
						long tempMineralCount = checkTotal;

						if(checkTotal <= materialCount)
						{
							checkTotal = checkTotal - checkTotal;
						}
						else
						{
							checkTotal = checkTotal - materialCount;
						}

						checkPiece = checkTotal;

						Hashtable tempHashtable = new Hashtable();

						tempHashtable.Add("mineralNo", i - 1);
						tempHashtable.Add("mineralCount", tempMineralCount);

						mixTableList.Add(tempHashtable);

						if(checkPiece <= 0)
						{
							break;
						}
					}

					// 합성 볼륨을 소팅한다.
					mixTableList.Sort(new Comparison<Hashtable>(MonoSingleton<DataManager>.Instance.BatchMixCompare));

					// Holds the units produced by the previous entry (export), which are added to
					// the next entry's stock when that stock alone is not enough. Entry order
					// therefore depends on BatchMixCompare.
					long plusGold = 0;

					// 足りない数量計算
					for(int i = 0; i < mixTableList.Count; i++)
					{
						Hashtable tempHashtable = mixTableList[i];

						int mineralNo = (int)tempHashtable["mineralNo"];
						long mineralCount = (long)tempHashtable["mineralCount"];

						MixMineralData tempData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo);
						MixMineralData tempData2 = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo + 1);

						int checkChangeRatio = tempData2.changeRatio;

						switch(tempData2.no)
						{
							case 12:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
								break;
							case 13:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
								break;
							case 14:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
								break;
							case 15:
								checkChangeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
								break;
						}

						UserCropMineralData mineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, tempData.no, tempData.type);

						long mineralValue = 0;

						if(mineralData != null)
						{
							mineralValue = mineralData.count;
						}

						long needMineralCount = 0;

						// If the stock covers the recorded need, only the need is mixed; otherwise
						// everything owned is mixed, plus what the previous step produced.
						if(mineralCount <= mineralValue)
						{
							needMineralCount = mineralCount;
						}
						else
						{
							needMineralCount = mineralValue + plusGold;
						}

						// Only whole mix steps count: 25 units at ratio 10 give export 2, consume
						// 20 and leave 5.
						double sumCount = (double)needMineralCount / (double)checkChangeRatio;
						long export = (long)Math.Truncate(sumCount);

						plusGold = export;

						long calcTotalMiminal = export * checkChangeRatio;

						long totalGold = export * MonoSingleton<DataManager>.Instance.SumMixGold(tempData2.changeGold);

						// totalMixMineral ends as the output of the last entry processed, and the
						// panel shows it as the produced amount.
						totalMixMineral = export;
						totalMixGold = totalMixGold + (ScottGarland.BigInteger)totalGold;

						// The plan stops as soon as either this step's gold or the running total
						// exceeds the user's gold; entries already added stay in
						// addBatchMixTableList.
						if(ScottGarland.BigInteger.Parse(ud.userGold) < (ScottGarland.BigInteger)totalGold)
						{
							isCheck = false;
							break;
						}

						if(ScottGarland.BigInteger.Parse(ud.userGold) < totalMixGold)
						{
							isCheck = false;
							break;
						}

						Hashtable batchMixHashtable = new Hashtable();

						batchMixHashtable.Add("minusMineralNo", tempData.no);
						batchMixHashtable.Add("minusMineralType", tempData.type);
						batchMixHashtable.Add("minusMineralCount", calcTotalMiminal);
						batchMixHashtable.Add("plusMineralNo", tempData2.no);
						batchMixHashtable.Add("plusMineralType", tempData2.type);
						batchMixHashtable.Add("plusMineralCount", export);
						batchMixHashtable.Add("sumGold", totalGold);

						addBatchMixTableList.Add(batchMixHashtable);
					}
				}

				// A plan costing no gold is treated as impossible, the same as a failed gold
				// check.
				if(totalMixGold <= (ScottGarland.BigInteger)0)
				{
					isCheck = false;
				}

				// Shows the mix button with the target material icon, its localized name with
				// totalMixMineral, and the total gold.
				if(isCheck == true)
				{
					mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("item_2_{0}", materialNo);
					mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("info_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_82"), Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(materialNo).name), totalMixMineral);
					mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("upgrade_price_mix").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(totalMixGold.ToString());

					mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(true);
				}
				else
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
					mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
				}
			}
			else
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
				mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
			}
		}
		else
		{
			MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail");
			mInfoGroupObj.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clones the prefab named objName from InGame_Event.mFarmMachineObjects under parentObj at the
	/// given scale. It renames the clone to objName so ViewMachineData can match it later, and
	/// disables the body collider and click receiver so the preview does not react to input.
	/// </summary>
	private GameObject InstantiateMachineObject(string objName, GameObject parentObj, Vector3 scale)
	{
		GameObject mObj = null;

		for(int i = 0; i < MonoSingleton<InGame_Event>.Instance.mFarmMachineObjects.Length; i++)
		{
			if(objName.Equals(MonoSingleton<InGame_Event>.Instance.mFarmMachineObjects[i].name))
			{
				mObj = MonoSingleton<InGame_Event>.Instance.mFarmMachineObjects[i];
				break;
			}
		}

		GameObject tmpMat = (GameObject)GameObject.Instantiate(mObj);

		// 생성이름으로 이름을 바꿈.
		tmpMat.name = objName;
		tmpMat.transform.parent = parentObj.transform;

		tmpMat.transform.localPosition = Vector3.zero;
		tmpMat.transform.localScale = scale;

		// Layer 9 is set on the root here and on the children below.
		tmpMat.layer = 9;

		// For O2 prefabs, dust1 to dust5 inside the dusts container are set instead of the
		// container itself; every other direct child is set. Deeper descendants are not touched.
		if(objName.IndexOf("o2_") >= 0)
		{
			foreach(Transform child in tmpMat.transform)
			{
				if(child.name.IndexOf("dusts") >= 0)
				{
					for(int i = 1; i <= 5; i++)
					{
						string dustObjName = string.Format("dust{0}", i);

						child.FindChild(dustObjName).gameObject.layer = 9;
					}
				}
				else
				{
					child.gameObject.layer = 9;
				}
			}
		}
		else if(objName.IndexOf("h2o_") >= 0)
		{
			// Same for H2O prefabs, using the bubble container and bubble1 to bubble9.
			foreach(Transform child in tmpMat.transform)
			{
				if("bubble".Equals(child.name))
				{
					for(int i = 1; i <= 9; i++)
					{
						string dustObjName = string.Format("bubble{0}", i);

						child.FindChild(dustObjName).gameObject.layer = 9;
					}
				}
				else
				{
					child.gameObject.layer = 9;
				}
			}
		}

		// 메터리얼 콜라이더 제거
		tmpMat.transform.FindChild("body").GetComponent<BoxCollider2D>().enabled = false;

		// 메터리얼 버튼 리시버 제거
		tmpMat.transform.FindChild("body").GetComponent<ClickEventReceiver>().enabled = false;

		return tmpMat;
	}

	/// <summary>
	/// Builds the crop text for an O2 level: the localized names of its comma-separated crop
	/// numbers, joined with ", ". For levels above 1 it is a formatted string that also gets the
	/// count of crop numbers listed by all earlier rows, capped at 9. The scan stops at the first
	/// row whose lv is not below this one, so it relies on list order; if levels 1 and 2 each list
	/// two crops, level 3 gets 4.
	/// </summary>
	private string CreateCropStr(O2DefecatorData tempO2Data)
	{
		System.Text.StringBuilder cropStrBuilder = new System.Text.StringBuilder();

		string[] cropNos = tempO2Data.collectCropNo.Split(',');

		for(int i = 0; i < cropNos.Length; i++)
		{
			string commaStr = string.Empty;

			if(i < cropNos.Length - 1)
			{
				commaStr = "{0}, ";
			}
			else
			{
				commaStr = "{0}";
			}

			cropStrBuilder.AppendFormat(commaStr, Localization.Get(MonoSingleton<DataManager>.Instance.FindCropData(int.Parse(cropNos[i])).name));
		}

		int collectCropCount = 0;

		List<O2DefecatorData> tempList = MonoSingleton<DataInfo>.Instance.getO2DefecatorDataList();

		for(int i = 0; i < tempList.Count; i++)
		{
			if(tempList[i].lv >= tempO2Data.lv)
				break;

			string[] tempCropNos = tempList[i].collectCropNo.Split(',');

			for(int j = 0; j < tempCropNos.Length; j++)
			{
				collectCropCount++;
			}
		}

		if(collectCropCount >= 9)
		{
			collectCropCount = 9;
		}

		string tempStr = string.Empty;

		if(tempO2Data.lv > 1)
		{
			tempStr = string.Format(Localization.Get("INGAME_SCRIPT_74"), cropStrBuilder.ToString(), collectCropCount);
		}
		else
		{
			tempStr = cropStrBuilder.ToString();
		}

		return tempStr;
	}

	/// <summary>
	/// Builds the H2O collect text "1 ~ N" plus the localized unit, where N is collectCount.
	/// </summary>
	private string CreateCollectStr(H2OGeneratorData tempH2oData)
	{
		string str = string.Format("1{0}", Localization.Get("INGAME_SCRIPT_68"));

		str = string.Format("1 ~ {0}{1}", tempH2oData.collectCount, Localization.Get("INGAME_SCRIPT_68"));

		return str;
	}
}
