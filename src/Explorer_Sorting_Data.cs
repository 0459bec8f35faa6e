/*
 * Stores an explorer's sort keys on its GameObject; each setter fills a different subset of them.
 */
using UnityEngine;

public class Explorer_Sorting_Data : MonoBehaviour {
	public int mNo;
	public int mRataing;
	public int mEnchant;
	public int mLevel;
	public int mBuyFlag;

	public void ExplorerSetData(int rating, int enchant, int level) {
		mRataing = rating;
		mEnchant = enchant;
		mLevel = level;
	}

	public void ScoutExplorerSetData(int no, int rating, int buyFlag) {
		mNo = no;
		mRataing = rating;
		mBuyFlag = buyFlag;
	}
}
