/*
 * Runs a mission popup with three tabs: daily missions, stepped missions and three alien-trace
 * groups. OnEnable builds one vertical grid per list, fills it with one row per mission and marks
 * the alien traces. Rows are cached in two hashtables keyed "mission_N", and each row is also
 * named that way, so a reward click can read N from its name and a refresh can rebind just that
 * row. Tab clicks set mTabNo, and GetReward uses it to decide which data to pay from, so the tab
 * must be chosen before a reward button is pressed. Paying adds bonus shares from two skill
 * values, then updates cash, the reward counter and stats.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ScottGarland;

public class Mission_Event : EventManager
{
	public GameObject mDayMissionListPanel;
	public GameObject mMissonListPanel;

	public GameObject mMissionObject;
	public GameObject mMissionAllObject;

	public GameObject[] mAlienMarks1;
	public GameObject[] mAlienMarks2;
	public GameObject[] mAlienMarks3;

	public GameObject[] mRewardBtns;
	public GameObject[] mSuccessBtns;

	/// <summary>
	/// Starts at DAY, the enum's zero value, and changes only when a tab button is clicked.
	/// </summary>
	private TAB_NUMBER mTabNo;

	enum TAB_NUMBER
	{
		DAY = 0,
		CONSECUTIVELY = 1,
		ALIEN = 2,
	}

	/// <summary>
	/// Cash paid for alien groups 1 to 3, indexed by group number minus one and parsed when paid.
	/// </summary>
	private string[] mAlienRewards = new string[] { "1000", "2000", "3000" };

	/// <summary>
	/// Maps "mission_N" to the row built for daily mission N, so rows are reused and single rows
	/// can be rebound.
	/// </summary>
	private Hashtable mDayMissionItemTable = new Hashtable();
	private Hashtable mMissionItemTable = new Hashtable();

	/// <summary>
	/// Cached on each enable; CheckAlienTraceReward reads its list of already rewarded alien
	/// groups.
	/// </summary>
	private UserData ud;

	private GameObject mDayMissionItemObj;
	private GameObject mMissionItemObj;

	//=========================================================================================================
	//초기화
	//=========================================================================================================
	void OnEnable()
	{
		// The user data must be read before ViewAlienTraceData, since the reward check reads ud.
		ud = MonoSingleton<DataInfo>.Instance.getUserData();

		mDayMissionItemObj = CreateItemObject(mDayMissionListPanel);
		mMissionItemObj = CreateItemObject(mMissonListPanel);

		ViewDayMissonData();
		ViewMissonData();

		ViewAlienTraceData();
	}

	/// <summary>
	/// Raises the click event.
	/// </summary>
	/// <param name="gui">Gui.</param>
	public override void OnClick(GameObject gui)
	{
		DebugMode.log(gui.name);

		// The outer check groups the three tab names; inside, each one picks its enum value.
		if("Tab1".Equals(gui.name) || "Tab2".Equals(gui.name) || "Tab3".Equals(gui.name))
		{
			if ("Tab1".Equals(gui.name))
			{
				mTabNo = TAB_NUMBER.DAY;
			}
			else if ("Tab2".Equals(gui.name))
			{
				mTabNo = TAB_NUMBER.CONSECUTIVELY;
			}
			else if ("Tab3".Equals(gui.name))
			{
				mTabNo = TAB_NUMBER.ALIEN;
			}
		}
		else if ("close".Equals(gui.name))
		{
			MonoSingleton<MenuBar>.Instance.CloseStore();
		}
		else if ("get_reward".Equals(gui.name))
		{
			// The button's parent must carry the item number after its first underscore, so a
			// parent named "mission_3" gives 3.
			int itemNo = int.Parse(gui.transform.parent.name.Split('_')[1]);

			GetReward(itemNo);
		}
	}

	/// <summary>
	/// Mission Reward Event Method
	/// </summary>
	/// <param name="itemNo">Item no.</param>
	private void GetReward(int itemNo)
	{
		int logNum = 0;
		int rewardPrice = 0;

		switch (mTabNo)
		{
			case TAB_NUMBER.DAY:
				DayMissionData dayMissionData = MonoSingleton<DataManager>.Instance.FindDayMissionData(itemNo);
				rewardPrice = dayMissionData.reward;

				MonoSingleton<DataManager>.Instance.SetDayMissionClearData(itemNo, 2);
				RefreshDayMissonData(itemNo);

				logNum = 15;
				break;

			case TAB_NUMBER.CONSECUTIVELY:
				UserMissionData userMisson = MonoSingleton<DataManager>.Instance.FindUserMissionData(itemNo);
				MissionData currMissionInfo = MonoSingleton<DataManager>.Instance.FindMissionData(itemNo, userMisson.stepNo + 1);
				rewardPrice = currMissionInfo.reward;

				// Marks the current step with a clear flag of 0; the coroutine then zeroes the
				// count and redraws the row.
				MonoSingleton<DataManager>.Instance.SetMissionClearData(itemNo, userMisson.stepNo + 1, 0);

				StartCoroutine(RefreshNextMisson(itemNo));
				
				logNum = 16;
				break;

			case TAB_NUMBER.ALIEN:
				rewardPrice = int.Parse(mAlienRewards[itemNo - 1]);

				MonoSingleton<DataManager>.Instance.SetAlienTraceReward(itemNo);
				ViewAlienTraceData();

				logNum = 17;
				break;
		}

		// sci 스킬 계산
		double calcReward1 = rewardPrice + (rewardPrice * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 14));
		double calcReward2 = calcReward1 + (rewardPrice * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(12));
		int userReward = (int)Mathf.Round((float)calcReward2);

		// 캐쉬 지급
		MonoSingleton<DataManager>.Instance.SetUserCash(userReward);

		// 보상획득 했으니 카운트 줄이기
		MonoSingleton<DataManager>.Instance.SetMissionRewardCount(-1);
		MonoSingleton<DataManager>.Instance.CheckMenuBarNewBtn();

		if (InGame_Event.isInGameEvent)
		{
			MonoSingleton<MenuBar>.Instance.ViewGoldCashUI();
		}

		// stats send
		MonoSingleton<StartMain>.Instance.SendStats(logNum, (itemNo - 1));
	}

	/// <summary>
	/// Refresh the next misson.
	/// </summary>
	/// <returns>The next misson.</returns>
	/// <param name="itemNo">Item no.</param>
	IEnumerator RefreshNextMisson(int itemNo)
	{
		MonoSingleton<DataManager>.Instance.SetMissionCountData(itemNo, 0);

		yield return new WaitForEndOfFrame();

		RefreshMissonData(itemNo);
	}

	/// <summary>
	/// Makes an empty child at the panel's origin with unit scale, carrying a vertical UIGrid with
	/// 690 by 145 cells pivoted at the top. Mission rows are parented to it, and the grid lays them
	/// out when repositionNow is set.
	/// </summary>
	private GameObject CreateItemObject(GameObject parentObject)
	{
		GameObject obj = new GameObject("item");
		obj.name = "item";
		obj.transform.parent = parentObject.transform;
		obj.transform.localPosition = new Vector3(0f, 0f, 0f);
		obj.transform.localScale = new Vector3(1f, 1f, 1f);

		UIGrid grid = obj.AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellWidth = 690;
		grid.cellHeight = 145;
		grid.pivot = UIWidget.Pivot.Top;

		return obj;
	}

	private void ViewDayMissonData()
	{
		BindDayMissionDataList(MonoSingleton<DataInfo>.Instance.getDayMissionDataList(), mDayMissionItemObj);
	}

	private void ViewMissonData()
	{
		BindMissionDataList(MonoSingleton<DataInfo>.Instance.getMissionInfoDataList(), mMissionItemObj);
	}

	/// <summary>
	/// Rebinds only a row already in the table; an unknown number changes nothing.
	/// </summary>
	private void RefreshDayMissonData(int itemNo)
	{
		string itemName = string.Format("mission_{0}", itemNo);

		if (mDayMissionItemTable.ContainsKey(itemName))
		{
			GameObject obj = (GameObject)mDayMissionItemTable[itemName];

			DayMissionData dayMissionData = MonoSingleton<DataManager>.Instance.FindDayMissionData(itemNo);
			BindDayMissionData(dayMissionData, obj);
		}
	}

	private void RefreshMissonData(int itemNo)
	{
		string itemName = string.Format("mission_{0}", itemNo);

		if (mMissionItemTable.ContainsKey(itemName))
		{
			GameObject obj = (GameObject)mMissionItemTable[itemName];

			MissionInfoData missionInfoData = MonoSingleton<DataManager>.Instance.FindMissionInfoData(itemNo);
			BindMissionData(missionInfoData, obj);
		}
	}

	/// <summary>
	/// Creates any missing row, or reuses the cached one, then binds it. Daily mission 1 uses the
	/// mMissionAllObject prefab and every other number uses mMissionObject. Each new row is named
	/// after its key so OnClick can parse its number, and the grid is told to reposition after all
	/// rows are in.
	/// </summary>
	private void BindDayMissionDataList(List<DayMissionData> itemList, GameObject parentObj)
	{
		// 리스트에서 아이템 겟수에 맞춰서 넣는다
		for (int i = 0; i < itemList.Count; i++)
		{
			string itemName = string.Format("mission_{0}", itemList[i].no);

			// Hashtable's indexer returns null for a missing key, so this lookup is safe before
			// the ContainsKey check.
			GameObject obj = (GameObject)mDayMissionItemTable[itemName];
			GameObject instObj = null;

			if (!mDayMissionItemTable.ContainsKey(itemName))
			{
				if (itemList[i].no == 1)
				{
					instObj = Instantiate(mMissionAllObject) as GameObject;
				}
				else
				{
					instObj = Instantiate(mMissionObject) as GameObject;
				}

				instObj.name = itemName;
				instObj.transform.parent = parentObj.transform;
				instObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				instObj.transform.localScale = new Vector3(1f, 1f, 1f);

				mDayMissionItemTable.Add(itemName, instObj);
			}
			else
			{
				instObj = obj;
			}

			BindDayMissionData(itemList[i], instObj);
		}

		if (parentObj != null)
		{
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// dataItem supplies only the mission number; the requirement and reward are looked up again
	/// from DataManager. When the user has no record, the count is 0 and the clear flag is 0.
	/// </summary>
	private void BindDayMissionData(DayMissionData dataItem, GameObject listItem)
	{
		DayMissionData dayInfo = MonoSingleton<DataManager>.Instance.FindDayMissionData(dataItem.no);

		listItem.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = string.Format("p14_mission_icon{0}", dataItem.no);

		string missionStepStr = string.Empty;

		if (dataItem.no == 1)
		{
			// Mission 1's title takes no number, mission 4 formats its requirement with thousands
			// separators (N0), and the rest insert the raw requirement.
			missionStepStr = Localization.Get(Strings.DAY_MISSION_TITLE[dataItem.no - 1]);
		}
		else if (dataItem.no == 4)
		{
			missionStepStr = string.Format(Localization.Get(Strings.DAY_MISSION_TITLE[dataItem.no - 1]), dayInfo.require.ToString("N0"));
		}
		else
		{
			missionStepStr = string.Format(Localization.Get(Strings.DAY_MISSION_TITLE[dataItem.no - 1]), dayInfo.require);
		}

		listItem.transform.FindChild("title_Label").GetComponent<UILabel>().text = missionStepStr;

		UserDayMissionData userDayMissionData = MonoSingleton<DataManager>.Instance.FindUserDayMissionData(dataItem.no);

		BigInteger currCount = new BigInteger(0);
		int clearFlag = 0;

		if (userDayMissionData != null)
		{
			currCount = BigInteger.Parse(userDayMissionData.count);
			clearFlag = userDayMissionData.clear;
		}

		string labelValue = string.Empty;
		double calcBarValue = 0;

		// Mission 1 is a single yes/no goal: flag 1 or 2 shows 1 / 1 and a full bar. Any other
		// mission shows count over requirement, so 3 of 5 gives "3 / 5" and a bar of 0.6.
		if(dataItem.no == 1)
		{
			labelValue = "0 / 1";
			calcBarValue = 0;

			if (clearFlag == 1 || clearFlag == 2)
			{
				calcBarValue = 1;
				labelValue = "1 / 1";
			}
		}
		else
		{
			labelValue = string.Format("{0} / {1}", currCount.ToString(), dayInfo.require);
			calcBarValue = BigInteger.DivisionForFloat(currCount, (BigInteger)dayInfo.require);
		}

		listItem.transform.FindChild("bar").FindChild("value_Label").GetComponent<UILabel>().text = labelValue;
		listItem.transform.FindChild("bar").GetComponent<UISlider>().value = (float)calcBarValue;

		listItem.transform.FindChild("get_reward").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = dayInfo.reward.ToString();

		// Clear flags: 0 shows a greyed "btn_x" button with its collider off, 1 an active "btn_b"
		// button, and 2 the success mark with the button hidden. Any other value leaves the row as
		// it was.
		switch (clearFlag)
		{
			case 0:
				listItem.transform.FindChild("success").gameObject.SetActive(false);
				listItem.transform.FindChild("get_reward").gameObject.SetActive(true);
				listItem.transform.FindChild("get_reward").GetComponent<UISprite>().spriteName = "btn_x";
				listItem.transform.FindChild("get_reward").GetComponent<BoxCollider2D>().enabled = false;
				break;

			case 1:
				listItem.transform.FindChild("success").gameObject.SetActive(false);
				listItem.transform.FindChild("get_reward").gameObject.SetActive(true);
				listItem.transform.FindChild("get_reward").GetComponent<UISprite>().spriteName = "btn_b";
				listItem.transform.FindChild("get_reward").GetComponent<BoxCollider2D>().enabled = true;
				break;

			case 2:
				listItem.transform.FindChild("success").gameObject.SetActive(true);
				listItem.transform.FindChild("get_reward").gameObject.SetActive(false);
				break;
		}

		// Sends the button's clicks to this object's OnClick.
		listItem.transform.FindChild("get_reward").GetComponent<ClickEventReceiver>().Reciver = this.gameObject;
	}

	/// <summary>
	/// Follows the same steps as the daily list, but tests the cached row for null and always
	/// builds from mMissionObject.
	/// </summary>
	private void BindMissionDataList(List<MissionInfoData> itemList, GameObject parentObj)
	{
		// 리스트에서 아이템 겟수에 맞춰서 넣는다
		for (int i = 0; i < itemList.Count; i++)
		{
			string itemName = string.Format("mission_{0}", itemList[i].no);

			GameObject obj = (GameObject)mMissionItemTable[itemName];
			GameObject instObj = null;

			if (obj == null)
			{
				instObj = Instantiate(mMissionObject) as GameObject;

				instObj.name = itemName;
				instObj.transform.parent = parentObj.transform;
				instObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				instObj.transform.localScale = new Vector3(1f, 1f, 1f);

				mMissionItemTable.Add(itemName, instObj);
			}
			else
			{
				instObj = obj;
			}

			BindMissionData(itemList[i], instObj);
		}

		if (parentObj != null)
		{
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// Shows step stepNo+1, so a user with no record sees step 1. When no data exists for that
	/// step, the row drops its bar and button and shows only the success mark.
	/// </summary>
	private void BindMissionData(MissionInfoData dataItem, GameObject listItem)
	{
		UserMissionData userMissionData = MonoSingleton<DataManager>.Instance.FindUserMissionData(dataItem.no);

		int stepNo = 0;

		if (userMissionData != null)
		{
			stepNo = userMissionData.stepNo;
		}

		MissionData missionData = MonoSingleton<DataManager>.Instance.FindMissionData(dataItem.no, stepNo + 1);

		listItem.transform.FindChild("icon").FindChild("img").GetComponent<UISprite>().spriteName = ImgDatas.MISSION_TITLE_IMG[dataItem.no - 1];

		listItem.transform.FindChild("title_Label").GetComponent<UILabel>().text = Localization.Get(dataItem.title);

		if (missionData != null)
		{
			BigInteger currCount = new BigInteger(0);
			int clearFlag = 0;

			if (userMissionData != null)
			{
				currCount = BigInteger.Parse(userMissionData.count);
				clearFlag = userMissionData.clear;
			}

			// Caps the shown count at the requirement, so neither the label nor the bar goes past
			// it. A count of 12 against "10" shows "10 / 10".
			if (currCount >= BigInteger.Parse(missionData.require))
			{
				currCount = BigInteger.Parse(missionData.require);
			}

			string currCountStr = currCount.ToString();
			string missionRequireStr = missionData.require.ToString();

			// Past one billion, both numbers are abbreviated through NumberSymbolic.
			if (currCount > 1000000000)
			{
				currCountStr = NumberSymbolic.parseNumberSymbol(currCount.ToString());
				missionRequireStr = NumberSymbolic.parseNumberSymbol(missionData.require.ToString());
			}

			string labelValue = string.Format("{0} / {1}", currCountStr, missionRequireStr);
			
			float calcBarValue = BigInteger.DivisionForFloat(currCount, BigInteger.Parse(missionData.require));

			listItem.transform.FindChild("bar").FindChild("value_Label").GetComponent<UILabel>().text = labelValue;
			listItem.transform.FindChild("bar").GetComponent<UISlider>().value = calcBarValue;

			listItem.transform.FindChild("get_reward").FindChild("price").FindChild("Label").GetComponent<UILabel>().text = missionData.reward.ToString();

			// Only flags 0 and 1 are handled here; they set the button the same way as in the
			// daily list.
			switch (clearFlag)
			{
				case 0:
					listItem.transform.FindChild("success").gameObject.SetActive(false);
					listItem.transform.FindChild("get_reward").gameObject.SetActive(true);
					listItem.transform.FindChild("get_reward").GetComponent<UISprite>().spriteName = "btn_x";
					listItem.transform.FindChild("get_reward").GetComponent<BoxCollider2D>().enabled = false;
					break;

				case 1:
					listItem.transform.FindChild("success").gameObject.SetActive(false);
					listItem.transform.FindChild("get_reward").gameObject.SetActive(true);
					listItem.transform.FindChild("get_reward").GetComponent<UISprite>().spriteName = "btn_b";
					listItem.transform.FindChild("get_reward").GetComponent<BoxCollider2D>().enabled = true;
					break;
			}
		}
		else
		{
			listItem.transform.FindChild("bar").gameObject.SetActive(false);
			listItem.transform.FindChild("success").gameObject.SetActive(true);
			listItem.transform.FindChild("get_reward").gameObject.SetActive(false);
		}

		listItem.transform.FindChild("get_reward").GetComponent<ClickEventReceiver>().Reciver = this.gameObject;
	}

	/// <summary>
	/// Each group's traceList holds 1-based mark numbers, and mark i is unlocked when the list
	/// contains i+1. Marks are only ever unlocked here. A group's reward button is enabled once it
	/// has 10 or more traces. Groups already in the user's reward list then swap the button for the
	/// success mark, so mRewardBtns and mSuccessBtns need at least three entries each.
	/// </summary>
	private void ViewAlienTraceData()
	{
		UserAlienTraceData userAlienTraceData1 = MonoSingleton<DataManager>.Instance.FindUserAlienTraceData(1);

		for (int i = 0; i < mAlienMarks1.Length; i++)
		{
			for(int j = 0; j < userAlienTraceData1.traceList.Count; j++)
			{
				if(i == userAlienTraceData1.traceList[j] - 1)
				{
					mAlienMarks1[i].transform.FindChild("lock").gameObject.SetActive(false);
					break;
				}
			}
		}

		UserAlienTraceData userAlienTraceData2 = MonoSingleton<DataManager>.Instance.FindUserAlienTraceData(2);

		for (int i = 0; i < mAlienMarks2.Length; i++)
		{
			for (int j = 0; j < userAlienTraceData2.traceList.Count; j++)
			{
				if(i == userAlienTraceData2.traceList[j] - 1)
				{
					mAlienMarks2[i].transform.FindChild("lock").gameObject.SetActive(false);
					break;
				}
			}
		}

		UserAlienTraceData userAlienTraceData3 = MonoSingleton<DataManager>.Instance.FindUserAlienTraceData(3);

		for (int i = 0; i < mAlienMarks3.Length; i++)
		{
			for (int j = 0; j < userAlienTraceData3.traceList.Count; j++)
			{
				if(i == userAlienTraceData3.traceList[j] - 1)
				{
					mAlienMarks3[i].transform.FindChild("lock").gameObject.SetActive(false);
					break;
				}
			}
		}

		//보상 버튼
		if(userAlienTraceData1.traceList.Count < 10)
		{
			mRewardBtns[0].GetComponent<BoxCollider2D>().enabled =false;
			mRewardBtns[0].GetComponent<UISprite>().spriteName = "p15_btn_a_x";
		}
		else
		{
			mRewardBtns[0].GetComponent<BoxCollider2D>().enabled =true;
			mRewardBtns[0].GetComponent<UISprite>().spriteName = "p15_btn_a";
		}

		if(userAlienTraceData2.traceList.Count < 10)
		{
			mRewardBtns[1].GetComponent<BoxCollider2D>().enabled =false;
			mRewardBtns[1].GetComponent<UISprite>().spriteName = "p15_btn_a_x";
		}
		else
		{
			mRewardBtns[1].GetComponent<BoxCollider2D>().enabled =true;
			mRewardBtns[1].GetComponent<UISprite>().spriteName = "p15_btn_a";
		}

		if(userAlienTraceData3.traceList.Count < 10)
		{
			mRewardBtns[2].GetComponent<BoxCollider2D>().enabled =false;
			mRewardBtns[2].GetComponent<UISprite>().spriteName = "p15_btn_a_x";
		}
		else
		{
			mRewardBtns[2].GetComponent<BoxCollider2D>().enabled =true;
			mRewardBtns[2].GetComponent<UISprite>().spriteName = "p15_btn_a";
		}

		for (int i = 0; i < 3; i++)
		{
			if (CheckAlienTraceReward(i + 1))
			{
				mRewardBtns[i].SetActive(false);
				mSuccessBtns[i].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Returns true when the 1-based group number is in the user's list of rewarded alien groups.
	/// It uses a linear scan and returns false for an empty list.
	/// </summary>
	private bool CheckAlienTraceReward(int groupNo)
	{
		for (int i = 0; i < ud.alienTraceRewardList.Count; i++)
		{
			Debug.Log("groupNo : " + groupNo + " / " + ud.alienTraceRewardList[i]);

			if (groupNo == ud.alienTraceRewardList[i])
			{
				return true;
			}
		}

		return false;
	}
}
