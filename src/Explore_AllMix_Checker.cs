/*
 * Hides this row's all-mix button three seconds after finding that the player cannot pay for every
 * mix the held minerals allow. CheckAllMixPirce works out the price from the held count and skill
 * discounts. CloseMixBtnAction starts the timer only while the object is enabled, and OnEnable
 * resets the view.
 */
using UnityEngine;
using System.Collections;
using System;
using ScottGarland;

public class Explore_AllMix_Checker : MonoBehaviour {
	private bool mOnEnableFalg = false;

	void OnEnable() {
		mOnEnableFalg = true;
		DefaultView();
	}

	void OnDisable() {
		mOnEnableFalg = false;
	}

	public void CheckAllMixPirce() {
		// The row number is the third underscore-separated part of the object name, so "row_mix_3"
		// gives 3; the mix data is looked up one higher.
		int rno = int.Parse(gameObject.name.Split('_')[2]);
		UserData userData =  MonoSingleton<DataInfo>.Instance.getUserData();
		MixMineralData mixMineralData = MonoSingleton<DataManager>.Instance.FindMixMineralData(rno + 1);
		int count = 0;
		UserCropMineralData userCropMineralData = MonoSingleton<DataManager>.Instance.FindUserCropMineralData(2, rno, 1);
		if(userCropMineralData != null) {
			count = userCropMineralData.count;
		}
		double changeCount = count / mixMineralData.changeRatio;
		// Only whole mixes count: 25 held at a ratio of 10 gives 2.
		int jungsuCount = (int)Math.Truncate(changeCount);
		long changeGold = jungsuCount * SumMixGold(mixMineralData.changeGold);
		if(BigInteger.Parse(userData.userGold) < changeGold) {
			CloseMixBtnAction();
		}
	}

	public void CloseMixBtnAction() {
		if(mOnEnableFalg) {
			// Stopping first restarts the three-second wait instead of running two timers.
			StopCoroutine("CloseMixBtn");
			StartCoroutine("CloseMixBtn");
		}
	}

	IEnumerator CloseMixBtn() {
		yield return new WaitForSeconds(3.0f);
		DefaultView();
	}

	private void DefaultView() {
		gameObject.transform.FindChild("all_mix").gameObject.SetActive(false);
		gameObject.transform.FindChild("mix").gameObject.SetActive(true);
	}

	/// <summary>
	/// Each discount is a share of the base gold, not of the reduced amount: 1000 with values 0.1,
	/// 0.05 and 0.05 gives 800.
	/// </summary>
	private long SumMixGold(int gold) {
		double addGold = gold - (gold * MonoSingleton<DataManager>.Instance.FindSkillValue(1, 18));
		double addGold1 = addGold - (gold * MonoSingleton<DataManager>.Instance.FindSkillValue(2, 21));
		double addGold2 = addGold1 - (gold * MonoSingleton<DataManager>.Instance.FindScienceLabSkillAbility(EScienceLabSkillType.AllMixGold));
		return (long)addGold2;
	}
}
