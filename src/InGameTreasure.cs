using UnityEngine;

/// <summary>
/// Treasure chest that a worker or a space machine drops on its floor (under the floor's
/// "treasures" object). Tapping it gives one rare item of the side it was found on, a rare crop
/// on the farm and a rare mineral in the mine, and lets its finder find treasure again.
/// </summary>
public class InGameTreasure : MonoBehaviour
{
	// Side of the finder: farm machines pass MACHINE (the farm side, 1), explore machines pass 2,
	// as farmers pass 1 and explorers 2 to SetParam.
	public enum TREASURE_BELONGING_NO
	{
		MACHINE = 1
	}

	private int mBelongNo = 0;			// 1 farm, 2 mine
	private int mCharNo = 0;
	private int mCharType = 0;
	private int mMachineNo = 0;
	private bool mMachineFlag = false;

	// Found by a farmer (belongNo 1) or an explorer (belongNo 2).
	public void SetParam(int belongNo, int charNo, int charType)
	{
		mBelongNo = belongNo;
		mCharNo = charNo;
		mCharType = charType;
		mMachineFlag = false;
	}

	// Found by a farm machine (belongNo 1) or an explore machine (belongNo 2).
	public void SetMachineParam(int belongNo, int machineNo)
	{
		mBelongNo = belongNo;
		mMachineNo = machineNo;
		mMachineFlag = true;
	}

	void OnClick()
	{
		// Rare items are not counted against the space base loadage, so the gain is not trimmed
		// (shortageFlag).
		if( mBelongNo == 1 )
		{
			int cropNo = MonoSingleton<DataManager>.Instance.FindRareCropNo() + 1;
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData((int)ITEM_TYPE.CORP, cropNo, (int)CROP_GRADE.RARE, 1, true);
		}
		else if( mBelongNo == 2 )
		{
			int mineralNo = MonoSingleton<DataManager>.Instance.FindRareMineralNo() + 1;
			MonoSingleton<DataManager>.Instance.SetUserCropMineralData((int)ITEM_TYPE.MINERAL, mineralNo, (int)CROP_GRADE.RARE, 1, true);
		}

		ReleaseFinder();

		Destroy(gameObject);
	}

	// The finder finds no more treasure until its SetFindTreasureFlag is called. Workers are
	// registered in InGame_Event by "no_type" (e.g. "7_1"), space machines by their number.
	void ReleaseFinder()
	{
		InGame_Event inGame = MonoSingleton<InGame_Event>.Instance;
		string key = string.Format("{0}_{1}", mCharNo, mCharType);

		if( mMachineFlag )
		{
			if( mBelongNo == 1 && inGame.mFarmMachineDic.ContainsKey(mMachineNo) )
			{
				inGame.mFarmMachineDic[mMachineNo].GetComponent<FarmSpaceMachine>().SetFindTreasureFlag();
			}
			else if( mBelongNo == 2 && inGame.mExploreMachineDic.ContainsKey(mMachineNo) )
			{
				inGame.mExploreMachineDic[mMachineNo].GetComponent<ExploreSpaceMachine>().SetFindTreasureFlag();
			}
		}
		else
		{
			if( mBelongNo == 1 && inGame.mFarmerDic.ContainsKey(key) )
			{
				inGame.mFarmerDic[key].GetComponent<Farmer>().SetFindTreasureFlag();
			}
			else if( mBelongNo == 2 && inGame.mExplorerDic.ContainsKey(key) )
			{
				inGame.mExplorerDic[key].GetComponent<Explorer>().SetFindTreasureFlag();
			}
		}
	}
}
