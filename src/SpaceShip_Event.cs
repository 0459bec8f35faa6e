/*
 * Runs the spaceship upgrade and launch panel. On enable it loads the user data, fills the panel
 * from the current and next level records, and picks the start or charging button from the stored
 * adventure time. Clicks are routed by button name to one of five actions: an upgrade paid with
 * gold and minerals, an upgrade paid with cash, a cash purchase of missing minerals, a batch
 * mineral mix, or the launch. ViewInfoData is the hub: each purchase path ends by calling it, and
 * it rebuilds the shortage table and the batch mix plan that the popup callback and
 * UpgradeBatchMix later spend. Launching stores the finish time and replaces the scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SpaceShip_Event : EventManagerSingleTone<SpaceShip_Event>
{
	public GameObject mTop;
	public GameObject mInfoGroup;
	public GameObject mStartBtn;
	public GameObject mChargeBtn;
	public GameObject mMaxLabel;

	/// <summary>
	/// Must be loaded before ViewInfoData or ChargeingEnerge run, since they and every handler read
	/// levels, gold, cash and the adventure time from it.
	/// </summary>
	private UserData ud;
	/// <summary>
	/// Rebuilt on every ViewInfoData call. It holds materialNo, materialType, materialCount and
	/// price only when the next level lacks minerals, and is empty otherwise or when there is no
	/// next level.
	/// </summary>
	private Hashtable mShortageMaterialTable;

	/// <summary>
	/// Batch mix plan built by ViewInfoData, one table per conversion step, and applied entry by
	/// entry in UpgradeBatchMix.
	/// </summary>
	private List<Hashtable> addBatchMixTableList = new List<Hashtable>();

	void OnEnable()
	{
		// Resets to the charging state first, so ChargeingEnerge only has to switch to the start
		// button when the timer has run out.
		mStartBtn.SetActive(false);
		mChargeBtn.SetActive(true);
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		ViewInfoData();
		ChargeingEnerge();

		CheckMaxLevel();
	}


	/// <summary>
	/// Dispatches by the clicked object's name. While the tutorial runs, every button is ignored
	/// except start, which works only at tutorial step 13 and then hides the guide finger.
	/// </summary>
	public override void OnClick(GameObject gui)
	{
		DebugMode.log(gui.name);

		if("close".Equals(gui.name))
		{
			//튜토리얼 수행중일때는 아무반응없이 막기
			if(MonoSingleton<StartMain>.Instance.isTutorial) { return; }

			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if("start".Equals(gui.name))
		{
			//튜토리얼 수행중일때는 아무반응없이 막기
			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex != 13) { return; }
			if(MonoSingleton<StartMain>.Instance.isTutorial && MonoSingleton<InGame_Tutorial>.Instance.stepIndex == 13)
			{
				MonoSingleton<InGame_Tutorial>.Instance.HideFinger();
			}

			StartSpaceAdventure();
		}
		else if("gold_upgrade_false".Equals(gui.name))
		{
			//튜토리얼 수행중일때는 아무반응없이 막기
			if(MonoSingleton<StartMain>.Instance.isTutorial) { return; }
			
			// Opens the shortage popup with the table ViewInfoData prepared; on confirm,
			// ShortageMaterialCallBack spends cash for the missing minerals.
			MonoSingleton<InGamePopup>.Instance.OpenPopUP("ShortageMaterial", null, new InGamePopup.CALLBACK(ShortageMaterialCallBack), mShortageMaterialTable);
		}
		else if("gold_upgrade_true".Equals(gui.name))
		{
			//튜토리얼 수행중일때는 아무반응없이 막기
			if(MonoSingleton<StartMain>.Instance.isTutorial) { return; }

			// 1 selects payment in gold plus minerals; 2 below selects cash.
			UpgradeSpaceShip(1);
		}
		else if("cash_upgrade".Equals(gui.name))
		{
			//튜토리얼 수행중일때는 아무반응없이 막기
			if(MonoSingleton<StartMain>.Instance.isTutorial) { return; }

			UpgradeSpaceShip(2);
		}
		else if("upgrade_price_mix".Equals(gui.name))
		{
			//튜토리얼 수행중일때는 아무반응없이 막기
			if(MonoSingleton<StartMain>.Instance.isTutorial) { return; }

			UpgradeBatchMix();
		}
	}

	/// <summary>
	/// Shows the max label from level 20 upward; 20 is also the highest level SendStats maps.
	/// </summary>
	private void CheckMaxLevel()
	{
		if(ud.spaceShipLv >= 20)
		{
			mMaxLabel.SetActive(true);
		}
		else
		{
			mMaxLabel.SetActive(false);
		}
	}

	#region 광물 한번에 합성 ------------------------------------------------

	/// <summary>
	/// 광물 일괄 합성
	/// </summary>
	private void UpgradeBatchMix()
	{
		// Applies each planned step in list order: it pays the step's gold, removes the consumed
		// source mineral and adds the produced one. Unboxing to long works because ViewInfoData
		// stores these counts and the gold as long values.
		for(int i = 0; i < addBatchMixTableList.Count; i++)
		{
			Hashtable dataInfo = addBatchMixTableList[i];

			int lessMineralNo = RCP.changeInt(dataInfo["minusMineralNo"]);
			int lessMineralType = RCP.changeInt(dataInfo["minusMineralType"]);
			long lessMineralCount = (long)dataInfo["minusMineralCount"];

			int plusMineralNo = RCP.changeInt(dataInfo["plusMineralNo"]);
			int plusMineralType = RCP.changeInt(dataInfo["plusMineralType"]);
			long plusMineralCount = (long)dataInfo["plusMineralCount"];

			long sumGold = (long)dataInfo["sumGold"];

			MonoSingleton<DataManager>.Instance.SetUserGold(-sumGold, false, false);
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, lessMineralNo, lessMineralType, -(int)lessMineralCount, false, false, false);

			// A type 1 product keeps its own number; for any other type the product is added as
			// number 1.
			if(plusMineralType == 1)
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, plusMineralNo, plusMineralType, (int)plusMineralCount, false, false, false);
			}
			else
			{
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, 1, plusMineralType, (int)plusMineralCount, false, false, false);
			}
		}

		if(InGame_Event.isInGameEvent) { MonoSingleton<MenuBar>.Instance.ViewGoldCashUI(); }


		//용량체크 시스템으로 인해 로드에이지 플래그 처리
		MonoSingleton<DataManager>.Instance.CheckLoadageFlag();

		// Redraws the panel, which also rebuilds the batch mix plan from the new stocks.
		ViewInfoData();
	}
	#endregion --------------------------------------------------------------

	/// <summary>
	/// On confirm it reads materialNo, materialCount and price, the keys ViewInfoData writes. If
	/// cash is short it plays the fail effect and stops. Otherwise it pays the cash and adds the
	/// missing count as type 1; the stored materialType key is not read.
	/// </summary>
	private void ShortageMaterialCallBack(bool bOK, object caller)
	{
		if(bOK)
		{
			Hashtable shortageMaterialTable = caller as Hashtable;
			int materialNo = RCP.changeInt(shortageMaterialTable["materialNo"]);
			int materialCount = RCP.changeInt(shortageMaterialTable["materialCount"]);
			int price = RCP.changeInt(shortageMaterialTable["price"]);

			if(ud.userCash < price)
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail"); //FX Play
				return;
			}

			MonoSingleton<DataManager>.Instance.SetUserCash(-price);
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, materialNo, 1, materialCount, false, false, false);

			if(InGame_Event.isInGameEvent) { MonoSingleton<MenuBar>.Instance.ViewGoldCashUI(); }

			// Refreshing lets the new stock switch the mineral counter to its enough state and
			// hide the shortage button.
			ViewInfoData();
		}
	}

	/// <summary>
	/// Buys the next level; when no next-level record exists the call does nothing. buyType 1
	/// checks the skill-adjusted mineral count and gold before spending either, and buyType 2
	/// checks the record's cash price. OnClick passes only 1 or 2.
	/// </summary>
	private void UpgradeSpaceShip(int buyType)
	{
		SpaceShipData data = MonoSingleton<DataManager>.Instance.FindSpaceShipData(ud.spaceShipLv+1);
		if(data != null)
		{
			int nowMaterialCount = 0;
			int needMaterialCount = 0;

			if(buyType == 1)
			{
				//골드,미네랄 업그레이드
				UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, data.material, 1);
				if(userCropMineralData != null) { nowMaterialCount = userCropMineralData.count; }
				needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(data.materialCount);

				if(nowMaterialCount < needMaterialCount)
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail"); //FX Play
					return;
				}

				// Gold is stored as a string, so both sides are parsed into the big-integer type
				// for the comparison.
				if(ScottGarland.BigInteger.Parse(ud.userGold) < MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(data.lvUpGold)))
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail"); //FX Play
					return;
				}

				MonoSingleton<DataManager>.Instance.SetUserGold(-MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(data.lvUpGold)), false, false);
				MonoSingleton<DataManager>.Instance.SetUserCropMineralData(2, data.material, 1, -(int)(MonoSingleton<DataManager>.Instance.SumMineralBySkill(data.materialCount)), false, false, false);
			}
			else if(buyType == 2)
			{
				//캐쉬 업그레이드
				if(ud.userCash < data.upgradeCash)
				{
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail"); //FX Play
					return;
				}

				MonoSingleton<DataManager>.Instance.SetUserCash(-data.upgradeCash);
			}

			MonoSingleton<StartMain>.Instance.PlayEffect("machine_upgrade"); //FX Play
			// The level rises first, so SendStats and the refresh calls below read the new level.
			MonoSingleton<DataManager>.Instance.SetSpaceShipLevelUp();
			SendStats();
			if(InGame_Event.isInGameEvent)
			{
				MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
				MonoSingleton<InGame_Event>.Instance.ViewSpaceShip();
				MonoSingleton<InGame_Event>.Instance.ViewFarmNameTagLevelData();
			}
			ViewInfoData();

			MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();
			// Shows the max label once the new level reaches 20.
			CheckMaxLevel();
		}
	}

	/// <summary>
	/// Reports the level as an achievement index on every upgrade. Levels 10, 15 and 20 map to 1, 2
	/// and 3; any other level, 5 included, sends 0.
	/// </summary>
	private void SendStats()
	{
		int level = ud.spaceShipLv;
		int achieveIndex = 0;

		switch(level)
		{
			case 5: achieveIndex = 0; break;
			case 10: achieveIndex = 1; break;
			case 15: achieveIndex = 2; break;
			case 20: achieveIndex = 3; break;
		}

		MonoSingleton<StartMain>.Instance.SendStats(2, achieveIndex);
	}

	/// <summary>
	/// Fills the panel from the current and next level records and prepares the data other handlers
	/// spend. It rebuilds mShortageMaterialTable when minerals are short. When the missing mineral
	/// can be mixed from lower tiers, it plans addBatchMixTableList and shows the mix button only
	/// if the plan is affordable.
	/// </summary>
	private void ViewInfoData()
	{
		//해당 레벨의 데이터와, Next 레벨의 데이터를 찾는다.
		SpaceShipData nowData = MonoSingleton<DataManager>.Instance.FindSpaceShipData(ud.spaceShipLv);
		SpaceShipData nextData = MonoSingleton<DataManager>.Instance.FindSpaceShipData(ud.spaceShipLv+1);

		//Current Info Part -----------------------
		mTop.transform.FindChild("level_Label").GetComponent<UILabel>().text = string.Format("Lv {0}", ud.spaceShipLv);

		mTop.transform.FindChild("icon").FindChild("img").GetComponent<UI2DSprite>().sprite2D = MonoSingleton<ResourceManager>.Instance.GetSpriteRes("SpaceShip", string.Format("spaceship_side_{0}", ud.spaceShipLv));
		// MakePixelPerfect resets the sprite to its native size, so the 0.3 scale has to come
		// after it.
		mTop.transform.FindChild("icon").FindChild("img").GetComponent<UI2DSprite>().MakePixelPerfect();
		mTop.transform.FindChild("icon").FindChild("img").transform.localScale = new Vector3(0.3f, 0.3f, 1f);

		// chargeTime is turned into seconds. The text shows seconds modulo 3600 divided by 60,
		// then the leftover seconds padded to two digits: chargeTime 2.5 gives 150 seconds and
		// "2:30".
		double nowTotalTime = nowData.chargeTime * 60;
		int nowHour = (int)nowTotalTime % 3600 / 60;
		int nowSec = (int)nowTotalTime % 3600 % 60;

		string resultNowSec = string.Empty;
		if(nowSec < 10)
		{
			resultNowSec = string.Format("0{0}", nowSec);
		}
		else
		{
			resultNowSec = nowSec.ToString();
		}

		string nowTimeText = string.Format("{0}:{1}", nowHour, resultNowSec);
		mInfoGroup.transform.FindChild("info").FindChild("now_info_Label").GetComponent<UILabel>().text = string.Format("Lv.{0}\n{1}\n{2}", ud.spaceShipLv, nowTimeText, nowData.maxEnerge);

		//Next Level Upgrade Info Part -------------
		int nowMaterialCount = 0;
		int needMaterialCount = 0;

		// A fresh table each refresh, so figures from before a purchase do not carry over into the
		// popup.
		mShortageMaterialTable = new Hashtable();

		if(nextData != null)
		{
			//다음 레벨
			double nextTotalTime = nextData.chargeTime * 60;
			int nextHour = (int)nextTotalTime % 3600 / 60;
			int nextSec = (int)nextTotalTime % 3600 % 60;

			string resultNextSec = string.Empty;
			if(nextSec < 10)
			{
				resultNextSec = string.Format("0{0}", nextSec);
			}
			else
			{
				resultNextSec = nextSec.ToString();
			}

			string nextTimeText = string.Format("{0}:{1}", nextHour, resultNextSec);
			mInfoGroup.transform.FindChild("info").FindChild("next_info_Label").GetComponent<UILabel>().text = string.Format("Lv.{0}\n{1}\n{2}", nextData.lv, nextTimeText, nextData.maxEnerge);


			mInfoGroup.transform.FindChild("item").FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("item_2_{0}", nextData.material);

			mInfoGroup.transform.FindChild("item").FindChild("name_Label").GetComponent<UILabel>().text = Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nextData.material).name);

			UserCropMineralData myData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, nextData.material, 1);

			//소유한 재화가 없다면 0개 리턴된다.
			if(myData != null) { nowMaterialCount = myData.count; }
			// The required count and gold go through the skill adjustments, matching the figures
			// UpgradeSpaceShip checks.
			needMaterialCount = (int)MonoSingleton<DataManager>.Instance.SumMineralBySkill(nextData.materialCount);
			string sumGold = MonoSingleton<DataManager>.Instance.SumGoldBySkill(ScottGarland.BigInteger.Parse(nextData.lvUpGold)).ToString();

			bool isFlag_Mineral_Data = false;
			bool isFlag_Gold_Data = false;

			if(ScottGarland.BigInteger.Parse(ud.userGold) >= ScottGarland.BigInteger.Parse(sumGold))
			{
				isFlag_Gold_Data = true;
			}

			// With enough minerals the shortage button is hidden and the table stays empty.
			// Otherwise the shortfall and its cash price go into the table and onto the button.
			if(nowMaterialCount >= needMaterialCount)
			{
				isFlag_Mineral_Data = true;

				mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false").gameObject.SetActive(false);
			}
			else
			{
				int shortageUpgradeCash = MonoSingleton<DataManager>.Instance.SumShortageMaterialPrice(nextData.upgradeCash, nowMaterialCount, needMaterialCount);
				mShortageMaterialTable.Add("materialNo", nextData.material);
				mShortageMaterialTable.Add("materialType", 2);
				mShortageMaterialTable.Add("materialCount", needMaterialCount - nowMaterialCount);
				mShortageMaterialTable.Add("price", shortageUpgradeCash);

				mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false").gameObject.SetActive(true);
				mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_false").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = shortageUpgradeCash.ToString();
			}


			#region 결과 텍스트 색상 처리
			//골드 색상 처리
			string resultSumGold = string.Format("[DF4343]{0}[-]", NumberSymbolic.parseNumberSymbol(sumGold));
			// The gold price starts with the short colour tag and switches to the other tag when
			// the user can pay; the mineral counter below follows the same rule.
			if(isFlag_Gold_Data)
			{
				resultSumGold = string.Format("[FFFE8A]{0}[-]", NumberSymbolic.parseNumberSymbol(sumGold));
			}
			mInfoGroup.transform.FindChild("item").FindChild("gold_upgrade").FindChild("gold_upgrade_true").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = resultSumGold;


			//미네랄 색상 처리
			string resultNowMaterialCount = string.Format("[DF4343]{0}[-]", nowMaterialCount.ToString("N0"));
			string resultSlash = "[DF4343]/[-]";
			string resultNeedMaterialCount = string.Format("[DF4343]{0}[-]", needMaterialCount.ToString("N0"));
			if(isFlag_Mineral_Data)
			{
				resultNowMaterialCount = string.Format("[54AEE8]{0}[-]", nowMaterialCount.ToString("N0"));
				resultNeedMaterialCount = string.Format("[54AEE8]{0}[-]", needMaterialCount.ToString("N0"));

				resultSlash = "[54AEE8]/[-]";
			}

			mInfoGroup.transform.FindChild("item").FindChild("now_count_Label").GetComponent<UILabel>().text = resultNowMaterialCount;
			mInfoGroup.transform.FindChild("item").FindChild("Label").GetComponent<UILabel>().text = resultSlash;
			mInfoGroup.transform.FindChild("item").FindChild("need_count_Label").GetComponent<UILabel>().text = resultNeedMaterialCount;


			//캐쉬 업그레이드
			mInfoGroup.transform.FindChild("item").FindChild("cash_upgrade").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = nextData.upgradeCash.ToString();



			

			#endregion

			//광물합성 팝업
			if(!isFlag_Mineral_Data && nextData.material > 1)
			{
				// Mixing is planned only when minerals are short and the target mineral is above
				// number 1, and the old plan is dropped first.
				addBatchMixTableList.Clear();

				long sumMinusGold = 0;
				// For every tier from the target down to 2, this adds the skill-adjusted ratio
				// times that tier's mix gold. If the user holds less gold than the sum, no plan is
				// built and the button is hidden. Skill reductions apply only to mix entries 12 to
				// 15.
				for(int i = nextData.material; i > 1; i--)
				{
					MixMineralData minusMixItemData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i);

					int changeRatio = minusMixItemData.changeRatio;
					
					// 스킬효과를 표시
					switch(minusMixItemData.no)
					{
						case 12:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
							break;

						case 13:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
							break;

						case 14:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
							break;

						case 15:
							changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
							break;
					}

					long changeMixRatio = (long)(1 * changeRatio);
					long changeMixPrice = changeMixRatio * MonoSingleton<DataManager>.Instance.SumMixGold(minusMixItemData.changeGold);
					sumMinusGold += changeMixPrice;
				}//for


				long finalPlusCount = 0;
				ScottGarland.BigInteger finalSumGold = new ScottGarland.BigInteger();

				bool isActive = true;
				//보유한 골드량과 합성에 필요한 골드가 부족한지 체크
				if(ScottGarland.BigInteger.Parse(ud.userGold) < sumMinusGold)
				{
					isActive = false;
				}
				else
				{
					List<Hashtable> addMixTableList = new List<Hashtable>();

					// Walks down from the target tier. The shortfall times this tier's ratio gives
					// the count needed from the tier below, that tier's stock is deducted, and the
					// rest becomes the next shortfall. Example: short 3 with ratio 5 needs 15, and
					// owning 10 leaves 5 to make one tier lower. The loop stops once stock covers
					// the need.
					long calcChangeMixRatio = needMaterialCount - nowMaterialCount;
					for(int i = nextData.material; i > 1; i--)
					{
						MixMineralData minusMixItemData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i-1);
						MixMineralData plusMixItemData = MonoSingleton<DataManager>.Instance.FindMixMineralData(i);

						int changeRatio = plusMixItemData.changeRatio;

						// 스킬효과를 표시
						switch(plusMixItemData.no)
						{
							case 12:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
								break;
		
							case 13:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
								break;
		
							case 14:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
								break;
		
							case 15:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
								break;
						}



						long needBeforeMineralCount = calcChangeMixRatio * changeRatio;

						UserCropMineralData findMixItemData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, minusMixItemData.no, minusMixItemData.type);
						long findMixCount = 0;

						if(findMixItemData != null)
						{
							findMixCount = findMixItemData.count;
						}

						// The entry records the full need before the stock is deducted, not the
						// remainder.
						long sumFinalBeforeMineralCount = needBeforeMineralCount;

						if(needBeforeMineralCount <= findMixCount)
						{
							needBeforeMineralCount -= needBeforeMineralCount;
						}
						else
						{
							needBeforeMineralCount -= findMixCount;
						}


						calcChangeMixRatio = needBeforeMineralCount;
						Hashtable useData = new Hashtable();
						useData.Add("mineralNo", i-1);
						useData.Add("mineralCount", sumFinalBeforeMineralCount);
						addMixTableList.Add(useData);

						if(calcChangeMixRatio <= 0) { break; }

					}//for


					// Ordered with the data manager's comparer. The next loop carries each entry's
					// output into the following entry through resultCalcCount, so the plan depends
					// on this order.
					addMixTableList.Sort(MonoSingleton<DataManager>.Instance.BatchMixCompare);

					long resultCalcCount = 0;

					// Uses the needed count when stock covers it, otherwise the stock plus the
					// previous step's output, and makes only whole products. Example: need 15, own
					// 10, previous output 2, ratio 5 gives 12 / 5 = 2.4. That truncates to 2
					// products, consumes 10 and costs twice the tier's mix gold.
					for(int j = 0; j < addMixTableList.Count; j++)
					{
						Hashtable info = addMixTableList[j];

						int mineralNo = (int)info["mineralNo"];
						long mineralCount = (long)info["mineralCount"];

						MixMineralData minusMixItemData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo);
						MixMineralData plusMixItemData = MonoSingleton<DataManager>.Instance.FindMixMineralData(mineralNo+1);


						int changeRatio = plusMixItemData.changeRatio;

						// 스킬효과를 표시
						switch(plusMixItemData.no)
						{
							case 12:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 14);
								break;

							case 13:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 15);
								break;

							case 14:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 16);
								break;

							case 15:
								changeRatio -= (int)MonoSingleton<DataManager>.Instance.FindSkillValue(2, 17);
								break;
						}

						UserCropMineralData findMixItemData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, minusMixItemData.no, minusMixItemData.type);
						long findMixCount = 0;

						if(findMixItemData != null)
						{
							findMixCount = findMixItemData.count;
						}

						long finalNeedMineralCount = 0;
						//합성에 필요한 광물이 보유량보다 적다면
						if(mineralCount <= findMixCount)
						{
							finalNeedMineralCount = mineralCount;
						}
						else
						{
							finalNeedMineralCount = (findMixCount + resultCalcCount);
						}

						//합성이 가능한 원본 광물을 1로 나눈 참조값
						double mixRatio = (double)finalNeedMineralCount / changeRatio;
						//소수점 버리기
						long mixRatioFloor = (long)System.Math.Truncate(mixRatio);
						resultCalcCount = mixRatioFloor;

						long removeCalcData = mixRatioFloor * changeRatio;

						//합성에 필요한 골드량
						long sumGold2 = mixRatioFloor * MonoSingleton<DataManager>.Instance.SumMixGold(plusMixItemData.changeGold);

						// Overwritten on each pass, so the label shows the product count of the
						// last step.
						finalPlusCount = mixRatioFloor;
						finalSumGold += sumGold2;

						// Either one step or the running total exceeding the user's gold stops the
						// planning and keeps the button hidden.
						if(ScottGarland.BigInteger.Parse(ud.userGold) < sumGold2)
						{
							isActive = false;
							break;
						}


						//합성가능 체크 -- 골드량이 없을 경우
						if(ScottGarland.BigInteger.Parse(ud.userGold) < finalSumGold)
						{
							isActive = false;
							break;
						}

						//합성 테이블
						Hashtable calcTable = new Hashtable();
						calcTable.Add("minusMineralNo", minusMixItemData.no);
						calcTable.Add("minusMineralType", minusMixItemData.type);
						calcTable.Add("minusMineralCount", removeCalcData);
						calcTable.Add("plusMineralNo", plusMixItemData.no);
						calcTable.Add("plusMineralType", plusMixItemData.type);
						calcTable.Add("plusMineralCount", mixRatioFloor);
						calcTable.Add("sumGold", sumGold2);
						addBatchMixTableList.Add(calcTable);
					}
				}//else

				// A plan that produces nothing costs no gold and is not offered. This covers every
				// step truncating to zero and the early gold check failing.
				if(finalSumGold <= 0)
				{
					isActive = false;
				}

				if(isActive)
				{
					//해당 광물 아이콘
					mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("item_2_{0}", nextData.material);

					//Mineral Name
					mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("info_Label").GetComponent<UILabel>().text = string.Format(Localization.Get("INGAME_SCRIPT_82"), Localization.Get(MonoSingleton<DataManager>.Instance.FindMineralData(nextData.material).name), finalPlusCount);
					
					//Sum Gold Text
					mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").FindChild("upgrade_price_mix").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = NumberSymbolic.parseNumberSymbol(finalSumGold.ToString());
					mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(true);
				}
				else
				{
					// The fail effect plays on every refresh that cannot offer a mix, including
					// the refresh in OnEnable.
					MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail"); //FX Play

					mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
				}
	
			}
			else
			{
				MonoSingleton<StartMain>.Instance.PlayEffect("buy_fail"); //FX Play

				mInfoGroup.transform.FindChild("item").FindChild("mixPriceGroup").gameObject.SetActive(false);
			}//if

		}
		else
		{
			// With no next record the next-level text is cleared and the whole upgrade item is
			// hidden.
			mInfoGroup.transform.FindChild("info").FindChild("next_info_Label").GetComponent<UILabel>().text = string.Empty;
			mInfoGroup.transform.FindChild("item").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// An empty stored time, or one already earlier than the server time, enables the start button.
	/// Otherwise the charging button set in OnEnable stays.
	/// </summary>
	private void ChargeingEnerge()
	{
		string nextAdventureTime = ud.spaceAdventureTime;
		if(string.Empty.Equals(nextAdventureTime))
		{
			OpenStartBtn();
		}
		else
		{
			DateTime serverTime = DateTime.Parse(StartMain.serverTime);
			DateTime date = DateTime.Parse(nextAdventureTime);
			TimeSpan timeSpan = date - serverTime;

			if((double)timeSpan.TotalSeconds < 0)
			{
				OpenStartBtn();
			}
		}
	}

	public void OpenStartBtn()
	{
		mTop.transform.FindChild("info_Label").GetComponent<UILabel>().text = Localization.Get("INGAME_SCRIPT_79");

		mStartBtn.SetActive(true);
		mChargeBtn.SetActive(false);
	}

	/// <summary>
	/// Recomputes the countdown label from the server time. Unlike ChargeingEnerge, it needs
	/// spaceAdventureTime to hold a date DateTime.Parse accepts. Fractional seconds are truncated,
	/// and the layout matches the info labels.
	/// </summary>
	public void SetRefreshChargeTime()
	{
		DateTime serverTime = DateTime.Parse(StartMain.serverTime);
		DateTime date = DateTime.Parse(ud.spaceAdventureTime);
		TimeSpan timeSpan = date - serverTime;
		int totalSec = (int)timeSpan.TotalSeconds;

		// A finish time already passed shows the ready text instead of a countdown.
		if(totalSec < 0)
		{
			mTop.transform.FindChild("info_Label").GetComponent<UILabel>().text = Localization.Get("INGAME_SCRIPT_79");
		}
		else
		{
			int hour = totalSec % 3600 / 60;
			int sec = totalSec % 3600 % 60;

			string resultSec = string.Empty;
			if(sec < 10)
			{
				resultSec = string.Format("0{0}", sec);
			}
			else
			{
				resultSec = sec.ToString();
			}

			mTop.transform.FindChild("info_Label").GetComponent<UILabel>().text = string.Format("{0}\n{1}:{2}", Localization.Get("INGAME_SCRIPT_43"), hour, resultSec);
		}
	}

	private void StartSpaceAdventure()
	{
		SpaceShipData nowData = MonoSingleton<DataManager>.Instance.FindSpaceShipData(ud.spaceShipLv);

		DateTime serverTime = DateTime.Parse(StartMain.serverTime);
		double nowTotalTime = nowData.chargeTime * 60;
		// Each reduction is a fraction of the base time, not of the already reduced time: a 600
		// second base with values 0.1, 0.05 and 0.05 gives 600 - 60 - 30 - 30 = 480 seconds.
		double nextTotalTime = nowTotalTime - (nowTotalTime * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 15));
		double nowChangeTotalTime = nextTotalTime - (nowTotalTime * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 18));
		double resultTotalTime = nowChangeTotalTime - (nowTotalTime * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(8));

		DateTime sumResultServerTime = serverTime.AddSeconds(resultTotalTime);
		// Stored in a text form that DateTime.Parse reads back in ChargeingEnerge and
		// SetRefreshChargeTime.
		MonoSingleton<DataManager>.Instance.SetSpaceAdventureTime(sumResultServerTime.ToString("yyyy-MM-dd HH:mm:ss"));

		StartCoroutine(MonoSingleton<MenuBar>.Instance.CloseStorePrefab(0));

		// Shared static flags are reset before the scene is replaced.
		InGame_Event.isAbsenceCheckFlag = true;
		InGame_Event.mGlobalFeverStartFlag = false;
		CharacterInfo_Event.mCharacterMoveFlag = false;
		MenuBar.mClickFlag = false;

		MonoSingleton<StartMain>.Instance.CloseToast();

		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "scene_space_explore");
	}
}
