using UnityEngine;

/// <summary>
/// Progress of one step mission (an item of UserData.missionList). count is kept as decimal text
/// because callers add to it with BigInteger; stepNo is the step reached and clear is 0 running,
/// 1 reward waiting, 2 rewarded.
/// </summary>
public class UserMissionData
{
    private string mNo = "0";
    private string mCount = "0";
    private string mStepNo = "0";
    private string mClear = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public string count { get { return mCount; } set { mCount = value.ToString(); } }
    public int stepNo { get { return int.Parse(mStepNo); } set { mStepNo = value.ToString(); } }
    public int clear { get { return int.Parse(mClear); } set { mClear = value.ToString(); } }
}
