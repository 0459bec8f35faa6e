using UnityEngine;

/// <summary>
/// Progress of one daily mission (an item of UserData.dayMissionList). count is kept as decimal
/// text like UserMissionData.count; clear is 0 running, 1 reward waiting, 2 rewarded.
/// </summary>
public class UserDayMissionData
{
    private string mNo = "0";
    private string mCount = "0";
    private string mClear = "0";

    public int no { get { return int.Parse(mNo); } set { mNo = value.ToString(); } }
    public string count { get { return mCount; } set { mCount = value.ToString(); } }
    public int clear { get { return int.Parse(mClear); } set { mClear = value.ToString(); } }
}
